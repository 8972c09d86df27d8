// The Unity editor's part for this game, written as code: it builds the prefabs that the scripts load
// by name and the three scenes of the build, the way they would be set up in the editor. Sounds and
// sprites are blank named placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

public static class Setup
{
    /// <summary>
    /// Set by the first Register call; any later call returns at once, so nothing is added twice.
    /// </summary>
    static bool registered;

    public static void Register()
    {
        if (registered)
            return;
        registered = true;
        // Sounds are keyed under "Sounds/", as "Sounds/Jump", while the sprites below are keyed by
        // their bare names.
        foreach (var sound in new[] { "Jump", "ShootSound1", "ShootSound2", "StickUp", "Boon", "JumpDown" })
            Resources.Add("Sounds/" + sound, new AudioClip { name = sound });
        foreach (var sprite in new[] { "Green_Bubble", "White_Bubble" })
            Resources.Add(sprite, new Sprite { name = sprite });

        // Make with a null parent leaves the root inactive, so its behaviours get no callbacks
        // while their fields are wired; Resources.Add then turns it into a prefab.
        var character = Make("Character", null, 0, 0, typeof(Character), typeof(BoxCollider2D), typeof(TextMeshPro));
        // When the prefab is instantiated, references to components inside its own hierarchy, like
        // this collider, point at the copy's components.
        character.GetComponent<Character>().collider2d = character.GetComponent<BoxCollider2D>();
        character.GetComponent<Character>().text = character.GetComponent<TextMeshPro>();
        Resources.Add("Character", character);

        var bubble = Make("Bubble", null, 0, 0, typeof(Bubble), typeof(SortingGroup));
        var background = Make("Background", bubble.transform, 0, 0, typeof(BubbleBackground), typeof(SpriteRenderer), typeof(BoxCollider2D));
        // The Character prefab lies outside the Bubble hierarchy, so every Bubble copy still
        // points at that prefab, while bubbleBackground points at the copy's own Background child.
        bubble.GetComponent<Bubble>().characterPrefab = character.GetComponent<Character>();
        bubble.GetComponent<Bubble>().bubbleBackground = background.GetComponent<BubbleBackground>();
        Resources.Add("Bubble", bubble);

        // The keys include the folder, as "ChatBubble_Paraver/ChatBubble_ParaL1".
        foreach (var side in new[] { "L1", "R1", "L2", "R2" })
        {
            var chat = Make("ChatBubble_Para" + side, null, 0, 0, typeof(ChatBubbleBehaviour));
            chat.GetComponent<ChatBubbleBehaviour>().ascendingSpeed = 1;
            Make("Bubble", chat.transform, 0, 0, typeof(SpriteRenderer));
            // Make hands RectTransform to the constructor, so it takes the place of the Transform
            // instead of being added beside it.
            Make("Text", chat.transform, 0, 0, typeof(RectTransform), typeof(TextMeshPro));
            Resources.Add("ChatBubble_Paraver/ChatBubble_Para" + side, chat);
        }

        var word = Make("WordBullet", null, 0, 0, typeof(TextMeshPro), typeof(Rigidbody2D), typeof(WordBulletBehaviour), typeof(Bullet));
        word.GetComponent<Rigidbody2D>().gravityScale = 0;
        Box(word, 1, 1, true);
        Resources.Add("WordBullet", word);

        // The scenes are added in the order of the SceneIndex values: Menu 0, Level_1 1, Level_2
        // 2.
        Scene("Menu", Menu);
        Scene("Level_1", Level1);
        Scene("Level_2", Level2);
    }

    // A scene is built under an inactive root, fields wired, then activated, as the editor loads it.
    static void Scene(string name, Action<Transform> build) => SceneManager.Add(name, () =>
    {
        var root = new GameObject(name);
        // Nothing under an inactive root gets Awake or OnEnable, so the builder can set fields
        // first; activating the root then runs those callbacks across the scene.
        root.SetActive(false);
        build(root.transform);
        root.SetActive(true);
    });

    static void Menu(Transform scene)
    {
        Ground(scene);
        Player(scene, 0);
        // Both doors stand on the ground five units from the player's start, Level_1 to the right
        // and Level_2 to the left.
        Door(scene, 5, SceneIndex.Level_1);
        Door(scene, -5, SceneIndex.Level_2);
    }

