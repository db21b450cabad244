/*
 * Drives the Menu, LoadingScreen, Tutorial and Level scenes through Play's command strings and
 * checks what a player would see. The checks cover the scene order after Play, the volume carried
 * back to a new Menu, the frog's idle states, a single music object, the spinner's position, the
 * tip's fade and decorations that move within set ranges. Each test calls Start, which resets the
 * shared statics and output and loads a scene, then advances time with "wait" commands before
 * reading objects back by name. GameObject.Find returns only active objects, so a null lookup is
 * used to assert that something is gone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void Job1_PlayShowsTheLoadingScreenThenTheTutorial()
    {
        Start("Menu");
        var loaded = new List<string>();
        // sceneLoaded is a static event that outlives this test, so the handler is removed again
        // before the asserts; otherwise later tests would keep adding to this list.
        System.Action<Scene, LoadSceneMode> record = (s, m) => loaded.Add(s.name);
        SceneManager.sceneLoaded += record;
        Run("call Play LoadScene", "wait 0.2");
        SceneManager.sceneLoaded -= record;

        Assert.Equal(new[] { "LoadingScreen", "Tutorial" }, loaded);
        Assert.Equal("Tutorial", ActiveScene);
        Assert.Equal("Tutorial", Text("Title1"));
        Assert.Contains("playing Normal Theme", Shown("Music"));
        // The menu's Play object must no longer be found once the Tutorial is active.
        Assert.Null(GameObject.Find("Play"));
    }

    [Fact]
    public void Job2_VolumeIsAppliedAndKeptForTheNextMenu()
    {
        Start("Menu", "wait 0.1");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(1f, Get<Slider>("Volume").value);

        Run("slide Volume 0.3");
        Assert.Equal(0.3f, AudioListener.volume);

        // Quitting from Pause loads a new Menu, and its slider must read 0.3 rather than start
        // again at 1.
        Run("call Play LoadScene", "wait 0.2", "call Pause Quit", "wait 0.1");
        Assert.Equal("Menu", ActiveScene);
        Assert.Equal(0.3f, Get<Slider>("Volume").value);
        Assert.Equal(0.3f, AudioListener.volume);
    }

    [Fact]
    public void Job3_FrogIdlesInIdleCThenTurnsBetweenIdleBAndIdleC()
    {
        Start("Menu", "wait 2.9");
        var frog = Get<Animator>("Frog");
        Assert.True(frog.GetCurrentAnimatorStateInfo(0).IsName("IdleC"));

        // After 0.2 more seconds the frog may be in either state, so the current one is stored and
        // one frame later (0.0167 s) it must have switched to the other.
        Run("wait 0.2");
        bool wasC = frog.GetCurrentAnimatorStateInfo(0).IsName("IdleC");
        Assert.True(wasC || frog.GetCurrentAnimatorStateInfo(0).IsName("IdleB"));
        Run("wait 0.0167");
        Assert.True(frog.GetCurrentAnimatorStateInfo(0).IsName(wasC ? "IdleB" : "IdleC"));
    }

    [Fact]
    public void Job4_MusicPlaysOutsideTheMenuWithoutRestartingAndStaysSingle()
    {
        Start("Menu", "wait 0.1");
        Assert.DoesNotContain("playing", Shown("Music"));

        Run("call Play LoadScene", "wait 0.2");
        Assert.Contains("playing Normal Theme", Shown("Music"));
        // Printed also clears the buffer, so the zero count below covers only what is printed
        // after this point; none means the return to the Menu does not start the theme again.
        Assert.Equal(2, Count(Printed(), "♪ Normal Theme"));

        Run("press Escape", "call Pause Quit", "wait 0.1");
        Assert.Equal("Menu", ActiveScene);
        Assert.DoesNotContain("playing", Shown("Music"));
        // Exactly one screen line may begin with "Music (", so loading the Menu a second time must
        // not leave two music objects.
        Assert.Single(System.Array.FindAll(Engine.Screen().Split('\n'), l => l.StartsWith("Music (")));
        Assert.Equal(0, Count(Printed(), "♪ Normal Theme"));
    }

    [Fact]
    public void Job5_SpinnerSitsAtTheBottomRightCornerLessItsOffset()
    {
        Start("LoadingScreen", "wait 0.0167");
        // Worked numbers: half = 0.3 × √(1/3) ≈ 0.1732, so the expected x is 0.1732 × 16 / 9 − 10
        // ≈ −9.692 and y is −10.173, both compared to 3 decimal places.
        float half = 0.3f * Mathf.Sqrt(1f / 3f);
        Vector3 p = At("Spinner");
        Assert.Equal(half * 16f / 9f - 10f, p.x, 3);
        Assert.Equal(-half - 10f, p.y, 3);
        Assert.Equal(0.3f, p.z, 3);
    }

    [Fact]
    public void Job6_TipFadesOutSwapsTheTextAndFadesIn()
    {
        Start("Menu", "wait 0.1", "call Tip ChangeTextWithFade Hello");
        var group = Get<CanvasGroup>("Tip");
        var text = Get<Text>("Tip");
        float last = 1f;
        // Until the text changes, alpha may only hold or drop. When it becomes "Hello", alpha must
        // already be 0, and 0.6 s later it must be back at 1.
        while (text.text != "Hello")
        {
            Assert.True(group.alpha <= last);
            last = group.alpha;
            Run("wait 0.0167");
        }
        Assert.Equal(0f, group.alpha);
        Run("wait 0.6");
        Assert.Equal(1f, group.alpha);
        Assert.Equal("Hello", text.text);
    }

    [Fact]
    public void Job7_DecorationsMoveAsTheirCommentsSay()
    {
        Start("Menu", "wait 0.5");
        Transform logo = GameObject.Find("Logo").transform;
        Vector3 logoFacing = logo.forward;
        float shakeX = Get<RectTransform>("Shake").anchoredPosition.x;
        Run("wait 0.5");
        // Each NotEqual with precision 3 shows that the value changed within half a second.
        Assert.NotEqual(logoFacing.x, logo.forward.x, 3);
        Assert.NotEqual(shakeX, Get<RectTransform>("Shake").anchoredPosition.x, 3);
        // Twenty samples 0.3 s apart, about 6 s in all, keep each moving value inside its range
        // the whole time.
        for (int i = 0; i < 20; i++)
        {
            Run("wait 0.3");
            Assert.InRange(Get<Image>("Arrow").rectTransform.anchoredPosition.y, -10f, 10f);
            Assert.InRange(Get<TMPro.TMP_Text>("Title").rectTransform.anchoredPosition.y, -10f, 10f);
            Assert.InRange(Get<RectTransform>("Shake").anchoredPosition.x, -5f, 5f);
            Transform badge = GameObject.Find("Badge").transform;
            Assert.InRange(badge.localScale.x, 25f, 30f);
            Assert.Equal(-1f, badge.forward.z, 3);
        }

        Start("Tutorial", "wait 0.5");
        Transform can = GameObject.Find("SecondSight").transform;
        Vector3 canFacing = can.forward;
        float y = can.position.y;
        Run("wait 0.5");
        Assert.NotEqual(y, can.position.y, 3);
        Assert.InRange(can.position.y, 0f, 1f);
        Assert.Equal(6f, can.position.x);
        Assert.NotEqual(canFacing.x, can.forward.x, 3);
        Assert.Equal(1f, GameObject.Find("Sign").transform.forward.z, 3);
        Transform fall = GameObject.Find("Waterfall").transform;
        // A rotation whose w is not 1 is not the identity, but forward still points along +z, so
        // the turn must be about the z axis; the same check is used for the tool below.
        Assert.NotEqual(1f, fall.rotation.w, 3);
        Assert.Equal(1f, fall.forward.z, 3);

        Start("Level", "wait 0.5");
        Transform tool = GameObject.Find("Tool 1").transform;
        Assert.NotEqual(1f, tool.rotation.w, 3);
        Assert.Equal(1f, tool.forward.z, 3);
        Assert.Equal(1f, GameObject.Find("Enemy").transform.rotation.w);
    }
}
