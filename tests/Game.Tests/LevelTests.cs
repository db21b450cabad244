/*
 * Scenario tests for the Level scene. Start loads a scene and runs script steps such as wait, move
 * and press, Run adds steps to the run in progress, and WalkTo walks the player to an x position.
 * The checks then read what an object shows (Shown gives null for nothing), text fields, component
 * fields, printed lines and the active scene. A second Start in one test begins again: in Job21
 * the detection count is back to 0 after the second Start.
 */
using Cinemachine;
using UnityEngine;
using Xunit;
using static Play;

public class LevelTests
{
    [Fact]
    public void Job17_ToolsAreCountedThenTheNextObjectiveShows()
    {
        Start("Level", "wait 0.1");
        // Tools lie at x 5.6, 11.6 and 17.6, and each one reached raises the count by one, giving
        // 1/3, 2/3 and 3/3 on the Main1 and Main2 texts as checked here.
        WalkTo(5.6f);
        Assert.Equal("Collect all the tools: 1/3", Text("Main1"));
        // A tool that has been picked up shows nothing any more.
        Assert.Null(Shown("Tool 1"));
        WalkTo(11.6f);
        Assert.Equal("Collect all the tools: 2/3", Text("Main2"));
        WalkTo(17.6f);
        Assert.Equal("Collect all the tools: 3/3", Text("Main1"));
        // The titles read "Lights  Out" 1.1 s after the third tool.
        Run("wait 1.1");
        Assert.Equal("Lights  Out", Text("Title1"));
        Assert.Equal("Lights  Out", Text("Title2"));
    }

    [Fact]
    public void Job18_SabotageTurnsTheOfficeLightOffForGood()
    {
        // Walking past x 45 with the Office Light untouched ends the game, which is the case the
        // sabotage below prevents.
        Start("Level", "wait 0.1", "move Player 45 0 0", "wait 0.2");
        Assert.NotNull(Shown("GameOver"));

        Start("Level", "wait 0.1");
        WalkTo(17.6f);
        WalkTo(29.2f);
        Assert.NotNull(Shown("Sabotage"));
        Assert.Equal(1, Get<CinemachineVirtualCamera>("Box Cam").Priority);
        // A press, then leaving: coming back needs a new press.
        Run("press E", "wait 0.5", "move Player 30 0 10", "wait 0.1", "move Player 30 0 0", "wait 1.1");
        Assert.NotNull(Shown("Sabotage"));
        // The hold lasts between 0.9 and 1.05 s: Sabotage is still shown 0.9 s after the press and
        // is gone 0.15 s later.
        Run("press E", "wait 0.9");
        Assert.NotNull(Shown("Sabotage"));
        Run("wait 0.15");
        Assert.Null(Shown("Sabotage"));
        Run("wait 1.1");
        Assert.Equal("It's Just Business", Text("Title1"));
        Run("move Player 30 0 10", "wait 0.1");
        // Leaving the box area drops the Box Cam priority from 1 back to 0.
        Assert.Equal(0, Get<CinemachineVirtualCamera>("Box Cam").Priority);

        // Past a whole blink cycle of the Security Light, the Office Light stays off.
        Run("wait 9");
        Assert.Contains("light off", Shown("Office Light"));
        Assert.False(GameObject.Find("Office Light").transform.GetComponentInChildren<Collider>().enabled);
        Run("move Player 45 0 0", "wait 0.2");
        Assert.Null(Shown("GameOver"));
    }

    [Fact]
    public void Job19_BriefcaseThenEVilleLeadsToTheNextLevel()
    {
        // At x 48 the title shows 1.1 s in while the End Light is still off, and the light is on
        // by 3.2 s.
        Start("Level", "wait 0.1", "move Player 48 0 0", "wait 1.1");
        Assert.Equal("A  small intrusion", Text("Title1"));
        Assert.Null(Shown("BriefCase"));
        Assert.Contains("light off", Shown("End Light"));
        Run("wait 2.1");
        Assert.Contains("light on", Shown("End Light"));

        Run("move Player 60 0 0", "wait 0.1");
        Assert.NotNull(Shown("Leave"));
        Run("press E", "wait 1.1");
        Assert.Equal("Menu", ActiveScene);
    }

    [Fact]
    public void Job20_SecurityLightBlinksAndCatchesOnlyWhileLit()
    {
        // The timeline from the start is: light off at 2 s, lit at 3.05 s with the beam still off,
        // beam on and the player caught by 3.15 s, and off again by 8.25 s.
        Start("Level", "wait 1", "move Player 36 0 0", "wait 1");
        Collider beam = GameObject.Find("Security Light").transform.GetComponentInChildren<Collider>();
        Assert.Contains("light off", Shown("Security Light"));
        Assert.False(beam.enabled);
        Assert.Null(Shown("GameOver"));

        Run("wait 1.05");
        Assert.Contains("light on", Shown("Security Light"));
        Assert.False(beam.enabled);
        Assert.Null(Shown("GameOver"));
        Run("wait 0.1");
        Assert.True(beam.enabled);
        Assert.NotNull(Shown("GameOver"));
        Run("wait 5.1");
        Assert.Contains("light off", Shown("Security Light"));

        // Hidden in the Box inside the beam, the lit beam does not catch; coming out does.
        Start("Level", "wait 0.1", "move Player 36 0 0", "wait 0.1", "press Q", "wait 4");
        Assert.Contains("light on", Shown("Security Light"));
        Assert.Null(Shown("GameOver"));
        // A second Q press leaves the box, and the still-lit beam catches the player within 0.1 s.
        Run("press Q", "wait 0.1");
        Assert.NotNull(Shown("GameOver"));
    }

    [Fact]
    public void Job21_GuardSeesThePlayerButNotThroughTheWall()
    {
        Start("Level", "wait 0.1", "move Player 40 0 0");
        // Walking from x 40 to 42.8, the guard prints one detection but does not end the game.
        WalkTo(42.8f);
        Assert.Null(Shown("GameOver"));
        Assert.Equal(1, Count(Printed(), "Player detected!"));

        // A wall at (42, 1, 1.5) stands between guard and player, so no detection is printed.
        Start("Level", "wait 0.1", "move Wall 42 1 1.5", "move Player 40 0 0");
        WalkTo(42.8f);
        Assert.Equal(0, Count(Printed(), "Player detected!"));

        GameObject player = GameObject.Find("Player");
        // After the Enemy is moved to (42, 0, 4), the scene is still Level, but the Player read
        // before compares equal to null and the Player found now stands at x 0.
        Run("move Enemy 42 0 4", "wait 0.1");
        Assert.Equal("Level", ActiveScene);
        Assert.True(player == null);
        Assert.Equal(0f, At("Player").x);
    }

    [Fact]
    public void Job24_GlassOverlayFadesWhileInsideTheGlass()
    {
        Start("Level", "wait 0.1", "move Player 24 0 0", "wait 0.1");
        // Inside the glass at x 24 the overlay is at half alpha, and at z 10 it is back to 1.
        Assert.Contains("image alpha 0.5", Shown("Glass Overlay"));
        Run("move Player 24 0 10", "wait 0.1");
        Assert.Contains("image alpha 1", Shown("Glass Overlay"));
    }

    [Fact]
    public void Job25_LevelSetsThePlayersLevelNumber()
    {
        Start("Level", "wait 0.1");
        Assert.Equal(2, Get<ThirdPersonController>("Player").levelNum);
    }
}
