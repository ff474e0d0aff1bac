/*
 * Orbits a camera and directional light around this object. Start creates them and a
 * background-colour coroutine. Each Update turns the pivot from a mouse drag or a win spin, zooms
 * on scroll, and eases the camera's position and colour.
 */
using UnityEngine;
using System.Collections;

public class CameraControll : MonoBehaviour{
  Camera cam;
  Light _light;
  public float Distance=5;
	public float minDistance=2;
	public float maxDistance=5;
  
  float rx=-30;
  float ry=-135;
  Color targetColor;
  IEnumerator randomBG(){
    while(true){
      // Green stays at 0.3 while red and blue fall within 0 to 1/3, so backgrounds lean green; a
      // new target is picked every 5 to 15 seconds.
      targetColor=new Color(Random.value/3,0.3f,Random.value/3);
      yield return new WaitForSeconds(5+10*Random.value);
    }
  }
  
  void Start(){
    name="CameraControll";
    cam=new GameObject().AddComponent<Camera>();
    cam.tag="MainCamera";
    cam.clearFlags=CameraClearFlags.Skybox;
    cam.gameObject.AddComponent<AudioListener>();
    
    _light=new GameObject().AddComponent<Light>();
    _light.transform.parent=cam.transform;
    
    _light.type=LightType.Directional;
    _light.intensity=1.6f;
    StartCoroutine(randomBG());
  }
	
	void Update(){
    if(Creator.state==Creator.GameState.Win){
      ry+=Time.deltaTime*30;
      rx=Mathf.Lerp(rx,-30,Time.deltaTime);
    }else if(Input.GetButton("Fire2")){
      ry+=Input.GetAxis("Mouse X")*PlayerPrefs.GetFloat("Sencer",1);
      rx-=Input.GetAxis("Mouse Y")*PlayerPrefs.GetFloat("Sencer",1);
    }
    // Pitch is held within ±85 degrees so the view never turns straight up or down, where LookAt
    // with Vector3.up breaks down.
    rx=Mathf.Clamp(rx, -85, 85);
    Distance-=Input.GetAxis("Mouse ScrollWheel")*Time.deltaTime*800;
		Distance=Mathf.Clamp(Distance,minDistance,maxDistance);
		
		_light.range=Distance*10;
    
    cam.transform.position=Vector3.Lerp(cam.transform.position,transform.position+transform.forward*Distance,Time.deltaTime*30);
    cam.transform.LookAt(transform.position,Vector3.up);
    transform.eulerAngles=new Vector3(rx,Mathf.Repeat(ry,360),0);
    cam.backgroundColor=Color.Lerp(cam.backgroundColor,targetColor,Time.deltaTime/3);
	}
}
