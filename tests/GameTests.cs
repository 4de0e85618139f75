/*
 * Drives SampleScene through Engine.Frame with chosen keys and checks the ship, rocks, menu, fade,
 * score and time scale after set frame counts. xUnit creates a new GameTests for each test, so the
 * constructor reloads the scene and plays one frame, which lets every Start run before a test
 * begins. Load does not reset Time.time, Time.timeScale or Application.quitCalled, so the timing
 * test measures from a saved start. Play holds the same keys for every frame, so a key is newly
 * pressed only in the first frame of a call.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.KeyCode;

public class GameTests
{
    static Player Ship => SampleScene.player;

    public GameTests()
    {
        SampleScene.Load();
        Play(1);
    }

    static void Play(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++) Engine.Frame(keys);
    }

    [Fact]
    public void SpaceStartsTheGameFromTheMenu()
    {
        Play(60);
        Assert.Equal((true, 0, 0f), (Ship.isDead, SampleScene.Count("Rock"), SampleScene.menu.anchoredPosition.y));
        Play(61, Space);
        Assert.Equal((false, 1), (Ship.isDead, SampleScene.Count("Rock")));
        Assert.InRange(SampleScene.menu.anchoredPosition.y, 499, 500);
    }

    [Fact]
    public void SpaceThrustsAlongTheFacingArrowsTurnAndTheScoreCounts()
    {
        var particles = Ship.gameObject.GetComponent<ParticleSystem>();
        Play(1, Space);
        Play(30, RightArrow);
        Play(5, LeftArrow);
        Play(10, Space);
        var ship = Ship.transform;
        Assert.Equal((-75f, true), (ship.eulerAngles.z, particles.isPlaying));
        Assert.Equal(-75, Math.Atan2(ship.position.y, ship.position.x) * 180 / Math.PI, 1);
        Play(1);
        Assert.Equal((false, "46"), (particles.isPlaying, SampleScene.score.text));
    }

    [Fact]
    public void RocksFallFromAboveAtShrinkingIntervals()
    {
        // previous starts as NaN, so both interval checks are false for the first rock and only
        // the gaps between later rocks are tested.
        float start = Time.time, previous = float.NaN;
        Ship.transform.position = new Vector3(10, 0, 0); // out of the rocks' way
        // Space is sent only on the first pass, and later passes send no keys.
        for (var keys = new[] { Space }; Time.time < start + 60; keys = [])
        {
            int count = SampleScene.Count("Rock");
            Play(1, keys);
            if (SampleScene.Count("Rock") == count) continue;
            var rock = Engine.Objects.Last(o => o.tag == "Rock");
            var body = rock.GetComponent<Rigidbody>();
            float size = rock.transform.localScale.x;
            Assert.Equal((15f, 5 * size), (rock.transform.position.y, body.mass));
            Assert.True(Math.Abs(rock.transform.position.x) <= 8.5 && size is >= 0.3f and <= 1.5f && body.drag is >= 1 and <= 10);
            // The extra 0.02 s on each upper bound leaves room for one frame of 1/60 s.
            if (previous < start + 9.9) Assert.InRange(Time.time - previous, 3, 6.02);
            if (previous > start + 50.1) Assert.InRange(Time.time - previous, 0.3, 1.02);
            previous = Time.time;
        }
        Assert.True(previous > start + 59);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void LeavingTheBoxOrARockKillsTheShipOnce(bool byRock)
    {
        var ship = Ship;
        Play(1, Space);
        var rock = Engine.Objects.Last(o => o.tag == "Rock").transform;
        if (!byRock) Play(120, Space);
        else foreach (float x in new[] { 0, 5, 0 }) // two hits
        {
            // Moving the rock away in between lets the touching set drop the pair, so putting it
            // back counts as a new collision.
            rock.position = new Vector3(x, 0, 0);
            Play(1);
        }
        Assert.Equal((true, 0.3f, true), (ship.isDead, Time.timeScale, ship.gameObject.GetComponent<AudioSource>().isPlaying));
        Play(110);
        Assert.Equal((1, true), (SampleScene.Count("Explosion"), Engine.Objects.Any(o => !o.activeSelf)));
        Play(100);
        Assert.True(SampleScene.black.color.a > 0.5);
        Play(100);
        Assert.Equal((false, true, 1f), (ship == Ship, Ship.isDead, Time.timeScale));
    }

    [Fact]
    public void QQuitsOnlyWhileDead()
    {
        var output = new System.IO.StringWriter();
        // Console output is captured so the message logged on quit can be checked; quitCalled
        // stays set afterwards because nothing clears it.
        Console.SetOut(output);
        Play(1, Space);
        Play(1, Q);
        Assert.False(Application.quitCalled);
        Play(120, Space, Q);
        Assert.True(Application.quitCalled);
        Assert.Contains("ゲームを終了しました", output.ToString());
    }
}
