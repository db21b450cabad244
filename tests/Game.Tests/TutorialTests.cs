/*
 * Checks the Tutorial from the first movement keys to leaving for the Level, as well as the skip
 * exit, the checkpoint and the room camera. WalkTo holds D until the player passes a given x, so
 * the player reaches the trigger areas by walking instead of teleporting. Each step is checked
 * through the title texts, the countdown texts, the wall alpha and the screen lines.
 */
using Cinemachine;
using UnityEngine;
using Xunit;
using static Play;

public class TutorialTests
{
    [Fact]
    public void Job10_TutorialStepsFromMovingToLeaving()
    {
        Start("Tutorial", "wait 0.1", "press W", "press A", "press S", "press D", "wait 1.1");
        Assert.Equal("What   Frogs   Do   Best", Text("Title1"));
        Assert.Equal("What   Frogs   Do   Best", Text("Title2"));

        Run("press Space", "wait 2");
        Assert.Equal("Drink  Up", Text("Title1"));

        WalkTo(5.2f);
        Run("wait 0.1", "press E", "wait 1.1");
        Assert.Equal("Hide!", Text("Title1"));
        Assert.Equal("Camera turns on in: 4s", Text("Countdown1"));
        Assert.Contains("alpha 0.0001", Shown("Wall 2"));
        Assert.Null(Shown("SecondSight Icon"));

        WalkTo(11f);
        // Q hides the player in the box before the 4 s countdown runs out. After the next 6 s the
        // camera has turned off, the title has moved on and no game over has happened.
        Run("wait 0.1", "press Q", "wait 4");
        Assert.StartsWith("Camera turns off in: ", Text("Countdown2"));
        Assert.NotNull(Shown("Camera Light"));
        Run("wait 6");
        Assert.Equal("Onwards  And  Upwards", Text("Title1"));
        Assert.Equal("Camera turns on in: 0s", Text("Countdown1"));
        Assert.Null(Shown("Camera Light"));
        Assert.Null(Shown("GameOver"));
        Assert.Contains("alpha 0.0001", Shown("Wall 1"));
        Run("wait 9");
        Assert.Contains("alpha 1", Shown("Wall 1"));

        Run("press Q");
        WalkTo(23.5f);
        Assert.NotNull(Shown("Leave"));
        // After the tutorial is completed the exit offers Leave; Job14 shows that without
        // completing it the exit offers Skip.
        Assert.Null(Shown("Skip"));
        Run("press E", "wait 1.1");
        Assert.Equal("Level", ActiveScene);
    }

    [Fact]
    public void Job14_ExitOffersTheSkipAndLoadsTheLevelAfterASecond()
    {
        Start("Tutorial", "wait 0.1");
        WalkTo(23.5f);
        Assert.NotNull(Shown("Skip"));
        Assert.Null(Shown("Leave"));
        // Holding E loads the Level between 0.8 and 1.1 s after the press.
        Run("press E", "wait 0.8");
        Assert.Equal("Tutorial", ActiveScene);
        Run("wait 0.3");
        Assert.Equal("Level", ActiveScene);
    }

    [Fact]
    public void Job15_CheckpointPutsThePlayerBack()
    {
        Start("Tutorial", "wait 0.1", "move Player 5 0 3", "call Checkpoint ReloadPlayerPosition");
        // After ReloadPlayerPosition the player is back at the origin.
        Assert.Equal(new Vector3(0f, 0f, 0f), At("Player"));
    }

    [Fact]
    public void Job16_RoomCameraWhileInsideTheRoom()
    {
        Start("Tutorial", "wait 0.1");
        WalkTo(17.6f);
        Assert.Equal(1, Get<CinemachineVirtualCamera>("Room Cam").Priority);
        Assert.Contains("camera Room Cam", Engine.Screen());
        Run("move Player 18 0 10", "wait 0.1");
        Assert.Equal(0, Get<CinemachineVirtualCamera>("Room Cam").Priority);
        Assert.Contains("camera Follow Cam", Engine.Screen());
    }
}
