/*
 * Unity component whose Awake and Update bodies are empty, adding no runtime behaviour.
 */
using UnityEngine;
using UnityEngine.UI;


public class CameraBackgroundAlpha : MonoBehaviour {

	void Awake () {
  
	}
  
    void Update () {
 
	}
 
}
