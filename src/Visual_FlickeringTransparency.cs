/*
 * Sets the sprite's alpha every intervalSeconds to a random fraction of the alpha it had at Start,
 * so it flickers; without a SpriteRenderer it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Visual_FlickeringTransparency : MonoBehaviour {

	public float intervalSeconds = .1f;
	private float intervaltimeleft;

	private SpriteRenderer SR;
	private float originalAlpha = 1;

	// Use this for initialization
	void Start () {
		SR = GetComponent<SpriteRenderer> ();
		if (SR) {
			originalAlpha = SR.color.a;
		}
	}
	
	// Update is called once per frame
	void Update () {
		intervaltimeleft -= Time.deltaTime;
		// Time left starts at zero, so the first change comes on the first frame.
		if (intervaltimeleft <= 0) {
			intervaltimeleft = intervalSeconds;
			if (SR) {
				SR.color = new Color (SR.color.r, SR.color.g, SR.color.b, Random.value*originalAlpha);
			}
		} 
	}
}
