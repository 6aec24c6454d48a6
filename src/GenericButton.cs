/*
 * Holds a button's kind and, on wake, the starting local scale of its optional scale transform.
 */
using UnityEngine;

public class GenericButton : MonoBehaviour
{
    public enum ButtonType
    {
        Generic,
        Free,
        Purchase,
        Tab,
        SelectionArrow,
        Play
    }
    
    public ButtonType buttonType;
    public Transform scaleTransform;
    [System.NonSerialized]
    public Vector3 originalTransformSize;
    
    private void Awake()
    {
        if (scaleTransform != null)
        {
            // Stays Vector3.zero when no scale transform is assigned.
            originalTransformSize = scaleTransform.localScale;
        }
    }
}
