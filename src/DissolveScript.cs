/*
 * Dissolves an object and tracks whether it can be seen from the main camera. While dissolving, it
 * raises Value toward 1 and writes it to the material's "_Level" property each frame, then either
 * hides the mesh or deactivates the object. Each frame it also tests Camera.main's frustum and a
 * wall linecast to the player. It then adds itself to, or removes itself from, a list on the
 * shared SelfieScript: SelectedObjects for levels, or MenuObjectsSelected for the menu, which
 * holds at most one entry. ObjectInList mirrors membership so each add or remove happens once per
 * change, and Update relies on the references Start looks up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DissolveScript : MonoBehaviour
{
    [Header("Dissolve Variables")]
    [Tooltip("Is object dissolvable")]
    public bool IsDissolvable;
    [Tooltip("What state is this object in")]
    public DissolveState CurrentState;
    [Tooltip("Is the object to be dissolved")]
    public bool DissolveObject;
    [Tooltip("Value used for shader level")]
    public float Value;
    [Tooltip("Dissolve Object")]
    public bool DisableOnDissolve;
    /// <summary>
    /// Optional companion object, deactivated in both branches when the dissolve completes.
    /// </summary>
    public GameObject CantSeeExtra;
    public bool IsEm;
    private GameObject OBJ;

    [Header("Is Visible Variables")]
    [Tooltip("Is object in the camera lists")]
    public bool ObjectInList;
    [Tooltip("is this a level or menu object")]
    public GameState State;

    private GameObject Player;
    private Renderer Renderer;

    public SelfieScript PhotoScript;

    private AudioManager AM;
    private bool IsAudioPlaying;

    void Start()
    {
        OBJ = gameObject;
        // Requires a PlayerMovement in the scene, because IsBlockedByWall measures from this
        // object to the player.
        Player = FindObjectOfType<PlayerMovement>().gameObject;
        Renderer = GetComponent<Renderer>();
        AM = FindObjectOfType<AudioManager>();
        // A PhotoScript assigned in the inspector is kept; otherwise the first one found is used.
        if (!PhotoScript)
        {
            PhotoScript = FindObjectOfType<SelfieScript>();
        }
    }


    private void Update()
    {
        if (IsDissolvable)
        {
            if(CurrentState == DissolveState.Opaque)
            {
                if (DissolveObject)
                {
                    // Example: at 60 fps Value rises about 0.0167 per frame and passes 1 after
                    // roughly 60 frames.
                    Value += Time.deltaTime;
                    if (Value > 1)
                    {
                        Value = 1;
                        CurrentState = DissolveState.Dissolved;
                        if (DisableOnDissolve)
                        {
                            gameObject.GetComponent<MeshRenderer>().enabled = false;
                            if (CantSeeExtra)
                            {
                                CantSeeExtra.SetActive(false);
                            }
                        }
                        else
                        {
                            if (CantSeeExtra)
                            {
                                CantSeeExtra.SetActive(false);
                            }
                            gameObject.SetActive(false);
                        }
                    }
                }

            }
            // Renderer.material gives this renderer its own material instance, so the level
            // changes only this object.
            OBJ.GetComponent<Renderer>().material.SetFloat("_Level", Value);
        }
        switch (State)
        {
            case GameState.Levels:
                // isVisible is true if any camera renders the object; when it is false nothing
                // runs, so list membership stays as it was.
                if (Renderer.isVisible)
                {
                    if(IsVisibleFrom(GetComponent<Renderer>(), Camera.main))
                    {
                        // A wall between the object and the player takes it out of the list, and a
                        // clear line puts it in.
                        if(IsBlockedByWall())
                        {

                            if (ObjectInList)
                            {
                                RemoveItemFromSelectedList();
                            }
                        }
                        else
                        {
                            if(!ObjectInList)
                            {
                                AddItemToSelectedList();
                            }
                           
                        }
                        
                    }
                    else
                    {
                        // Outside the main camera's frustum, the object leaves the list.
                        if (ObjectInList)
                        {
                            RemoveItemFromSelectedList();
                        }

                        
                    }
                }

                break;
            case GameState.Menu:
                // Same checks as the Levels case, but against the menu list.
                if (Renderer.isVisible)
                {
                    if (IsVisibleFrom(GetComponent<Renderer>(), Camera.main))
                    {
                        if (IsBlockedByWall())
                        {
                            if (ObjectInList)
                            {
                                RemoveItemFromMenuList();
                            }
                        }
                        else
                        {
                            if (!ObjectInList)
                            {
                                // The add can be refused while the list is full, which leaves
                                // ObjectInList false so it is retried every frame.
                                AddItemToMenuList();
                            }

                        }

                    }
                    else
                    {
                        if (ObjectInList)
                        {
                            RemoveItemFromMenuList();
                        }
                    }
                }
                break;     
             
        }
    }

    /// <summary>
    /// Advances Value by a single frame's deltaTime, waits 0.01 s, and then finishes only if Value
    /// has passed 1; unlike Update, it leaves CantSeeExtra alone.
    /// </summary>
    IEnumerator DissolveObj()
    {
        Value += Time.deltaTime;
        yield return new WaitForSeconds(0.01f);
        if (Value > 1)
        {
            Value = 1;
            CurrentState = DissolveState.Dissolved;
            if (DisableOnDissolve)
            {
                gameObject.GetComponent<MeshRenderer>().enabled = false;
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    bool IsBlockedByWall()
    {
        // The mask holds only the "CantSeeThrough" layer, so colliders on other layers do not
        // block the line.
        int WallMask = 1 << LayerMask.NameToLayer("CantSeeThrough");
        // The line ends 2 units above the player's position rather than at the position itself.
        if (Physics.Linecast(transform.position, new Vector3(Player.transform.position.x, Player.transform.position.y + 2, Player.transform.position.z), WallMask))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Bounds against frustum planes only; walls are handled by IsBlockedByWall.
    /// </summary>
    bool IsVisibleFrom(Renderer renderer, Camera camera)
    {
        // True when the renderer's world-space bounding box intersects or lies inside the six
        // frustum planes.
        return GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(camera), renderer.bounds);
    }

    void AddItemToSelectedList()
    {
        // Adds without checking for duplicates; ObjectInList is what prevents a second entry.
        PhotoScript.SelectedObjects.Add(GetComponent<DissolveScript>());
        ObjectInList = true;
    }

    void AddItemToMenuList()
    {
        // The first menu object seen takes the only slot, and others wait until it is removed.
        if (PhotoScript.MenuObjectsSelected.Count < 1)
        {
            PhotoScript.MenuObjectsSelected.Add(GetComponent<MenuObject>());
            ObjectInList = true;
        }
    }

    void RemoveItemFromSelectedList()
    {
        for (int i = 0; i < PhotoScript.SelectedObjects.Count; i++)
        {
            // Compares by reference to this component; because adds are guarded by ObjectInList,
            // one entry per object is expected.
            if(PhotoScript.SelectedObjects[i] == GetComponent<DissolveScript>())
            {
                
                PhotoScript.SelectedObjects.RemoveAt(i);
                ObjectInList = false;
            }
        }
    }

    void RemoveItemFromMenuList()
    {
        for (int i = 0; i < PhotoScript.MenuObjectsSelected.Count; i++)
        {
            if (PhotoScript.MenuObjectsSelected[i] == GetComponent<MenuObject>())
            {
                // Sets the removed object's material "_BaseColor" back to white before taking it
                // out of the list.
                PhotoScript.MenuObjectsSelected[i].GetComponent<Renderer>().material.SetColor("_BaseColor", Color.white);
                PhotoScript.MenuObjectsSelected.RemoveAt(i);
                ObjectInList = false;
            }
        }
    }
    
    public enum DissolveState
    {
        Opaque,
        Dissolved
    }

    /// <summary>
    /// Chooses which PhotoScript list the visibility check updates.
    /// </summary>
    public enum GameState
    {
        Levels,
        Menu
    }
}
