/*
 * Restarts from scene 0 when R is pressed twice within maxTimeBetweenPresses, or when Restart is
 * called directly, as WinScreen does. Any other key between the presses, or letting the window
 * lapse, resets the count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartGame : MonoBehaviour
{
    [SerializeField]
    private float maxTimeBetweenPresses;
    private float timeLeftToPressAgain;
    private int consecutiveRPresses;

    public void Restart()
    {
        ControllerBindingHolder holder = FindObjectOfType<ControllerBindingHolder>();
        if (holder != null)
        {
            Destroy(holder.gameObject);
        }

        SceneManager.LoadScene(0);
    }

    void Update()
    {
        var wasRPressed = Input.GetKeyDown(KeyCode.R);
        if (wasRPressed)
        {
            consecutiveRPresses++;
            timeLeftToPressAgain = maxTimeBetweenPresses;
        }

        // With maxTimeBetweenPresses 0.5, a second R 0.3 seconds after the first brings the count
        // to 2 and restarts. After 0.6 seconds the count has already gone back to 0, so it only
        // reaches 1.
        if (consecutiveRPresses >= 2)
        {
            Restart();
        }

        timeLeftToPressAgain -= Time.deltaTime;
        if(timeLeftToPressAgain <= 0)
        {
            consecutiveRPresses = 0;
        }

        if(Input.anyKeyDown && !wasRPressed)
        {
            consecutiveRPresses = 0;
        }
    }
}
