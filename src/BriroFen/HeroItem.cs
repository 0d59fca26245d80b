/*
 * Holds a single public integer, listid, on a Unity game object.
 */
using UnityEngine;

namespace BriroFen
{
    public class HeroItem : MonoBehaviour
    {
        public int listid;
    }
}
