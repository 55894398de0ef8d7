using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives a two-way shader fade: Value climbs from 0 to 1 after a scene loads and falls back to 0
/// before the next load, so only one of FadeIn and NewScene should be true at once.
/// </summary>
public class SceneTransitions : MonoBehaviour
{
    /// <summary>
    /// Render the fade in/out on the UI/Screen
    /// </summary>
    [Header("Renderer for UI Transition")]
    public GameObject Ren;
    public GameObject PhotoPreview;
    public GameObject TimeSldier;
    /// <summary>
    /// UI object showing the player's ammo
    /// </summary>
    public GameObject Ammo;
    /// <summary>
    /// Turns the fade on/off
    /// </summary>
    [Header("Fade in the transition")]
    public bool FadeIn;
    /// <summary>
    /// the game has loaded or has started
    /// </summary>
    [Header("Has loaded a new scene")]
    public bool NewScene;
    /// <summary>
    /// Value used to change the level of the shader
    /// </summary>
    [Header("Value used to update shader Level")]
    public float Value;
    /// <summary>
    /// Scene to be changed to
    /// </summary>
    [Header("The scene that should be changed to")]
    public string SceneToChangeTo;
    /// <summary>
    /// CameraOBJ
    /// Holds the player info
    /// </summary>
    GameObject Player;
    /// <summary>
    /// Coroutine for calling the fade
    /// </summary>
    Coroutine Co;
    internal bool IsCoRunning;
    public GameObject PhotoDelay;
    AudioManager AM;
    bool IsAudioPlaying;
    // Start is called before the first frame update
    void Start()
    {
        // Starting at 0 with NewScene true makes every scene open with a fade in; the camera
        // object stays hidden until Value reaches 1.
        Value = 0;
        NewScene = true;
        Player = GameObject.FindGameObjectWithTag("CameraOBJ");
        Player.SetActive(false);
        AM = FindObjectOfType<AudioManager>();
    }

    /// <summary>
    /// Use FadeIn and NewScene booleans to change the value of a mat Level
    /// in order to fade out / in the scene
    /// Also call ChangeScene once the fade out has finished
    /// </summary>
    void Update()
    {
        if (FadeIn)
        {
            Value -= Time.deltaTime;
            Ren.GetComponent<Image>().material.SetFloat("_Level", Value);
            Player.SetActive(false);
            // Loading starts only once the fade out bottoms out, so the screen is fully covered
            // before the scene swaps.
            if (Value <= 0)
            {
                ChangeScene();
                FadeIn = false;
                Value = 0;
            }
        }

        if (NewScene)
        {
            Value += Time.deltaTime;
            Ren.GetComponent<Image>().material.SetFloat("_Level", Value);
            // Ammo is optional, so scenes without an ammo display skip it.
            if (Ammo)
            {
                Ammo.SetActive(true);
            }
            // Clamping to 1 keeps the shader level in range and stops the next fade out from
            // starting above 1.
            if (Value >= 1)
            {               
                NewScene = false;
                Value = 1;
                Player.SetActive(true);
                PhotoPreview.SetActive(true);
                // Resetting the slider here keeps a leftover value from the previous fade from
                // showing on the new HUD.
                TimeSldier.GetComponent<Slider>().value = 0;
                TimeSldier.SetActive(true);
                PhotoDelay.SetActive(true);
            }
        }
    }

    public void FadeOut()
    {
        // Repeated calls during the wait are ignored, so a second request cannot restart the delay
        // or queue another scene.
        if (!IsCoRunning)
        {
            Co = StartCoroutine(WaitToFade());
        }
    }

    /// <summary>
    /// Function to call the fade transition and change of scene in a public fashion
    /// </summary>
    /// <param name="SceneInput"></param>
    public void FadeOutAndChangeScene (string SceneInput)
    {
        // The target is set before the delay, so a later call made during the wait can still
        // change which scene loads.
        SceneToChangeTo = SceneInput;
        FadeOut();
    }

    IEnumerator WaitToFade()
    {
        IsCoRunning = true;
        // This three second wait matches the fixed maximum of 3 on the level end slider.
        yield return new WaitForSeconds(3);
        PhotoPreview.SetActive(false);
        TimeSldier.SetActive(false);
        if (Ammo)
        {
            Ammo.SetActive(false);
        }
        PhotoDelay.SetActive(false);
        FadeIn = true;
        IsCoRunning = false;
    }

    /// <summary>
    /// Change to the scene held in SceneToChangeTo
    /// </summary>
    void ChangeScene()
    {
        SceneManager.LoadSceneAsync(SceneToChangeTo);
        // Setting NewScene here restarts the fade in at once, while the async load is still
        // running.
        NewScene = true;
    }
}
