// Replacement for the UI toolkit's scrolling: a scrollable panel and a list that keeps cells only for the items in view.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A panel whose content, under ScrollRoot, is moved by the scroll offset.</summary>
public class UIScrollableHorizontalPanelBase : UIContainer
{
    public Transform ScrollRoot;

    public Vector2 ContentSize { get; private set; }

    public void SetTotalContentSize(float width, float height) { ContentSize = new Vector2(width, height); }

    public void SetScroll(Vector2 offset) { ScrollRoot.localPosition = new Vector3(offset.x, offset.y, 0); }
}

/// <summary>Cells made from the prefab, in rows of the given number of columns, for the items that the
/// panel shows; each is bound to its item through ElementCreated and unbound through ElementDeleted.</summary>
public class VirtualScrollList
{
    public Action<GameObject, int> ElementCreated;
    public Action<GameObject, int> ElementDeleted;

    private readonly List<GameObject> cells = new List<GameObject>();
    private UIScrollableHorizontalPanelBase panel;
    private GameObject prefab;
    private int columns;
    private Vector2 cellSize;

    public void Initialize(UIScrollableHorizontalPanelBase panel, GameObject prefab, int columns)
    {
        this.panel = panel;
        this.prefab = prefab;
        this.columns = columns;
        UIContainer[] containers = prefab.GetComponentsInChildren<UIContainer>(true);
        cellSize = containers.Length > 0 ? containers[0].size : new Vector2(0, 0);
    }

    public void Clear()
    {
        for (int i = 0; i < cells.Count; i++)
        {
            ElementDeleted(cells[i], i);
            UnityEngine.Object.Destroy(cells[i]);
        }
        cells.Clear();
    }

    /// <summary>A panel or cell without a height shows every item.</summary>
    public void SetItemsCount(int count)
    {
        Clear();
        int rows = (count + columns - 1) / columns;
        int inView = panel.size.y > 0 && cellSize.y > 0 ? Math.Min(count, ((int)Math.Ceiling(panel.size.y / cellSize.y) + 1) * columns) : count;
        for (int i = 0; i < inView; i++)
        {
            GameObject cell = (GameObject)UnityEngine.Object.Instantiate(prefab);
            cell.transform.parent = panel.ScrollRoot;
            cell.transform.localPosition = new Vector3(i % columns * cellSize.x, -(i / columns) * cellSize.y, 0);
            cell.SetActive(true);
            cells.Add(cell);
            ElementCreated(cell, i);
        }
        panel.SetTotalContentSize(columns * cellSize.x, rows * cellSize.y);
    }

    public void ScrollToTop() { panel.SetScroll(new Vector2(0, 0)); }

    public void RefreshItems()
    {
        for (int i = 0; i < cells.Count; i++)
        {
            ElementDeleted(cells[i], i);
            ElementCreated(cells[i], i);
        }
    }
}
