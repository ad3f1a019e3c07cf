// The start: does the engine's part (loads the scene, runs frames, delivers the player's touches and
// drags and the train's trigger contacts) and plays every feature once, printing what it did.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ChooChoo;
using HFramework.API;
using HFramework.Utils.PlayerPrefs;
using UnityEngine;
using Random = UnityEngine.Random;

// Seeds Unity's random generator with a fixed value. Anything that draws from it then draws the
// same sequence on every run, and the printout repeats.
Random.InitState(1);
// Gives the run a data directory of its own, newly created and empty, so nothing an earlier run
// left there is read back.
Engine.SetDataPath(Directory.CreateTempSubdirectory("example-").FullName);
// A new item was awarded in the shop on an earlier launch.
HPlayerPrefs.SetBool("newAward", true);

Console.WriteLine("== First touch");
// Adding each component runs its Awake at once. No Start runs until the first Engine.Frame, and
// that is when CustomInput copies the turn handlers.
var scene = new Scene();
var starts = 0;
scene.Game.OnGameStart += () => starts++;
Engine.Frame();
Console.WriteLine($"new-item badge shown: {scene.Badge.activeSelf}");
// The touch is made twice, so the printed count shows whether a second touch starts the run again.
scene.Hud.HandleFirstTouch();
scene.Hud.HandleFirstTouch();
Console.WriteLine($"started: {scene.Game.IsGameStarted}, OnGameStart fired {starts} time(s), overlay shown: {scene.Hud.FirstTouch.activeSelf}, badge shown: {scene.Badge.activeSelf}");

Console.WriteLine("== Obstacle");
scene.Game.OnGameOver += over => Console.WriteLine($"OnGameOver({over})");
// Only the train carries the Player tag, which Scene sets. This contact shows how the obstacle
// treats any other collider.
Engine.Contact(scene.Obstacle, scene.Switch);
Console.WriteLine($"untagged collider: game over {scene.Game.IsGameOver}");
Engine.Contact(scene.Obstacle, scene.Train);
Console.WriteLine($"train: game over {scene.Game.IsGameOver}");
// After a continue, the same hit is repeated with ghost mode on. Ghost mode is switched off right
// after so that later contacts count as usual.
HApi.Gameplay.Continue();
Settings.Instance.DevMenu.GhostMode = true;
Engine.Contact(scene.Obstacle, scene.Train);
Console.WriteLine($"after continue, in ghost mode: game over {scene.Game.IsGameOver}");
Settings.Instance.DevMenu.GhostMode = false;

Console.WriteLine("== Pickups");
// A golden star that plays its animation and a plain one that does not, so their sounds, messages
// and removal timings can be compared.
foreach (var (kind, animate) in new[] { (Modificator.ScoreGolden, true), (Modificator.Score, false) })
{
    var star = scene.Star(kind, animate);
    // One frame first, so the new star's Start has run before the train touches it.
    Engine.Frame();
    Engine.Contact(star.GetComponent<BoxCollider>(), scene.Train);
    // Unity names an instantiated copy after its source with "(Clone)" added. Find returns only
    // active objects.
    var message = GameObject.Find("Message(Clone)");
    Console.WriteLine($"{kind}: message '{message.GetComponent<TMPro.TextMeshPro>().text}' at {message.transform.position}, sound {scene.Sound.clip.name}");
    Engine.Frame();
    // A destroyed object compares equal to null, so this shows whether the pickup is gone yet.
    Console.WriteLine($"  after a frame: pickup gone {star == null}");
    // Run steps frames of 0.02 s, about 25 of them here, which gives half a second for anything
    // delayed.
    Engine.Run(0.5f);
    Console.WriteLine($"  after 0.5 s: pickup gone {star == null}");
    // Hidden so that the next pass's Find cannot return this message instead of the new one.
    message.SetActive(false);
}

Console.WriteLine("== Switch warning");
// The train enters the switch area, and then a tenth of a second passes, because AudioController
// can play a sound after a delay.
Engine.Contact(scene.Switch, scene.Train);
Engine.Run(0.1f);
Console.WriteLine($"warning shown: {scene.Hud.SwitchWarning.activeSelf}, sound {scene.Sound.clip.name}");
Engine.Contact(scene.Switch, scene.Train, false);
Console.WriteLine($"after leaving: warning shown {scene.Hud.SwitchWarning.activeSelf}");

Console.WriteLine("== HUD messages and toggle");
scene.Hud.ShowHighScoreMessage();
Console.WriteLine($"high score: '{scene.MessageText.text}'");
scene.Hud.ShowCustomMessage("Level 2");
Console.WriteLine($"custom: '{scene.MessageText.text}'");
scene.Hud.HideTrackSwitchToggle();
Console.Write($"toggle hidden: {!scene.TrackSwitchToggle.activeSelf}, ");
scene.Hud.ShowTrackSwitchToggle();
Console.WriteLine($"shown again: {scene.TrackSwitchToggle.activeSelf}");

