using System.Collections;
using UnityEngine;

/// <summary>
/// A character of the main menu's carousel: it shows the definition's skin on its board, turns to
/// the camera while in focus, and slides between the carousel's places.
/// </summary>
public class MainMenuCharacter : MonoBehaviour
{
    public Transform skinPivot;
    public Transform boardPivot;
    public Animation animator;
    /// <summary>
    /// How far a character out of focus is turned away from the camera, in degrees.
    /// </summary>
    public float turnedAway = 90f;

    private float facing;
    private BoardDefinition board;
    private GameObject boardModel;

    public CharacterDefinition Character { get; private set; }

    public bool IsInFocus { get; set; }

    public void Initialize(CharacterDefinition character, bool isInFocus)
    {
        Character = character;
        IsInFocus = isInFocus;
        ReattachSkin();
        Repositioned();
    }

    /// <summary>
    /// Puts the definition's skin, which other screens may borrow, back on this character.
    /// </summary>
    public void ReattachSkin()
    {
        Transform skin = Character.SkinModel.transform;
        skin.parent = skinPivot;
        skin.localPosition = Vector3.zero;
        skin.localRotation = Quaternion.identity;
        skin.localScale = Vector3.one;
    }

    /// <summary>
    /// Placed at once: the character takes its resting turn.
    /// </summary>
    public void Repositioned()
    {
        facing = IsInFocus ? 0f : turnedAway;
        skinPivot.localRotation = Quaternion.Euler(0, facing, 0);
    }

    /// <summary>
    /// Each frame the character turns toward its resting turn.
    /// </summary>
    public void Step()
    {
        facing = Mathf.Lerp(facing, IsInFocus ? 0f : turnedAway, Time.deltaTime * 10f);
        skinPivot.localRotation = Quaternion.Euler(0, facing, 0);
    }

    /// <summary>
    /// Slides from one place to the other over the duration; the character shows while it moves, is
    /// in focus at the end if it arrives in focus, and is hidden at the end if asked.
    /// </summary>
    public IEnumerator Move(Vector3 from, Vector3 to, float duration, bool arrivesInFocus, bool hideAtEnd)
    {
        gameObject.SetActive(true);
        for (float time = 0f; time < duration; time += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(from, to, time / duration);
            yield return null;
        }
        transform.position = to;
        IsInFocus = arrivesInFocus;
        if (hideAtEnd)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stands the character on the board's model.
    /// </summary>
    public void UpdateBoard(BoardDefinition boardDefinition)
    {
        if (board == boardDefinition)
        {
            return;
        }
        if (boardModel != null)
        {
            Destroy(boardModel);
        }
        board = boardDefinition;
        boardModel = (GameObject)Instantiate(boardDefinition.prefab);
        boardModel.transform.parent = boardPivot;
        boardModel.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// The user has bought the character: it celebrates.
    /// </summary>
    public void Buy()
    {
        animator.Play("Buy");
    }
}
