/*
 * Tracks the equipped camera type and fires photos. Each frame it copies Ammo from the persistent
 * PhotoCtrl, and pressing F with at least one shot and a ready SelfieScript takes a photo and
 * decrements PhotoCtrl's count.
 */
using UnityEngine;

public class PlayerData : MonoBehaviour
{
    [Header("The currently Equipped Camera")]
    public Camera EquippedCamera;
    [Header("Camera Ammo")]
    public float Ammo;
    public float MaxAmmo;
    [Header("Delay per camera shot")]
    public float ShutterDelay; //how long until the shutter goes off
    public SelfieScript PhotoScript;
    
    void Start()
    {
        if (!PhotoScript)
        {
            PhotoScript = FindObjectOfType<SelfieScript>();
        }
        ChangeCamera();
        Ammo = FindObjectOfType<PhotoCtrl>().Ammo;
    }


    void Update()
    {
        Ammo = FindObjectOfType<PhotoCtrl>().Ammo;
        if (Input.GetKeyDown(KeyCode.F) && Ammo >= 1 && PhotoScript.IsCameraReady)
        {
            PhotoScript.TakeAPhoto();
            FindObjectOfType<PhotoCtrl>().Ammo--;
            Ammo = FindObjectOfType<PhotoCtrl>().Ammo;
        }
    }

    /// <summary>
    /// Stardard sets 10 max ammo and a 2 s shutter delay, Polaroid 9 and 5; Start applies Stardard.
    /// </summary>
    public void ChangeCamera(Camera Type = Camera.Stardard)
    {
        EquippedCamera = Type;
        switch (EquippedCamera)
        {
            case Camera.Stardard:
                MaxAmmo = 10;
                ShutterDelay = 2;
                break;
            case Camera.Polaroid:
                MaxAmmo = 9;
                ShutterDelay = 5;
                break;
        }
    }

    public enum Camera
    {
        Stardard,
        Polaroid
    }
}
