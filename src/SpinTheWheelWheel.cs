using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prize wheel: an item on each slice of its centre, turned about z. The tip sits at the top;
/// slice i spans the angles from i to i + 1 sections, clockwise from the top.
/// </summary>
public class SpinTheWheelWheel : MonoBehaviour
{
    public enum WheelState
    {
        Idle,
        Spinning,
        SpinningDown,
        Stopped
    }

    public Transform rotationPivot;
    public SpinTheWheelCenter center;
    public SpinTheWheelTip tip;
    public SpinTheWheelItem itemPrefab;
    public float itemRadius = 0.7f;
    /// <summary>
    /// Degrees a second at full speed, and how long the wheel turns at full speed.
    /// </summary>
    public float speed = 720f;
    public float spinTime = 1f;

    private readonly List<SpinTheWheelItem> items = new List<SpinTheWheelItem>();
    private int winner;

    public WheelState CurrentState { get; private set; }

    public SpinTheWheelItem WinnerItem
    {
        get { return items[winner]; }
    }

    public void Initialize(Game game)
    {
        itemPrefab.gameObject.SetActive(false);
        tip.rotationPivot = rotationPivot;
    }

    public void UpdateWheel(Game game, SpinWheelDefinition spinWheel)
    {
        foreach (SpinTheWheelItem item in items)
        {
            // The view moves the winner's animatingPivot to its prizePivot.
            Destroy(item.animatingPivot.gameObject);
            Destroy(item.gameObject);
        }
        items.Clear();
        rotationPivot.localRotation = Quaternion.identity;
        int count = spinWheel.slots.Count;
        for (int i = 0; i < count; i++)
        {
            SpinWheelSlotDefinition slot = spinWheel.slots[i];
            SpinTheWheelItem item = (SpinTheWheelItem)Instantiate(itemPrefab);
            item.transform.parent = rotationPivot;
            float angle = (i + 0.5f) * 360f / count * Mathf.Deg2Rad;
            item.transform.localPosition = new Vector3(Mathf.Sin(angle) * itemRadius, Mathf.Cos(angle) * itemRadius, 0);
            item.gameObject.SetActive(true);
            BoardDefinition board = slot.Prize == DailyEventPrize.Board ? game.Director.boardDatabase.entities.Find(b => b.ID == slot.PrizeData) : null;
            item.UpdateUI(game, board, slot, spinWheel);
            items.Add(item);
        }
        center.UpdateMesh(count);
        CurrentState = WheelState.Idle;
    }

    /// <summary>
    /// Chooses the winner, turns at full speed, then slows down evenly to stop with the winner's
    /// slice under the tip.
    /// </summary>
    public IEnumerator DoTheSpin()
    {
        winner = Random.Range(0, items.Count);
        CurrentState = WheelState.Spinning;
        float angle = 0;
        for (float time = 0; time < spinTime; time += Time.deltaTime)
        {
            angle = speed * time;
            rotationPivot.localRotation = Quaternion.Euler(0, 0, angle);
            yield return null;
        }

        // Turning the wheel by a slice's angle brings that slice to the top; at least a turn more.
        float stop = (winner + 0.5f) * 360f / items.Count;
        while (stop < angle + 360f)
        {
            stop += 360f;
        }
        float start = angle, distance = stop - start, duration = 2 * distance / speed;
        CurrentState = WheelState.SpinningDown;
        for (float time = 0; time < duration; time += Time.deltaTime)
        {
            rotationPivot.localRotation = Quaternion.Euler(0, 0, start + speed * time - speed * speed * time * time / (4 * distance));
            yield return null;
        }
        rotationPivot.localRotation = Quaternion.Euler(0, 0, stop);
        CurrentState = WheelState.Stopped;
    }
}
