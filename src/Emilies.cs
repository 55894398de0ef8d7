/*
 * Chases and photographs a target, normally the player. Each frame it aims its camera and body at
 * the target. When the target's bounds are inside the child camera's frustum with no
 * "CantSeeThrough" collider in between, it sends the NavMeshAgent after the target, plays the run
 * animation and accumulates PhotoTimer. Once the timer exceeds TImerDelay, it calls
 * EmPhotoScript.TakeAPhoto and resets. The first photo clears the target's HasHealth, and the next
 * disables its PlayerMovement and sets GameManager.IsGameOver. Losing sight stops the animation
 * and resets the timer.
 */
using UnityEngine;
using UnityEngine.AI;

public class Emilies : MonoBehaviour
{
    [Header("Ememy Camera")]
    public Camera EmCam;
    [Header("Nav Mesh Agent of Emilie")]
    public NavMeshAgent Agent;
    [Header("The Target - Normally the player")]
    public GameObject Target;
    public Light SpotLight;
    public float MaxRange;
    public bool TryToPhotoPlayer;
    /// <summary>
    /// Seconds of unbroken sight; reset when sight breaks or a photo is taken.
    /// </summary>
    public float PhotoTimer;
    public float TImerDelay;
    private GameManager GM;
    private bool Attacked;
    private bool IsCoRunning;
    private Coroutine Co;
    private Animator Anim;

    public SelfieScript EmPhotoScript;

    void Start()
    {
        Agent = GetComponent<NavMeshAgent>();
        GM = FindObjectOfType<GameManager>();
        Anim = GetComponentInChildren<Animator>();
    }
    void Update()
    {
        // The camera turns at once, while the body turns gradually through RotateTowards.
        EmCam.transform.LookAt(Target.transform.position);
        RotateTowards(Target.transform);

        // All sight logic is skipped when there is no child camera.
        if (Agent.GetComponentInChildren<Camera>())
        {
            if (IsVisibleFrom(Target.GetComponent<Renderer>(), GetComponentInChildren<Camera>()))
            {
                int WallMask = 1 << LayerMask.NameToLayer("CantSeeThrough");
                // Same wall test as object selection, aimed 2 units above the target.
                if (!Physics.Linecast(transform.position, new Vector3(Target.transform.position.x, Target.transform.position.y + 2, Target.transform.position.z), WallMask))
                {
                    Agent.destination = Target.transform.position;
                    TryToPhotoPlayer = true;
                    if (TryToPhotoPlayer)
                    {
                        Anim.SetBool("IsRunning",true);
                        // Example: with TImerDelay 2 at 60 fps, about 121 frames of unbroken sight
                        // pass before a photo, since the timer must exceed the delay.
                        if (PhotoTimer > TImerDelay)
                        {
                            EmPhotoScript.TakeAPhoto();
                            TryToPhotoPlayer = false;
                            PhotoTimer = 0;
                            // The first photo costs the health flag; the second ends the game.
                            if (Target.GetComponent<PlayerMovement>().HasHealth)
                            {
                                Target.GetComponent<PlayerMovement>().HasHealth = false;
                            }
                            else
                            {
                                Target.GetComponent<PlayerMovement>().enabled = false;
                                GM.IsGameOver = true;
                            }
                        }
                        else
                        {
                            PhotoTimer += Time.deltaTime;
                        }
                    }
                    else
                    {
                        PhotoTimer = 0;
                    }
                }
                else
                {
                    // Behind a wall the agent's destination is not cleared, so it keeps heading to
                    // the last spot it set.
                    Anim.SetBool("IsRunning", false);
                    TryToPhotoPlayer = false;
                    PhotoTimer = 0;
                }
            }
            else
            {
                Anim.SetBool("IsRunning", false);
                TryToPhotoPlayer = false;
                PhotoTimer = 0;
                Debug.LogError("I REALLY   CANTTTTTT SEE YOU");
            }
        }

        Debug.DrawLine(transform.position, new Vector3(Target.transform.position.x, Target.transform.position.y + 2, Target.transform.position.z), Color.blue);
    }

    public bool IsVisibleFrom(Renderer renderer, Camera camera)
    {
        return GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(camera), renderer.bounds);
    }

    public void RotateTowards(Transform target)
    {
        Quaternion q = Quaternion.LookRotation((target.position - transform.position).normalized);
        // The factor deltaTime * 5 covers about 8% of the remaining angle per frame at 60 fps, so
        // the turn eases out.
        transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * 5);
    }
}
