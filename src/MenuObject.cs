/*
 * Holds the MenuOptions choice that a menu GameObject carries.
 */
using UnityEngine;

public class MenuObject : MonoBehaviour
{
    public MenuOptions Option;
}
