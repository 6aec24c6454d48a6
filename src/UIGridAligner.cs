/*
 * Lays out the child containers in a single row, giving each an equal share of this container's
 * width and then laying each one out in turn.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIGridAligner : UIContainer
{
	override public void DoLayout()
    {
        if (layoutChildren == false || (size.x == 0f && size.y == 0f)) return;
        // Records the first nonzero size into lastSize when none has been stored yet.
        if (lastSize.x == 0f && lastSize.y == 0f)
        {
            lastSize = size;
        }
        int count = 0;
        foreach (Transform child in transform)
        {
            UIContainer container = child.GetComponent<UIContainer>();
            if (container != null)
            {
                count++;
            }
        }
        if (count == 0) return;
        Vector2 perChild = new Vector2( size.x / (float) count, size.y);
        int i = 0;
        foreach (Transform child in transform)
        {
            UIContainer container = child.GetComponent<UIContainer>();
            if (container != null)
            {
                Vector3 localPosition = container.transform.localPosition;
                // Centers run left to right: width 300 with three children gives x at -100, 0 and
                // 100.
                localPosition.x = -size.x * 0.5f + perChild.x * 0.5f + (float) i * perChild.x;
                container.transform.localPosition = localPosition;
                container.size = new Vector2(perChild.x, container.size.y);
                container.DoLayout();
                i++;
            }
        }
    }
}
