using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Replaces the sprite once at start, either with UCS at chance UCC or with a random entry of
/// possibleSprites.
/// </summary>
public class Visual_ChooseSprite : MonoBehaviour {

	public Sprite UCS; // Unique Custom Sprite
	public float UCC; // Unique Custom Chance

	// Use this for initialization
	void Start () {
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer> ();
		if (spriteRenderer) {
			regular = true;
			// Random.value is in [0,1], so UCC of 0 never picks UCS and UCC above 1 always does
			// when UCS is set.
			if (Random.value < UCC) {
				if (UCS) {
					spriteRenderer.sprite = UCS;
					regular = false;
				}
			}
			if (regular) {
				spriteRenderer.sprite = possibleSprites [Random.Range (0, possibleSprites.Length)];
			}
		} else {
			Debug.LogWarning ("Superfluous script, no SpriteRenderer attached.");
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public Sprite[] possibleSprites = new Sprite[2];
	private bool regular = true;
}