    static void Level1(Transform scene)
    {
        Ground(scene);
        Player(scene, 0);

        var chat = Make("ChatBubbleManagerLevel_1", scene, 0, 0, typeof(ChatBubbleManager)).GetComponent<ChatBubbleManager>();
        chat.sList = new List<string> { "Hi there!", "Who are you?", "I carry plus signs.", "Shoot them in a bubble of your colour and it sticks.",
            "And the other colour?", "Letters pop.", "Green or white?", "Pick up the orb first." };
        // Solid 1x6 walls at x=-3 and x=22 bound the level; centred at y=2, each spans y -1 to 5.
        chat.baseCollider = Box(Make("BaseCollider", scene, -3, 2), 1, 6);
        chat.exitCollider = Box(Make("ExitCollider", scene, 22, 2), 1, 6);
        chat.exitHint = Make("ExitHint", scene, 20, 2, typeof(TextMeshPro));
        chat.exitHint.GetComponent<TextMeshPro>().text = "Press Return";
        // The hint starts hidden; the trigger below, at the same x, gets a reference to it.
        chat.exitHint.SetActive(false);
        Box(Make("SendTrigger", scene, 20, 0.6f, typeof(SendTrigger)), 2, 2, true).GetComponent<SendTrigger>().exitHint = chat.exitHint;

        var camera = Make("Main Camera", scene, 0, 0, typeof(CameraCtrl)).GetComponent<CameraCtrl>();
        // z=-10 sets the camera back from the z=0 plane, where Make places every other object.
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.offset = new Vector2(0, 1);
        camera.minPosition = new Vector2(0, 0);
        camera.maxPosition = new Vector2(30, 3);
        var follow = Box(Make("CameraTrigger", scene, 0, 0, typeof(PlayerTrigger), typeof(PlayerTriggerEvent)), 2, 2, true);
        follow.GetComponent<PlayerTrigger>().onPlayerEnter = new UnityEvent();
        follow.GetComponent<PlayerTrigger>().onPlayerEnter.AddListener(follow.GetComponent<PlayerTriggerEvent>().CameraFolllow);

        // Three 1x1 triggers stand in a row at x=2, 4 and 6, ahead of the player's start at x=0;
        // this one carries count 5.
        var texts = Box(Make("TextCountAdd", scene, 2, 0, typeof(TextMeshPro), typeof(TextCountAdd)), 1, 1, true).GetComponent<TextCountAdd>();
        texts.textMeshPro = texts.GetComponent<TextMeshPro>();
        texts.count = 5;
        Box(Make("JumpCountAdd", scene, 4, 0, typeof(JumpCountAdd)), 1, 1, true);
        Box(Make("ColorChange", scene, 6, 0, typeof(ColorChange)), 1, 1, true);

        // The bubbles are four units apart at height 3, one for each colour except Other.
        PlacedBubble(scene, "WhiteBubble", 9, 3, "ABC", BubbleColor.White);
        PlacedBubble(scene, "GreenBubble", 13, 3, "DEF", BubbleColor.Green);
        PlacedBubble(scene, "GreyBubble", 17, 3, "GHI", BubbleColor.Grey);

        // At x=-10 it is on the far side of the base wall at x=-3 from the player.
        var enemy = Make("AutoShooter", scene, -10, 0, typeof(AutoShooter)).GetComponent<AutoShooter>();
        enemy.texts = new List<string> { "X", "Y", "Z" };
        enemy.shootTimes = 3;
        enemy.shootInterval = 2;
        enemy.speed = new Vector2(4, 0);

        var goal = Box(Make("Goal", scene, 26, 0, typeof(LevelTrigger), typeof(PlayerTriggerEvent)), 1, 2, true);
        goal.GetComponent<LevelTrigger>().action = new UnityEvent();
        goal.GetComponent<LevelTrigger>().action.AddListener(goal.GetComponent<PlayerTriggerEvent>().Win);
    }

    static void Level2(Transform scene)
    {
        Ground(scene);
        var chat = Make("ChatBubbleManagerLevel_2", scene, 0, 0, typeof(ChatBubbleManager)).GetComponent<ChatBubbleManager>();
        chat.sList = new List<string> { "Type a letter to throw it.", "Arrows aim." };

        // This player is built by hand rather than by Player: it has a PlayerBehaviour, but no
        // layer 6, sprite, animator or GroundCheck child.
        var player = Box(Make("Player", scene, 0, 0, typeof(Rigidbody2D), typeof(PlayerBehaviour)), 1, 1);
        player.tag = "Player";
        var prototype = player.GetComponent<PlayerBehaviour>();
        prototype.speed = 5;
        prototype.isGrounded = true;
        prototype.wordBullet = Resources.Load<GameObject>("WordBullet");

        Box(Make("Block", scene, 5, 0), 1, 1).tag = "destroyable";
        PlacedBubble(scene, "LetterBubble", 0, 4, "ABC", BubbleColor.White);
        Make("Sign", scene, -6, 3, typeof(TextMeshPro), typeof(Test)).GetComponent<TextMeshPro>().text = "Level 2";
        Box(Make("Test1111", scene, -4, 0, typeof(test1111)), 1, 1, true);
    }