Console.WriteLine("== Steering");
// Drags from x 300 to 200 (leftward), from 200 to 300 (rightward), and from 200 to 200.5, a
// half-pixel move. Each turn handler appends to Turns.
Scene.Drag(300, 200);
Scene.Drag(200, 300);
Scene.Drag(200, 200.5f);
Console.WriteLine($"classic, drags left, right and too short: {string.Join(", ", scene.Turns)}");
// CustomInput.Start picks the controls from the invertedControls field. Switching them therefore
// needs a new scene and a frame for Start to run.
Engine.TearDown();
scene = new Scene(invertedControls: true);
Engine.Frame();
Scene.Drag(300, 200);
Console.WriteLine($"inverted, drag left: {string.Join(", ", scene.Turns)}");

Console.WriteLine("== Scenery");
float low = 0, high = 0;
// 1500 frames of 0.02 s make 30 s.
for (var i = 0; i < 1500; i++)
{
    Engine.Frame();
    var y = scene.Mast.localRotation.eulerAngles.y;
    // Euler angles come back between 0 and 360, so values above 180 are mapped below zero. For
    // example, 350 becomes -10.
    y = y > 180 ? y - 360 : y;
    low = Math.Min(low, y);
    high = Math.Max(high, y);
}

Console.WriteLine($"mast swung between {low:0.#} and {high:0.#} degrees over 30 s (max 45)");
Console.WriteLine($"rock material: {scene.Rock.material.name}");
Console.WriteLine($"combined mesh: {string.Join(" ", scene.Scenery.mesh.vertices)}, triangles {string.Join(",", scene.Scenery.mesh.triangles)}, parts shown: {scene.Scenery.transform.GetChild(0).gameObject.activeSelf}");

Console.WriteLine("== New-item badge");
HApi.Economy.ActivateItem(new CustomizationID());
Console.WriteLine($"after the shop activates an item: badge shown {scene.Badge.activeSelf}, newAward {HPlayerPrefs.GetBool("newAward", true)}");
Engine.TearDown();
// A new scene stands for the next launch, this time with AutoStart on.
scene = new Scene(autoStart: true);
Engine.Frame();
Console.WriteLine($"next launch: badge shown {scene.Badge.activeSelf}");

Console.WriteLine("== Auto start");
// Half a second, then 0.6 s more, so the printout brackets the start between 0.5 and 1.1 s.
Engine.Run(0.5f);
Console.Write($"after 0.5 s: started {scene.Game.IsGameStarted}; ");
Engine.Run(0.6f);
Console.WriteLine($"after 1.1 s: started {scene.Game.IsGameStarted}");

Console.WriteLine("== Levels");
var dealt = new List<string>();
// Labels each dealt block by where it came from. "P1.2" is the third block of the second level
// preset, and "T.0" is the first tunnel block.
void Deal(Level level, int count)
{
    for (var i = 0; i < count; i++)
    {
        var block = level.NextBlockPreset();
        // Blocks are matched by reference. The match is unique because Scene.Preset makes a new
        // BlockPreset for each slot. First throws if a block belongs to no preset.
        var preset = level.LevelPresets.Concat(level.TunnelPresets).First(p => p.BlockPresets.Contains(block));
        dealt.Add((preset.IsTunnel ? "T" : "P" + level.LevelPresets.IndexOf(preset)) + "." + preset.BlockPresets.IndexOf(block));
    }
}
string Dealt()
{
    var text = string.Join(" ", dealt);
    dealt.Clear();
    return text;
}
// Two presets of three blocks each, tunnel interval 0, and a change score set too high to reach in
// six draws.
var ordered = Scene.NewLevel(false, 0, 3, 3);
// Private serialized fields are set by reflection, as loading the scene would set them.
Engine.Set(ordered, "levelChangeScore", 1000f);
ordered.OnLevelChanged += () => dealt.Add("[level changed]");
Deal(ordered, 6);
Console.WriteLine("ordered: " + Dealt());
var endless = Scene.NewLevel(false, 3, 2, 2);
Engine.Set(endless, "infiniteLoop", true);
Deal(endless, 14);
Console.WriteLine("endless, tunnel at every 3rd change: " + Dealt());
var shuffled = Scene.NewLevel(true, 0, 2, 2, 2);
Engine.Set(shuffled, "levelChangeScore", 6f);
Engine.Set(shuffled, "levelBaseScore", 2f);
shuffled.OnLevelChanged += () => dealt.Add("[level changed]");
shuffled.ActivateBaseScore();
Deal(shuffled, 8);
// Three plain pickups. If the base score is now 2, they add 2 + 2 + 2 = 6, and Score's >= test
// then allows the change at 6.
for (var i = 0; i < 3; i++)
    dealt.Add("+" + Score.Instance.AddScore(Modificator.Score));
