/*
 * Repeatedly wobbles the local scale around the scale captured in Awake. A 0.3 s damped sine punch
 * is followed by a 0.2 s rest, giving a 0.5 s cycle. Any scale set by other code after Awake is
 * overwritten.
 */
using UnityEngine;

public class ScalePunchAnimation : MonoBehaviour
{
    Vector3 orgScale;
    float elapsed;

    float pauseBetweenPunches = 0.2f;
    float punchLength = 0.3f;
    float punchWobble = 40f;
    Vector3 punchSize = new Vector3(1f, 0f, 0.3f);

    void Awake()
    {
        orgScale = transform.localScale;
    }

    void Update()
    {
        // Damping falls linearly from 0.3 to 0 over the punch. At elapsed 0.1 s, p is 0.2 and
        // sin(4) is about -0.757, so x scales by about 0.85 and z by about 0.95, while y is
        // untouched.
        float p = Mathf.Max(punchLength - elapsed, 0f);
        Vector3 s = orgScale;
        s.Scale(Vector3.one + (punchSize * Mathf.Sin(elapsed * punchWobble) * p));
        transform.localScale = s;
        elapsed += Time.deltaTime;
        if (elapsed > pauseBetweenPunches + punchLength)
            elapsed = 0f;
    }
}
