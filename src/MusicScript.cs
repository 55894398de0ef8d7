using UnityEngine;

public class MusicScript : MonoBehaviour
{
    public int ID;
    private void Awake()
    {
        // Persists across loads; a second copy destroys itself, whatever order the search returns
        // them in.
        DontDestroyOnLoad(this);
        for (int i = 0; i < FindObjectsOfType<MusicScript>().Length; i++)
        {
            if(FindObjectsOfType<MusicScript>()[i] == this)
            {
                ID = i;
            }
        }
        if(FindObjectsOfType<MusicScript>().Length > 1)
        {
            Destroy(gameObject);
        }
    }
}