    /// <summary>
    /// 80 wide at x=20, the ground spans x -20 to 60; 1 high at y=-1, it has its top at y=-0.5,
    /// where a 1x1 box centred at y=0 rests.
    /// </summary>
    static void Ground(Transform scene) => Box(Make("Ground", scene, 20, -1), 80, 1);

    static CharacterController2D Player(Transform scene, float x)
    {
        var player = Box(Make("Player", scene, x, 0, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Animator), typeof(CharacterController2D)), 1, 1);
        player.tag = "Player";
        // Layer 6 is set only here; the Level2 player keeps layer 0.
        player.layer = 6;
        var controller = player.GetComponent<CharacterController2D>();
        // Children sit relative to the player: the counter one unit above, and the shooter 1.1 to
        // the right, just past the player's half-width of 0.5.
        controller.textCounter = Make("TextCounter", player.transform, 0, 1, typeof(TextMeshPro)).GetComponent<TextMeshPro>();
        controller.shooter = Make("Shooter", player.transform, 1.1f, 0, typeof(Shooter)).GetComponent<Shooter>();
        controller.spriteRenderer = player.GetComponent<SpriteRenderer>();
        controller.animator = player.GetComponent<Animator>();
        // A 0.8x0.2 trigger is centred on the player's bottom edge at local y=-0.5.
        Box(Make("GroundCheck", player.transform, 0, -0.5f, typeof(GroundCheck)), 0.8f, 0.2f, true);
        return controller;
    }

    static void Door(Transform scene, float x, SceneIndex level)
    {
        // At y=0.5 a 2-high box spans y -0.5 to 1.5, so its bottom meets the ground's top.
        var door = Box(Make("Door_" + level, scene, x, 0.5f, typeof(LevelTrigger), typeof(SceneLoader)), 1, 2, true);
        door.GetComponent<SceneLoader>().scene = level;
        door.GetComponent<LevelTrigger>().action = new UnityEvent();
        door.GetComponent<LevelTrigger>().action.AddListener(door.GetComponent<SceneLoader>().LoadScene);
    }

    // A prefab instance placed in the scene with its text and colour set in the inspector.
    static void PlacedBubble(Transform scene, string name, float x, float y, string text, BubbleColor color)
    {
        // Load<Bubble> gives the prefab's Bubble component. Instantiating it under the
        // still-inactive scene root holds back the copy's Awake until the fields set below are in
        // place, and the name below replaces the copy's own.
        var bubble = UnityEngine.Object.Instantiate(Resources.Load<Bubble>("Bubble"), scene);
        bubble.name = name;
        bubble.transform.localPosition = new Vector3(x, y);
        bubble.text = text;
        bubble.color = color;
        bubble.gridSize = new Vector2Int(5, 5);
        bubble.growth_dir = Bubble.GrowthDirection.DownRight;
        bubble.arrange_dir = Bubble.ArrangeDirection.Horizontal;
    }

    /// <summary>
    /// An object with these components, under parent (or a new inactive root, for a prefab).
    /// </summary>
    static GameObject Make(string name, Transform parent, float x, float y, params Type[] components)
    {
        // Only RectTransform goes to the constructor, since it replaces the Transform; the rest
        // are added after deactivation and parenting, so in Register and the scene builders no
        // component is added to an active object.
        var go = new GameObject(name, components.Where(t => t == typeof(RectTransform)).ToArray());
        if (parent == null)
            go.SetActive(false);
        go.transform.SetParent(parent);
        // This is set after parenting, since SetParent keeps the world position; for example, the
        // Shooter lands at (1.1, 0) from the player.
        go.transform.localPosition = new Vector3(x, y);
        foreach (var type in components.Where(t => t != typeof(RectTransform)))
            go.AddComponent(type);
        return go;
    }

    static GameObject Box(GameObject go, float width, float height, bool trigger = false)
    {
        // Box always adds a new collider, even to an object that already has one.
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }
}
