/*
 * Holds a button-click animation curve and a click duration defaulting to 0.3.
 */
using UnityEngine;

public class InterfaceSettings : MonoBehaviour
{
    public AnimationCurve ButtonClickCurve;
    public float ButtonClickDuration = 0.3f;
}
