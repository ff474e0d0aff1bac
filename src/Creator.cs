/*
 * Runs the menus through the static state that Controll also reads and writes: it restores the
 * saved name and settings, draws an immediate-mode GUI for each state, and adds a Controll
 * component when a game starts or a save loads. Update applies the chosen skybox, adds up play
 * time in the static time field submitted on a win, and makes Escape quit or restart depending on
 * state.
 */
using UnityEngine;
using KGFUtils.Settings;

public class Creator : MonoBehaviour {
	public GUISkin darkSkn;
	public enum GameState{Creating,Gaming,Win,Loading,Login,Records}
	/// <summary>
	/// Static, so Controll can read and change it without a reference.
	/// </summary>
	public static GameState state=GameState.Creating;
	public int Size=3;
	public float sen=1;
	public float bg;
	public string Back;
	public Material sky1,sky2;
	Records records;
	void Start(){
		records = gameObject.AddComponent<Records> ();
		records.userName = PlayerPrefs.GetString ("uname");
		// With no stored name, the Login screen comes first.
		state = PlayerPrefs.HasKey ("uname") ? GameState.Creating : GameState.Login;
		Size = (int)PlayerPrefs.GetFloat ("Size", Size);
		sen = PlayerPrefs.GetFloat ("Sencer", sen);
		// Scene reloads keep static fields, so time and state are reassigned here on each load.
		time = 0;
		fps = 1f / Time.deltaTime;
	}
	public void GameStart(){
		Controll newGame = gameObject.AddComponent<Controll> ();
		newGame.size = Size;
		// RandomInter scales the shuffle with size: size 3 gives 36 random turns.
		newGame.RandomInter = Size*12;
		state = GameState.Gaming;
	}
	float fps;
	public static float time;
	void OnGUI(){
		GUI.skin = darkSkn;
		switch (state) {
		case GameState.Creating:
			GUILayout.BeginArea (new Rect ((Screen.width/2)-Screen.width*0.25f, Screen.height/4, Screen.width/2, Screen.height));
			GUILayout.Box ("Cube Size: " + Size+"x"+Size+"x"+Size);
			// Casting the sliders to int truncates: Size covers 2–10 and sen 1–5, and bg stays 1
			// until the slider reaches exactly 2 (1.9 becomes 1).
			Size=(int)GUILayout.HorizontalSlider(Size,2,10);
			GUILayout.Box ("Camera Sensitivity: " + sen + "x");
			sen=(int)GUILayout.HorizontalSlider(sen,1,5);
			GUILayout.Box ("Background: " + Back);
			bg=(int)GUILayout.HorizontalSlider(bg,1,2);
			GUILayout.EndArea ();

			// Settings are written on every GUI pass while this screen is shown.
			PlayerPrefs.SetFloat("Sencer",sen);
			PlayerPrefs.SetFloat("Size",Size);

			GUILayout.BeginArea (new Rect ((Screen.width/2)-Screen.width*0.25f,  Screen.height - Screen.height*0.1f , Screen.width/2, Screen.height));
			GUILayout.BeginHorizontal ();
			if (GUILayout.Button ("Start")) {
				Controll newGame = gameObject.AddComponent<Controll> ();
				newGame.size = Size;
				newGame.RandomInter = Size*12;
				state = GameState.Gaming;
				AppodealAds.Unity.Api.Appodeal.show (3);
			}
			// The && means the Load button is drawn only when a save for this size exists;
			// RandomInter -1 makes Controll load it instead of shuffling.
			if(PlayerPrefs.HasKey("save1_"+Size) && GUILayout.Button ("Load")){

				Controll newGame = gameObject.AddComponent<Controll> ();
				newGame.size = Size;
				newGame.RandomInter = -1;
				state = GameState.Gaming;

			}
			if (GUILayout.Button ("Records")) {
				state = GameState.Records;
			}
			GUILayout.EndHorizontal ();
			GUILayout.EndArea ();
			break;
		case GameState.Gaming:
			if(GUI.Button(new Rect(Screen.width*0,Screen.height*0,Screen.width*0.25f,Screen.height*0.1f),"Menu")){
				// Reloading the scene returns to the menu; Start then resets state and time.
				Application.LoadLevel(Application.loadedLevel);
			}
			if(GUI.Button(new Rect(Screen.width-Screen.width*0.25f,Screen.height*0,Screen.width*0.25f,Screen.height*0.1f),"Save")){
				CubeRubik.SaveGame(Size);
			}
			GUIStyle center = new GUIStyle("label");
			center.alignment = TextAnchor.UpperCenter;
			GUI.Label(new Rect((Screen.width/2)-Screen.width*0.25f/2,Screen.height*0,Screen.width*0.25f,Screen.height*0.1f),"Time: "+time.ToString("F2"),center);
			break;
		case GameState.Win:
			GUILayout.BeginArea(Creator.ToScreenRect(0.2f,0.3f,0.8f,0.7f));
			GUILayout.Box ("Win!");
			GUILayout.Box ("Spended"+time.ToString("F2")+" sec");
			if(GUILayout.Button("Again")){
				Application.LoadLevel(Application.loadedLevel);
			}
			GUILayout.EndArea ();
			break;
		case GameState.Loading:
			GUI.Box(new Rect((Screen.width/2)-Screen.width*0.25f/2,Screen.height*0,Screen.width*0.25f,Screen.height*0.1f),"Wait...");
			break;
		case GameState.Login:
			GUILayout.BeginArea(Creator.ToScreenRect(0.2f,0.3f,0.8f,0.7f));
			GUILayout.Box ("Name");
			records.userName = GUILayout.TextField (records.userName);
			if(GUILayout.Button("Save")){
				PlayerPrefs.SetString("uname",records.userName);
				state = GameState.Creating;
			}
			GUILayout.EndArea ();
			break;
		case GameState.Records:
			records.ShowRecords ();
			break;
		}

	}
	void Update () {
		if (bg == 1) {
			RenderSettings.skybox = sky1;
			Back = "Hi-Tech";
		} else {
			RenderSettings.skybox = sky2;
			Back = "Clear Sky";
		}
		// Smooths the frame rate, each frame moving it a small fraction toward the current value.
		fps = Mathf.Lerp(fps,1f/Time.deltaTime,Time.deltaTime/3);
		if (state == GameState.Gaming) {
			time+=Time.deltaTime;
		}
		if (state == GameState.Creating && Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit ();
		}
		if (state == GameState.Gaming && Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel (Application.loadedLevel);
		}
	}
	/// <summary>
	/// Converts screen fractions to pixels: (0.2,0.3,0.8,0.7) on a 1000×800 screen gives x 200, y
	/// 240, width 600, height 320.
	/// </summary>
	public static Rect ToScreenRect(float xMin, float yMin, float xMax, float yMax)
	{
		var screenRect = new Rect();
		screenRect.xMin = xMin;
		screenRect.yMin = yMin;
		screenRect.xMax = xMax;
		screenRect.yMax = yMax;

		return new Rect(screenRect.xMin * Screen.width,
			screenRect.yMin * Screen.height,
			screenRect.width * Screen.width,
			screenRect.height * Screen.height);
	}
}
