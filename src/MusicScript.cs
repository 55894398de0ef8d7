using UnityEngine;

public class MusicScript : MonoBehaviour
{
    public int ID;
    private void Awake()
    {
        // Persists across loads; the copy found at index 1 destroys itself.
        DontDestroyOnLoad(this);
        for (int i = 0; i < FindObjectsOfType<MusicScript>().Length; i++)
        {
            if(FindObjectsOfType<MusicScript>()[i] == this)
            {
                ID = i;
            }
        }
        if(ID == 1)
        {
            Destroy(gameObject);
        }
    }
}
