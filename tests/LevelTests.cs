/*
 * Exercises how a level deals its block presets and how the helpers it relies on behave: ordered,
 * endless and randomized dealing, the base score and high-score limit, ListLooper's loop modes,
 * the shufflers, the object pool, and the level designer's export being played back as a level.
 * Private settings are written straight into the level with Engine.Set before dealing, so each
 * case fixes its own thresholds. Each test begins in the EngineTest constructor on a torn-down
 * engine with its own empty data folder, so files found on disk were written by that test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using ChooChoo;
using UnityEngine;
using Xunit;

public class LevelTests : EngineTest
{
    [Fact]
    public void OrderedLevelDealsItsBlocksAndChangesTwoBlocksBeforeTheEnd()
    {
        Load();
        var level = Scene.NewLevel(false, 0, 3, 3);
        // No score is added in this test, so with levelChangeScore at 1000 the change that gets
        // recorded is expected to come from the position in the deal alone.
        Engine.Set(level, "levelChangeScore", 1000f);
        var dealt = new List<BlockPreset>();
        var changedAt = -1;
        // changedAt holds the number of blocks already dealt when OnLevelChanged fires; 4 out of 6
        // means it fired during the fifth deal, two blocks before the last one.
        level.OnLevelChanged += () => changedAt = dealt.Count;
        for (var i = 0; i < 6; i++)
            dealt.Add(level.NextBlockPreset());
        Assert.Equal(level.LevelPresets.SelectMany(p => p.BlockPresets), dealt);
        Assert.Equal(4, changedAt);
    }

    [Fact]
    public void EndlessLevelWrapsAndDealsATunnelAtEveryThirdChange()
    {
        var level = Scene.NewLevel(false, 3, 1, 1);
        Engine.Set(level, "infiniteLoop", true);
        var a = level.LevelPresets[0].BlockPresets[0];
        var b = level.LevelPresets[1].BlockPresets[0];
        var tunnel = level.TunnelPresets[0].BlockPresets;
        // Counting each move to another preset as a change, the deals run a, b (1), a (2), tunnel
        // (3), a (4), b (5), tunnel (6): the two tunnel blocks come in at the third and sixth
        // change, and the list wraps back to a after b and after the tunnel.
        Assert.Equal(new[] { a, b, a, tunnel[0], tunnel[1], a, b, tunnel[0] },
            Enumerable.Range(0, 8).Select(_ => level.NextBlockPreset()));
    }

    [Fact]
    public void RandomizedLevelDealsEachPresetOnceARoundAndChangesForScore()
    {
        Load();
        var level = Scene.NewLevel(true, 0, 1, 1, 1);
        Engine.Set(level, "levelChangeScore", 3f);
        var changes = 0;
        level.OnLevelChanged += () => changes++;
        level.NextBlockPreset();
        // The first deal is taken outside the check; the next three must all be different presets.
        Assert.Equal(3, Enumerable.Range(0, 3).Select(_ => level.NextBlockPreset()).Distinct().Count());
        // Four deals with no score added must not fire OnLevelChanged.
        Assert.Equal(0, changes);
        // Three Score pickups against a levelChangeScore of 3; only the deal after them is
        // expected to fire OnLevelChanged.
        for (var i = 0; i < 3; i++)
            Score.Instance.AddScore(Modificator.Score);
        level.NextBlockPreset();
        Assert.NotEqual(0, changes);
    }

    [Fact]
    public void LevelSetsTheBaseScoreAndCountsBlocksUntilTheTunnel()
    {
        Load();
        var level = Scene.NewLevel(false, 0, 3, 4);
        // A preset built by Scene.Preset(2, true) goes in at index 1, between the two presets the
        // level was built with.
        level.LevelPresets.Insert(1, Scene.Preset(2, true));
        Engine.Set(level, "levelBaseScore", 4f);
        level.ActivateBaseScore();
        // After ActivateBaseScore with levelBaseScore at 4, one Score pickup is expected to add 4.
        Assert.Equal(4f, Score.Instance.AddScore(Modificator.Score));
        // Before levelHighScoreLimit is set, not even int.MaxValue reaches the threshold.
        Assert.False(level.HighScoreThresholdReached(int.MaxValue));
        Engine.Set(level, "levelHighScoreLimit", 50f);
        Assert.False(level.HighScoreThresholdReached(49));
        // The limit counts as reached at 50 itself, not only above it.
        Assert.True(level.HighScoreThresholdReached(50));
        Assert.Equal(5, level.BlocksUntilNextTunnel());
        // Asking a second time gives the same 5, so the question must not move the deal forward.
        Assert.Equal(5, level.BlocksUntilNextTunnel());
    }

    [Theory]
    [InlineData(ListLooper<int>.LoopType.PingPong, "0,1,2,1,0,1,2")]
    [InlineData(ListLooper<int>.LoopType.Continous, "0,1,2,0,1,2,0")]
    [InlineData(ListLooper<int>.LoopType.OneWayForward, "0,1,2,2,2,2,2")]
    [InlineData(ListLooper<int>.LoopType.PingPong, "0,0,0,0,0,0,0", 1)]
    public void ListLooperWalksTheList(ListLooper<int>.LoopType loopType, string expected, int count = 3)
    {
        // With a single item, PingPong has nowhere to turn and is expected to give 0 on every
        // call.
        var looper = new ListLooper<int>(Enumerable.Range(0, count).ToList(), loopType);
        Assert.Equal(expected, string.Join(",", Enumerable.Range(0, 7).Select(_ => looper.Next())));
        // IsLastItem is expected true only in OneWayForward; in PingPong the seventh value, 2, is
        // also the last element, yet IsLastItem must be false there.
        Assert.Equal(loopType == ListLooper<int>.LoopType.OneWayForward, looper.IsLastItem);
    }

    [Fact]
    public void ShufflersDealEachValueOnceARound()
    {
        var looper = new ListLooper<int>(new List<int> { 0, 1, 2 }, ListLooper<int>.LoopType.Random);
        // NumberProvider(5, 7) includes both ends: each round of three must be 5, 6 and 7 in some
        // order.
        var numbers = new NumberProvider(5, 7);
        for (var round = 0; round < 3; round++)
        {
            Assert.Equal(new[] { 0, 1, 2 }, Enumerable.Range(0, 3).Select(_ => looper.Next()).OrderBy(i => i));
            Assert.Equal(new[] { 5, 6, 7 }, Enumerable.Range(0, 3).Select(_ => numbers.NextNumber()).OrderBy(i => i));
        }
    }

    [Fact]
    public void PoolHandsOutDeactivatedInstancesAgain()
    {
        var scene = Load();
        var prefab = new GameObject("Coin");
        prefab.transform.SetParent(scene.Prefabs.transform);
        var first = Pool.GetInstance(prefab);
        // A new instance is handed out active even though the prefab sits under scene.Prefabs.
        Assert.True(first.activeInHierarchy);
        first.SetActive(false);
        // Deactivating an instance is what makes the pool hand it out again.
        Assert.Same(first, Pool.GetInstance(prefab));
        // The first instance is active once more, so this call has to make a second one.
        var second = Pool.GetInstance(prefab);
        Assert.NotSame(first, second);
        Pool.DisableAllInstances();
        Assert.False(first.activeSelf || second.activeSelf);
    }

    [Fact]
    public void DesignerSavesItsBlocksAsALevelThatPlays()
    {
        var scene = Load();
        for (var i = 0; i < 3; i++)
            scene.AddBlock.Click();
        Engine.Frame();
        Assert.Equal(600f, scene.AddBlock.transform.localPosition.y);
        var blocks = DesignSchemeManager.Instance.Blocks;
        // Sets rail 1 of the first block and rail 0 of the third; with the second block removed
        // below, these become the only two blocks saved.
        blocks[0].GetComponentsInChildren<Rail>()[1].Click();
        blocks[2].GetComponentsInChildren<Rail>()[0].Click();
        scene.LeftRailButton.Click();
        var removed = blocks[1];
        removed.gameObject.GetComponentInChildren<LevelDesignRemoveBlock>().Click();
        Engine.Frame();
        // Destroy takes effect at the end of the frame, so only after Engine.Frame does the
        // removed block compare equal to null.
        Assert.True(removed == null);
        scene.Exporter.Export();
        var level = Scene.NewLevel(false, 0);
        // IncludeFields matches the way the stub's JsonUtility writes fields, so the saved
        // preset's field values come back.
        level.LevelPresets.Add(JsonSerializer.Deserialize<LevelPreset>(
            File.ReadAllText(Path.Combine(Application.persistentDataPath, "my-level.json")),
            new JsonSerializerOptions { IncludeFields = true }));
        Engine.Set(level, "infiniteLoop", true);
        // The kept blocks come back in order: first block [None, Left], former third block [Left,
        // None].
        Assert.Equal(new[] { Rail.Type.None, Rail.Type.Left }, level.NextBlockPreset().RailTypes);
        Assert.Equal(new[] { Rail.Type.Left, Rail.Type.None }, level.NextBlockPreset().RailTypes);
    }

    [Fact]
    public void ExporterWithoutANameFieldSavesNothing()
    {
        var scene = Load();
        scene.AddBlock.Click();
        // Without a name field, Export must not write any .json file into this test's empty data
        // folder.
        scene.Exporter.LevelNameText = null;
        scene.Exporter.Export();
        Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "*.json"));
    }
}
