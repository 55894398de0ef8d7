using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Takes photos: a flash, a render to a JPEG on disk, then either dissolves the first target in
/// view or acts on the first selected menu option.
/// </summary>
public class SelfieScript : MonoBehaviour
{

    /// <summary>
    /// The Camera
    /// </summary>
    [Header("The camera")]
    public Camera Cam;
    /// <summary>
    /// The image for the photo
    /// </summary>
    [Header("The image for the photo")]
    public Texture2D Image;
    /// <summary>
    /// camera is ready to take a photo?
    /// </summary>
    [Header("Is the camera ready to use?")]
    public bool IsCameraReady;
    /// <summary>
    /// Effect when taking a photo
    /// </summary>
    [Header("Has a photo been taken?")]
    public bool PhotoTaken;
    /// <summary>
    /// list of the objects in view that can be dissolved
    /// </summary>
    [Header("List of objects in view that can be dissolved")]
    public List<DissolveScript> SelectedObjects = new List<DissolveScript>();
    /// <summary>
    /// Objects that were dissolved
    /// </summary>
    [Header("List of objects that have been photographed")]
    public List<DissolveScript> ObjectsPhotographed = new List<DissolveScript>();
    /// <summary>
    /// list of the selected options
    /// </summary>
    [Header("List of menu objects that have been selected")]
    public List<MenuObject> MenuObjectsSelected = new List<MenuObject>();
    /// <summary>
    /// Number of photos taken/stored
    /// </summary>
    [Header("Number of photos taken / stored")]
    public int NumberofPhotos;
    /// <summary>
    /// The last photo taken by the player
    /// </summary>
    [Header("The Last Photo Taken")]
    public Texture2D LastPhotoTaken;
    /// <summary>
    /// Adds a Flash light effect for taking photos
    /// </summary>
    [Header("Flish Light")]
    public Light ZeLight;
    public bool IsCoRunning;
    Coroutine Co;
    PhotoCtrl PCtrl;
    public bool IsEm;
    AudioManager AM;
    bool IsAudioPlaying;

    /// <summary>
    /// Read the PhotoCtrl class
    /// Set bool to ready
    /// </summary>
    void Start()
    {
        IsCameraReady = true;
        PCtrl = FindObjectOfType<PhotoCtrl>();
        if (!ZeLight)
        {
            ZeLight = GetComponentInChildren<Light>();
        }
        AM = FindObjectOfType<AudioManager>();
    }

    void Update()
    {
        ShowSelection();
    }

    /// <summary>
    /// Call the coroutine to take a photo with a delay
    /// </summary>
    public void TakeAPhoto()
    {
        if (!IsCoRunning)
        {
            // While a menu object is selected the photo skips the flash, the delay and
            // IsCoRunning, so menu shots can repeat with no shutter wait.
            if (MenuObjectsSelected.Count > 0)
            {
                TakeAPhotoAndSelectMenuItem();
            }
            else
            {
                Co = StartCoroutine(TakeAPhotoWithDelay());
            }
        }
    }

    /// <summary>
    /// Private function to take the photo
    /// </summary>
    void TakeSelfie()
    {
        // The render target matches the screen size, so ReadPixels below copies the whole frame
        // from the bottom-left corner.
        RenderTexture R = new RenderTexture(Screen.width, Screen.height, 24); 
        Cam.targetTexture = R; 
        Texture2D Zimg = new Texture2D(Screen.width, Screen.height, TextureFormat.RGBA32, false); 
        Cam.Render();
        RenderTexture.active = R;

        Zimg.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        // The camera and the active render target must be released before R is destroyed, or they
        // would still point at a freed texture.
        Cam.targetTexture = null;
        RenderTexture.active = null; 
        Destroy(R);

        byte[] Bytes = Zimg.EncodeToJPG(95);
        Destroy(Zimg);
        if (LastPhotoTaken)
        {
            Destroy(LastPhotoTaken);
        }

        // LoadImage resizes the texture to the JPEG's size, so 100x100 is only an initial size.
        LastPhotoTaken = new Texture2D(100, 100);
        LastPhotoTaken.LoadImage(Bytes);
        // The counter lives on PhotoCtrl rather than on NumberofPhotos here, so file numbers keep
        // going across photos.
        PCtrl.NumberofPhotos += 1;
        string s = "";
        if (!IsEm)
        {
            s = "Photo" + PCtrl.NumberofPhotos;
        }
        else if (IsEm)
        {
            s = "EM-Photo" + PCtrl.NumberofPhotos;
        }
        // The name is joined straight onto persistentDataPath with no separator; with count 3 the
        // file ends in "Photo3.jpg", or "EM-Photo3.jpg" when IsEm is set.
        System.IO.File.WriteAllBytes(Application.persistentDataPath + s + ".jpg", Bytes);

        if (!IsAudioPlaying)
        {
            AM.PlayFromTime("Photo", .25f);
        }
    }

    void RemoveItemZero ()
    {
        // Only the first object in view is dissolved per photo; an empty list leaves nothing to
        // do.
        if (SelectedObjects.Count >= 1)
        {
            SelectedObjects[0].DissolveObject = true;
            ObjectsPhotographed.Add(SelectedObjects[0]);
            SelectedObjects.RemoveAt(0);
        }
    }

    /// <summary>
    /// timed function to allow the user to take selfies every given intervals
    /// </summary>
    /// <returns></returns>
    IEnumerator TakeAPhotoWithDelay()
    {
        IsCoRunning = true;
        PhotoTaken = true;
        ZeLight.enabled = true;
        // The flash stays on for 0.1 seconds before the frame is captured.
        yield return new WaitForSeconds(0.1f);
        ZeLight.enabled = false;
        PhotoTaken = false;
        TakeSelfie();
        RemoveItemZero();
        IsCameraReady = false;
        // IsCoRunning stays true for the whole shutter delay, which blocks TakeAPhoto and drives
        // the recharge slider.
        yield return new WaitForSeconds(FindObjectOfType<PlayerData>().ShutterDelay);
        IsCoRunning = false;
        IsCameraReady = true;
    }

    void TakeAPhotoAndSelectMenuItem()
    {
        TakeSelfie();
        switch (MenuObjectsSelected[0].Option)
        {
            case MenuOptions.Play:
                // Ammo is set to 5 and then raised by one after the fade is requested, ending at 6
                // before the scene changes.
                FindObjectOfType<PhotoCtrl>().Ammo = 5;
                FindObjectOfType<SceneTransitions>().FadeOutAndChangeScene("Level1");
                FindObjectOfType<PhotoCtrl>().Ammo += 1;
                break;
            case MenuOptions.Quit:
                Application.Quit();
                break;
            case MenuOptions.None:
                break;
            case MenuOptions.Gallery:
                Application.OpenURL(Application.persistentDataPath.Replace("cgfx2020",""));
                break;
            default:
                break;
        }
    }

    void ShowSelection()
    {
        for (int i = 0; i < MenuObjectsSelected.Count; i++)
        {
            // Selected menu objects are turned red every frame; nothing here restores their color.
            MenuObjectsSelected[i].gameObject.GetComponent<Renderer>().material.SetColor("_BaseColor", Color.red);
        }
    }
}

public enum MenuOptions
{
    None, Play, Gallery, Quit
}
