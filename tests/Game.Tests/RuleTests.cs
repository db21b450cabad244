/*
 * Checks the rules that hold between steps: hiding only inside the box, tutorial steps counted
 * only in order, the countdown catching an exposed player once, objectives waiting for their turn,
 * leaving the exit to cancel a press, and empty fields being logged rather than throwing. Each
 * test resets through Start, teleports the player with "move", and reads back titles, screen
 * lines, camera priorities and printed output.
 */
using Cinemachine;
using UnityEngine;
using Xunit;
using static Play;

public class RuleTests
{
    [Fact]
    public void Hiding_OnlyInTheBoxCheckedOnEntryAndFreezingTheTutorialKeys()
    {
        // Q outside the Box does nothing.
        Start("Tutorial", "wait 0.1", "press Q");
        Assert.Contains("renderer on", Shown("Body"));
        Assert.Null(Shown("Unhide"));

        // Hiding after entering does not switch cameras: hiding is checked on entry only.
        Run("move Player 12 0 0", "wait 0.1", "press Q");
        Assert.Contains("renderer off", Shown("Body"));
        Assert.Equal(0, Get<CinemachineVirtualCamera>("Box Cam").Priority);
        Assert.Contains("camera Follow Cam", Engine.Screen());

        // Movement keys are not counted while hiding.
        Run("press W", "press A", "press S", "press D", "wait 1.1");
        Assert.Equal("Tutorial", Text("Title1"));
        // Once Q ends the hiding, the same four keys count and move the title to the next step.
        Run("press Q", "press W", "press A", "press S", "press D", "wait 1.1");
        Assert.Equal("What   Frogs   Do   Best", Text("Title1"));
    }

    [Fact]
    public void Tutorial_StepsOutOfOrderAreNotCounted()
    {
        // Jumping and pressing E before the movement step count for nothing: the title stays, the
        // wall stays opaque and Inventory keeps the value the pickup gave it.
        Start("Tutorial", "wait 0.1", "press Space", "wait 2", "move Player 5.2 0 0", "wait 0.1", "press E", "wait 1.1");
        Assert.Equal("Tutorial", Text("Title1"));
        Assert.Contains("alpha 1", Shown("Wall 1"));
        Assert.Equal(3, ThirdPersonController.Inventory);

        // The same actions done in order advance to "Hide!", fade the wall and bring Inventory to
        // 0.
        Run("press W", "press A", "press S", "press D", "wait 1.1", "press Space", "wait 2", "press E", "wait 1.1");
        Assert.Equal("Hide!", Text("Title1"));
        Assert.Contains("alpha 0.0001", Shown("Wall 1"));
        Assert.Equal(0, ThirdPersonController.Inventory);
    }

    [Fact]
    public void Countdown_ReadsOneSecondNearItsEndAndCatchesAPlayerInTheOpenOnce()
    {
        Start("Tutorial", "wait 0.1", "press W", "press A", "press S", "press D", "press Space", "wait 2",
            "move Player 5.2 0 0", "wait 0.1", "press E", "wait 4.8");
        Assert.Equal("Camera turns on in: 1s", Text("Countdown1"));
        // Printed is called to throw away the output so far, so the counts below cover only the
        // next second.
        Printed();
        Run("wait 1");
        string printed = Printed();
        // Exactly one detection line and one Game Over sound must appear, even though the player
        // stays in the open for the whole second.
        Assert.Equal(1, Count(printed, "Player detected during second countdown"));
        Assert.Equal(1, Count(printed, "♪ Game Over"));
        Assert.NotNull(Shown("GameOver"));
        Assert.Null(Shown("HUD"));
    }

    [Fact]
    public void Objectives_WaitForTheirTurnButTheBriefcaseStandsAlone()
    {
        // The Electricity Box and E-Ville do not respond before their objectives.
        Start("Level", "wait 0.1", "move Player 30 0 0", "wait 0.1", "press E", "wait 1.1");
        Assert.Null(Shown("Sabotage"));
        Assert.False(Get<CollectibleCounter>("Player").objective2complete);
        Run("move Player 60 0 0", "wait 0.1");
        Assert.Null(Shown("Leave"));

        // The briefcase taken before the tools still opens the way out.
        Run("move Player 60 0 10", "wait 0.1", "move Player 48 0 0", "wait 1.1");
        Assert.Equal("A  small intrusion", Text("Title1"));
        Run("move Player 60 0 0", "wait 0.1");
        Assert.NotNull(Shown("Leave"));
        // Leaving the exit's area hides the Leave prompt again.
        Run("move Player 60 0 10", "wait 0.1");
        Assert.Null(Shown("Leave"));
    }

    [Fact]
    public void Exit_LeavingBeforeTheSecondCancelsThePressAndTheHold()
    {
        // E is pressed, and after 0.7 s the player steps out and back in. A full 1.1 s later the
        // scene has not changed, so stepping out cancelled the hold.
        Start("Tutorial", "wait 0.1", "move Player 24 0 0", "wait 0.1", "press E", "wait 0.7",
            "move Player 24 0 10", "wait 0.1", "move Player 24 0 0", "wait 1.1");
        Assert.Equal("Tutorial", ActiveScene);
        Assert.Null(Shown("Leave"));
        // A fresh press still needs more than 0.7 s; by 1.1 s the Level has loaded.
        Run("press E", "wait 0.7");
        Assert.Equal("Tutorial", ActiveScene);
        Run("wait 0.4");
        Assert.Equal("Level", ActiveScene);
    }

    [Fact]
    public void EmptyFields_AreLoggedAsErrorsAndPlayGoesOn()
    {
        Start("Level");
        // The fields are cleared before the first wait, so each script meets the null on its first
        // use; Engine.Set assigns a field by its name.
        Get<ChangeVariableScript>("Settings").thirdPersonController = null;
        Engine.Set(Get<PickUpItem>("Zenergy"), "audioSource", null);
        Engine.Set(Get<ThirdPersonController>("Player"), "boxAudioSource", null);
        Run("wait 0.1", "move Player 6 0 -8", "wait 0.1", "move Player 36 0 0", "wait 0.1", "press Q", "press Q");
        string printed = Printed();
        Assert.Contains("ERROR: ThirdPersonController reference not set in ChangeVariableScript!", printed);
        Assert.Contains("ERROR: AudioSource component not found! Please assign it in the Unity Inspector.", printed);
        Assert.Contains("ERROR: box AudioSource component not found! Please assign it in the Unity Inspector.", printed);
        Assert.DoesNotContain("Exception", printed);
        // Play must go on after each error: the pickup still shows its icon, levelNum stays 0, and
        // the two Q presses leave the body shown.
        Assert.NotNull(Shown("Zenergy Icon"));
        Assert.Equal(0, Get<ThirdPersonController>("Player").levelNum);
        Assert.Contains("renderer on", Shown("Body"));
    }
}
