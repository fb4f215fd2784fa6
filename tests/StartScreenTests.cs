/*
 * Plays the start screen, scene 0, and checks how devices claim player slots, which device the
 * binding carries into the match for each player, and the controls overlay. Shown counts an image
 * only if its object exists and its Image is enabled.
 */
using UnityEngine;
using Xunit;
using static Play;

public class StartScreenTests
{
    [Fact]
    public void EachDeviceClaimsItsSlotAndTheMatchOpensWithTheBindingKept()
    {
        // Keyboard 1, keyboard 2 and pad 3 claim slots 1 to 3. Slot 4 is still open, so the scene
        // stays 0.
        Host host = Scene(0, "Space", "RightArrow", "", "KeypadEnter", "360_XButton_03");

        Assert.Equal("keyboard", Get<UnityEngine.UI.Image>("Controller2").sprite.name);
        Assert.Equal("2", Get<UnityEngine.UI.Text>("ControllerID2").text);
        Assert.True(Shown("PadIndicator3"));
        Assert.False(Shown("Controller4"));
        Assert.Equal(0, Engine.scene);

        // The click gives slot 4 to the mouse, and with all four claimed scene 1 loads.
        host.Then("click=Slot4");

        Assert.Equal(1, Engine.scene);
        ControllerToPlayerBinding binding = Object.FindObjectOfType<ControllerBindingHolder>().Binding;
        Assert.Equal(PlayerControlType.Keyboard, binding.GetInput(1).ControlType);
        Assert.Equal(2, binding.GetInput(2).XBoxOrKeyboardID);
        Assert.Equal(PlayerControlType.XBox360, binding.GetInput(3).ControlType);
        Assert.Equal(PlayerControlType.Mouse, binding.GetInput(4).ControlType);
    }

    [Fact]
    public void TheCursorStopsAtTheLastSlotAndAPadClaimIsKeptAgainstKeyboardsAndClicks()
    {
        // The five Ds move keyboard 1's cursor no further than slot 4, where Space claims it. Pad
        // 1's A takes slot 1 first, and neither KeypadEnter nor the click on Slot1 replaces it.
        Scene(0, "D", "", "D", "", "D", "", "D", "", "D", "Space", "360_AButton_01", "KeypadEnter", "click=Slot1");

        Assert.True(Shown("Keyboard1Cursor4"));
        Assert.Equal("keyboard", Get<UnityEngine.UI.Image>("Controller4").sprite.name);
        Assert.Equal("pad", Get<UnityEngine.UI.Image>("Controller1").sprite.name);
        Assert.True(Shown("PadIndicator1"));
    }

    [Fact]
    public void TheControlsShowOnAClickAndHideOnTheNextKey()
    {
        Scene(0, "click=Controls");
        Assert.True(Shown("ControlsImage") && Shown("ControlsOverlay"));

        // After the empty line, pressing A hides both images.
        Scene(0, "click=Controls", "", "A");
        Assert.False(Shown("ControlsImage") || Shown("ControlsOverlay"));
    }
}
