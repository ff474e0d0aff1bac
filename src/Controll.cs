/*
 * Builds a cube puzzle of size³ pieces through CubeRubik.Construct, shuffles it, and turns one
 * slice for each pair of mouse clicks, tracking each piece's grid cell in the cube array. Start
 * puts the pivot at the cube's middle and starts two coroutines: loadAudio fetches both sounds,
 * and randomize waits for them before shuffling or loading a save, then sets Creator.state to
 * Gaming. Each rotate coroutine parents one slice to the pivot, animates 90 degrees, unparents,
 * then calls UpdateCels to rebuild the array from rounded positions and check for a win. The
 * shared isLock flag holds back input and further shuffle turns while a turn runs.
 */
using UnityEngine;
using System.Collections;
using System;

public class Controll : MonoBehaviour {
	/// <summary>
	/// Indexed [x,y,z] by each piece's rounded world position; cells can be null, and UpdateCels
	/// rebuilds the whole array after every turn.
	/// </summary>
	GameObject[,,] cube;
	/// <summary>
	/// Marker cube shown over the first clicked face; it is hidden by moving it 1000 units below
	/// the scene.
	/// </summary>
	Transform p1t;
	/// <summary>
	/// First click point; Vector3.zero means no first click is pending.
	/// </summary>
	Vector3 p1 = Vector3.zero;
	Vector3 faceNormal = Vector3.zero;
	Transform center;
	Transform centerC;
	/// <summary>
	/// Helper transform turned toward the drag direction so its right vector can pick the axis on
	/// top and bottom faces.
	/// </summary>
	Transform emp;
	Transform first;
	public int size=3;
	/// <summary>
	/// Number of random shuffle turns; a negative value loads the saved game for this size instead.
	/// </summary>
	public int RandomInter=10;
	AudioSource moveSound;
	AudioSource winSound;
	void Start(){
		cube = CubeRubik.Construct (size);

		center = new GameObject ("Center").transform;
		centerC = GameObject.Find ("center").transform;
		// The pivot sits at the cube's middle: size 3 gives floor(1.5)=1, so (1,1,1); size 4 gives
		// floor(2)-0.5=1.5, so (1.5,1.5,1.5).
		if (size % 2 != 0) {
			center.position = Vector3.one * (Mathf.FloorToInt(size/2f));
			centerC.position = Vector3.one * (Mathf.FloorToInt(size/2f));
		} else {
			center.position = Vector3.one * (Mathf.FloorToInt(size/2f)-0.5f);
			centerC.position = Vector3.one * (Mathf.FloorToInt(size/2f)-0.5f);
		}
		p1t = GameObject.CreatePrimitive (PrimitiveType.Cube).transform;
		emp = new GameObject ().transform;
		p1t.GetComponent<Renderer> ().sharedMaterial = Resources.Load ("UV Rotate 1",typeof(Material)) as Material;
		p1t.localScale = Vector3.one*0.7f;

		// randomize sets state to Loading first and waits for both sounds, so clicks are ignored
		// until the audio has arrived.
		StartCoroutine (randomize ());
		StartCoroutine (loadAudio ());
	}
	IEnumerator loadAudio(){
		WWW audioDownloader = new WWW("http://sounds.example/fireloud.wav");
		yield return audioDownloader;
		moveSound = CreateAudioSource (audioDownloader.audioClip);
		Debug.Log ("Loaded Move");
		WWW winDownloader = new WWW("http://sounds.example/Well_Done_CCBY3.ogg");
		yield return winDownloader;
		winSound = CreateAudioSource (winDownloader.audioClip);
		// The win clip starts looping at volume zero in CreateAudioSource; stopping it and turning
		// off loop lets UpdateCels play it once on a win.
		winSound.Stop ();
		winSound.loop = false;
		Debug.Log ("Loaded Win");
	}
	/// <summary>
	/// Creates a child of the pivot that plays the clip in a loop at volume zero; the rotate
	/// coroutines make the move sound audible by raising its volume. Hearing distances grow with
	/// size.
	/// </summary>
	AudioSource CreateAudioSource(AudioClip clip){
		GameObject a = new GameObject ("audio");
		a.transform.parent = center;
		a.transform.localPosition = Vector3.zero;
		a.transform.localRotation = Quaternion.identity;
		a.AddComponent (typeof(AudioSource));
		a.GetComponent<AudioSource> ().clip = clip;
		a.GetComponent<AudioSource> ().minDistance = size;
		a.GetComponent<AudioSource> ().maxDistance = size*2.5f;
		a.GetComponent<AudioSource> ().loop = true;
		a.GetComponent<AudioSource> ().volume = 0;
		a.GetComponent<AudioSource> ().Play();
		return a.GetComponent<AudioSource> ();
	}
	void Update () {
		if (Camera.main == null) return;
		Ray screenpoint = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if (Creator.state == Creator.GameState.Gaming) {
			if (!isLock) {
				if (Input.GetButtonDown ("Fire1")) {
					// The ray length of size*10 is enough to reach the cube from the camera.
					if (Physics.Raycast (screenpoint, out hit, size * 10)) {
						if (p1 == Vector3.zero) {
							p1 = hit.point;
							// The hit point is rounded and clamped into the grid: a hit at (3.4,
							// 1.2, 0.4) on size 3 becomes (3,1,0), and clamping gives (2,1,0).
							Vector3 p1r = new Vector3 (Mathf.RoundToInt (p1.x), Mathf.RoundToInt (p1.y), Mathf.RoundToInt (p1.z));
							p1r.x = Mathf.Clamp (p1r.x, 0, size - 1);
							p1r.y = Mathf.Clamp (p1r.y, 0, size - 1);
							p1r.z = Mathf.Clamp (p1r.z, 0, size - 1);
							// Places the marker just outside the face and points it into the cube.
							p1t.position = p1r + hit.normal * 0.56f;
							p1t.LookAt (p1r - hit.normal);
							faceNormal = hit.normal;
						}else{
							// Clicking the marker again cancels the pending selection.
							if(hit.transform == p1t){
								p1 = Vector3.zero;
								p1t.position = -Vector3.up*1000;
							}else{
								// Second click: the drag direction from the first point picks the
								// slice and turn sign. The face normal saved in faceNormal decides
								// which axes count, and opposite faces flip the sign so the slice
								// follows the drag.
								Vector3 drag = (hit.point - p1).normalized;
								emp.LookAt(drag);
								//onSide 1
								if(faceNormal.z < -0.7f){
									Debug.Log("Side1");
									if(drag.y < -0.5f){
										StartCoroutine(rotateAroundRight(Mathf.RoundToInt(p1.x),true,-1));
									}else if(drag.y > 0.5f){
										StartCoroutine(rotateAroundRight(Mathf.RoundToInt(p1.x),true,1));
									}else if(drag.x > 0.5f){
										StartCoroutine(rotateAroundUp(Mathf.RoundToInt(p1.y),true,-1));
									}else if(drag.x < -0.5f){
										StartCoroutine(rotateAroundUp(Mathf.RoundToInt(p1.y),true,1));
									}
								}else if(faceNormal.x > 0.7f){
									//onSide2
									Debug.Log("Side2");
									if(drag.y < -0.5f){
										StartCoroutine(rotateAroundForward(Mathf.RoundToInt(p1.z),true,-1));
									}else if(drag.y > 0.5f){
										StartCoroutine(rotateAroundForward(Mathf.RoundToInt(p1.z),true,1));
									}else if(drag.z > 0.5f){
										StartCoroutine(rotateAroundUp(Mathf.RoundToInt(p1.y),true,-1));
									}else if(drag.z < -0.5f){
										StartCoroutine(rotateAroundUp(Mathf.RoundToInt(p1.y),true,1));
									}
								}else if(faceNormal.z > 0.7f){
									//onSide3
									Debug.Log("Side3");
									if(drag.y < -0.5f){
										StartCoroutine(rotateAroundRight(Mathf.RoundToInt(p1.x),true,1));
									}else if(drag.y > 0.5f){
										StartCoroutine(rotateAroundRight(Mathf.RoundToInt(p1.x),true,-1));
									}else if(drag.x > 0.5f){
										StartCoroutine(rotateAroundUp(Mathf.RoundToInt(p1.y),true,1));
									}else if(drag.x < -0.5f){
										StartCoroutine(rotateAroundUp(Mathf.RoundToInt(p1.y),true,-1));
									}
								}else if(faceNormal.x < -0.7f){
									//onSide4
									Debug.Log("Side4");
									if(drag.y < -0.5f){
										StartCoroutine(rotateAroundForward(Mathf.RoundToInt(p1.z),true,1));
									}else if(drag.y > 0.5f){
										StartCoroutine(rotateAroundForward(Mathf.RoundToInt(p1.z),true,-1));
									}else if(drag.z > 0.5f){
										StartCoroutine(rotateAroundUp(Mathf.RoundToInt(p1.y),true,1));
									}else if(drag.z < -0.5f){
										StartCoroutine(rotateAroundUp(Mathf.RoundToInt(p1.y),true,-1));
									}
								}else if(faceNormal.y > 0.1f){
									//onTop
									if(emp.right.x > 0.7f){
										StartCoroutine(rotateAroundRight(Mathf.RoundToInt(p1.x),true,1));
									}else if(emp.right.x < -0.7f){
										StartCoroutine(rotateAroundRight(Mathf.RoundToInt(p1.x),true,-1));
									}		
									if(emp.right.z > 0.7f){
										StartCoroutine(rotateAroundForward(Mathf.RoundToInt(p1.z),true,1));
									}else if(emp.right.z < -0.7f){
										StartCoroutine(rotateAroundForward(Mathf.RoundToInt(p1.z),true,-1));
									}		
								}else if(faceNormal.y < 0.1f){
									//onBottom
									if(emp.right.x > 0.7f){
										StartCoroutine(rotateAroundRight(Mathf.RoundToInt(p1.x),true,-1));
									}else if(emp.right.x < -0.7f){
										StartCoroutine(rotateAroundRight(Mathf.RoundToInt(p1.x),true,1));
									}		
									if(emp.right.z > 0.7f){
										StartCoroutine(rotateAroundForward(Mathf.RoundToInt(p1.z),true,-1));
									}else if(emp.right.z < -0.7f){
										StartCoroutine(rotateAroundForward(Mathf.RoundToInt(p1.z),true,1));
									}		
								}
								// Any second click that is not on the marker clears the selection,
								// even one whose drag matched no direction.
								p1 = Vector3.zero;
								p1t.position = -Vector3.up*1000;
							}
						}
					}
				}
			}
				
		}
	}
	/// <summary>
	/// Waits for both sounds, then loads the save or runs RandomInter random turns before switching
	/// to Gaming.
	/// </summary>
	IEnumerator randomize(){
		Creator.state = Creator.GameState.Loading;
		while(moveSound == null || winSound == null){
			yield return null;
		}
		if (RandomInter < 0) {
			CubeRubik.LoadGame (size);
			UpdateCels ();
		} else {
			for (int i = 0; i < RandomInter; i++) {
				// StartCoroutine runs the rotate method up to its first yield, so isLock is
				// already true when the next iteration reaches this wait.
				while (isLock)
					yield return null;
				// Integer Random.Range excludes its maximum: axis is 0–2, slice is 0 to size-1,
				// and the sign is +1 or -1.
				int axis = UnityEngine.Random.Range (0, 3);
				switch (axis) {
				case 0:
					StartCoroutine (rotateAroundRight (UnityEngine.Random.Range (0, size), false, UnityEngine.Random.Range (0, 2) == 0 ? 1 : -1));
					break;
				case 1:
					StartCoroutine (rotateAroundUp (UnityEngine.Random.Range (0, size), false, UnityEngine.Random.Range (0, 2) == 0 ? 1 : -1));
					break;
				case 2:
					StartCoroutine (rotateAroundForward (UnityEngine.Random.Range (0, size), false, UnityEngine.Random.Range (0, 2) == 0 ? 1 : -1));
					break;
				default:
					break;
				}
			}
		}
		// Gaming is set right after the last shuffle turn starts; Update still waits on isLock
		// until that turn ends.
		Creator.state = Creator.GameState.Gaming;
	}
	bool isLock=false;
	/// <summary>
	/// Turns the pieces at x == slice 90 degrees times mul around the pivot. byPlayer true is a player
	/// move at 180 degrees/s with sound; false is a silent shuffle move that speeds up with size.
	/// isLock blocks input and shuffling until it ends.
	/// </summary>
	IEnumerator rotateAroundRight(int slice,bool byPlayer,int mul){
		isLock = true;
		// The pivot is reset before parenting so the pieces keep their current offsets from it.
		center.localEulerAngles = Vector3.zero;
		for (int j = 0; j < size; j++) {
			for (int i = 0; i < size; i++) {
				if(cube[slice,j,i] != null)
					cube[slice,j,i].transform.parent = center;
			}
		}
		float rot=0;
		while (rot < 90) {
			if(byPlayer){
				rot += Time.deltaTime*180;
				// Volume rises and falls over the turn: rot 0 gives 0, rot 15 gives 0.5, and 30–60
				// gives 1 after clamping. A player turn runs at 180°/s, so it takes 0.5 s.
				moveSound.volume = Mathf.Clamp01((45 - Mathf.Abs(rot-45))/30);
			}else{
				// Shuffle speed grows with size: size 3 turns at 600°/s, about 0.15 s for 90
				// degrees.
				rot += Time.deltaTime*200*size;
			}
			center.localEulerAngles = new Vector3(rot*mul,0,0);
			yield return null;
		}
		moveSound.volume = 0;
		// Snaps to exactly 90 degrees, because the last frame's step can overshoot.
		center.localEulerAngles = new Vector3(90*mul,0,0);
		yield return null;
		for (int j = 0; j < size; j++) {
			for (int i = 0; i < size; i++) {
				if(cube[slice,j,i] != null)
					cube[slice,j,i].transform.parent = null;
			}
		}
		// Setting parent to null keeps each piece's world pose, so the pivot can go back to zero
		// for the next turn.
		center.localEulerAngles = Vector3.zero;
		UpdateCels ();
		isLock = false;
	}
	/// <summary>
	/// Same steps as rotateAroundRight, for pieces with y == slice, turning about the Y axis.
	/// </summary>
	IEnumerator rotateAroundUp(int slice,bool byPlayer,int mul){
		isLock = true;
		center.localEulerAngles = Vector3.zero;
		for (int j = 0; j < size; j++) {
			for (int i = 0; i < size; i++) {
				if(cube[j,slice,i] != null)
					cube[j,slice,i].transform.parent = center;
			}
		}
		float rot=0;
		while (rot < 90) {
			if(byPlayer){
				rot += Time.deltaTime*180;
				moveSound.volume = Mathf.Clamp01((45 - Mathf.Abs(rot-45))/30);
			}else{
				rot += Time.deltaTime*200*size;
			}
			center.localEulerAngles = new Vector3(0,rot*mul,0);
			yield return null;
		}
		moveSound.volume = 0;
		center.localEulerAngles = new Vector3(0,90*mul,0);
		yield return null;
		for (int j = 0; j < size; j++) {
			for (int i = 0; i < size; i++) {
				if(cube[j,slice,i] != null)
					cube[j,slice,i].transform.parent = null;
			}
		}
		center.localEulerAngles = Vector3.zero;
		UpdateCels ();
		isLock = false;
	}
	/// <summary>
	/// Same steps as rotateAroundRight, for pieces with z == slice, turning about the Z axis.
	/// </summary>
	IEnumerator rotateAroundForward(int slice,bool byPlayer,int mul){
		isLock = true;
		center.localEulerAngles = Vector3.zero;
		for (int j = 0; j < size; j++) {
			for (int i = 0; i < size; i++) {
				if(cube[j,i,slice] != null)
					cube[j,i,slice].transform.parent = center;
			}
		}
		float rot=0;
		while (rot < 90) {
			if(byPlayer){
				rot += Time.deltaTime*180;
				moveSound.volume = Mathf.Clamp01((45 - Mathf.Abs(rot-45))/30);
			}else{
				rot += Time.deltaTime*200*size;
			}
			center.localEulerAngles = new Vector3(0,0,rot*mul);
			yield return null;
		}
		moveSound.volume = 0;
		center.localEulerAngles = new Vector3(0,0,90*mul);
		yield return null;
		for (int j = 0; j < size; j++) {
			for (int i = 0; i < size; i++) {
				if(cube[j,i,slice] != null)
					cube[j,i,slice].transform.parent = null;
			}
		}
		center.localEulerAngles = Vector3.zero;
		UpdateCels ();
		isLock = false;
	}
	/// <summary>
	/// Clears the array, then snaps every Player-tagged piece to whole coordinates and stores it at
	/// that cell, which also removes drift from the animation.
	/// </summary>
	public void UpdateCels(){
		for (int j = 0; j < size; j++) {
			for (int i = 0; i < size; i++) {
				for (int z = 0; z < size; z++) {
					cube[j,i,z]=null;
				}
			}
		}
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Player")) {
			int rx = Mathf.RoundToInt (go.transform.position.x);
			int ry = Mathf.RoundToInt (go.transform.position.y);
			int rz = Mathf.RoundToInt (go.transform.position.z);
			go.transform.position=new Vector3(rx,ry,rz);
			cube [rx, ry, rz] = go;
		}

		// The check runs only in Gaming, so shuffle turns cannot count as a win.
		if (Creator.state == Creator.GameState.Gaming && CubeRubik.TestWin ()) {
			Creator.state = Creator.GameState.Win;
			Records record = FindObjectOfType(typeof(Records)) as Records;
			record.SubmitScore(Creator.time,size);
			if (winSound != null) {
				winSound.volume = 1;
				winSound.Play ();
			}
			// Disabling this component stops Update from taking more clicks.
			this.enabled=false;
		}
	}


}
