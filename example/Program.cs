/*
 * Scenes.Register must fill the engine's scene table before Engine.Start looks the name up. Each
 * input line becomes a key list and one mouse delta, and Engine.Step receives them unchanged on
 * every frame of that line. PrintScreen then reads the scene only through engine-wide lookups such
 * as Camera.main, tags and FindObjectsOfType. A malformed line runs no frames.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Starts the game at a scene, then runs the frames that each input line asks for and prints the screen.
/// </summary>
public static class Program
{
    const string Usage = "a line is <frames> [KEY ...] [mouse=DX,DY], KEY one of: W A S D Space F P Alpha1 Alpha2";

    public static void Main(string[] Args)
    {
        Scenes.Register();
        // A name that is not registered makes the scene lookup inside Engine.Start throw
        // KeyNotFoundException.
        Engine.Start(Args.Length > 0 ? Args[0] : "Menu");
        string Line;
        while (!Engine.QuitRequested && (Line = Console.ReadLine()) != null)
        {
            string[] Words = Line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            List<KeyCode> Keys = new List<KeyCode>();
            float DX = 0;
            float DY = 0;
            int Frames = 0;
            // Zero frames is allowed and only prints the screen. For example, "3 W mouse=1.5,-2"
            // gives Frames 3, Keys [W], DX 1.5 and DY -2.
            bool Read = Words.Length > 0 && int.TryParse(Words[0], out Frames) && Frames >= 0;
            foreach (string Word in Words.Skip(1))
            {
                string[] Move = Word.StartsWith("mouse=") ? Word.Substring(6).Split(',') : null;
                // Key names are case-sensitive, so "w" rejects the line. Any word that is neither
                // a key nor a two-number mouse= pair also rejects it, and a later mouse= word
                // overwrites an earlier one.
                if (Move == null && Enum.GetNames<KeyCode>().Contains(Word))
                {
                    Keys.Add(Enum.Parse<KeyCode>(Word));
                }
                else if (Move == null || Move.Length != 2 || !float.TryParse(Move[0], NumberStyles.Float, CultureInfo.InvariantCulture, out DX) || !float.TryParse(Move[1], NumberStyles.Float, CultureInfo.InvariantCulture, out DY))
                {
                    Read = false;
                }
            }
            if (!Read)
            {
                Console.WriteLine(Usage);
                continue;
            }
            // A quit during the frames stops stepping, yet the screen below is still printed once
            // before the read loop ends.
            for (int Frame = 0; Frame < Frames && !Engine.QuitRequested; Frame++)
            {
                Engine.Step(Keys, DX, DY);
            }
            PrintScreen();
        }
    }

    /// <summary>
    /// Invariant culture keeps a dot as the decimal separator, so 0.5 prints as 0.50.
    /// </summary>
    static string Number(float Value) => Value.ToString("0.00", CultureInfo.InvariantCulture);

    /// <summary>
    /// The scene, the time, the player and the view; the UI; what the cameras see; the root objects.
    /// </summary>
    static void PrintScreen()
    {
        Camera Cam = Camera.main;
        // Without a main camera the view counts as facing +Z, which prints yaw 0.00 and pitch
        // 0.00.
        Vector3 Facing = Cam ? Cam.transform.forward : new Vector3(0, 0, 1);
        GameObject Player = GameObject.FindGameObjectWithTag("Player");
        // Yaw is atan2(x, z) in degrees, so facing +X prints 90.00; pitch is asin(y), so looking
        // straight up prints 90.00.
        Console.WriteLine("== " + SceneManager.GetActiveScene().name + " t=" + Number(Time.time) + "s player " + (Player ? Player.transform.position.ToString() : "none")
            + " yaw " + Number((float)(Math.Atan2(Facing.x, Facing.z) * 180 / Math.PI)) + " pitch " + Number((float)(Math.Asin(Facing.y) * 180 / Math.PI)));
        foreach (Behaviour Element in Object.FindObjectsOfType<Behaviour>().Where(B => B.enabled))
        {
            switch (Element)
            {
                case Text Label:
                    Console.WriteLine("ui " + Label.name + ": " + Label.text);
                    break;
                case Slider Bar:
                    Console.WriteLine("ui " + Bar.name + ": " + Number(Bar.value) + " / " + Number(Bar.maxValue));
                    break;
                case RawImage Picture:
                    Console.WriteLine("ui " + Picture.name + ": " + (Picture.texture ? Picture.texture.width + "x" + Picture.texture.height : "empty"));
                    break;
                case Image Fade:
                    Console.WriteLine("ui " + Fade.name + ": _Level " + Number(Fade.material.GetFloat("_Level")));
                    break;
            }
        }
        // Material properties print only when the material already holds that key.
        foreach (Renderer Seen in Object.FindObjectsOfType<Renderer>().Where(R => R.isVisible))
        {
            Console.WriteLine("seen " + Seen.name + (Seen.material.Floats.ContainsKey("_Level") ? " _Level " + Number(Seen.material.GetFloat("_Level")) : "")
                + (Seen.material.Colors.ContainsKey("_BaseColor") ? " _BaseColor " + Seen.material.GetColor("_BaseColor") : ""));
        }
        Console.WriteLine("roots: " + string.Join(", ", Object.FindObjectsOfType<Transform>().Where(T => !T.parent).Select(T => T.name)));
    }
}
