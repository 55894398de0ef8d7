using UnityEngine;

public class PhotoCtrl : MonoBehaviour
{
    public int NumberofPhotos;
    public int Ammo;
    public int ID;

    private void Awake()
    {
        // Photo and ammo counts kept across scenes; a second copy destroys itself,
        // whatever order the search returns them in.
        DontDestroyOnLoad(this);
        for (int i = 0; i < FindObjectsOfType<PhotoCtrl>().Length; i++)
        {
            if (FindObjectsOfType<PhotoCtrl>()[i] == this)
            {
                ID = i;
            }
        }
        if (FindObjectsOfType<PhotoCtrl>().Length > 1)
        {
            Destroy(gameObject);
        }
    }
}
