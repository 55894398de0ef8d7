/*
 * Pickup settings read by PlayerMovement: an ammo amount and whether it stays.
 */
using UnityEngine;

public class Respawn : MonoBehaviour
{
    public bool RespawnMe = true;
    public int ExtraAmmo = 5;
}
