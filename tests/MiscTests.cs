/*
 * These tests call smaller parts directly: Tipmanager's timed hint animations, UI_state pausing,
 * and GameData's number words. TipShown scans the scene roots for an instantiated tip, which Unity
 * names with a "(Clone)" suffix.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MiscTests
{
    private static bool TipShown
    {
        get { return Engine.Roots.Any(go => go.name == "tip(Clone)"); }
    }

    [Fact]
    public void TipsPlayAndRemoveThemselves()
    {
        using (Game game = new Game())
        {
            // A move tip slides from x 1 to x 3 in 1.5 seconds and is gone by 3.1 seconds.
            Tipmanager.instance.ShowMoveTip(new Vector3(1, 1, 0), new Vector3(3, 1, 0));
            game.Do("wait 1.5");
            Assert.Equal(3f, GameObject.Find("tip(Clone)").transform.position.x, 2);
            game.Do("wait 1.6");
            Assert.False(TipShown);
            Tipmanager.instance.ShowClickTip(new Vector3(2, 2, 0));
            game.Do("wait 1");
            // By 5.1 seconds after the first click tip, neither tip remains; the later two-point
            // tip is still shown at 4.9 seconds.
            Tipmanager.instance.ShowClickTip(new Vector3(0, 0, 0), new Vector3(1, 1, 0));
            game.Do("wait 3.9");
            Assert.True(TipShown);
            game.Do("wait 0.2");
            Assert.False(TipShown);
            // A UI tip under the Canvas blinks: it is shown at 0.5 seconds, hidden at 1.5 and
            // shown again at 2.5, and it no longer exists at 4.5.
            Tipmanager.instance.ShowClickTipUI(Vector3.zero, GameObject.Find("Canvas").transform);
            game.Do("wait 0.5");
            Assert.True(GameObject.Find("Canvas/tip(Clone)"));
            game.Do("wait 1");
            Assert.False(GameObject.Find("Canvas/tip(Clone)"));
            game.Do("wait 1");
            Assert.True(GameObject.Find("Canvas/tip(Clone)"));
            game.Do("wait 2");
            Assert.Null(Player.Lookup("tip(Clone)"));
            Tipmanager.instance.ShowClickTip(new Vector3(2, 2, 0));
            Tipmanager.instance.ShowClickTipUI(Vector3.zero, GameObject.Find("Canvas").transform);
            // The UI tip is scaled to 78 in local space; it is hidden 1.5 seconds later, and so is
            // a new UI tip made after that.
            Assert.Equal(78f, GameObject.Find("Canvas/tip(Clone)").transform.localScale.x);
            game.Do("wait 1.5");
            Assert.False(GameObject.Find("Canvas/tip(Clone)"));
            Tipmanager.instance.ShowClickTipUI(Vector3.zero, GameObject.Find("Canvas").transform);
            Assert.True(GameObject.Find("Canvas/tip(Clone)"));
            game.Do("wait 1.5");
            Assert.False(GameObject.Find("Canvas/tip(Clone)"));
        }
    }

    [Fact]
    public void PauseStopsTimeAndPhysicsAndResumeRestartsThem()
    {
        using (Game game = new Game())
        {
            // The body lets the test see whether pausing stops physics simulation as well as time.
            Rigidbody2D body = GameObject.Find("Canvas").AddComponent<Rigidbody2D>();
            UI_state state = GameObject.Find("Canvas").AddComponent<UI_state>();
            state.AppPause();
            Assert.Equal(0f, Time.timeScale);
            Assert.False(body.simulated);
            state.AppResume();
            Assert.Equal(1f, Time.timeScale);
            Assert.True(body.simulated);
        }
    }

    [Fact]
    public void NumbersTurnIntoEnglishWords()
    {
        Assert.Equal("one", GameData.instance.TurnNumToStr(1));
        Assert.Equal("twenty", GameData.instance.TurnNumToStr(20));
        Assert.Equal("fortyfive", GameData.instance.TurnNumToStr(45));
        // Only some numbers have words; 21 gives an empty string.
        Assert.Equal(string.Empty, GameData.instance.TurnNumToStr(21));
    }
}
