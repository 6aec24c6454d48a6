/*
 * Sizes two sprites along x to show Value and OverallMax as fractions of the Min..Max range,
 * relative to the container width. Setting the properties changes nothing on screen until Refresh
 * is called.
 */
using UnityEngine;

public class SlicedProgressBar : MonoBehaviour 
{
    public UIContainer container;

    public Transform maxSprite;
    public Transform barSprite;

    private float min;
    private float max;
    private float value;
    private float overallMax;

    public float Min
    {
        get { return min; }
        set { min = value; }
    }

    public float Max
    {
        get { return max; }
        set { max = value; }
    }

    public float Value
    {
        get { return value; }
        set { this.value = value; }
    }

    public float OverallMax
    {
        get { return overallMax; }
        set { overallMax = value; }
    }

    public void Refresh()
    {
        // Equal bounds leave no range to map into, so the sprites are left as they are.
        if (Min == Max)
            return;

        ScaleSprite(barSprite, Mathf.InverseLerp(Min, Max, Value));
        ScaleSprite(maxSprite, Mathf.InverseLerp(Min, Max, OverallMax));
    }

    private void ScaleSprite(Transform sprite, float percent)
    {
        // InverseLerp already clamps to 0..1, and this floors the result at 0.1. For example, with
        // Min 0, Max 100, Value 5 and a container width of 200, 0.05 becomes 0.1 and the x scale
        // becomes 20.
        percent = Mathf.Max(percent, 0.1f);
        Vector3 scale = sprite.transform.localScale;
        // The x scale is set to a fraction of the container width.
        scale.x = container.size.x * percent;
        sprite.transform.localScale = scale;
    }
}
