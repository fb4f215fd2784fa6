/*
 * Runs a single countdown of maxTimeInMinutes and shows it as "MM:SS". When time is up, it freezes
 * the display at 00:00 and snapshots each chest's money. Once the highest total is unique, it
 * stores the 1-based winner under "winner" and loads scene 1. ComparePlayerMoney and CheckForTie
 * both scan the same snapshot array.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Main : MonoBehaviour {

    // Timer related
    public Text timeText;
    private float time;
    public int maxTimeInMinutes = 1;

    // Win Conditions
    public TreasureChestScript[] allTreasures;
    private bool Tie;
    private float[] moneyArray;
    private bool timeEnded;

    void Start() {
        // The countdown is kept in seconds.
        time = Minutes2Seconds(maxTimeInMinutes);
    }

    void Update() {
        // Testing the next step before subtracting keeps time from going below zero.
        if (time - Time.deltaTime <= 0) {
            // The chest totals are read when time runs out, and again each frame while the top
            // total is tied, so money stored then can break the tie.
            if (!timeEnded) {
                timeText.text = "00:00";
                time = 0;
                moneyArray = new float[allTreasures.Length];

                // Save Money
                for (int i = 0; i < allTreasures.Length; i++) {
                    moneyArray[i] = allTreasures[i].money;
                }
                timeEnded = true;
            }


            Tie = CheckForTie(moneyArray);
            timeEnded = !Tie;

            // Only a unique top total ends the match; on a tie the scene stays and the check
            // repeats next frame.
            if (!Tie) {
                Debug.Log("change scene");
                PlayerPrefs.SetInt("winner", ComparePlayerMoney(moneyArray));
                SceneManager.LoadScene(1);
            }
        }
        else {
            time = time - Time.deltaTime;

            // Truncates to whole seconds first, e.g. 75.4 becomes 75, which is 1 minute 15
            // seconds, shown as "01:15".
            int seconds = (int)time % 60;
            int minutes = (int)time / 60;
            string secondsText, minutesText;

            if (seconds < 10)
                secondsText = "0" + seconds;
            else
                secondsText = "" + seconds;

            if (minutes < 10)
                minutesText = "0" + minutes;
            else
                minutesText = "" + minutes;

            timeText.text = minutesText + ":" + secondsText;
        }
    }

    /// <summary>
    /// Rounds to whole minutes, e.g. 90 seconds gives 1.5, which RoundToInt makes 2.
    /// </summary>
    private float Seconds2Minutes(float _time) {
        return Mathf.RoundToInt(_time / 60);
    }

    private float Minutes2Seconds(float _time) {
        return _time * 60;
    }

    //Checks which Player has the most money 
    private int ComparePlayerMoney(float[] _treasureChestMoneys) {
        int highestMoneyID = -1;
        float highestMoney = -1;
        // Strict greater-than keeps the first of equal totals, and the index is returned 1-based,
        // e.g. [3, 7, 7] gives 2.
        for (int i = 0; i < _treasureChestMoneys.Length; i++) {
            if (_treasureChestMoneys[i] > highestMoney) {
                highestMoney = _treasureChestMoneys[i];
                highestMoneyID = i;

            }
        }
        return highestMoneyID + 1;
    }

    /// <summary>
    /// Returns true only when another index shares the top total, e.g. [4, 9, 9] gives true and [9,
    /// 4, 2] gives false.
    /// </summary>
    private bool CheckForTie(float[] _treasureChestMoneys) {
        bool returnTie = false;
        float highestMoney = -1;
        int highestMoneyID = -1;

        //Find Player with highest money
        for (int i = 0; i < _treasureChestMoneys.Length; i++) {
            if (_treasureChestMoneys[i] > highestMoney) {
                highestMoney = _treasureChestMoneys[i];
                highestMoneyID = i;
            }
        }

        //Check for ties
        for (int i = 0; i < _treasureChestMoneys.Length; i++) {
            if (_treasureChestMoneys[i] == highestMoney && i != highestMoneyID) {
                returnTie = true;
            }

        }
        return returnTie;
    }
}
