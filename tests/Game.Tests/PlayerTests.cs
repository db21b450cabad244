/*
 * Checks the player in the Tutorial and Level scenes: walking and turning, the jump and its single
 * air jump, hiding in the box with the camera hand-off, being caught by a beam, restarting, using
 * items and pausing. Tests use "move" to teleport the player to fixed spots and "wait" to let time
 * pass, then read back positions, Cinemachine priorities and the screen lines. Printed clears the
 * output buffer each time it is called, so each count covers only the output since the previous
 * call.
 */
using Cinemachine;
using UnityEngine;
using Xunit;
using static Play;

public class PlayerTests
{
    [Fact]
    public void Job8_WalksAlongWorldAxesFacingItsWayAndTurnsOnTheArrows()
    {
        // Easing in to moveSpeed 5, a second's walk is short of 5 m.
        Start("Tutorial", "wait 0.1", "hold D", "wait 1", "release D");
        Assert.InRange(At("Player").x, 4f, 5f);
        Assert.Equal(0f, At("Player").z, 3);
        Assert.Equal(1f, GameObject.Find("Player").transform.forward.x, 3);
        Assert.Contains("♪ Step", Printed());

        Run("hold W", "wait 0.5", "release W", "wait 0.1");
        // Walking with W must move the player along +z and turn it to face that way; the extra 0.1
        // s after release lets the turn finish.
        Assert.True(At("Player").z > 1f);
        Assert.Equal(1f, GameObject.Find("Player").transform.forward.z, 3);

        Vector3 before = At("Player");
        Run("hold RightArrow", "wait 0.9", "release RightArrow");
        // Turning on the arrow keys happens in place. Worked numbers: 0.9 s at 100 degrees a
        // second is 90 degrees, which turns a player facing +z (after W) to face +x, checked to 2
        // decimal places.
        Assert.Equal(before.x, At("Player").x, 3);
        Assert.Equal(before.z, At("Player").z, 3);
        // At rotationSpeed 100 degrees a second, a quarter turn.
        Assert.Equal(1f, GameObject.Find("Player").transform.forward.x, 2);
    }

    [Fact]
    public void Job9_JumpsLandsAndJumpsOnceMoreInTheAir()
    {
        // jumpForce 8 is the jump's height.
        Start("Level", "wait 0.1", "press Space", "wait 1.25");
        // After 1.25 s of the first jump the player is near the top, between 7.5 and 8.01.
        Assert.InRange(At("Player").y, 7.5f, 8.01f);
        Run("wait 1.4");
        // A further 1.4 s must bring it back to exactly 0, so it lands on the ground.
        Assert.Equal(0f, At("Player").y);

        // The second Space, 1.05 s into a new jump, comes while the player is still in the air; a
        // rise of more than 0.5 in 0.1 s shows that the air jump lifted it.
        Run("press Space", "wait 1.05");
        float y = At("Player").y;
        Run("press Space", "wait 0.1");
        Assert.True(At("Player").y > y + 0.5f);

        // One air jump only: a third Space after the animation does not lift it again.
        Run("wait 1.5");
        y = At("Player").y;
        Run("press Space", "wait 0.1");
        // A lower y after 0.1 s means the third press did not lift the player, and it kept
        // falling.
        Assert.True(At("Player").y < y);

        // Standing a while builds no speed for a fall off a ledge.
        Run("wait 5", "move Player 0 5 0", "wait 0.1");
        Assert.True(At("Player").y > 4.9f);
    }

    [Fact]
    public void Job11_HidesInTheBoxAndComesOutAgainSwitchingCameras()
    {
        // At x 12 the player stands inside the box, where Q hides the body and swaps the Hide
        // prompt for Unhide.
        Start("Tutorial", "wait 0.1", "move Player 12 0 0", "wait 0.1", "press Q");
        Assert.Contains("renderer off", Shown("Body"));
        Assert.NotNull(Shown("Unhide"));
        Assert.Null(Shown("Hide"));
        Run("hold D", "wait 0.3", "release D");
        // While hidden, holding D must leave x at exactly 12.
        Assert.Equal(12f, At("Player").x);

        // Entering while hidden hands the view to the Box Cam; leaving gives it back.
        Run("move Player 12 0 10", "wait 0.1", "move Player 12 0 0", "wait 0.1");
        Assert.Equal(1, Get<CinemachineVirtualCamera>("Box Cam").Priority);
        Assert.Equal(0, Get<CinemachineVirtualCamera>("Follow Cam").Priority);
        Assert.Contains("camera Box Cam", Engine.Screen());
        Run("move Player 12 0 10", "wait 0.1");
        Assert.Equal(0, Get<CinemachineVirtualCamera>("Box Cam").Priority);
        Assert.Equal(1, Get<CinemachineVirtualCamera>("Follow Cam").Priority);

        // After Q brings the player out, D must move it past 13 in half a second.
        Run("move Player 12 0 0", "wait 0.1", "press Q");
        Assert.Contains("renderer on", Shown("Body"));
        Assert.NotNull(Shown("Hide"));
        Assert.Null(Shown("Unhide"));
        Run("hold D", "wait 0.5", "release D");
        Assert.True(At("Player").x > 13f);
    }

