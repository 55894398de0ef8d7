/*
 * Drives a first-person player. Move axes are turned by CamPoint's yaw into world space and
 * applied as Rigidbody velocity, keeping the vertical speed, while the mouse yaws CamPoint and
 * pitches the main camera. Each frame an extra downward impulse is added, and in the "Menu" scene
 * keys 1 and 2 start Level1 or quit. Entering a Respawn trigger sets PhotoCtrl's ammo to its
 * ExtraAmmo and disables the trigger unless RespawnMe is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerMovement : MonoBehaviour
{
    [Header("Player Move Speed")]
    public float MoveSpd;
    [Header("Player Jump Height")]
    public float JumpH;
    [Header("Player Health")]
    public bool HasHealth = true;
    [Header("Camera Clamping Controls")]
    public float MinX;
    public float MaxX;
    public float MinY;
    public float MaxY;
    public float RotX;
    public float RotY;
    [Header("Camera Move Speed")]
    public float CamMoveSpd;
    private Rigidbody RB;
    private Camera Cam;
    public CameraPoint CamPoint;

    void Start()
    {
        Cursor.visible = false;
        RB = GetComponent<Rigidbody>();
        Cam = Camera.main;

        if(!CamPoint)
        {
            CamPoint = FindObjectOfType<CameraPoint>();
        }
    }

    void Update()
    {
        // Keeps the current vertical speed so input does not cancel jumps or falling.
        Vector3 MoveVec = new Vector3(Input.GetAxis("Horizontal") * MoveSpd, RB.velocity.y, Input.GetAxis("Vertical") * MoveSpd);


        // Example: pressing forward with CamPoint yawed 90° turns (0, y, MoveSpd) into (MoveSpd,
        // y, 0) in world space.
        MoveVec = CamPoint.transform.TransformDirection(MoveVec);

        RB.velocity = MoveVec;


        if (Input.GetButtonDown("Jump"))
        {
            // The impulse follows the player's up axis, scaled by JumpH.
            GetComponent<Rigidbody>().AddForce(transform.up * JumpH, ForceMode.Impulse);
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            Application.OpenURL(Application.persistentDataPath.Replace("cgfx2020",""));
        }

        if(SceneManager.GetActiveScene().name == "Menu")
        {
            if(Input.GetKeyDown(KeyCode.Alpha1))
            {
                // Together with the increment below, this gives 6 ammo.
                FindObjectOfType<PhotoCtrl>().Ammo = 5;
                FindObjectOfType<SceneTransitions>().FadeOutAndChangeScene("Level1");
                FindObjectOfType<PhotoCtrl>().Ammo++;
            }

            if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                Application.Quit();
            }
        }

        // Adds an impulse of gravity.y * 25 * deltaTime on top of normal gravity; with gravity at
        // -9.81 that is about -245 per second.
        GetComponent<Rigidbody>().AddForce(Vector3.up * Physics.gravity.y * 25 * Time.deltaTime, ForceMode.Impulse);
        RotateCamera();
    }

    void RotateCamera()
    {
        RotX += Input.GetAxis("Mouse X") * CamMoveSpd;
        RotY += Input.GetAxis("Mouse Y") * CamMoveSpd;


        // Only pitch is clamped; yaw keeps accumulating.
        RotY = Mathf.Clamp(RotY, MinY, MaxY);

        // Pitch is negated so moving the mouse up tilts the view up.
        Cam.transform.localRotation = Quaternion.Euler(new Vector3(-RotY, RotX, 0));
        CamPoint.SetRot(RotX);
    }


    private void OnTriggerEnter(Collider other)
    {
        // Every trigger entered must carry a Respawn; ammo is replaced, not added to.
        if (!other.GetComponent<Respawn>().RespawnMe)
        {
            FindObjectOfType<PhotoCtrl>().Ammo = other.GetComponent<Respawn>().ExtraAmmo;
            other.gameObject.SetActive(false);
        }
        else
        {
            FindObjectOfType<PhotoCtrl>().Ammo = other.GetComponent<Respawn>().ExtraAmmo;
        }
    }
}
