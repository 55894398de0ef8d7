/*
 * Reloads the active scene once IsGameOver is set by other scripts. In tutorial levels, it checks
 * one goal per level and, when the goal is met, plays a sound once and calls
 * SceneTransitions.FadeOut. For Lvl1 the goal is the PhotoCtrl photo count growing past its value
 * at Start; for Lvl2, exactly one photographed object. Lvl3 needs a photographed object tagged
 * "Diamond", and Lvl5 needs no Emilies left. IsAudioPlaying keeps each sound to one play per
 * scene, but FadeOut is called on every frame after the goal is met.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [Header("Which Level is this?")]
    public Levels Lvl;
    [Header("Is the game over?")]
    public bool IsGameOver;
    [Header("Is the level a tutorial?")]
    public bool IsTutorial;
    private SelfieScript PhotoScript;
    private SceneTransitions Transitions;
    /// <summary>
    /// Photo count at scene start; PhotoCtrl survives scene loads, so the Lvl1 goal counts only
    /// photos taken in this scene.
    /// </summary>
    private int NumberTaken;
    private PhotoCtrl PCtrl;
    private AudioManager AM;
    private bool IsAudioPlaying;
    private bool IsReloading;

    private void Start()
    {
        PhotoScript = FindObjectOfType<SelfieScript>();
        Transitions = FindObjectOfType<SceneTransitions>();
        PCtrl = FindObjectOfType<PhotoCtrl>();
        NumberTaken = PCtrl.NumberofPhotos;
        AM = FindObjectOfType<AudioManager>();
    }


    void Update()
    {
        // The scene reload is requested once, though IsGameOver stays true until it completes.
        if(IsGameOver && !IsReloading)
        {
            IsReloading = true;
            // A single-mode load replaces the scene, so a fresh manager starts again with
            // IsReloading false.
            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
            Debug.Log("GameOver");
        }

        if (IsTutorial)
        {
            switch (Lvl)
            {
                case Levels.Null:
                    break;
                case Levels.Lvl1:
                    // Example: if PhotoCtrl reported 3 at Start, the first new photo makes it 4,
                    // which is greater than 3, and the goal is met.
                    if (PCtrl.NumberofPhotos > NumberTaken)
                    {
                        if(!IsAudioPlaying)
                        {
                            AM.PlayWithDelay("Ding",0.25f);
                            IsAudioPlaying = true;
                        }
                        Transitions.FadeOut();
                       
                    }
                    break;
                case Levels.Lvl2:
                    // Checked with == 1, so the condition holds only while the list has exactly
                    // one entry.
                    if (PhotoScript.ObjectsPhotographed.Count == 1)
                    {
                        if (!IsAudioPlaying)
                        {
                            AM.PlayWithDelay("Ding", 0.25f);
                            IsAudioPlaying = true;
                        }
                        IsAudioPlaying = true;
                        Transitions.FadeOut();
                    }
                    break;
                case Levels.Lvl3:
                    for (int i = 0; i < PhotoScript.ObjectsPhotographed.Count; i++)
                    {

                        // Any photographed object tagged "Diamond" meets the goal; other objects
                        // only log.
                        if(PhotoScript.ObjectsPhotographed[i].gameObject.tag == "Diamond")
                        {
                            Transitions.FadeOut();
                            if (!IsAudioPlaying)
                            {
                                // Cash plays at once and Ding 1.5 s later, both only on the first
                                // matching frame.
                                AM.PlaySound("Cash");
                                AM.PlayWithDelay("Ding", 1.5f);
                                IsAudioPlaying = true;
                            }
                        }
                        else
                        {
                            Debug.Log("na");
                        }

                       
                    }
                    break;
                case Levels.Lvl5:
                    // FindObjectOfType finds only active objects, so the goal is met once no
                    // active Emilies remains.
                    if(!FindObjectOfType<Emilies>())
                    {
                        if (!IsAudioPlaying)
                        {
                            AM.PlayWithDelay("Ding",0.25f);
                            IsAudioPlaying = true;
                        }
                        Debug.Log("hi");
                            Transitions.FadeOut();
                    }
                    break;
                default:
                    break;
            }
        }
        
    }

    public enum Levels
    {
        Null,
        Lvl1,
        Lvl2,
        Lvl3,
        Lvl5
    }
}
