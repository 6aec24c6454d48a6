/*
 * Objects UITab shows for this tab's selected and unselected states.
 */
using UnityEngine;

[RequireComponent( typeof(UIButtonSimple))]
public class UITabButton : MonoBehaviour
{
    public GameObject on;
    public GameObject off;
}
