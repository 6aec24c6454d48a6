/*
 * Switches a slot between its On and Off child objects; setting IsOn shows one and hides the
 * other, and reading it reports On's own active flag.
 */
using UnityEngine;

public class SlotProgressBarSlot : MonoBehaviour 
{
    public GameObject On, Off;
    
    public bool IsOn
    {
        get { return On.activeSelf; }
        set 
        {
            On.SetActive(value);
            Off.SetActive(!value);
        }
    }
}
