/*
 * Counts a match clock down in hours, minutes and seconds and shows the remaining fraction as a
 * radial fill. When the clock runs out, it finds the highest chest totals and loads the end scene.
 * Update runs the countdown before the visual, so the fill reflects this frame's time. StopWatch
 * holds the three mutable parts, and SubstactTime borrows from the next larger part when a smaller
 * one runs out. The winners are saved under the "winners" key as zero-based chest indices, which
 * WinScreen reads back to pick its icons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Plain holder for the remaining hours, minutes and seconds; each part is a float that can be set
/// freely.
/// </summary>
public class StopWatch {

    public StopWatch(float _hours, float _minutes, float _seconds) {
        this.hours = _hours;
        this.minutes = _minutes;
        this.seconds = _seconds;
    }

    public float hours { get; set; }
    public float minutes { get; set; }
    public float seconds { get; set; }
}

public class CircularTimer : MonoBehaviour {

    // Timer
    public Vector3 timeUntillGameEnds;
    public int sceneToLoadWhenGameIsOver;
    private StopWatch timeLeft;
    /// <summary>
    /// Floor for the seconds part; nothing here assigns it, so it keeps its default of 0.
    /// </summary>
    private float smallestTimeValue;
    private bool timeEnded;
    private int secondSubstractionAmount = 1;
    private int minuteSubstactionAmount = 1;
    private int hourSubstractionAmount = 1;
    /// <summary>
    /// Serves as both seconds per minute and minutes per hour, and is squared to give seconds per
    /// hour.
    /// </summary>
    private int fullMinuteAndHourAmount = 60;

    // Visual
    public Image timerVisual;

    // Win Conditions
    public TreasureChestScript[] allTreasures;
    private float[] moneyArray;

    public float test;

    private void Update() {
        SubstactTime();
        UpdateCircularTimeVisual();
    }

    /// <summary>
    /// timeUntillGameEnds packs the start time as x hours, y minutes and z seconds.
    /// </summary>
    void Start() {
        timeLeft = new StopWatch(timeUntillGameEnds.x, timeUntillGameEnds.y, timeUntillGameEnds.z);
    }

    private void SubstactTime() {
        float secondSubstractionAmountTime = secondSubstractionAmount * Time.deltaTime;

        // Seconds drop by deltaTime while they stay above the floor. Otherwise one minute is
        // borrowed and seconds reset to 60, or else one hour is borrowed and minutes reset to 60.
        // For example, 0h 1m 0.01s with a 0.016 step becomes 0h 0m 60s.
        if (timeLeft.seconds > smallestTimeValue + secondSubstractionAmountTime) {
            timeLeft.seconds -= secondSubstractionAmountTime;
        }
        else if (timeLeft.minutes >= minuteSubstactionAmount) {
            timeLeft.minutes -= minuteSubstactionAmount;
            timeLeft.seconds = fullMinuteAndHourAmount;
        }
        else if (timeLeft.hours >= hourSubstractionAmount) {
            timeLeft.hours -= hourSubstractionAmount;
            timeLeft.minutes = fullMinuteAndHourAmount;
        }
        else {
            // The array is allocated once, but the totals are re-read on every frame that reaches
            // this branch.
            if (!timeEnded) {
                moneyArray = new float[allTreasures.Length];
                timeEnded = true;
            }

            // Save Money
            for (int i = 0; i < allTreasures.Length; i++) {
                moneyArray[i] = allTreasures[i].money;
            }

            // Check if there were ties
            List<int> winnerIds;
            // winnerIds receives one or more zero-based chest indices; every tied index is
            // included.
            bool wasThereATie = CheckForTie(moneyArray, out winnerIds);

            PlayerPrefsX.SetIntArray("winners", winnerIds.ToArray());
            SceneManager.LoadScene(sceneToLoadWhenGameIsOver);
        }
    }

    /// <summary>
    /// Remaining time over starting time, e.g. 90 of 180 seconds gives 0.5: a half-filled circle
    /// coloured midway between red and green.
    /// </summary>
    private void UpdateCircularTimeVisual() {
        float currentTimeInSeconds = HoursMinutesAndSecondsToSeconds(timeLeft.hours, timeLeft.minutes, timeLeft.seconds);
        float inputTimeInSeconds = HoursMinutesAndSecondsToSeconds(timeUntillGameEnds.x, timeUntillGameEnds.y, timeUntillGameEnds.z);

        float visualPercentage = currentTimeInSeconds / inputTimeInSeconds;

        timerVisual.fillAmount = visualPercentage;
        timerVisual.color = Color.Lerp(Color.red, Color.green, visualPercentage);
    }

    /// <summary>
    /// Adds minutes times 60 and hours times 3600, e.g. 1h 2m 3s gives 3 + 120 + 3600 = 3723.
    /// </summary>
    private float HoursMinutesAndSecondsToSeconds(float _hours, float _minutes, float _seconds) {
        float returnValue = _seconds;

        returnValue += _minutes * fullMinuteAndHourAmount;
        returnValue += _hours * Mathf.Pow(fullMinuteAndHourAmount, 2);

        return returnValue;
    }

    /// <summary>
    /// Strict greater-than keeps the first of equal totals. The result is 1-based, e.g. [3, 7, 7]
    /// gives 2, and an empty array gives 0.
    /// </summary>
    private int ComparePlayerMoney(float[] _treasureChestMoneys) {
        int highestMoneyID = -1;
        float highestMoney = -1;
        for (int i = 0; i < _treasureChestMoneys.Length; i++) {
            if (_treasureChestMoneys[i] > highestMoney) {
                highestMoney = _treasureChestMoneys[i];
                highestMoneyID = i;

            }
        }
        return highestMoneyID + 1;
    }

    /// <summary>
    /// Collects the first highest index, then every other index with the same total. For example,
    /// [5, 8, 8, 2] yields [1, 2] and returns true.
    /// </summary>
    private bool CheckForTie(float[] _treasureChestMoneys, out List<int> _playersThatWon) {
        _playersThatWon = new List<int>();
        bool didTie = false;
        float highestMoney = -1;
        int highestMoneyID = -1;

        //Find Player with highest money
        for (int i = 0; i < _treasureChestMoneys.Length; i++) {
            if (_treasureChestMoneys[i] > highestMoney) {
                highestMoney = _treasureChestMoneys[i];
                highestMoneyID = i;
            }
        }
        // The first highest index always goes in first; with an empty array it is -1.
        _playersThatWon.Add(highestMoneyID);

        //Check for ties
        for (int i = 0; i < _treasureChestMoneys.Length; i++) {
            if (_treasureChestMoneys[i] == highestMoney && i != highestMoneyID) {
                didTie = true;
                _playersThatWon.Add(i);
            }

        }
        return didTie;
    }


}
