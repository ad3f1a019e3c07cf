// The game's scene as the editor would save it: its objects, components and serialized fields, wired
// together. The start and the tests load it, then play it through the engine stand-in.
using System.Collections.Generic;
using System.Linq;
using ChooChoo;
using ChooChoo.Audio;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    public readonly GameController Game;
    public readonly GUIController Hud;
    public readonly CustomInput Controls;
    public readonly AudioSource Sound;
    public readonly Collider Train, Obstacle, Switch;
    public readonly Text MessageText;
    public readonly GameObject TrackSwitchToggle, Badge;
    public readonly List<string> Turns = new List<string>();
    public readonly Transform Mast;
    public readonly MeshRenderer Rock;
    public readonly MeshFilter Scenery;
    public readonly GameObject Prefabs = new GameObject("Prefabs");
    public readonly LevelDesignAddBlock AddBlock;
    public readonly LevelDesignButton LeftRailButton;
    public readonly LevelDesignExporter Exporter;

    /// <summary>
    /// AddComponent runs each Awake as the object is built, so the singletons register in this
    /// order. Every Start waits for the first Engine.Frame, which lets the turn handlers below be
    /// subscribed before CustomInput copies them.
    /// </summary>
    public Scene(bool autoStart = false, bool invertedControls = false)
    {
        // Objects parented under the inactive Prefabs object are inactive in the hierarchy. They
        // run no Start or Update and serve only as templates for copies.
        Prefabs.SetActive(false);
        Add<Settings>("Settings");
        Add<Score>("Score");
        Game = Add<GameController>("GameController");
        // This is set after Awake has already run, so only code that reads AutoStart from Start
        // onward sees it.
        Game.AutoStart = autoStart;

        var audio = Add<AudioController>("Audio");
        // The source goes on the controller's own object, because PlaySound gets it with
        // GetComponent.
        Sound = audio.gameObject.AddComponent<AudioSource>();
        audio.Clips = new List<AudioClip>();
        // PlaySound indexes Clips by the SoundType value, so the clips must follow the enum's
        // order. For example, SwitchWarning is 2 and gets "switch-warning".
        foreach (var sound in new[] { "collectible", "collectible-super", "switch-warning" })
            audio.Clips.Add(new AudioClip { name = sound });

        Controls = Add<CustomInput>("Input");
        // CustomInput.Start fetches MouseInput from its own object, so the two must share it.
        Controls.gameObject.AddComponent<MouseInput>();
        // Must be set before the first frame, because Start reads the field once to choose the
        // controls.
        Engine.Set(Controls, "invertedControls", invertedControls);
        // The train's side: its turn handlers.
        Controls.OnTurnedLeft += () => Turns.Add("left");
        Controls.OnTurnedRight += () => Turns.Add("right");

        Train = Add<BoxCollider>("Train");
        // SwitchController compares the other collider's tag with "Player", so only the train
        // counts.
        Train.gameObject.tag = "Player";
        Obstacle = Add<BoxCollider>("Obstacle");
        Obstacle.gameObject.AddComponent<ObstacleCollision>();
        Switch = Add<BoxCollider>("Switch");
        Switch.gameObject.AddComponent<SwitchController>();

        // The message template sits under Prefabs. Its active copies are what Find locates as
        // "Message(Clone)".
        var message = Add<InGameMessage>("Message", Prefabs.transform);
        message.gameObject.AddComponent<TextMeshPro>();
        Add<InGameMessageManager>("Messages").Message = message;

        Hud = Add<GUIController>("HUD");
        Hud.FirstTouch = new GameObject("FirstTouch");
        Hud.SwitchWarning = new GameObject("SwitchWarning");
        TrackSwitchToggle = new GameObject("TrackSwitch");
        TrackSwitchToggle.transform.SetParent(Hud.transform);
        Add<TrackSwitchUI>("Toggle", TrackSwitchToggle.transform);
        MessageText = Add<Text>("DynamicMessage", Hud.transform);
        Hud.DynamicMessage = MessageText.gameObject.AddComponent<DynamicMessage>();
        // The private text field is wired by reflection, so Show writes into MessageText.
        Engine.Set(Hud.DynamicMessage, "text", MessageText);
        // Starts hidden. DynamicMessage.Show activates its own object, which is this one.
        MessageText.gameObject.SetActive(false);
        var shopButton = Add<NewShopItemIndicator>("ShopButton", Hud.transform);
        Badge = Add<NewShopItemNotification>("NewItemBadge", shopButton.transform).gameObject;

        Mast = Add<MastMovement>("Mast").transform;
        Rock = Add<MeshRenderer>("Rock");
        Rock.gameObject.AddComponent<MaterialRandomizer>().Materials =
            new List<Material> { new Material { name = "granite" }, new Material { name = "sandstone" } };
        Scenery = Add<MeshFilter>("Scenery");
        Scenery.gameObject.AddComponent<MeshRenderer>();
        // Scenery sits at x 5 and its parts at local x 10 and 20, giving world x 15 and 25. The
        // combined vertices can be checked against these.
        Scenery.transform.position = new Vector3(5, 0, 0);
        for (var i = 1; i <= 2; i++)
        {
            var part = Add<MeshFilter>("Part" + i, Scenery.transform);
            part.transform.localPosition = new Vector3(i * 10, 0, 0);
            part.mesh = new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0) }, triangles = new[] { 0, 1, 2 } };
            part.gameObject.AddComponent<MeshRenderer>().material = new Material { name = "wood" };
        }

        // Added last, so the two parts already exist as children when its Awake runs.
        Scenery.gameObject.AddComponent<MeshCombiner>();

        // The level designer's screen.
        var block = Add<Block>("Block", Prefabs.transform);
        // Block.ToBlockPreset collects the rail types of its Rail children in order, so each block
        // exports two types.
        Add<Rail>("Slot1", block.transform);
        Add<Rail>("Slot2", block.transform);
        Add<LevelDesignRemoveBlock>("RemoveButton", block.transform);
        Add<DesignSchemeManager>("Blocks").BlockPrefab = block;
        Add<DesignSchemeLoader>("Loader");
        AddBlock = Add<LevelDesignAddBlock>("AddButton");
        LeftRailButton = Add<LevelDesignButton>("LeftRailButton");
        LeftRailButton.Type = Rail.Type.Left;
        Exporter = Add<LevelDesignExporter>("ExportButton");
        // The exported file is named after this text, giving "my-level.json".
        Exporter.LevelNameText = Add<Text>("LevelName");
        Exporter.LevelNameText.text = "my-level";
    }

    /// <summary>
    /// A star on the track 10 units ahead: its animator first, then, for a golden one, the ring and
    /// the score indicator.
    /// </summary>
    public PowerUp Star(Modificator modificator, bool playAnimation = true)
    {
        var star = Add<BoxCollider>("Star").gameObject.AddComponent<PowerUp>();
        star.transform.localPosition = new Vector3(0, 0, 10);
        star.Modificator = modificator;
        star.PlayAnimationOnCollect = playAnimation;
        star.ShowMessageOnCollect = true;
        // The children are added in the documented order: the star's animator first, then the ring
        // and the score indicator.
        foreach (var part in new[] { "Star", "Ring", "ScoreIndicator" })
            Add<Animator>(part, star.transform);
        return star;
    }

    /// <summary>
    /// A level as the scene's level list holds it, with one tunnel preset of two blocks.
    /// </summary>
    public static Level NewLevel(bool randomized, int tunnelInterval, params int[] blockCounts)
    {
        // Each count becomes a preset of that many new blocks. For example, NewLevel(false, 0, 3,
        // 3) gives two presets of three blocks, plus the tunnel preset of two.
        var level = new Level
        {
            LevelPresets = blockCounts.Select(count => Preset(count)).ToList(),
            TunnelPresets = new List<LevelPreset> { Preset(2, true) },
            Randomized = randomized,
            TunnelInterval = tunnelInterval
        };
        level.TunnelChecker = new TunnelChecker();
        return level;
    }

    /// <summary>
    /// Every slot gets a new BlockPreset, so a block object belongs to exactly one preset.
    /// </summary>
    public static LevelPreset Preset(int blocks, bool tunnel = false) => new LevelPreset
    {
        IsTunnel = tunnel,
        BlockPresets = Enumerable.Range(0, blocks).Select(_ => new BlockPreset()).ToList()
    };

    /// <summary>A left-button drag over the screen, one frame a step.</summary>
    public static void Drag(float fromX, float toX)
    {
        // Press, move and release each get a frame of their own, so a reader comparing this
        // frame's button state with the last one sees each change.
        Engine.Mouse(fromX, true);
        Engine.Frame();
        Engine.Mouse(toX, true);
        Engine.Frame();
        Engine.Mouse(toX, false);
        Engine.Frame();
    }

    /// <summary>
    /// With no parent the object stays at the root, where TearDown destroys it.
    /// </summary>
    private static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        return gameObject.AddComponent<T>();
    }
}
