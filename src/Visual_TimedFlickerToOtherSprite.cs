/*
 * Swaps the sprite to flickerSprite after a random wait, then back to originalSprite after
 * flickerTime, and repeats. Awake seeds both timers. Update counts down only the timer for the
 * current state, so the waiting phase and the flicker phase alternate.
 */
using UnityEngine;
using UnityEngine.UI;

public class Visual_TimedFlickerToOtherSprite : MonoBehaviour {

    [SerializeField] private Sprite originalSprite;
    [SerializeField] private Sprite flickerSprite;
    [SerializeField] private float flickerTime;
    [SerializeField] private float minimumTimeBetweenFlickers;
    [SerializeField] private float maximumTimeBetweenFlickers;
    private float timeLeftTilFlicker;
    private float timeLeftTilOriginal;
    private bool showingFlickerImage;
    private SpriteRenderer spriteRenderer;

    private void Awake() {
        // The first wait is drawn between the two bounds; for example, 2 and 5 give a wait of 2 to
        // 5 seconds.
        timeLeftTilFlicker = Random.Range( minimumTimeBetweenFlickers, maximumTimeBetweenFlickers );
        timeLeftTilOriginal = flickerTime;
    }

    private void Update() {
        if( !showingFlickerImage ) {
            timeLeftTilFlicker -= Time.deltaTime;
            if( timeLeftTilFlicker <= 0 ) {
                // The next wait is drawn when the flicker starts, but it only counts down after
                // the original sprite returns.
                timeLeftTilFlicker = Random.Range( minimumTimeBetweenFlickers, maximumTimeBetweenFlickers );
                timeLeftTilOriginal = flickerTime;
                GetSpriteRenderer().sprite = flickerSprite;
                showingFlickerImage = true;
            }
        } else {
            timeLeftTilOriginal -= Time.deltaTime;
            if( timeLeftTilOriginal <= 0 ) {
                timeLeftTilOriginal = flickerTime;
                GetSpriteRenderer().sprite = originalSprite;
                showingFlickerImage = false;
            }
        }
    }

    private SpriteRenderer GetSpriteRenderer() {
        // The renderer is looked up again on each sprite swap, and this overwrites the cached
        // field every call.
        spriteRenderer = GetComponent<SpriteRenderer>();
        if( spriteRenderer == null ) {
            Debug.LogWarning( "No Sprite Renderer attached to gameObject to which this script is attached. Please add a sprite renderer or remove this script." );
        }
        return spriteRenderer;
    }

}
