/*
 * Shows an icon for each winner index stored under "winners", then waits for every winner to press
 * the steal button before calling Restart. Awake reads and clears the list, marks the winners and
 * builds input for four players. Update hides a winner's button on their press and counts the
 * confirmations.
 */
using UnityEngine;

public class WinScreen : MonoBehaviour
{
    public GameObject[] playerIcons;
    public GameObject[] buttons;
    [SerializeField]
    private RestartGame restartGame;
    private int[] winners;
    private int winnersConfirmed;
    private bool[] playerWon = new bool[4];
    private PlayerInput[] playerInputs = new PlayerInput[4];

    private void Awake()
    {
        winners = PlayerPrefsX.GetIntArray("winners");
        PlayerPrefsX.SetIntArray("winners", new int[] { });
        for (int i = 0; i < playerWon.Length; i++)
        {
            playerWon[i] = false;
        }
        foreach (int w in winners)
        {
            playerIcons[w].SetActive(true);
            playerWon[w] = true;
        }

        ControllerBindingHolder holder = FindObjectOfType<ControllerBindingHolder>();

        for (int i = 0; i < playerWon.Length; i++)
        {
            if (holder != null)
            {
                // Array indices are 0-based, but player ids for bindings and controllers start at
                // 1.
                playerInputs[i] = holder.Binding.GetInput(i + 1);
            }
            else
            {
                playerInputs[i] = new PlayerInput(PlayerControlType.XBox360, i+1);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        for (int _player = 0; _player < playerWon.Length; _player++)
        {
            // playerWon is cleared on confirmation, so each winner is counted once.
            if (playerWon[_player] == true && playerInputs[_player].IsStealButtonDown())
            {
                buttons[_player].SetActive(false);
                playerWon[_player] = false;
                winnersConfirmed++;
            }
        }

        // With an empty winners list, this is true on the first frame.
        if (winnersConfirmed == winners.Length)
        {
            restartGame.Restart();
        }
    }
}
