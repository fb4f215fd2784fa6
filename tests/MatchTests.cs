/*
 * Drives a whole match from the start screen and checks movement, money, walls, the door, the
 * camera, the minimap and the props by reading named scene objects after batches of input lines.
 * Each test builds its match with Match, which plays ChooseControllers on scene 0 and then the
 * test's own lines on the same Host. Player looks up a Player component by its numbered object
 * name. A test may call Match again partway through, which starts a new Host and a new console
 * writer through Play.Scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MatchTests
{
    /// <summary>
    /// ChooseControllers binds keyboard 1, keyboard 2, pad 3 and the mouse, and StartScreenTests
    /// shows its last click loading scene 1. So lines passed here are played inside the match.
    /// </summary>
    static Host Match(params string[] lines) => Scene(0, ChooseControllers).Then(lines);

    static Player Player(int id) => Get<Player>("Player" + id);

    [Fact]
    public void EachPlayerMovesWithItsOwnControllerAndMoreSlowlyWithMoney()
    {
        Host host = Match();
        // Money is set before any movement, so player 2 carries it for the whole input line that
        // follows.
        Player(2).money = 10;
        // One line carries input for all four players at once: D for keyboard 1, RightArrow for
        // keyboard 2, a stick axis for pad 3, and a click with a position for the mouse player.
        host.Then("30 D RightArrow 360_LeftStickX_03=1 Mouse0 mouse=0,360");

        Assert.True(At("Player1").x > -6.8f);
        // Both distances are measured from x = -8, so this holds only if player 2, holding 10
        // money, covered less ground than player 1 in the same line.
        Assert.True(At("Player2").x - -8 < At("Player1").x - -8);
        Assert.True(At("Player3").x > -7);
        Assert.True(At("Player4").x < 7.5f);
        Assert.True(Get<Transform>("Backpack2").localScale.x > Get<Transform>("Backpack1").localScale.x);
        Assert.Equal(2, Get<Animator>("Player1").Parameters["AnimationState"]);
        Assert.Equal(false, Get<Animator>("Player1").Parameters["AmIIdle"]);
        Assert.InRange(Get<Transform>("BackpackCentre1").rotation.zAngle, 260, 280);
        Assert.Equal("playing", Get<ParticleSystem>("TrailLeft1").State);

        // After a further line with no keys held, the trail pauses and the animator reports idle
        // again, so both follow movement rather than staying on.
        host.Then("60");
        Assert.Equal("paused", Get<ParticleSystem>("TrailLeft1").State);
        Assert.Equal(true, Get<Animator>("Player1").Parameters["AmIIdle"]);
    }

    [Fact]
    public void MoneyIsPickedUpStolenThrownAndStored()
    {
        // Walking right picks up the bag, so player 1 holds 1 and no live Bag remains at (-4, 6,
        // 0).
        Host host = Match("55 D");
        Assert.Equal(1, Player(1).money);
        Assert.DoesNotContain(Engine.Live(), g => g.name == "Bag" && g.transform.position == new Vector3(-4, 6, 0));

        // KeypadEnter is keyboard 2's steal button, the same key that confirms a winner in
        // RoundEndTests. The steal shows as the 1 moving from player 1 to player 2, in the Money2
        // text, and in player 2's last sound.
        host.Then("50 A", "30", "25 UpArrow", "12 RightArrow", "20", "KeypadEnter");
        Assert.Equal((0, 1), (Player(1).money, Player(2).money));
        Assert.Equal("1", Get<Text>("Money2").text);
        Assert.Equal("sneaky", Get<AudioSource>("Player2").LastPlayed.name);

        // Keypad3 throws the money, leaving player 2 at 0 with the bag more than one unit to its
        // left.
        host.Then("Keypad3");
        Assert.Equal(0, Player(2).money);
        Assert.True(At("MoneyBag(Clone)").x < At("Player2").x - 1);

        // Player 1 walks onto the bag, picking it up, then LeftShift stores the 1 in chest 1 and
        // the bag is gone.
        host.Then("20 A", "30", "LeftShift");
        Assert.Null(GameObject.Find("MoneyBag(Clone)"));
        Assert.Equal(0, Player(1).money);
        Assert.Equal("1", Get<Text>("ChestMoney1").text);
    }

    [Fact]
    public void WallsStopMovesAndThrows()
    {
        Match("60 W");
        Assert.InRange(At("Player1").y, 6.3f, 6.6f);

        // A new match puts player 1 against a wall with 3 money. C's throw is blocked, so no bag
        // spawns and all 3 stay.
        Host host = Match("60 A", "8 D");
        Player(1).money = 3;
        host.Then("C");
        Assert.Null(GameObject.Find("MoneyBag(Clone)"));
        Assert.Equal(3, Player(1).money);
    }

    [Fact]
    public void TheThrowerCannotPickUpItsBagUntilTheBlockEnds()
    {
        Host host = Match("15 RightArrow");
        Player(2).money = 1;
        // Player 2 throws its 1 and walks back over the bag, but the bag stays and money is still
        // 0 because the thrower is blocked from picking it up.
        host.Then("Keypad3", "40 LeftArrow", "20");
        Assert.Equal(0, Player(2).money);
        Assert.NotNull(GameObject.Find("MoneyBag(Clone)"));

        // After the waiting line "100" the block has ended, so walking onto the bag again takes
        // it.
        host.Then("100", "40 RightArrow");
        Assert.Equal(1, Player(2).money);
        Assert.Null(GameObject.Find("MoneyBag(Clone)"));
    }

    [Fact]
    public void StoringOutOfRangeDoesNothing()
    {
        // Player 1 walks away from its chest before getting money, so LeftShift finds no chest in
        // range and both counts stay as they were.
        Host host = Match("30 D", "30");
        Player(1).money = 2;
        host.Then("LeftShift");
        Assert.Equal(2, Player(1).money);
        Assert.Equal(0, Get<TreasureChestScript>("Chest1").money);
    }

    [Fact]
    public void TheDoorOpensOnBothPlatesAtOnceTheBackDoorFromBehindAndTheHintsOnAClick()
    {
        string[] toPlates = { "40 DownArrow 360_LeftStickX_03=1", "40 RightArrow", "30 RightArrow 360_LeftStickX_03=0 360_LeftStickY_03=-1", "360_LeftStickY_03=0" };
        // toPlates alone leaves the door and its hint in place. Only the extra lines below, more
        // moves and a HintButton click, remove them.
        Match(toPlates);
        Assert.NotNull(GameObject.Find("Door"));
        Assert.NotNull(GameObject.Find("DoorHint"));

        Match(toPlates).Then("30 DownArrow", "30 Mouse0 mouse=0,360", "click=HintButton");
        Assert.Null(GameObject.Find("Door"));
        Assert.Null(GameObject.Find("DoorHint"));
        Assert.Null(GameObject.Find("BackDoor"));
        Assert.Null(GameObject.Find("Hint1"));
        Assert.Null(GameObject.Find("Hint2"));
    }

    [Fact]
    public void TheCameraFollowsPlayerOneAndTheMinimapScalesToTheFurthestPlayer()
    {
        Match("40 D", "20");
        Vector3 camera = At("Main Camera");
        Assert.InRange(camera.x, At("Player1").x - 0.05f, At("Player1").x + 0.05f);
        Assert.Equal(6, camera.y, 2);
        Assert.Equal(-10, camera.z);

        Vector3 centre = At("MinimapCircle");
        // Distance of each player icon from the minimap centre. The furthest lands at 90, so the
        // map scales to whichever player is furthest out.
        float[] reach = Enumerable.Range(1, 4).Select(id => Vector2.Distance(At("Icon" + id), centre)).ToArray();
        Assert.Equal(90, reach.Max(), 2);
        // Player 3's world position, taken as a direction from the origin, must match icon 3's
        // offset from the centre. The minimap therefore keeps bearings and only scales distance.
        Vector2 player3 = At("Player3"), icon3 = At("Icon3") - centre;
        Assert.Equal(player3.normalized.x, icon3.normalized.x, 3);
        Assert.Equal(player3.normalized.y, icon3.normalized.y, 3);
    }

    [Fact]
    public void ThePropsAreDressed()
    {
        Host host = Match("60");
        // Floor tiles turn only in quarter turns, so the rounded z angle is a multiple of 90.
        Assert.Equal(0, Mathf.RoundToInt(Get<Transform>("FloorTile").rotation.zAngle) % 90);
        Assert.Contains(Get<SpriteRenderer>("FloorTile").sprite.name, new[] { "floor a", "floor b", "floor cracked" });
        Assert.Equal(0.9999f * 2 / 150, At("Pillar").z, 4);
        Assert.True(Get<SpriteRenderer>("Torch").color.a < 1);
        Assert.StartsWith("crackle", Get<AudioSource>("Torch").LastPlayed.name);
        Vector3[] pebbles = Engine.Live().Where(g => g.name == "Pebble(Clone)").Select(g => g.transform.position).ToArray();
        Assert.Equal(3, pebbles.Length);
        Assert.All(pebbles, p => Assert.True(p.x >= 6 && p.x <= 10 && p.y >= -6 && p.y <= -2));

        var torch = new System.Collections.Generic.HashSet<string>();
        // An empty line is played 120 times and the torch sprite is collected each time. The
        // sorted set must be exactly the two torch frames, so the torch alternates between them
        // and uses no other.
        for (int frame = 0; frame < 120; frame++)
        {
            host.Then("");
            torch.Add(Get<SpriteRenderer>("Torch").sprite.name);
        }
        Assert.Equal(new[] { "torch", "torch bright" }, torch.OrderBy(n => n));
    }
}
