/*
 * Plays the game through the stub engine's frame loop: each test starts a scene with Engine.Start,
 * feeds held keys and mouse moves one frame at a time through Engine.Step, then checks scene
 * objects, files written under a temporary data folder and lines printed to a captured standard
 * output. The constructor registers the scenes, points Application.persistentDataPath at a fresh
 * folder and redirects Console.Out; Dispose puts the console back and deletes the folder. Sounds
 * and opened addresses are seen only as printed lines, which Count matches by text. Parallel runs
 * are off because the engine, input, data path and console are static and shared.
 */
using System;
using System.IO;
using System.Linq;
using StbImageSharp;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, played through the example's scenes by keys and mouse moves.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test writes into its own temporary
    /// folder.
    /// </summary>
    readonly string Folder = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter Printed = new StringWriter();
    readonly TextWriter Console0 = Console.Out;

    public GameTests()
    {
        Scenes.Register();
        // The same folder name as the Application stub's default, but under the test's folder.
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(Folder, "cgfx2020")).FullName;
        Console.SetOut(Printed);
    }

    public void Dispose()
    {
        Console.SetOut(Console0);
        Directory.Delete(Folder, true);
    }

    /// <summary>
    /// Time.deltaTime is fixed at 1/60, so 60 frames are one second. The keys are held for every
    /// frame, so GetKeyDown fires only on the first; Step(1, KeyCode.F) followed by Step(n) is one
    /// press.
    /// </summary>
    static void Step(int Frames, params KeyCode[] Keys)
    {
        for (int i = 0; i < Frames; i++)
        {
            Engine.Step(Keys, 0, 0);
        }
    }

    static void Turn(float DX, float DY = 0) => Engine.Step(new KeyCode[0], DX, DY);

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>
    /// The active object of that name, or null.
    /// </summary>
    static GameObject Named(string Name) => Object.FindObjectsOfType<Transform>().FirstOrDefault(T => T.name == Name)?.gameObject;

    static string Scene => SceneManager.GetActiveScene().name;
    static Vector3 PlayerAt => Find<PlayerMovement>().transform.position;
    /// <summary>
    /// The name is appended with no separator, so with persistentDataPath at Folder/cgfx2020,
    /// Photo1 maps to Folder/cgfx2020Photo1.jpg.
    /// </summary>
    string PhotoFile(string Name) => Application.persistentDataPath + Name + ".jpg";
    /// <summary>
    /// Trailing whitespace such as a carriage return is trimmed, so only whole printed lines equal
    /// to Line are counted.
    /// </summary>
    int Count(string Line) => Printed.ToString().Split('\n').Count(L => L.TrimEnd() == Line);

    [Fact]
    public void StartFadesInShowsTheHudAndKeepsOneCounterAndMusicAcrossLoads()
    {
        Engine.Start("Menu");
        Step(1, KeyCode.F);
        // Half a second in, neither the camera object nor the recharge slider exists yet. By one
        // second the fade level has reached 1 and the HUD is there.
        Step(30);
        Assert.Null(GameObject.FindGameObjectWithTag("CameraOBJ"));
        Assert.Null(Named("PhotoDelay"));
        Step(30);
        Assert.True(Named("Fade").GetComponent<Image>().material.GetFloat("_Level") >= 1);
        Assert.NotNull(GameObject.FindGameObjectWithTag("CameraOBJ"));
        Assert.NotNull(Named("PhotoPreview"));
        Assert.NotNull(Named("LevelEndSlider"));
        Assert.NotNull(Named("PhotoDelay"));
        Step(1, KeyCode.Alpha1);
        Step(250);
        Assert.Equal("Level1", Scene);
        // After the load there is still exactly one MusicScript and one PhotoCtrl, and the count
        // from the shot taken in the menu carries over.
        Assert.Single(Object.FindObjectsOfType<MusicScript>());
        Assert.Single(Object.FindObjectsOfType<PhotoCtrl>());
        Assert.Equal(1, Find<PhotoCtrl>().NumberofPhotos);
    }

    [Fact]
    public void MouseTurnsTheViewWithPitchHeldAndKeysMoveAndJump()
    {
        Engine.Start("Menu");
        Step(1);
        // The expected forward is x = cos 60° = 0.5, y = sin 60° and z = 0. The view faces +x
        // tilted up 60°, not the 100 the vertical move would give.
        Turn(45, 100);
        Vector3 Facing = Camera.main.transform.forward;
        Assert.Equal(0.5, Facing.x, 2);
        Assert.Equal(Math.Sin(Math.PI / 3), Facing.y, 2);
        Step(30, KeyCode.W);
        // Half a second of W moves about 2.5 along the facing x axis, and z stays at 0.
        Assert.Equal(2.5, PlayerAt.x, 0.2);
        Assert.Equal(0, PlayerAt.z, 0.01);
        Step(1, KeyCode.Space);
        Step(5);
        Assert.True(PlayerAt.y > 1.5f);
        Step(60);
        // Five frames after the jump the player is above 1.5, and one second later it is back at
        // height 1.
        Assert.Equal(1, PlayerAt.y, 3);
    }

    [Fact]
    public void MenuKeysPlayWithSixShotsOrQuitAndOnlyInTheMenu()
    {
        Engine.Start("Menu");
        Step(1, KeyCode.Alpha1);
        Step(250);
        Assert.Equal("Level1", Scene);
        Assert.Equal(6, Find<PlayerData>().Ammo);
        // Alpha2 in Level1 does not quit; only the menu answers it.
        Step(1, KeyCode.Alpha2);
        Assert.False(Engine.QuitRequested);
        Engine.Start("Menu");
        Step(1, KeyCode.Alpha2);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void PhotographingAMenuItemChoosesIt()
    {
        Engine.Start("Menu");
        Turn(45);
        // One frame after the turn the item in view is selected and tinted red. Turning −45
        // instead picks quit, and turning 90 picks the folder, whose address must print as Folder
        // plus a slash.
        Step(1);
        Assert.Equal(MenuOptions.Play, Find<SelfieScript>().MenuObjectsSelected.Single().Option);
        Assert.Equal(Color.red, Named("Play").GetComponent<Renderer>().material.GetColor("_BaseColor"));
        Step(1, KeyCode.F);
        Step(250);
        Assert.Equal("Level1", Scene);

        Engine.Start("Menu");
        Turn(-45);
        Step(1);
        Step(1, KeyCode.F);
        Assert.True(Engine.QuitRequested);

        Engine.Start("Menu");
        Turn(90);
        Step(1);
        Step(1, KeyCode.F);
        Assert.Equal(1, Count("open " + Folder + "/"));
    }

    [Fact]
    public void AShotWritesAJpegOfTheScreenUsesAmmoAndPlaysTheShutter()
    {
        Engine.Start("Menu");
        Step(1, KeyCode.F);
        Step(10);
        ImageResult Photo = ImageResult.FromMemory(File.ReadAllBytes(PhotoFile("Photo1")));
        // The stored photo is the screen's size, 640 × 360 in the stub.
        Assert.Equal((Screen.width, Screen.height), (Photo.Width, Photo.Height));
        Assert.Equal(9, Find<PhotoCtrl>().Ammo);
        Assert.Equal(1, Count("sound Photo from 0.25s"));
        Texture2D First = Find<SelfieScript>().LastPhotoTaken;
        // Only 11 frames after the first shot the recharge is not done, so no second file is
        // written. After 120 more frames, about 2.4 s in, the next press shoots.
        Step(1, KeyCode.F);
        Step(10);
        Assert.False(File.Exists(PhotoFile("Photo2")));
        Step(120);
        Step(1, KeyCode.F);
        Step(10);
        Assert.True(File.Exists(PhotoFile("Photo2")));
        // Taking a newer photo destroys the previous texture, so it tests false.
        Assert.False((bool)First);
        Assert.Equal(2, Count("sound Photo from 0.25s"));
        // With no ammo left, no file is written even after the recharge.
        Find<PhotoCtrl>().Ammo = 0;
        Step(130);
        Step(1, KeyCode.F);
        Step(10);
        Assert.False(File.Exists(PhotoFile("Photo3")));
    }

    [Fact]
    public void ThePhotographedBoxDissolvesAndOneBehindAWallIsNeverSelected()
    {
        Engine.Start("Level2");
        Step(1);
        SelfieScript Photos = Find<SelfieScript>();
        Assert.Equal("Box", Photos.SelectedObjects.Single().name);
        DissolveScript Box = Photos.SelectedObjects[0];
        Step(1, KeyCode.F);
        // After 38 frames the photographed box is part dissolved. After 78 it is gone with level
        // 1, though its material can still be read. The box behind the wall is never selected.
        Step(37);
        Assert.InRange(Box.GetComponent<Renderer>().material.GetFloat("_Level"), 0.3f, 0.8f);
        Step(40);
        Assert.Null(Named("Box"));
        Assert.Equal(1, Box.GetComponent<Renderer>().material.GetFloat("_Level"));
        Assert.NotNull(Named("HiddenBox"));
        Assert.Empty(Photos.SelectedObjects);
    }

    [Fact]
    public void EachTutorialGoalFadesOutAndLoadsTheNextScene()
    {
        Engine.Start("Level1");
        Step(1, KeyCode.F);
        Step(230);
        Assert.Equal("Level1", Scene);
        Step(60);
        Assert.Equal("Level2", Scene);
        Step(1, KeyCode.F);
        Step(300);
        Assert.Equal("Level3", Scene);
        Step(1, KeyCode.F);
        Step(130);
        Step(1, KeyCode.F);
        Step(100);
        // A Ding line must come after the first Cash line.
        Assert.True(Printed.ToString().IndexOf("sound Cash") < Printed.ToString().IndexOf("sound Ding", Printed.ToString().IndexOf("sound Cash")));
        Step(200);
        Assert.Equal("Level5", Scene);
        Step(1, KeyCode.F);
        Step(330);
        Assert.Equal("Menu", Scene);
    }

    [Fact]
    public void TheLaserKillsUntilItIsPhotographed()
    {
        Engine.Start("Level3");
        GameManager Before = Find<GameManager>();
        Step(60, KeyCode.W);
        // Walking into the laser reloads Level3: the old GameManager is destroyed and the player
        // is back near the start.
        Assert.False(Before);
        Assert.Equal("Level3", Scene);
        Assert.True(PlayerAt.z < 1);

        Engine.Start("Level3");
        Before = Find<GameManager>();
        Step(1, KeyCode.F);
        Step(55);
        Assert.NotNull(Named("Barrier"));
        // The barrier is still there 56 frames after the shot and gone by 71. After that the hint
        // is hidden, the particles stop, and the player walks past z = 9 with no reload.
        Step(15);
        Assert.Null(Named("Barrier"));
        Assert.False(Named("Hint").GetComponent<Text>().enabled);
        Assert.False(Find<LazerScript>().PS.isPlaying);
        Step(120, KeyCode.W);
        Assert.True(Before);
        Assert.True(PlayerAt.z > 9);
    }

    [Fact]
    public void EmiliePhotographsTheSeenPlayerTwiceThenTheLevelRestartsAndAWallHides()
    {
        Engine.Start("Level5");
        PlayerMovement Player = Find<PlayerMovement>();
        Step(190);
        Assert.True(File.Exists(PhotoFile("EM-Photo1")));
        // After about 3.2 s a photo file exists and the player has lost health but is still
        // enabled. About 3.1 s later the old player is gone and a new one has health.
        Assert.False(Player.HasHealth);
        Assert.True(Player.enabled);
        Step(185);
        Assert.False(Player.enabled);
        Assert.False(Player);
        Assert.True(Find<PlayerMovement>().HasHealth);

        Engine.Start("Level5");
        Step(30);
        Assert.True(Find<Emilies>().PhotoTimer > 0.4f);
        // Facing the player makes PhotoTimer grow. Moving right behind the wall sets it back to 0.
        Step(36, KeyCode.D);
        Step(1);
        Assert.Equal(0, Find<Emilies>().PhotoTimer);
    }

    [Fact]
    public void PickupsSetAmmoAndOnlyTheRespawningOneStays()
    {
        Engine.Start("Level1");
        Step(40, KeyCode.A);
        // Ammo is set rather than added: 10 goes to 8, then to 5 at the respawning pickup, which
        // stays in the scene.
        Assert.Equal(8, Find<PhotoCtrl>().Ammo);
        Assert.Null(Named("AmmoPickup"));
        Step(80, KeyCode.D);
        Assert.Equal(5, Find<PhotoCtrl>().Ammo);
        Step(1, KeyCode.F);
        Assert.Equal(4, Find<PhotoCtrl>().Ammo);
        Step(40, KeyCode.A);
        Step(40, KeyCode.D);
        Assert.Equal(5, Find<PhotoCtrl>().Ammo);
        Assert.NotNull(Named("RespawnPickup"));
    }

    [Fact]
    public void TheHudShowsAmmoCameraTypeTheLastPhotoAndTheRecharge()
    {
        Engine.Start("Level1");
        Step(63);
        Assert.Equal("10 / 10", Named("Ammo").GetComponent<Text>().text);
        // The text shows the enum value as spelled.
        Assert.Equal("Stardard", Named("CameraType").GetComponent<Text>().text);
        Assert.False(Named("PhotoPreview").GetComponent<RawImage>().enabled);
        Step(1, KeyCode.F);
        Step(67);
        Texture2D Last = Find<SelfieScript>().LastPhotoTaken;
        Assert.Equal(Last, Named("PhotoPreview").GetComponent<RawImage>().texture);
        Assert.True(Named("PhotoPreview").GetComponent<RawImage>().enabled);
        Assert.Equal(Last, Named("PhotoPlane").GetComponent<Renderer>().material.GetTexture("_BaseMap"));
        Slider Recharge = Named("PhotoDelay").GetComponent<Slider>();
        Assert.Equal(2, Recharge.maxValue);
        // 68 frames, about 1.13 s, after the shot, the slider shows the time passed out of the 2 s
        // delay. It drops to 0 once the camera is ready.
        Assert.InRange(Recharge.value, 1f, 1.2f);
        Step(70);
        Assert.Equal(0, Recharge.value);
    }

    [Fact]
    public void TheFloatingPickupBobsBetweenMinAndMaxAroundItsStart()
    {
        Engine.Start("Level1");
        Step(60);
        // At 1, 2 and 4 seconds the heights 1, 1.25 and 0.75 stay within 0.25 of the start height
        // 1.
        Assert.Equal(1, Named("RespawnPickup").transform.position.y, 0.05);
        Step(60);
        Assert.Equal(1.25, Named("RespawnPickup").transform.position.y, 0.05);
        Step(120);
        Assert.Equal(0.75, Named("RespawnPickup").transform.position.y, 0.05);
    }

    [Fact]
    public void CameraTypesSetAmmoAndTheRechargeTime()
    {
        Engine.Start("Menu");
        Step(1);
        PlayerData Data = Find<PlayerData>();
        Data.ChangeCamera(PlayerData.Camera.Polaroid);
        Assert.Equal((9f, 5f), (Data.MaxAmmo, Data.ShutterDelay));
        Step(1, KeyCode.F);
        Step(240);
        // The Polaroid's 5 s delay: the camera is not ready about 4 s after the shot but is ready
        // by about 5.2 s.
        Assert.False(Find<SelfieScript>().IsCameraReady);
        Step(70);
        Assert.True(Find<SelfieScript>().IsCameraReady);
        // With no argument the camera goes back to Stardard, with 10 shots and a 2 s delay.
        Data.ChangeCamera();
        Assert.Equal((PlayerData.Camera.Stardard, 10f, 2f), (Data.EquippedCamera, Data.MaxAmmo, Data.ShutterDelay));
    }

    [Fact]
    public void POpensThePhotoFolder()
    {
        Engine.Start("Level1");
        Step(1, KeyCode.P);
        Assert.Equal(1, Count("open " + Folder + "/"));
    }

    [Fact]
    public void TheAudioManagerPlaysNamedSoundsAtOnceLaterOrFromATime()
    {
        Engine.Start("Menu");
        Step(1);
        AudioManager Sounds = Find<AudioManager>();
        Sounds.PlaySound("Cash");
        Assert.Equal(1, Count("sound Cash from 0s"));
        Sounds.PlayWithDelay("Ding", 0.5f);
        // A 0.5 s delay is 30 frames: after 29 the sound has not played, after 31 it has.
        Step(29);
        Assert.Equal(0, Count("sound Ding from 0s"));
        Step(2);
        Assert.Equal(1, Count("sound Ding from 0s"));
        Sounds.PlayFromTime("Photo", 0.25f);
        Assert.Equal(1, Count("sound Photo from 0.25s"));
        Sounds.PlaySound("Nothing");
        // An unknown sound name prints no sound line, so the total stays at 3.
        Assert.Equal(3, Printed.ToString().Split('\n').Count(L => L.StartsWith("sound")));
    }
}
