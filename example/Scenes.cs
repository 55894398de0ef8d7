/*
 * Register writes the layer names, and a builder method for each scene name, into Engine's tables;
 * the engine runs a builder whenever that scene loads. Every builder starts with Common, which
 * sets the static Player and Hud that Ui and Level5 read afterwards, so level objects must be
 * added after that call. Make places an object relative to an optional parent, and Wall,
 * Dissolvable, Ui and Pickup add components on top of it. The Next names passed to Common chain
 * Menu, Level1, Level2, Level3 and Level5, then back to Menu.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The game's scenes and layers, as its scene files, build list and tag manager hold them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Holds the player of the scene built last; Level5 hands it to the enemy as its target, which
    /// is right only because Common ran earlier in the same build.
    /// </summary>
    static GameObject Player;
    /// <summary>
    /// Parent of the HUD elements that Ui creates; it points at the current scene's HUD only after
    /// Common has run in the same build.
    /// </summary>
    static Transform Hud;

    public static void Register()
    {
        // Wall uses layer 9 and Common puts the player on layer 8, so these slots must stay
        // matched to those numbers.
        Engine.Layers[8] = "Player";
        Engine.Layers[9] = "CantSeeThrough";
        // These keys are the names that Program's argument and each scene's Next refer to. There
        // is no Level4, so Level3 leads straight to Level5.
        Engine.Scenes["Menu"] = Menu;
        Engine.Scenes["Level1"] = Level1;
        Engine.Scenes["Level2"] = Level2;
        Engine.Scenes["Level3"] = Level3;
        Engine.Scenes["Level5"] = Level5;
    }

    static GameObject Make(string Name, float X, float Y, float Z, Transform Parent = null, float Scale = 1)
    {
        GameObject Made = new GameObject(Name);
        // Parenting comes first so that the position and scale that follow are read relative to
        // Parent; with no parent they are world values.
        Made.transform.SetParent(Parent);
        Made.transform.localPosition = new Vector3(X, Y, Z);
        Made.transform.localScale = new Vector3(Scale, Scale, Scale);
        return Made;
    }

    /// <summary>
    /// A solid box on the CantSeeThrough layer.
    /// </summary>
    static GameObject Wall(string Name, float X, float Y, float Z, Vector3 Size)
    {
        GameObject Made = Make(Name, X, Y, Z);
        Made.transform.localScale = Size;
        Made.layer = 9;
        Made.AddComponent<MeshRenderer>();
        Made.AddComponent<Collider>();
        return Made;
    }

    static DissolveScript Dissolvable(string Name, float X, float Y, float Z, float Scale = 1)
    {
        GameObject Made = Make(Name, X, Y, Z, null, Scale);
        Made.AddComponent<MeshRenderer>();
        DissolveScript Dissolve = Made.AddComponent<DissolveScript>();
        Dissolve.IsDissolvable = true;
        return Dissolve;
    }

    static T Ui<T>(string Name, UIUpdater.Elly Ellement, bool Active) where T : Behaviour, new()
    {
        GameObject Made = Make(Name, 0, 0, 0, Hud);
        Made.SetActive(Active);
        // The UIUpdater on the same object is told through Ellement which piece of game state this
        // element shows. Elements created inactive stay hidden until something activates them.
        T Element = Made.AddComponent<T>();
        Made.AddComponent<UIUpdater>().Ellement = Ellement;
        return Element;
    }

    static void Pickup(string Name, float X, bool RespawnMe, int ExtraAmmo)
    {
        GameObject Made = Make(Name, X, 1, 0, null, 0.5f);
        Made.AddComponent<MeshRenderer>();
        // Being a trigger, it receives OnTriggerEnter from the player's Rigidbody once per entry,
        // and again only after the player leaves and re-enters.
        Made.AddComponent<Collider>().isTrigger = true;
        Respawn Ammo = Made.AddComponent<Respawn>();
        Ammo.RespawnMe = RespawnMe;
        Ammo.ExtraAmmo = ExtraAmmo;
        // Only respawning pickups get a FloatingScript, set to a range of -0.25 to 0.25 and
        // started at once.
        if (RespawnMe)
        {
            FloatingScript Floating = Made.AddComponent<FloatingScript>();
            Floating.Min = -0.25f;
            Floating.Max = 0.25f;
            Floating.StartLerp = true;
        }
    }

    /// <summary>
    /// What every scene holds: the kept counters and music, the sounds, a floor, the player, the HUD and the managers.
    /// </summary>
    static void Common(GameManager.Levels Lvl, string Next)
    {
        Make("PhotoCtrl", 0, 0, 0).AddComponent<PhotoCtrl>().Ammo = 10;
        Make("Music", 0, 0, 0).AddComponent<MusicScript>();
        AudioManager AM = Make("AudioManager", 0, 0, 0).AddComponent<AudioManager>();
        // AudioManager finds a sound by its object's name, so PlaySound accepts exactly Ding, Cash
        // and Photo here; any other name logs a warning and plays nothing.
        AM.Sounds = new[] { "Ding", "Cash", "Photo" }.Select(Name => Make(Name, 0, 0, 0, AM.transform).AddComponent<AudioSource>()).ToArray();
        // Centred at -0.5 with a y scale of 1, the floor's top face sits at 0, which is where the
        // bottom of the player (centre 1, y scale 2) starts.
        Make("Floor", 0, -0.5f, 0).AddComponent<Collider>().transform.localScale = new Vector3(100, 1, 100);

        Player = Make("Player", 0, 1, 0);
        Player.transform.localScale = new Vector3(1, 2, 1);
        Player.tag = "Player";
        Player.layer = 8;
        // The first-person body is not drawn.
        Player.AddComponent<MeshRenderer>().enabled = false;
        Player.AddComponent<Collider>();
        // The player is the only object given a Rigidbody, so it alone falls, lands and fires
        // triggers in the frame loop.
        Player.AddComponent<Rigidbody>();
        PlayerMovement Movement = Player.AddComponent<PlayerMovement>();
        Movement.MoveSpd = 5;
        Movement.JumpH = 30;
        Movement.MinY = -60;
        Movement.MaxY = 60;
        Movement.CamMoveSpd = 2;
        Player.AddComponent<PlayerData>();
        Player.AddComponent<DissolveScript>().IsDissolvable = true;
        Movement.CamPoint = Make("CameraPoint", 0, 0, 0, Player.transform).AddComponent<CameraPoint>();
        GameObject Cam = Make("Main Camera", 0, 0.6f, 0, Player.transform);
        Cam.tag = "MainCamera";
        Cam.AddComponent<SelfieScript>().Cam = Cam.AddComponent<Camera>();
        Cam.AddComponent<Light>().enabled = false;
        GameObject Model = Make("CameraModel", 0.3f, -0.3f, 0.6f, Cam.transform, 0.2f);
        Model.tag = "CameraOBJ";
        Model.AddComponent<MeshRenderer>();

        Hud = Make("HUD", 0, 0, 0).transform;
        SceneTransitions Transitions = Make("SceneTransitions", 0, 0, 0).AddComponent<SceneTransitions>();
        Transitions.Ren = Make("Fade", 0, 0, 0, Hud);
        Transitions.Ren.AddComponent<Image>();
        Transitions.PhotoPreview = Ui<RawImage>("PhotoPreview", UIUpdater.Elly.LastPhotoTexture2D, false).gameObject;
        Transitions.TimeSldier = Ui<Slider>("LevelEndSlider", UIUpdater.Elly.LevelEndSlider, false).gameObject;
        Transitions.Ammo = Ui<Text>("Ammo", UIUpdater.Elly.CameraAmmo, false).gameObject;
        Transitions.PhotoDelay = Ui<Slider>("PhotoDelay", UIUpdater.Elly.SliderForPhotoRecharge, false).gameObject;
        Transitions.SceneToChangeTo = Next;
        Ui<Text>("CameraType", UIUpdater.Elly.CameraType, true);
        GameManager GM = Make("GameManager", 0, 0, 0).AddComponent<GameManager>();
        GM.Lvl = Lvl;
        GM.IsTutorial = Lvl != GameManager.Levels.Null;
    }

    /// <summary>
    /// Play to the right, Quit to the left and Gallery behind; the player faces none of them.
    /// </summary>
    static void Menu()
    {
        Common(GameManager.Levels.Null, "Level1");
        foreach ((string Name, MenuOptions Option, float X, float Z) in new[] { ("Play", MenuOptions.Play, 6f, 0f), ("Quit", MenuOptions.Quit, -6f, 0f), ("Gallery", MenuOptions.Gallery, 0f, -6f) })
        {
            GameObject Item = Make(Name, X, 1.6f, Z);
            Item.AddComponent<MeshRenderer>();
            Item.AddComponent<MenuObject>().Option = Option;
            Item.AddComponent<DissolveScript>().State = DissolveScript.GameState.Menu;
        }
    }

    static void Level1()
    {
        Common(GameManager.Levels.Lvl1, "Level2");
        Dissolvable("Box", 0, 1, 6);
        // The first pickup does not respawn and gives 8 extra ammo; the second gives 5, respawns
        // and floats.
        Pickup("AmmoPickup", -3, false, 8);
        Pickup("RespawnPickup", 3, true, 5);
        Make("PhotoPlane", -4, 2, 8).AddComponent<MeshRenderer>().gameObject.AddComponent<UIUpdater>().Ellement = UIUpdater.Elly.LastPhotoTexture2DOnPlane;
    }

    static void Level2()
    {
        Common(GameManager.Levels.Lvl2, "Level3");
        Dissolvable("Box", 0, 1, 6);
        // The wall spans x -3 to 3 and y 0 to 4 at z 12, so it stands between the start and
        // HiddenBox at z 16.
        Wall("Wall", 0, 2, 12, new Vector3(6, 4, 1));
        Dissolvable("HiddenBox", 0, 1, 16);
    }

    /// <summary>
    /// The beam runs from Laser to Base2 across the way; the barrier behind it hides the diamond.
    /// </summary>
    static void Level3()
    {
        Common(GameManager.Levels.Lvl3, "Level5");
        LazerScript Laser = Make("Laser", -4, 1, 5).AddComponent<LazerScript>();
        Make("Sparks", 0, 0, 0, Laser.transform).AddComponent<ParticleSystem>();
        Laser.Base2 = Make("Base2", 4, 1, 5);
        Laser.Lazer = Dissolvable("LaserBeam", 0, 1, 5).gameObject;
        // Scaled to 8 along x and centred at 0, the beam runs from x -4 to 4, meeting Laser and
        // Base2 at its ends.
        Laser.Lazer.transform.localScale = new Vector3(8, 0.1f, 0.1f);
        Laser.Lazer.tag = "Lazer";
        // At z 6, 10 wide and 4 tall, the barrier stands just past the beam at z 5 and before the
        // diamond at z 9.
        Laser.Barrier = Wall("Barrier", 0, 2, 6, new Vector3(10, 4, 0.5f));
        Laser.UiImage = Make("Hint", 0, 0, 0, Hud).AddComponent<Text>();
        Laser.UiImage.text = "Photograph the laser to switch it off";
        Dissolvable("Diamond", 0, 1, 9, 0.5f).gameObject.tag = "Diamond";
    }

    /// <summary>
    /// Emilie stands ahead; the wall to the right hides the player from her.
    /// </summary>
    static void Level5()
    {
        Common(GameManager.Levels.Lvl5, "Menu");
        DissolveScript Emilie = Dissolvable("Emilie", 0, 1, 12);
        Emilie.gameObject.AddComponent<NavMeshAgent>();
        Emilie.gameObject.AddComponent<Animator>();
        Emilies Enemy = Emilie.gameObject.AddComponent<Emilies>();
        Enemy.Target = Player;
        Enemy.TImerDelay = 3;
        GameObject Cam = Make("EmilieCamera", 0, 0.6f, 0, Emilie.transform);
        Enemy.EmCam = Cam.AddComponent<Camera>();
        Cam.AddComponent<Light>().enabled = false;
        Enemy.EmPhotoScript = Cam.AddComponent<SelfieScript>();
        Enemy.EmPhotoScript.Cam = Enemy.EmCam;
        Enemy.EmPhotoScript.IsEm = true;
        Ui<Slider>("EmilySlider", UIUpdater.Elly.EmilySlider, true).GetComponent<UIUpdater>().Emily = Emilie.gameObject;
        // Spanning x 2 to 4 and z 1 to 2, the wall sits beside the player's start at the origin.
        Wall("Wall", 3, 2, 1.5f, new Vector3(2, 4, 1));
    }
}
