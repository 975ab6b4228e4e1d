/*
 * Tests drive the game the way a player would, through Play.Do lines that Run feeds in. They read
 * the results from PlayerManager's static fields, the player's position and colour, Play.Screen
 * and the captured console, where sounds appear as printed lines. Most tests first call Load,
 * which registers the scenes, resets the static quit flag and listener volume, loads a scene and
 * runs one frame so every Start has run. Put, Pick and Hit add colliders by the player to cause
 * pickups and collisions, and Left then checks whether the added thing was removed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The game's state is static (PlayerManager's, Time's, the engine's), so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// The player is looked up anew on each use, so after a replay this finds the new scene's
    /// player; it is null where no active PlayerController exists.
    /// </summary>
    static PlayerController Player => Object.FindObjectOfType<PlayerController>();
    static Vector3 At => Player.transform.position;
    static Color Colour => Player.GetComponent<MeshRenderer>().material.color;

    static string Capture(Action action)
    {
        // The old writer is restored in finally so that a failing action does not leave the
        // console redirected for later tests.
        TextWriter console = Console.Out;
        StringWriter heard = new StringWriter();
        Console.SetOut(heard);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return heard.ToString();
    }

    /// <summary>
    /// Typed lines, as play/ takes them; returns what was printed, the sounds among it.
    /// </summary>
    static string Run(params string[] lines)
    {
        // A line that Play.Do rejects only prints its usage text into the result, so a mistyped
        // line does not by itself fail the test.
        return Capture(() => Array.ForEach(lines, Play.Do));
    }

    static string Load(string scene)
    {
        Play.Register();
        // Engine.Load resets neither of these static values, so a quit or mute from an earlier
        // test would otherwise carry over.
        Engine.quit = false;
        AudioListener.volume = 1;
        Engine.Load(scene);
        // One frame sends Start to every script, and what that frame prints, such as the
        // background sound, is returned.
        return Run("wait 1");
    }

    /// <summary>
    /// A trigger on the player, for an orb, or a solid box ahead of it, for an obstacle.
    /// </summary>
    static GameObject Put(string name, float ahead)
    {
        GameObject thing = new GameObject(name);
        thing.transform.position = At + new Vector3(0, 0, ahead);
        // An ahead of 0 makes a trigger that overlaps the player; any other value makes a solid
        // box, whose default size is 1 on each axis.
        thing.AddComponent<Collider>().isTrigger = ahead == 0;
        return thing;
    }

    /// <summary>
    /// An orb on the player, back at the start so that the first tile's orbs stay ahead.
    /// </summary>
    static string Pick<T>() where T : Component
    {
        Player.transform.position = new Vector3(0, 1.5f, -14);
        Put(typeof(T).Name, 0).AddComponent<T>();
        return Run("wait 1");
    }

    static string Hit()
    {
        // At 1.2 ahead, the box does not yet touch the player, whose depth is also 1, so the hit
        // comes only once the player runs into it over the following frames.
        Put("Obstacle", 1.2f).tag = "Obstacle";
        return Run("wait 3");
    }

    /// <summary>
    /// Whether a thing that a test put is still in the scene.
    /// </summary>
    static bool Left(string name)
    {
        // Tile children share names such as Obstacle, so only root objects count; a destroyed
        // object leaves Engine.objects at the end of its frame.
        return Engine.objects.Any(o => o.name == name && o.transform.parent == null);
    }

    static int Obstacles(GameObject ground)
    {
        return Enumerable.Range(0, ground.transform.childCount).Count(i => ground.transform.GetChild(i).CompareTag("Obstacle"));
    }

    [Fact]
    public void GameOpensOnTheMainMenuWhoseButtonsPlayAndQuit()
    {
        Engine.quit = false;
        // Main reads lines from Console.In, and its loop ends when this reader runs dry.
        Console.SetIn(new StringReader("click MainMenu.PlayGame\n"));
        Assert.StartsWith("[MainMenu]", Capture(Play.Main));
        Assert.Equal("Level", Engine.scene);
        // QuitGame sets Engine.quit, so the loop stops before reading J, which the assert below
        // still finds waiting.
        Console.SetIn(new StringReader("click MainMenu.QuitGame\nJ\n"));
        Capture(Play.Main);
        Assert.True(Engine.quit);
        Assert.Equal("J", Console.ReadLine());
    }

    [Fact]
    public void PlayerRunsForwardOnTheGroundAndTheCameraFollows()
    {
        Load("Level");
        Transform camera = Object.FindObjectOfType<CameraController>().transform;
        float start = At.z;
        float cameraStart = camera.position.z;
        Run("wait 600");
        // 600 frames of 0.02 seconds make 12 seconds, which at LevelScene's forward speed of 10 is
        // 120 units, checked to one decimal place.
        Assert.Equal(120, At.z - start, 1);
        Assert.Equal(1.5f, At.y);
        Assert.InRange(camera.position.z - cameraStart, 119, 120);
        // Off the edge after a long run, the fall starts from rest.
        Player.transform.position = At + new Vector3(100, 0, 0);
        Run("wait 1");
        Assert.InRange(At.y, 1.4f, 1.5f);
    }

    [Fact]
    public void LanesMoveOneAtATimeClampedAtBothEnds()
    {
        Load("Level");
        // Lanes are 4 apart, the spacing Tile uses; nine frames are given for the move to finish.
        Run("LeftArrow", "wait 9");
        Assert.Equal(-4, At.x, 3);
        Run("A", "wait 9");
        Assert.Equal(-4, At.x, 3);
        // From -4, D and one RightArrow reach 4, and the last RightArrow is clamped.
        Run("D", "RightArrow", "RightArrow", "wait 20");
        Assert.Equal(4, At.x, 3);
    }

    [Fact]
    public void GroundIsLaidAheadAndTheOldestRemoved()
    {
        Load("Level");
        GroundManager grounds = Object.FindObjectOfType<GroundManager>();
        GameObject first = grounds.activeGrounds[0];
        Assert.Equal("Ground0(Clone)", first.name);
        Assert.Equal(new float[] { 0, 30, 60, 90, 120 }, grounds.activeGrounds.Select(g => g.transform.position.z));
        // At z 36 the player is past the first ground, so one frame lays a sixth ground at 150 and
        // removes the one at 0.
        Player.transform.position = new Vector3(0, 1.5f, 36);
        Run("wait 1");
        Assert.Equal(new float[] { 30, 60, 90, 120, 150 }, grounds.activeGrounds.Select(g => g.transform.position.z));
        Assert.DoesNotContain(first, Engine.objects);
    }

    [Fact]
    public void OrbsScoreFillTheirMeterAndSpendAMultiplier()
    {
        Load("Level");
        string heard = Pick<RedEnergy>() + Pick<GreenEnergy>() + Pick<BlueEnergy>();
        Assert.Equal(3, heard.Split("play orb").Length - 1);
        Assert.Equal((3, 1, 1, 1), (PlayerManager.score, PlayerManager.redPoints, PlayerManager.greenPoints, PlayerManager.bluePoints));
        PlayerManager.multiplier = true;
        Pick<BlueEnergy>();
        // With the multiplier, the blue pick adds 5 to the score and 2 to the blue meter, from 3
        // and 1, and uses the multiplier up.
        Assert.Equal((8, 3, false), (PlayerManager.score, PlayerManager.bluePoints, PlayerManager.multiplier));
        Assert.False(Left("BlueEnergy"));
    }

    [Fact]
    public void OrbScoringRules()
    {
        Load("Level");
        PlayerManager.redPoints = 4;
        PlayerManager.multiplier = true;
        Pick<RedEnergy>();
        // The red meter stops at 5 even with the multiplier, while the score still rises by 5.
        Assert.Equal((5, 5), (PlayerManager.score, PlayerManager.redPoints));
        Pick<RedEnergy>();
        Assert.Equal((6, 5), (PlayerManager.score, PlayerManager.redPoints));
        PlayerManager.red = true;
        PlayerManager.green = true;
        PlayerManager.blue = true;
        Pick<RedEnergy>();
        Pick<GreenEnergy>();
        Pick<BlueEnergy>();
        // With all three flags set, each of the three picks adds 2 to the score, taking it from 6
        // to 12, and red stays at 5.
        Assert.Equal((12, 5, 0, 0), (PlayerManager.score, PlayerManager.redPoints, PlayerManager.greenPoints, PlayerManager.bluePoints));
        PlayerManager.multiplier = true;
        Pick<GreenEnergy>();
        Assert.Equal((22, 0), (PlayerManager.score, PlayerManager.greenPoints));
    }

    [Fact]
    public void FormsNeedAFullMeter()
    {
        Load("Level");
        PlayerManager.redPoints = PlayerManager.greenPoints = PlayerManager.bluePoints = 4;
        // At 4 points, each form key is refused with the error sound.
        Assert.Equal(3, Run("J", "K", "L").Split("play error").Length - 1);
        // 140 frames carry the player 28 units along the middle lane through the first ground's
        // red orbs, raising the red meter to 5.
        Run("wait 140");
        Assert.Equal(5, PlayerManager.redPoints);
        Assert.Contains("play form", Run("J"));
        // Taking the form costs one point, from 5 to 4.
        Assert.Equal((true, 4), (PlayerManager.red, PlayerManager.redPoints));
        Assert.Equal(Color.red, Colour);
        PlayerManager.bluePoints = 5;
        Run("L");
        // Changing to blue ends red and costs blue a point, from 5 to 4.
        Assert.Equal((false, true, 4, 4), (PlayerManager.red, PlayerManager.blue, PlayerManager.redPoints, PlayerManager.bluePoints));
        Assert.Equal(Color.blue, Colour);
    }

    [Fact]
    public void SpaceUsesTheFormsAbility()
    {
        Load("Level");
        Assert.Contains("play error", Run("Space"));
        PlayerManager.greenPoints = 5;
        Run("K", "Space");
        Assert.True(PlayerManager.multiplier);
        GroundManager grounds = Object.FindObjectOfType<GroundManager>();
        foreach (GameObject ground in grounds.activeGrounds)
        {
            new GameObject("Obstacle") { tag = "Obstacle" }.transform.parent = ground.transform;
        }
        PlayerManager.redPoints = 5;
        Player.transform.position = new Vector3(0, 1.5f, 31);
        int[] before = grounds.activeGrounds.Skip(1).Take(3).Select(Obstacles).ToArray();
        Assert.Contains("play power", Run("J", "Space"));
        // From z 31, on the ground at 30, the red ability empties only the ground at 60.
        Assert.Equal(new[] { before[0], 0, before[2] }, grounds.activeGrounds.Skip(1).Take(3).Select(Obstacles));
    }

    [Fact]
    public void EachAbilitySpendsAPointAndTheFormEndsWhiteAtZero()
    {
        Load("Level");
        foreach (string form in new[] { "red", "green", "blue" })
        {
            typeof(PlayerManager).GetField(form + "Points").SetValue(null, 5);
            // The form costs 1 and each Space 1 more, so 5 falls to 1 after three Spaces, and the
            // fourth Space ends the form.
            Run(form == "red" ? "J" : form == "green" ? "K" : "L", "Space", "Space", "Space");
            Assert.Equal(1, typeof(PlayerManager).GetField(form + "Points").GetValue(null));
            Assert.NotEqual(Color.white, Colour);
            Run("Space");
            Assert.Equal(0, typeof(PlayerManager).GetField(form + "Points").GetValue(null));
            Assert.Equal(false, typeof(PlayerManager).GetField(form).GetValue(null));
            Assert.Equal(Color.white, Colour);
        }
    }

    [Fact]
    public void ShieldAbsorbsOneHitOnly()
    {
        Load("Level");
        PlayerManager.bluePoints = 5;
        Assert.Contains("play power", Run("L", "Space"));
        Assert.DoesNotContain("play power", Run("Space"));
        // The second Space plays no power sound yet still costs a point: 5, then 4 for the form,
        // 3, then 2.
        Assert.Equal(2, PlayerManager.bluePoints);
        Hit();
        Assert.True(PlayerManager.blue);
        Hit();
        // The shield takes the first hit; the second hit ends the blue form, not the run.
        Assert.Equal((false, false), (PlayerManager.blue, PlayerManager.gameOver));
        Assert.Equal(Color.white, Colour);
        Assert.False(Left("Obstacle"));
    }

    [Fact]
    public void ObstacleEndsTheRunInPlainFormElseTheForm()
    {
        Load("Level");
        foreach (string form in new[] { "J", "K" })
        {
            PlayerManager.redPoints = PlayerManager.greenPoints = 5;
            Assert.Contains("play obstacle", Run(form) + Hit());
            Assert.Equal((false, false, false, false), (PlayerManager.red, PlayerManager.green, PlayerManager.blue, PlayerManager.gameOver));
            Assert.Equal(Color.white, Colour);
            Assert.False(Left("Obstacle"));
        }
        // In the plain form, a hit ends the run, stops the music and plays the quit sound.
        string heard = Hit();
        Assert.Contains("play obstacle", heard);
        Assert.Contains("stop background", heard);
        Assert.Contains("play quit", heard);
        Assert.True(PlayerManager.gameOver);
    }

    [Fact]
    public void HudShowsTheMetersAndGameOverShowsTheFinalScore()
    {
        Load("Level");
        PlayerManager.score = 7;
        PlayerManager.bluePoints = 2;
        PlayerManager.redPoints = 3;
        PlayerManager.greenPoints = 4;
        Run("wait 1");
        Assert.StartsWith("[Level] Score:7 | Blue:2 | Red:3 | Green:4 | time 1", Play.Screen());
        Hit();
        // After the hit, the HUD's labels are gone, the panel's text leads, and time is stopped.
        Assert.StartsWith("[Level] Final Score: 7 | time 0", Play.Screen());
        Run("click GameOver.QuitGame");
        Assert.True(Engine.quit);
        // Quit only sets a flag, so the run goes on and the same panel can still be clicked.
        Run("click GameOver.MainMenu");
        Assert.Equal("MainMenu", Engine.scene);
    }

    [Fact]
    public void PauseMenuStopsTimeAndItsButtonsResumeReplayLeaveAndQuit()
    {
        Load("Level");
        string heard = Run("Escape");
        Assert.Contains("stop background", heard);
        Assert.Contains("play pause", heard);
        Assert.Contains("Paused | time 0", Play.Screen());
        float z = At.z;
        Run("wait 5");
        // With time at 0, FixedUpdate is skipped and deltaTime is 0, so the player stays put.
        Assert.Equal(z, At.z);
        Assert.Contains("play background", Run("click Events.resumeGame"));
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("Paused", Play.Screen());
        PlayerManager.score = 3;
        // ReplayGame's load happens at the end of its frame; the wait then runs the new scene's
        // Start.
        Run("Escape", "click Events.ReplayGame", "wait 1");
        Assert.Equal((0, 1, -14f), (PlayerManager.score, Time.timeScale, At.z));
        Run("click Events.QuitGame");
        Assert.True(Engine.quit);
        Run("click Events.MainMenu");
        Assert.Equal("MainMenu", Engine.scene);
    }

    [Fact]
    public void SoundsPlayAtTheirVolumeAndMute()
    {
        Assert.Contains("sound: play background at volume 0.4", Load("MainMenu"));
        Run("click AudioController.MuteToggle true");
        Assert.Equal(0, AudioListener.volume);
        Run("click AudioController.MuteToggle false");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal(8, Run("click AudioManager.muteAllSounds").Split("sound: stop").Length - 1);
    }

    [Fact]
    public void MultiplierDoesNotSurviveAReplay()
    {
        Load("Level");
        PlayerManager.multiplier = true;
        Run("click Events.ReplayGame", "wait 1");
        Pick<GreenEnergy>();
        // The multiplier is a static field, which the reload itself does not clear; the pick must
        // still score 1.
        Assert.Equal(1, PlayerManager.score);
    }
}
