/*
 * Loads a texture from Resources onto the renderer's own material while enabled and unloads it
 * when disabled, and can optionally do the same on becoming visible or invisible.
 */
using UnityEngine;

public class TextureLoader : MonoBehaviour
{
    public string PathToTexture;
    public MeshRenderer meshRenderer;
    public bool loadUnloadOnVisibility = false;
    Material material;
    Texture2D texture;

    // Use this for initialization
    void Awake()
    {
        // Reading material gives this renderer its own instance, so clearing mainTexture does not
        // touch shared materials.
        material = meshRenderer.material;
    }

    private void OnEnable()
    {
        if (texture == null)
        {
            texture = Resources.Load<Texture2D>(PathToTexture);
        }
        material.mainTexture = texture;
    }

    private void OnDisable()
    {
        material.mainTexture = null;
        if(texture != null)
        {
            Resources.UnloadAsset(texture);
            texture = null;
        }
    }

    private void OnBecameVisible()
    {
        if (loadUnloadOnVisibility == false) return;
        OnEnable();
    }

    private void OnBecameInvisible()
    {
        if (loadUnloadOnVisibility == false) return;
        OnDisable();
    }
}
