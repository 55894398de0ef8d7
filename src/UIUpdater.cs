using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One component that updates the HUD element picked by Ellement each frame.
/// </summary>
public class UIUpdater : MonoBehaviour
{
    /// <summary>
    /// Enum for all of the possible ellements that a UI can be attached to objects
    /// </summary>
    [Header("Element that is this object")]
    public Elly Ellement;
    PlayerData PlayerD;
    public SelfieScript PhotoScript;
    public GameObject Emily;
    /// <summary>
    /// used to update a slider in real time
    /// </summary>
    float SliderTimer;

    /// <summary>
    /// Detect the PlayerData in the scene
    /// Be sure that the raw image is turned off if Enabled
    /// </summary>
    void Start()
    {
        PlayerD = FindObjectOfType<PlayerData>();
        PhotoScript = PlayerD.gameObject.GetComponentInChildren<SelfieScript>();
        // The last-photo image stays hidden until a photo exists, so an empty RawImage is not
        // shown.
        if (GetComponent<RawImage>())
        {
            gameObject.GetComponent<RawImage>().enabled = false;
        }
    }

    /// <summary>
    /// Easy to use update UI based on what is active from PlayerData
    /// Objects with component text can be updated with text.
    /// </summary>
    void Update()
    {
        switch (Ellement)
        {
            case Elly.CameraType:
                // update the text element based on the selected camera
                GetComponent<Text>().text = PlayerD.EquippedCamera.ToString();
                break;
            case Elly.CameraAmmo:
                GetComponent<Text>().text = PlayerD.Ammo + " / " + PlayerD.MaxAmmo;
                break;
            // Will set the raw image to appear 
            case Elly.LastPhotoTexture2D:
                if (PhotoScript.LastPhotoTaken != null)
                {
                    gameObject.GetComponent<RawImage>().enabled = true;
                    GetComponent<RawImage>().texture = PhotoScript.LastPhotoTaken;
                }
                break;
            case Elly.LastPhotoTexture2DOnPlane:
                if (PhotoScript.LastPhotoTaken != null)
                {
                    GetComponent<Renderer>().material.SetTexture("_BaseMap", PhotoScript.LastPhotoTaken);
                }
                break;
            case Elly.EmilySlider:
                if (Emily)
                {
                    // TImerDelay sets the maximum and PhotoTimer the current value; a missing
                    // Emily leaves the slider unchanged.
                    GetComponent<Slider>().maxValue = Emily.GetComponent<Emilies>().TImerDelay;
                    GetComponent<Slider>().value = Emily.GetComponent<Emilies>().PhotoTimer;
                }
                break;
            case Elly.LevelEndSlider:
                GetComponent<Slider>().maxValue = 3;
                GetComponent<Slider>().value = SliderTimer;
                // This timer only counts up while the scene fade waits, and never resets, so it
                // holds its value after the wait ends.
                if (FindObjectOfType<SceneTransitions>().IsCoRunning)
                {
                    SliderTimer += Time.deltaTime;
                }
                else
                {
                    SliderTimer += 0;
                }
                break;
            case Elly.SliderForPhotoRecharge:
                // The slider maximum follows ShutterDelay, so it fills in step with the wait in
                // TakeAPhotoWithDelay.
                GetComponent<Slider>().maxValue = PlayerD.ShutterDelay;
                GetComponent<Slider>().value = SliderTimer;
                if (PhotoScript.IsCoRunning)
                {
                    SliderTimer += Time.deltaTime;
                }
                else
                {
                    // The timer resets whenever no shot is in progress, so each recharge starts
                    // again from 0.
                    SliderTimer = 0;
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Enum that holds the varius UI options
    /// </summary>
    public enum Elly
    {
        CameraType, CameraAmmo, LastPhotoTexture2D, 
        LastPhotoTexture2DOnPlane, EmilySlider, LevelEndSlider,
        SliderForPhotoRecharge
    }
}
