/*
 * Holds a single public integer, listid, on a Unity game object.
 */
using UnityEngine;

public class WeaponItem : MonoBehaviour
{
    public int listid;
}
