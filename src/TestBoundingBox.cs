/*
 * Each frame, in the editor and at runtime, draws yellow bounds covering this object's GameElement
 * and that element's Instance.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TestBoundingBox : MonoBehaviour 
{
    void Update() 
    {
        // Looked up every frame; a GameElement must sit on this same object.
        GameElement element = GetComponent<GameElement>();
        
        if(element.Instance != null)
        {
            Bounds bounds = BoundsHelper.GetBoundsFromGameObject(true, 
                new GameObject[] { element.gameObject, element.Instance }
            );
            
            BoundsHelper.DrawBounds(bounds, Color.yellow, 0f);
        }
    }
}
