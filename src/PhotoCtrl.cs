using UnityEngine;

public class PhotoCtrl : MonoBehaviour
{
    public int NumberofPhotos;
    public int Ammo;
    public int ID;

    private void Awake()
    {
        // Photo and ammo counts kept across scenes; the copy found at index 1 destroys itself.
        DontDestroyOnLoad(this);
        for (int i = 0; i < FindObjectsOfType<PhotoCtrl>().Length; i++)
        {
            if (FindObjectsOfType<PhotoCtrl>()[i] == this)
            {
                ID = i;
            }
        }
        if (ID == 1)
        {
            Destroy(gameObject);
        }
    }
}
