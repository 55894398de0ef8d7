/*
 * Runs a laser between this object and Base2 that ends the game when a Player-layer collider
 * crosses it, setting IsGameOver and starting the player's dissolve. Photographing the GameObject
 * assigned as Lazer, when it is tagged "Lazer", starts a one-second delay. After the delay, the
 * barrier, the optional text, the particles and the kill check are all switched off.
 */
using UnityEngine;
using UnityEngine.UI;

public class LazerScript : MonoBehaviour
{
    public GameObject Base2;
    public GameObject Barrier;
    public GameObject Lazer;
    public ParticleSystem PS;
    public Text UiImage; //text box
    private GameManager GM;
    private DissolveScript PlayerDissolve;
    private bool DoesKillStuff = true;
    private SelfieScript PhotoScript;

    void Start()
    {
        PS = GetComponentInChildren<ParticleSystem>();
        GM = FindObjectOfType<GameManager>();
        PlayerDissolve = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<DissolveScript>();
        PhotoScript = FindObjectOfType<SelfieScript>();
    }

    void Update()
    {
        Debug.DrawRay(transform.position, Base2.transform.position - transform.position, Color.red);
        if(DoesKillStuff)
        {
            int PlayerMask = 1 << LayerMask.NameToLayer("Player");
            // Only colliders on the "Player" layer count as crossing the beam.
            if (Physics.Linecast(transform.position, Base2.transform.position, PlayerMask))
            {
                GM.IsGameOver = true;
                PlayerDissolve.DissolveObject = true;
            }
            else
            {
                Debug.LogWarning("ggg");
            }
        }

        if(PhotoScript.ObjectsPhotographed.Count > 0)
        {
            for (int i = 0; i < PhotoScript.ObjectsPhotographed.Count; i++)
            {
                if (PhotoScript.ObjectsPhotographed[i].gameObject.tag == "Lazer" && PhotoScript.ObjectsPhotographed[i].gameObject == Lazer)
                {
                    // Started again on each frame while the photo stays listed; every run repeats
                    // the same shutdown, so extra runs change nothing more.
                    StartCoroutine(WaitASecThenByByBarrier());
                }
            }
        }
    }
    System.Collections.IEnumerator WaitASecThenByByBarrier()
    {
        yield return new WaitForSeconds(1);
        Barrier.SetActive(false);
        DoesKillStuff = false;
        if (UiImage)
        {
            UiImage.enabled = false;
        }
            
        PS.Stop();
    }

}
