using UnityEngine;

/// <summary>
/// Scrolls the water shader by setting _WaveOffset each frame from total time times ScrollSpeed.
/// </summary>
public class WaterScroll : MonoBehaviour
{
    public MeshRenderer meshRenderer;
    Material material;
    public float ScrollSpeed = 1.0f;

    // Use this for initialization
    private void Start ()
    {
        // Uses the renderer's own material instance so that other meshes are not animated too.
        material = meshRenderer.material;
    }

    // Update is called once per frame
    private void Update ()
    {
        material.SetFloat("_WaveOffset", Time.time * ScrollSpeed);
    }
}
