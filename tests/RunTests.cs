using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ChooChoo;
using HFramework.API;
using HFramework.Utils.PlayerPrefs;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a torn-down scene, with fresh saved data and the console captured.</summary>
public abstract class EngineTest
{
    /// <summary>
    /// Receives everything written to the console after the constructor runs, since the stub's
    /// Debug.Log writes there.
    /// </summary>
    protected readonly StringWriter Log = new StringWriter();

    protected EngineTest()
    {
        Engine.TearDown();
        // A new temp folder for every test, so saved prefs and exported levels start out empty;
        // Engine.TearDown alone does not change the folder, which is why prefs survive the reloads
        // inside one test.
        Engine.SetDataPath(Directory.CreateTempSubdirectory().FullName);
        Console.SetOut(Log);
    }

    /// <summary>
    /// Runs one frame before returning the scene, so tests start from the state after its first
    /// frame.
    /// </summary>
    protected static Scene Load(bool autoStart = false, bool invertedControls = false)
    {
        var scene = new Scene(autoStart, invertedControls);
        Engine.Frame();
        return scene;
    }
}

public class RunTests : EngineTest
{
    [Fact]
    public void FirstTouchStartsTheRunOnce()
    {
        var scene = Load();
        var starts = 0;
        scene.Game.OnGameStart += () => starts++;
        scene.Hud.HandleFirstTouch();
        // The second touch must change nothing: a single OnGameStart and the first-touch prompt
        // stays hidden.
        scene.Hud.HandleFirstTouch();
        Assert.Equal(1, starts);
        Assert.True(scene.Game.IsGameStarted);
        Assert.False(scene.Hud.FirstTouch.activeSelf);
        Assert.Contains("HApi: game started", Log.ToString());
    }

    [Fact]
    public void AutoStartStartsTheRunAfterOneSecond()
    {
        var scene = Load(autoStart: true);
        Engine.Run(0.9f);
        Assert.False(scene.Game.IsGameStarted);
        // At 0.9 s the run has not started and by 1.1 s it has, so the auto start falls between
        // the two.
        Engine.Run(0.2f);
        Assert.True(scene.Game.IsGameStarted);
    }

    [Fact]
    public void TrainHittingAnObstacleEndsTheRunUntilContinued()
    {
        var scene = Load();
        var events = new List<bool>();
        scene.Game.OnGameOver += events.Add;
        // An obstacle touching the switch area does not end the run; only contact with the train
        // does.
        Engine.Contact(scene.Obstacle, scene.Switch);
        Assert.Empty(events);
        Engine.Contact(scene.Obstacle, scene.Train);
        Assert.True(scene.Game.IsGameOver);
        HApi.Gameplay.Continue();
        // OnGameOver is raised with true at the hit and with false when the continue offer is
        // taken.
        Assert.Equal(new[] { true, false }, events);
        Assert.Contains("HApi: game lost", Log.ToString());
        // With ghost mode on, the same hit must leave the run going.
        Settings.Instance.DevMenu.GhostMode = true;
        Engine.Contact(scene.Obstacle, scene.Train);
        Assert.False(scene.Game.IsGameOver);
    }

    [Fact]
    public void GoldenStarScoresShowsTheAmountAndGoesAfterItsAnimations()
    {
        var scene = Load();
        var star = scene.Star(Modificator.ScoreGolden);
        Engine.Frame();
        Engine.Contact(star.GetComponent<BoxCollider>(), scene.Train);
        // The message is created from a prefab named Message, so the copy carries the "(Clone)"
        // suffix that Instantiate adds.
        var message = GameObject.Find("Message(Clone)");
        Assert.Equal("5", message.GetComponent<TextMeshPro>().text);
        Assert.Equal(15f, message.transform.position.z);
        Assert.Equal("collectible-super", scene.Sound.clip.name);
        Assert.Equal(new[] { "CollectibleCollected", "StarRingCollected", "StarScoreAmount" },
            star.GetComponentsInChildren<Animator>().Select(a => a.playedState));
        // The golden star must still exist at 0.4 s after the hit and be gone by 0.6 s, after its
        // animations have played.
        Engine.Run(0.4f);
        Assert.False(star == null);
        Engine.Run(0.2f);
        Assert.True(star == null);
    }

    [Fact]
    public void StarWithoutAnimationGoesAtOnce()
    {
        var scene = Load();
        var star = scene.Star(Modificator.Score, playAnimation: false);
        Engine.Frame();
        Engine.Contact(star.GetComponent<BoxCollider>(), scene.Train);
        // Without the animation, one frame is enough: the star is destroyed and the end of the
        // frame removes it.
        Engine.Frame();
        Assert.True(star == null);
        Assert.Equal("collectible", scene.Sound.clip.name);
        Assert.Equal("1", GameObject.Find("Message(Clone)").GetComponent<TextMeshPro>().text);
    }

