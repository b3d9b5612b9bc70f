/*
 * Builds every scene of the run from plain objects. Register maps each scene name to a builder.
 * Each builder creates GameObjects with Make, attaches components with Add and fills their fields
 * by name through Engine.SetField. Sounds and particle effects are built once per use and marked
 * as prefabs for scripts to copy. Step moves each Rigidbody2D by its velocity over the scaled
 * frame time and then lets the Engine run a frame; Run repeats Step at a fixed 60 Hz.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Fixed step of one sixtieth of a second, about 0.0167 s, used by Run and by the single-frame
    /// advances in Program.
    /// </summary>
    public const float FRAME = 1f / 60f;

    /// <summary>
    /// Level1 through Level9 are nine names for the same Level builder, so every level gets an
    /// identical layout.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("MenuFromStart", MenuFromStart);
        Engine.AddScene("Menu", Menu);
        for (int i = 1; i <= 9; i++)
            Engine.AddScene("Level" + i, Level);
        Engine.AddScene("EndScreen", EndScreen);
    }

    public static void Step(float dt)
    {
        // Bodies move before Engine.Frame, so scripts in that frame see the new positions, and a
        // Time.timeScale of 0 leaves every body in place.
        foreach (GameObject obj in Engine.Objects)
        {
            if (obj.TryGetComponent(out Rigidbody2D body))
                obj.transform.position = obj.transform.position + (Vector3)body.velocity * (dt * Time.timeScale);
        }
        Engine.Frame(dt);
    }

    public static void Run(float seconds)
    {
        // Half a frame of slack absorbs float drift in t: Run(0.5f) loops while t < 0.4917, giving
        // 30 steps, and Run(FRAME) gives exactly one.
        for (float t = 0f; t < seconds - FRAME / 2f; t += FRAME)
            Step(FRAME);
    }

    /// <summary>
    /// position is a world value set before SetParent, so a child gets its own coordinates rather
    /// than an offset; localScale stays local, and lossyScale multiplies in each parent's scale.
    /// </summary>
    static GameObject Make(string name, string tag, float x, float y, Transform parent = null, float scale_x = 1f, float scale_y = 1f)
    {
        GameObject obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y, 0f);
        obj.transform.localScale = new Vector3(scale_x, scale_y, 1f);
        obj.transform.SetParent(parent);
        return obj;
    }

    /// <summary>
    /// fields alternates a field name and its value, e.g. "scale_speed", 0.5f; an odd count makes
    /// fields[i + 1] throw IndexOutOfRangeException after the earlier pairs are already set.
    /// </summary>
    static T Add<T>(GameObject obj, params object[] fields) where T : Component, new()
    {
        T component = obj.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
            Engine.SetField(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    static GameObject Prefab(GameObject obj)
    {
        Engine.MakePrefab(obj);
        return obj;
    }

    /// <summary>
    /// Every call makes a separate object whose one-second clip is already playing, so the two
    /// RunSound calls in Level give two distinct prefabs.
    /// </summary>
    static GameObject Sound(string name)
    {
        GameObject sound = Make(name, "Untagged", 0f, 0f);
        Add<AudioSource>(sound, "clip", new AudioClip(name, 1f)).Play();
        sound.AddComponent<DestroySounds>();
        return Prefab(sound);
    }

    static GameObject Particles(string name)
    {
        GameObject particles = Make(name, "Untagged", 0f, 0f);
        particles.AddComponent<ParticleSystem>();
        return Prefab(particles);
    }

    static GameObject Panel(string name, bool active)
    {
        GameObject panel = Make(name, "Untagged", 0f, 0f);
        panel.SetActive(active);
        return panel;
    }

    /// <summary>
    /// Adds the tagged music object, with two menu and two gameplay tracks and two-entry volume
    /// arrays beside them, then reuses Menu, so this scene differs from Menu only by that object.
    /// </summary>
    static void MenuFromStart()
    {
        GameObject music = Make("Music", "MusicController", 0f, 0f);
        music.AddComponent<AudioSource>();
        Add<IngameMusicController>(music,
            "AllMenuTracks", new[] { new AudioClip("Menu theme", 60f), new AudioClip("Menu waltz", 90f) },
            "menuVolumes", new[] { 0.8f, 0.6f },
            "AllGameplayTracks", new[] { new AudioClip("Caves", 120f), new AudioClip("Heights", 150f) },
            "gameplayVolumes", new[] { 0.7f, 0.9f });
        Menu();
    }

    static void Menu()
    {
        GameObject main = Panel("MainPanel", true);
        GameObject settings = Panel("SettingsPanel", true);
        GameObject about = Panel("AboutPanel", true);
        GameObject select_sound = Sound("SelectSound");
        GameObject click_sound = Sound("ClickSound");
        string[] names = { "Play", "Settings", "About", "Quit", "SettingsBack", "AboutBack" };
        // This array is parallel to names: Play, Settings, About and Quit sit under MainPanel, and
        // each Back button sits under its own panel. y = 2 - i puts Play at 2 and AboutBack at -3.
        GameObject[] panels = { main, main, main, main, settings, about };
        ButtonSoundController[] buttons = new ButtonSoundController[names.Length];
        Image[] images = new Image[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            GameObject button = Make(names[i], "Untagged", 0f, 2f - i, panels[i].transform);
            images[i] = button.AddComponent<Image>();
            buttons[i] = Add<ButtonSoundController>(button, "SelectSoundPrefab", select_sound, "ClickSoundPrefab", click_sound);
        }
        // buttons[1] is the Settings button; its Hint object is tagged Hint and has no parent.
        Add<ButtonHintController>(buttons[1].gameObject, "Hint", Make("Hint", "Hint", 3f, 1f));

        Sprite[] icons = { new Sprite(), new Sprite(), new Sprite() };
        // FadeOut starts inactive; Program reads its activeSelf after Play.
        GameObject fade_out = Panel("FadeOut", false);
        Add<MenuManager>(Make("MenuManager", "Untagged", 0f, 0f),
            "FadeOut", fade_out,
            "SoundsSlider", Make("SoundsSlider", "Untagged", 0f, 1f, settings.transform).AddComponent<Slider>(),
            "MusicSlider", Make("MusicSlider", "Untagged", 0f, 0f, settings.transform).AddComponent<Slider>(),
            "SoundsIcon", Make("SoundsIcon", "Untagged", -2f, 1f, settings.transform).AddComponent<Image>(),
            "MusicIcon", Make("MusicIcon", "Untagged", -2f, 0f, settings.transform).AddComponent<Image>(),
            "VolumeIcons", icons,
            "MainPanel", main,
            "SettingsPanel", settings,
            "AboutPanel", about);

        GameObject character = Make("MenuPlayer", "Untagged", 0f, -3f);
        character.AddComponent<Animator>();
        character.AddComponent<Rigidbody2D>().gravityScale = 0f;
        VolumeProfile profile = new VolumeProfile();
        profile.components.Add(new DepthOfField());
        Add<MenuPlayerController>(character, "volumeProfile", profile, "AllButtons", buttons, "AllButtonImages", images);
    }

    static void Level()
    {
        // Ground is 80 by 1 around x = 0, so OverlapPoint treats it as covering x from -40 to 40
        // and y from -0.5 to 0.5.
        GameObject ground = Make("Ground", "Untagged", 0f, 0f, null, 80f, 1f);
        ground.AddComponent<BoxCollider2D>();
        ground.AddComponent<SpriteRenderer>().color = new Color(0.35f, 0.55f, 0.25f, 1f);

        // The Star and the StarPos transform given to PlayerController both sit at (20, 1).
        GameObject star = Make("Star", "Star", 20f, 1f);
        star.AddComponent<BoxCollider2D>();
        GameObject star_pointer = Make("StarPointer", "Untagged", 0f, 1f);
        star_pointer.AddComponent<SpriteRenderer>();

        GameObject player = Make("Player", "Player", 0f, 1f);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<CapsuleCollider2D>();
        // Feet sits at y 0.5, which is 0.5 below the player's centre at (0, 1), scaled 0.5 by 0.1.
        GameObject feet = Make("Feet", "PlayerFeet", 0f, 0.5f, player.transform, 0.5f, 0.1f);
        feet.AddComponent<BoxCollider2D>();
        feet.AddComponent<FeetColliderIndicator>();
        PlayerDeathPoint[] death_points = new PlayerDeathPoint[2];
        for (int i = 0; i < 2; i++)
        {
            // With i = 0 and 1 the death points land at y 0.7 and 1.3, which is 0.3 below and 0.3
            // above the player's centre.
            GameObject point = Make("PlayerDeathPoint", "Untagged", 0f, 0.7f + 0.6f * i, player.transform, 0.1f, 0.1f);
            point.AddComponent<BoxCollider2D>();
            death_points[i] = point.AddComponent<PlayerDeathPoint>();
        }
        GameObject[] body_parts = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            // Seven unparented body-part prefabs, each with a Rigidbody2D.
            body_parts[i] = Make("BodyPart" + i, "Untagged", 0f, 0f, null, 0.2f, 0.2f);
            body_parts[i].AddComponent<Rigidbody2D>();
            Prefab(body_parts[i]);
        }
        GameObject main_panel = Panel("MainPanel", true);
        GameObject pause_panel = Panel("PausePanel", false);
        Add<PlayerController>(player,
            "RunSoundPrefabs", new[] { Sound("RunSound"), Sound("RunSound") },
            "JumpSoundPrefabs", new[] { Sound("JumpSound"), Sound("JumpSound") },
            "StarCollectPrefab", Sound("StarCollectSound"),
            "DeathPoints", death_points,
            "BodyParts", body_parts,
            "MainPanel", main_panel,
            "PausePanel", pause_panel,
            "FadeOut", Panel("FadeOut", false),
            "StarParticles", Particles("StarParticles"),
            "RunParticles", Particles("RunParticles"),
            "JumpParticles", Particles("JumpParticles"),
            "StarPos", Make("StarPos", "Untagged", 20f, 1f).transform,
            "StarPointer", star_pointer,
            "DeathSound", Sound("DeathSound"));

        Make("Main Camera", "MainCamera", 0f, 1f).AddComponent<Camera>();
        // The camera limits are x from -30 to 30 and y from 0 to 10.
        Add<CameraMovementController>(Make("GameController", "GameController", 0f, 0f),
            "negative_x_border", -30f, "positive_x_border", 30f, "negative_y_border", 0f, "positive_y_border", 10f);

        // The ladder, height 5 centred at y 3, spans y 0.5 to 5.5. The spike spans y 0.5 to 1 at x
        // -10, resting on the top of Ground.
        Make("Ladder", "Ladder", -6f, 3f, null, 1f, 5f).AddComponent<BoxCollider2D>();
        Make("Spike", "Spike", -10f, 0.75f, null, 1f, 0.5f).AddComponent<BoxCollider2D>();
        GameObject box = Make("Box", "Moveable", 4f, 1f);
        box.AddComponent<BoxCollider2D>();
        box.AddComponent<Rigidbody2D>();
        box.AddComponent<SpriteRenderer>();

        GameObject scaler_sound = Make("ScalerSound", "ScalerSound", 0f, 0f);
        scaler_sound.AddComponent<AudioSource>().Play();
        scaler_sound.AddComponent<ScalerSound>();

        // Parent of the block, the scaler box and the jumpad block, tagged ScalerDestroyer.
        GameObject scalers = Make("Scalers", "ScalerDestroyer", 0f, 0f);
        scalers.AddComponent<ScalerDestroyer>();
        GameObject block = Make("Block", "Untagged", 8f, 1f, scalers.transform);
        block.AddComponent<BoxCollider2D>();
        block.AddComponent<SpriteRenderer>();
        Add<ScalerController>(block, "scale_speed", 0.5f, "Attached", new GameObject[0], "critical_scale", 3f);

        GameObject scaler_box = Make("ScalerBox", "Moveable", 11f, 1f, scalers.transform);
        scaler_box.AddComponent<BoxCollider2D>();
        scaler_box.AddComponent<SpriteRenderer>();
        Add<ScalerController>(scaler_box, "scale_speed", 0.5f, "Attached", new GameObject[0], "is_box", true, "critical_scale", 2f);
        BoxDeathPoint[] box_points = new BoxDeathPoint[4];
        for (int i = 0; i < 4; i++)
        {
            // Points sit 0.45 from the box centre (11, 1): i = 0 gives (10.55, 1), i = 1 gives
            // (11.45, 1), i = 2 gives (11, 0.55) and i = 3 gives (11, 1.45), that is left, right,
            // bottom and top.
            GameObject point = Make("BoxDeathPoint", "Untagged", 11f + (i < 2 ? 0.45f * (i * 2 - 1) : 0f), 1f + (i < 2 ? 0f : 0.45f * (i * 2 - 5)), scaler_box.transform, 0.1f, 0.1f);
            point.AddComponent<BoxCollider2D>();
            box_points[i] = point.AddComponent<BoxDeathPoint>();
        }
        Add<BoxDestroyerConrtoller>(scaler_box, "BoxDestroyParticles", Particles("BoxDestroyParticles"), "BoxBreakSound", Sound("BoxBreakSound"), "DeathPoints", box_points);

        GameObject jumpad_block = Make("JumpadBlock", "Untagged", 14f, 1f, scalers.transform);
        jumpad_block.AddComponent<BoxCollider2D>();
        // The jumpad sits on top of its block as a child and is also listed in the block's
        // Attached array.
        GameObject jumpad = Make("Jumpad", "Jumpad", 14f, 1.5f, jumpad_block.transform, 1f, 0.2f);
        jumpad.AddComponent<BoxCollider2D>();
        jumpad.AddComponent<SpriteRenderer>();
        jumpad.AddComponent<Animator>();
        Add<JumpadController>(jumpad, "JumpSound", Sound("JumpadSound"), "jumping_force", 20f);
        Add<ScalerController>(jumpad_block, "scale_speed", 0.5f, "Attached", new[] { jumpad }, "is_jumpad", true, "critical_scale", 2f,
            "JumpadDestroyParticles", Particles("JumpadDestroyParticles"), "JumpadBreakSound", Sound("JumpadBreakSound"));

        GameObject crystal = Make("Crystal", "Untagged", 8f, 3f);
        crystal.AddComponent<BoxCollider2D>();
        crystal.AddComponent<SpriteRenderer>();
        // The crystal sits 2 above the plain block at x 8; its core is a half-size child at the
        // same point.
        Make("CrystalCore", "Untagged", 8f, 3f, crystal.transform, 0.5f, 0.5f);
        Add<CrystallController>(crystal, "DeathParticles", Particles("CrystalDeathParticles"), "Ambient", Sound("CrystalAmbient"), "DestroySound", Sound("CrystalDestroySound"));
    }

    static void EndScreen()
    {
        // The end screen holds only its controller and an inactive FadeOut panel.
        Add<EndScreenController>(Make("EndScreen", "Untagged", 0f, 0f), "FadeOut", Panel("FadeOut", false));
    }
}
