/*
 * Draws a horizontal bar split into equal steps, scaling the bar's x to the share of steps
 * completed and placing a marker at each inner step boundary. Setting Steps rebuilds the markers
 * from the stepIndicator template and redraws, while setting Progress only redraws. AnimateBar is
 * a coroutine that tweens the width between two step counts and then sets Progress, so the final
 * look comes from UpdateBars. All widths come from the x of the size container, so it must be laid
 * out before values are set.
 */
using System.Collections;
using UnityEngine;

public class StepProgressBar : MonoBehaviour
{
    public UIContainer size;
    public Transform bar;
    
    /// <summary>
    /// Hidden template that is cloned for each marker; if it is unset, no markers are made.
    /// </summary>
    public GameObject stepIndicator;
    private GameObject[] indicators;
    
    // Use this for initialization
    private void Awake()
    {
        if(stepIndicator != null)
        {
            stepIndicator.SetActive(false);
        }
    }

    private int steps;
    public int Steps
    {
        get
        {
            return steps;
        }
        set
        {
            if (steps != value)
            {
                steps = value;
                // With one step or fewer there are no inner boundaries, so the old indicators go and
                // none are built.
                if (stepIndicator != null)
                {
                    // BUILD the new ones
                    if (indicators != null)
                    {
                        for(int i = 0; i < indicators.Length; i++)
                        {
                            Destroy(indicators[i]);
                        }
                        indicators = null;
                    }
                    indicators = new GameObject[Mathf.Max(steps - 1, 0)];
                    for (int i = 0; i < indicators.Length; i++)
                    {
                        indicators[i] = Instantiate(stepIndicator) as GameObject;
                        indicators[i].SetActive(true);
                        // Clones join the template's parent so that the local positions set in
                        // AlignIndicators share its frame.
                        indicators[i].transform.parent = stepIndicator.transform.parent;
                    }
                    AlignIndicators();
                }
                UpdateBars();
            }
        }
    }

    private int progress;
    public int Progress
    {
        get
        {
            return progress;
        }
        set
        {
            progress = value;
            UpdateBars();
        }
    }

    private void UpdateBars()
    {
        // A progress of zero or less hides the bar, and anything above Steps draws full width,
        // which also covers Steps being zero. For example, width 200 with Steps 4 and Progress 2
        // gives a scale x of 100.
        if(progress <= 0)
        {
            bar.gameObject.SetActive(false);
        }
        else if(progress > steps)
        {
            bar.gameObject.SetActive(true);
            Vector3 scale = bar.localScale;
            scale.x = size.size.x;
            bar.localScale = scale;
        }
        else
        {
            Vector3 scale = bar.localScale;
            scale.x = size.size.x * ((float)progress / (float)steps);
            bar.localScale = scale;
            bar.gameObject.SetActive(true);
        }
    }

    public IEnumerator AnimateBar(int sourceProgress, int destProgress, float duration, AnimationCurve curve)
    {
        // Elapsed seconds, which shadow the progress field; that field changes only through
        // Progress at the end.
        float progress = 0f;
        bar.gameObject.SetActive(true);
        float sourceScaleX = size.size.x * ((float)sourceProgress / (float)steps);
        float destScaleX = size.size.x * ((float)destProgress / (float)steps);
        while (true)
        {
            progress += Time.deltaTime;
            float amount = curve.Evaluate(Mathf.Clamp01(progress / duration));
            Vector3 localScale = bar.localScale;
            localScale.x = Mathf.Lerp(sourceScaleX, destScaleX, amount);
            bar.localScale = localScale;
            // The loop breaks only after the clamped end value has been applied, so the last frame
            // draws the curve at 1.
            if(progress > duration) break;
            yield return null;
        }
        Progress = destProgress;
    }
    
    private void AlignIndicators()
    {
        if(indicators == null) return;
        // Markers sit at each inner boundary, measured from the left edge: width 300 with Steps 3
        // puts them at x -50 and 50.
        float step = size.size.x / (float)steps;
        for (int i = 0; i < indicators.Length; i++)
        {
            Vector3 localPosition = stepIndicator.transform.localPosition;
            localPosition.x = -size.size.x * 0.5f + (float)(i + 1) * step;
            indicators[i].transform.localPosition = localPosition;
            indicators[i].transform.localScale = stepIndicator.transform.localScale;
        }
    }
}