    [Fact]
    public void SwitchAreaShowsTheWarningAndSoundsItLater()
    {
        var scene = Load();
        // Loading the scene alone is expected to request the banner ad.
        Assert.Contains("SDK: ad Banner", Log.ToString());
        Engine.Contact(scene.Switch, scene.Train);
        Assert.True(scene.Hud.SwitchWarning.activeSelf);
        Assert.Null(scene.Sound.clip);
        // The warning shows at contact, but its sound only plays after a short wait: no clip right
        // away, and the switch-warning clip by 0.12 s.
        Engine.Run(0.12f);
        Assert.Equal("switch-warning", scene.Sound.clip.name);
        // false ends the contact, and the warning hides again.
        Engine.Contact(scene.Switch, scene.Train, false);
        Assert.False(scene.Hud.SwitchWarning.activeSelf);
    }

    [Fact]
    public void HudShowsMessagesAndTogglesTheTrackSwitch()
    {
        var scene = Load();
        scene.Hud.ShowHighScoreMessage();
        Assert.Equal("New high score!", scene.MessageText.text);
        Assert.True(scene.MessageText.gameObject.activeSelf);
        scene.Hud.ShowCustomMessage("Level 2");
        Assert.Equal("Level 2", scene.MessageText.text);
        scene.Hud.HideTrackSwitchToggle();
        Assert.False(scene.TrackSwitchToggle.activeSelf);
        scene.Hud.ShowTrackSwitchToggle();
        Assert.True(scene.TrackSwitchToggle.activeSelf);
    }

    [Theory]
    [InlineData(false, "left,right")]
    [InlineData(true, "right,left")]
    public void DragsTurnTheTrainAndShortOnesDoNot(bool invertedControls, string turns)
    {
        var scene = Load(invertedControls: invertedControls);
        Scene.Drag(300, 200);
        Scene.Drag(200, 300);
        Scene.Drag(200, 200.5f);
        // The first drag turns left and the second right; the half-unit drag is too short to
        // count; inverted controls swap the two turns.
        Assert.Equal(turns, string.Join(",", scene.Turns));
    }

    [Fact]
    public void NewItemBadgeFollowsTheNewAwardPref()
    {
        Assert.False(Load().Badge.activeSelf);
        HPlayerPrefs.SetBool("newAward", true);
        Engine.TearDown();
        var scene = Load();
        Assert.True(scene.Badge.activeSelf);
        // Starting a run hides the badge, but the reload below shows it again, so starting alone
        // does not clear the newAward pref.
        scene.Game.StartGame();
        Assert.False(scene.Badge.activeSelf);
        Engine.TearDown();
        Assert.True(Load().Badge.activeSelf);
        HApi.Economy.ActivateItem(new CustomizationID());
        // Activating a shop item is what sets newAward to false, and the badge stays hidden after
        // the next reload.
        Assert.False(HPlayerPrefs.GetBool("newAward", true));
        Engine.TearDown();
        Assert.False(Load().Badge.activeSelf);
    }

    [Fact]
    public void MastSwingsWithinItsRangeOnBothSides()
    {
        // A fixed seed makes the mast's random swings repeat from run to run.
        UnityEngine.Random.InitState(3);
        var scene = Load();
        Engine.Set(scene.Mast.GetComponent<MastMovement>(), "rotationTime", 0.02f);
        var angles = new List<float>();
        for (var i = 0; i < 600; i++)
        {
            Engine.Frame();
            var y = scene.Mast.localRotation.eulerAngles.y;
            // eulerAngles gives 0..360, so values past 180 are turned into signed angles: 350
            // becomes -10.
            angles.Add(y > 180 ? y - 360 : y);
        }

        Assert.All(angles, a => Assert.InRange(a, -45f, 45f));
        // At least one angle below -10 shows the mast does swing to the negative side and not only
        // to the positive one.
        Assert.Contains(angles, a => a < -10);
    }

    [Fact]
    public void SceneryGetsOneOfItsMaterialsAndOneCombinedMesh()
    {
        var scene = Load();
        Assert.Contains(scene.Rock.material, scene.Rock.GetComponent<MaterialRandomizer>().Materials);
        // Two three-vertex meshes are combined at offsets 10 and 20; the second mesh's indices 0,
        // 1, 2 become 3, 4, 5 because three vertices were already added before it.
        Assert.Equal(new[] { 10f, 11, 10, 20, 21, 20 }, scene.Scenery.mesh.vertices.Select(v => v.x));
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, scene.Scenery.mesh.triangles);
        // The child that supplied a mesh is switched off while the combined scenery object itself
        // stays active.
        Assert.False(scene.Scenery.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(scene.Scenery.gameObject.activeSelf);
    }
}
