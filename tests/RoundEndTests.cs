/*
 * Plays rounds to their end in scenes 1, 3 and 0 and checks the timers, how winners are chosen,
 * the winner screen in scene 2, and restarting. Round starts a scene, plays any lines given, then
 * writes totals straight into Chest1 to Chest4 so they decide the winners. Results are read from
 * the console text in Play.Output, from Engine.scene and from PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class RoundEndTests
{
    static Host Round(int scene, int[] chests, params string[] before)
    {
        Host host = Scene(scene, before);
        // chests[i] goes to chest i + 1, so the array must hold four totals in chest order.
        for (int i = 0; i < 4; i++) Get<TreasureChestScript>($"Chest{i + 1}").money = chests[i];
        return host;
    }

    [Fact]
    public void TheRingEmptiesTowardsRedAndNamesTheRichestChestWhenTimeIsSpent()
    {
        Host host = Round(1, new[] { 1, 0, 5, 2 }).Then("900");
        Image ring = Get<Image>("TimerRing");
        Assert.InRange(ring.fillAmount, 0.48f, 0.52f);
        Assert.InRange(ring.color.r, 0.48f, 0.52f);
        Assert.InRange(ring.color.g, 0.48f, 0.52f);

        // With chest 3 richest at 5, scene 2 logs winners=[2], the zero-based index of chest 3,
        // and only WinnerIcon3 of these two exists.
        host.Then("910");
        Assert.Contains("== scene 2 loaded, saved winners=[2]", Output.ToString());
        Assert.Equal(2, Engine.scene);
        Assert.NotNull(GameObject.Find("WinnerIcon3"));
        Assert.Null(GameObject.Find("WinnerIcon1"));
    }

    [Fact]
    public void ATieListsEveryRichestChestTheFirstOfThemFirst()
    {
        // Chests 2 and 4 tie at 4, so the list holds their zero-based indices 1 and 3, lowest
        // first.
        Round(1, new[] { 1, 4, 0, 4 }).Then("1810");
        Assert.Contains("saved winners=[1,3]", Output.ToString());
    }

    [Fact]
    public void TheRingBorrowsAMinuteWhenItsSecondsRunOut()
    {
        Host host = Scene(1);
        // Remaining time is written straight into the timer. When its seconds run out the round
        // continues in scene 1 and the ring starts nearly full again.
        Get<CircularTimer>("Timer").timeUntillGameEnds = new Vector3(0, 1, 0.1f);
        host.Then("20");
        Assert.Equal(1, Engine.scene);
        Assert.True(Get<Image>("TimerRing").fillAmount > 0.95f);
    }

    [Fact]
    public void TheTextClockCountsDownAndLoadsTheMatchWithOneRichestChest()
    {
        // Here PlayerPrefs "winner" holds 2, the one-based number of chest 2, unlike the
        // zero-based list that scene 2 logs.
        Host host = Round(3, new[] { 0, 3, 1, 0 }).Then("75");
        Assert.Equal("00:58", Get<Text>("ClockText").text);

        host.Then("3530");
        Assert.Equal(1, Engine.scene);
        Assert.Equal(2, PlayerPrefs.GetInt("winner"));
    }

    [Fact]
    public void TheTextClockStaysAtZeroOnATieUntilAChestPullsAhead()
    {
        // Chests 1 and 3 tie at 2, so the clock holds at 00:00 in scene 3. Raising chest 3 and
        // playing one empty line then loads scene 1 with winner 3.
        Host host = Round(3, new[] { 2, 0, 2, 0 }).Then("3700");
        Assert.Equal(3, Engine.scene);
        Assert.Equal("00:00", Get<Text>("ClockText").text);

        Get<TreasureChestScript>("Chest3").money = 3;
        host.Then("");
        Assert.Equal(1, Engine.scene);
        Assert.Equal(3, PlayerPrefs.GetInt("winner"));
    }

    [Fact]
    public void EachWinnerConfirmsWithItsStealButtonThenTheStartScreenOpens()
    {
        Host host = Round(0, new[] { 0, 3, 3, 0 }, ChooseControllers).Then("1810");
        Assert.NotNull(GameObject.Find("WinnerIcon2"));
        Assert.NotNull(GameObject.Find("WinnerIcon3"));
        Assert.Null(GameObject.Find("WinnerIcon1"));

        // Space is keyboard 1's, whose chest did not win, so only KeypadEnter from player 2 clears
        // a hint. One confirmation is still outstanding, so scene 2 stays.
        host.Then("Space", "KeypadEnter");
        Assert.Null(GameObject.Find("ConfirmHint2"));
        Assert.NotNull(GameObject.Find("ConfirmHint1"));
        Assert.Equal(2, Engine.scene);

        // Pad 3's A confirms the last winner; the start screen opens with no binding holder left,
        // so slots are claimed afresh.
        host.Then("360_AButton_03");
        Assert.Equal(0, Engine.scene);
        Assert.Null(Object.FindObjectOfType<ControllerBindingHolder>());
    }

    [Fact]
    public void PressingRTwiceInTimeRestartsAndAnotherKeyOrAWaitStartsTheCountAgain()
    {
        // R, an empty line, then R again restarts to scene 0 from inside the match and drops the
        // binding holder.
        Scene(0, ChooseControllers).Then("R", "", "R");
        Assert.Equal(0, Engine.scene);
        Assert.Null(Object.FindObjectOfType<ControllerBindingHolder>());

        // Space between the first two presses, then the wait of 40, each break the pair, so no
        // restart happens and scene 1 remains.
        Scene(1, "R", "Space", "R", "40", "R");
        Assert.Equal(1, Engine.scene);
    }
}