    [Fact]
    public void Job12_CaughtByALitBeamEndsTheGameOnce()
    {
        Start("Level", "wait 3.5", "move Player 36 0 0", "wait 1");
        Assert.Null(Shown("HUD"));
        Assert.NotNull(Shown("GameOver"));
        // A Count of 1 shows that the Game Over sound played once, even though the player stays in
        // the beam for a whole second.
        Assert.Equal(1, Count(Printed(), "♪ Game Over"));
        Run("hold D", "wait 0.5", "release D");
        // After game over, movement input no longer moves the player.
        Assert.Equal(36f, At("Player").x);
    }

    [Fact]
    public void Job13_RestartsTheLevelOrTheSavepointOnceTheEndLightHasBlinked()
    {
        Start("Level", "wait 3.5", "move Player 36 0 0", "wait 0.2");
        GameObject first = GameObject.Find("Player");
        Run("press R", "wait 0.1");
        Assert.Equal("Level", ActiveScene);
        // Unity's overloaded == treats a destroyed object as null, which Assert.Null would not, so
        // this comparison shows that the restart destroyed the old player.
        Assert.True(first == null);
        Assert.Equal(0f, At("Player").x);
        Assert.NotNull(Shown("HUD"));

        // The briefcase starts the End Light; after a whole cycle a restart goes to the Savepoint.
        Run("move Player 48 0 0", "wait 13.5", "move Player 54 0 0", "wait 0.2");
        Assert.NotNull(Shown("GameOver"));
        Run("press R", "wait 0.1");
        Assert.Equal("Savepoint", ActiveScene);
        // A restart after the End Light places the player at x 50 in the Savepoint scene.
        Assert.Equal(50f, At("Player").x);
    }

    [Fact]
    public void Job22_ItemsShowTheirIconAndWorkWhenUsed()
    {
        Start("Level", "wait 0.1", "move Player 6 0 -8", "wait 0.1");
        Assert.NotNull(Shown("Zenergy Icon"));
        Run("move Player 0 0 0", "press E");
        Assert.Null(Shown("Zenergy Icon"));
        Assert.Equal(1, Count(Printed(), "♪ Zenergy Used"));
        var controller = Get<ThirdPersonController>("Player");
        // Zenergy raises moveSpeed from 5 to 8, and 10.1 s later it must be back at 5.
        Assert.Equal(8f, controller.moveSpeed, 3);
        Run("wait 10.1");
        Assert.Equal(5f, controller.moveSpeed, 3);

        Start("Level", "wait 0.1", "move Player 12 0 -8", "wait 0.1");
        Assert.NotNull(Shown("CoffeeCubed Icon"));
        Run("move Player 0 0 0", "press E");
        Assert.Null(Shown("CoffeeCubed Icon"));
        Assert.Equal(1, Count(Printed(), "♪ CoffeeCubed Used"));
        // With CoffeeCubed, a press 1.05 s after the previous one still lifts the player twice in
        // a row, and a third press also lifts it by more than 0.5, which Job9 shows a plain jump
        // does not allow.
        Run("press Space", "wait 1.05");
        float y = At("Player").y;
        Run("press Space", "wait 1.05");
        Assert.True(At("Player").y > y);
        y = At("Player").y;
        Run("press Space", "wait 0.1");
        Assert.True(At("Player").y > y + 0.5f);

        Start("Level", "wait 0.1", "move Player 18 0 -8", "wait 0.1");
        Assert.NotNull(Shown("SecondSight Icon"));
        Run("move Player 0 0 0", "press E");
        Assert.Null(Shown("SecondSight Icon"));
        Assert.Equal(1, Count(Printed(), "♪ SecondSight Used"));
        // SecondSight fades the wall to alpha 0.0001 and restores it to 1 within 20.1 s.
        Assert.Contains("alpha 0.0001", Shown("Wall 1"));
        Run("wait 20.1");
        Assert.Contains("alpha 1", Shown("Wall 1"));

        // An item carried in from the Tutorial is used in the Level all the same.
        Start("Tutorial", "wait 0.1", "move Player 6 0 0", "wait 0.1", "move Player 24 0 0", "wait 0.1",
            "press E", "wait 1.1", "press E");
        Assert.DoesNotContain("Exception", Printed());
        Assert.Equal(0, ThirdPersonController.Inventory);
    }

    [Fact]
    public void Job23_PauseFreezesAndResumesAndQuitGoesToTheMenu()
    {
        Start("Level", "wait 0.1", "press Escape");
        Assert.NotNull(Shown("Pause Panel"));
        // A timeScale of 0 freezes play, so holding D must leave x at 0.
        Assert.Equal(0f, Time.timeScale);
        Run("hold D", "wait 0.5", "release D");
        Assert.Equal(0f, At("Player").x);

        Run("press Escape");
        Assert.Null(Shown("Pause Panel"));
        Assert.Equal(1f, Time.timeScale);
        Run("hold D", "wait 0.3", "release D");
        Assert.True(At("Player").x > 0f);

        // Quit from a paused game must not leave the Menu frozen.
        Run("press Escape", "call Pause Quit", "wait 0.1");
        Assert.Equal("Menu", ActiveScene);
        // Quit from the paused game must set timeScale back to 1.
        Assert.Equal(1f, Time.timeScale);
    }
}
