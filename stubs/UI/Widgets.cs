// Replacement for the UI toolkit's basic widgets: labels, containers, click events, simple buttons, layers, textured quads and controller input with its attention groups.
using UnityEngine;

public class UIEvent
{
    public object payload;
}

public class UILabel : MonoBehaviour
{
    public string text;

    /// <summary>Rebuilds the label's geometry at once; nothing is drawn here, so there is none.</summary>
    public void ForceUpdate()
    {
    }
}

public class UIContainer : MonoBehaviour
{
    public Vector2 size;
    protected Vector2 lastSize;
    protected bool layoutChildren = true;

    /// <summary>Lays out the children for the current size; a plain container has nothing to arrange.</summary>
    public virtual void DoLayout()
    {
    }

    /// <summary>A container lays its children out again when its size changes.</summary>
    private void Update()
    {
        if (!size.Equals(lastSize))
        {
            DoLayout();
            lastSize = size;
        }
    }
}

/// <summary>A click (the input system's OnClick message) sends methodName to the receiver with a
/// UIEvent that carries the payload.</summary>
public class UIButtonSimple : MonoBehaviour
{
    public GameObject receiver;
    public string methodName;
    public object payload;

    private void OnClick()
    {
        receiver.SendMessage(methodName, new UIEvent { payload = payload });
    }
}

public static class NGUITools
{
    /// <summary>Puts the object and everything under it on the layer.</summary>
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform)
        {
            SetLayer(child.gameObject, layer);
        }
    }
}

/// <summary>A group of controls that the controller input moves between.</summary>
public class AttentionGroup
{
    public string ID;
}

/// <summary>Shows a texture on a quad.</summary>
public class TextureQuad : MonoBehaviour
{
    public Texture2D Texture { get; private set; }

    public void SetTexture(Texture2D texture) { Texture = texture; }
}

/// <summary>Moves the focus of a game controller between the attention groups on screen.</summary>
public class ControllerInputManager
{
    public static readonly ControllerInputManager Instance = new ControllerInputManager();

    /// <summary>Set by the host while a game controller is connected.</summary>
    public bool IsJoystickPresent;

    /// <summary>Finds the groups on screen again; without a controller there is nothing to move between.</summary>
    public void RefreshGroups() { }
}