Deal(shuffled, 4);
Console.WriteLine("randomized, change score 6: " + Dealt());
Engine.Set(shuffled, "levelHighScoreLimit", 50f);
// The presets become three blocks, the two-block tunnel, then four blocks. Asking twice shows
// whether asking moves anything.
var tunnelSecond = Scene.NewLevel(false, 0, 3, 4);
tunnelSecond.LevelPresets.Insert(1, Scene.Preset(2, true));
Console.WriteLine($"blocks until next tunnel: {tunnelSecond.BlocksUntilNextTunnel()}, again: {tunnelSecond.BlocksUntilNextTunnel()}; high score 49/50 of 50: {shuffled.HighScoreThresholdReached(49)}/{shuffled.HighScoreThresholdReached(50)}, without a limit: {ordered.HighScoreThresholdReached(10000)}");

Console.WriteLine("== Looping lists");
// Each loop type runs over 0, 1, 2 with seven draws, so the pattern after the end shows.
foreach (ListLooper<int>.LoopType loopType in Enum.GetValues(typeof(ListLooper<int>.LoopType)))
{
    var looper = new ListLooper<int>(new List<int> { 0, 1, 2 }, loopType);
    Console.WriteLine($"{loopType}: {string.Join(",", Enumerable.Range(0, 7).Select(_ => looper.Next()))} last item {looper.IsLastItem}");
}

var single = new ListLooper<int>(new List<int> { 7 }, ListLooper<int>.LoopType.PingPong);
Console.WriteLine($"PingPong over one item: {string.Join(",", Enumerable.Range(0, 3).Select(_ => single.Next()))}");

Console.WriteLine("== Pool");
var prefab = new GameObject("Coin");
// Parented under the inactive Prefabs object, so the prefab is inactive in the hierarchy and runs
// nothing itself.
prefab.transform.SetParent(scene.Prefabs.transform);
var first = Pool.GetInstance(prefab);
// Deactivated so the pool may hand it out again. The next two requests show reuse and then a new
// instance.
first.SetActive(false);
var again = Pool.GetInstance(prefab);
var second = Pool.GetInstance(prefab);
Console.Write($"handed out again: {again == first}, new one: {second != first}, active: {second.activeSelf}; ");
Pool.DisableAllInstances();
Console.WriteLine($"after DisableAllInstances active: {first.activeSelf || second.activeSelf}");

Console.WriteLine("== Number provider");
var numbers = new NumberProvider(5, 7);
Console.WriteLine("5..7: " + string.Join(",", Enumerable.Range(0, 6).Select(_ => numbers.NextNumber())));

Console.WriteLine("== Level designer");
// SendMessage calls Click on every component of the button's object. Three clicks ask for three
// blocks.
scene.AddBlock.gameObject.SendMessage("Click");
scene.AddBlock.gameObject.SendMessage("Click");
scene.AddBlock.gameObject.SendMessage("Click");
Engine.Frame();
var blocks = DesignSchemeManager.Instance.Blocks;
Console.WriteLine($"blocks: {blocks.Count}, add button at y {scene.AddBlock.transform.localPosition.y}");
// Selects the second slot of the first block and the first slot of the third, then clicks the
// left-rail button.
blocks[0].GetComponentsInChildren<Rail>()[1].gameObject.SendMessage("Click");
blocks[2].GetComponentsInChildren<Rail>()[0].gameObject.SendMessage("Click");
scene.LeftRailButton.gameObject.SendMessage("Click");
// Removes the second block through its own remove button. RemoveBlock drops it from the list at
// once, and the frame lets the destroy finish.
blocks[1].gameObject.GetComponentInChildren<LevelDesignRemoveBlock>().gameObject.SendMessage("Click");
Engine.Frame();
Console.WriteLine($"blocks after removing the second: {blocks.Count}");
scene.Exporter.gameObject.SendMessage("Export");
// The file name is the level-name field's text, "my-level", plus ".json", as DesignSchemeLoader
// builds it.
var saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "my-level.json"));
Console.WriteLine("saved: " + saved);
var played = Scene.NewLevel(false, 0);
// Read into the base LevelPreset, which has the parameterless constructor that LevelDesignPreset
// lacks. IncludeFields is needed because the presets use public fields. JsonUtility writes enums
// as numbers, which System.Text.Json reads back by default.
played.LevelPresets.Add(System.Text.Json.JsonSerializer.Deserialize<LevelPreset>(saved, new System.Text.Json.JsonSerializerOptions { IncludeFields = true }));
// Looping, so both draws from the one-preset level get blocks.
Engine.Set(played, "infiniteLoop", true);
Console.WriteLine($"played as a level: {string.Join(" | ", Enumerable.Range(0, 2).Select(_ => string.Join(",", played.NextBlockPreset().RailTypes)))}");
// Exports without a name field. The file count shows whether anything more was written.
scene.Exporter.LevelNameText = null;
scene.Exporter.Export();
Console.WriteLine($"without a name field, files saved: {Directory.GetFiles(Application.persistentDataPath, "*.json").Length}");
