/*
 * Builds UI widgets from bare GameObjects and checks their state and layout arithmetic: tab
 * selection, grid cells sharing a width, slot bars cloned from a prefab, step markers, and scaled
 * bars. The grid and slot bar lay out during Host.Frame, so a frame follows each change before
 * positions are read. StepProgressBar applies changes in its setters, and SlicedProgressBar
 * applies them in Refresh.
 */
using System.Collections.Generic;
using Fibers;
using UnityEngine;
using Xunit;

public class WidgetsTests
{
    /// <summary>
    /// A new empty object parented under parent.
    /// </summary>
    static GameObject Child(GameObject parent)
    {
        var go = new GameObject();
        go.transform.parent = parent.transform;
        return go;
    }

    [Fact]
    public void UITabSwitchesOnAClick()
    {
        var root = new GameObject("tabs");
        // The root stays inactive while buttons and UITab are added; activating it afterwards
        // selects tab 0.
        root.SetActive(false);
        var buttons = new List<UITabButton>();
        for (int i = 0; i < 3; i++)
        {
            UITabButton button = Child(root).AddComponent<UITabButton>();
            button.on = Child(button.gameObject);
            button.off = Child(button.gameObject);
            buttons.Add(button);
        }
        var tab = root.AddComponent<UITab>();
        var changes = new List<int>();
        tab.TabIndexChanged += changes.Add;
        root.SetActive(true);
        Assert.True(buttons[0].on.activeSelf);

        buttons[2].gameObject.SendMessage("OnClick", null);
        // A second click on the selected tab raises no new change, so one entry is recorded.
        buttons[2].gameObject.SendMessage("OnClick", null);
        Assert.Equal(new[] { 2 }, changes);
        Assert.Equal(2, tab.TabIndex);
        Assert.Equal(new[] { false, false, true }, buttons.ConvertAll(b => b.on.activeSelf));
        // The off objects mirror the on objects for every button.
        Assert.Equal(new[] { true, true, false }, buttons.ConvertAll(b => b.off.activeSelf));
    }

    [Fact]
    public void UIGridAlignerSharesTheWidth()
    {
        var grid = new GameObject().AddComponent<UIGridAligner>();
        grid.size = new Vector2(300, 50);
        var cells = new List<UIContainer>();
        for (int i = 0; i < 3; i++)
        {
            UIContainer cell = Child(grid.gameObject).AddComponent<UIContainer>();
            cell.size = new Vector2(10, 20 + i);
            cells.Add(cell);
        }
        Transform plain = Child(grid.gameObject).transform;
        plain.localPosition = new Vector3(7, 0, 0);

        Host.Frame(0.1f);
        // The width of 300 is split three ways: each cell becomes 100 wide, centred at -100, 0 and
        // 100. Heights are kept, and the child without a UIContainer keeps its x of 7.
        Assert.Equal(new[] { -100f, 0f, 100f }, cells.ConvertAll(c => c.transform.localPosition.x));
        Assert.Equal(new[] { new Vector2(100, 20), new Vector2(100, 21), new Vector2(100, 22) }, cells.ConvertAll(c => c.size));
        Assert.Equal(7, plain.localPosition.x);

        // A new size lays the cells out again in the next frame.
        grid.size = new Vector2(600, 50);
        Host.Frame(0.1f);
        // 600 / 3 = 200 per cell, so the centres move to -200, 0 and 200.
        Assert.Equal(new[] { -200f, 0f, 200f }, cells.ConvertAll(c => c.transform.localPosition.x));
    }

    [Fact]
    public void SlotProgressBarBuildsSlotsFromItsPool()
    {
        var prefab = new GameObject("slot");
        var prefabSlot = prefab.AddComponent<SlotProgressBarSlot>();
        prefabSlot.On = Child(prefab);
        prefabSlot.Off = Child(prefab);
        var bar = new GameObject("bar").AddComponent<SlotProgressBar>();
        bar.gameObject.layer = 5;
        bar.Size = bar.gameObject.AddComponent<UIContainer>();
        bar.Size.size = new Vector2(100, 10);
        bar.SlotPrefab = prefab;
        // Progress 2; four slots appear although SlotCount is not set here.
        bar.Progress = 2;
        var behaviour = new Dictionary<int, bool>();
        bar.SlotBehaviour = (slot, on, index) => behaviour[index] = on;

        Host.Frame(0.1f);
        Assert.False(prefab.activeSelf);
        // The spacing is width / (count + 1): 100 / 5 = 20 for four slots, giving -30, -10, 10 and
        // 30. Later 100 / 4 = 25 for three slots.
        Assert.Equal(new[] { -30f, -10f, 10f, 30f }, bar.Slots.ConvertAll(s => s.transform.localPosition.x));
        Assert.Equal(new[] { true, true, false, false }, bar.Slots.ConvertAll(s => s.IsOn));
        Assert.Equal(new[] { false, false, true, true }, bar.Slots.ConvertAll(s => s.Off.activeSelf));
        // SlotBehaviour is called for each index with its on state.
        Assert.Equal(new Dictionary<int, bool> { [0] = true, [1] = true, [2] = false, [3] = false }, behaviour);
        Assert.All(bar.Slots, s => Assert.Equal(5, s.On.layer));
        // Each slot gets its own copy of the prefab's children and takes the bar's layer.
        Assert.NotSame(prefabSlot.On, bar.Slots[0].On);

        List<SlotProgressBarSlot> old = bar.Slots;
        bar.SlotCount = 3;
        bar.Progress = 3;
        Host.Frame(0.1f);
        Assert.Equal(new[] { -25f, 0f, 25f }, bar.Slots.ConvertAll(s => s.transform.localPosition.x));
        // Shrinking to three slots reuses the existing slot objects.
        Assert.All(bar.Slots, s => Assert.Contains(s, old));
        Assert.All(bar.Slots, s => Assert.True(s.IsOn));
    }

    [Fact]
    public void StepProgressBarShowsStepsAndProgress()
    {
        var go = new GameObject("steps");
        go.SetActive(false);
        var bar = go.AddComponent<StepProgressBar>();
        bar.size = go.AddComponent<UIContainer>();
        bar.size.size = new Vector2(200, 10);
        bar.bar = Child(go).transform;
        bar.stepIndicator = Child(Child(go));
        go.SetActive(true);

        bar.Steps = 4;
        Transform track = bar.stepIndicator.transform.parent;
        var markers = new List<float>();
        foreach (Transform marker in track)
        {
            if (marker.gameObject.activeSelf) markers.Add(marker.localPosition.x);
        }
        // Four steps over a width of 200 give three inner markers, 50 apart around the centre.
        Assert.Equal(new[] { -50f, 0f, 50f }, markers);

        Assert.False(bar.bar.gameObject.activeSelf);
        // The bar is hidden at progress 0. At 3 of 4 steps its scale is 3 / 4 * 200 = 150.
        bar.Progress = 3;
        Assert.True(bar.bar.gameObject.activeSelf);
        Assert.Equal(150, bar.bar.localScale.x);
        bar.Progress = 9;
        // Progress 9 is past the last step, and the scale stops at the full 200.
        Assert.Equal(200, bar.bar.localScale.x);

        // A manual fiber is stepped by hand after each frame, so time advances 0.1 s per step.
        var fiber = new Fiber(bar.AnimateBar(1, 3, 0.5f, AnimationCurve.Linear(0, 0, 1, 1)), FiberBucket.Manual);
        Host.Frame(0.1f);
        fiber.Step();
        // Animating from 1 to 3 over 0.5 s with a linear curve, after 0.1 s t = 0.2: 50 + (150 -
        // 50) * 0.2 = 70.
        Assert.Equal(50 + 100 * 0.2f, bar.bar.localScale.x, 3);
        for (int i = 0; i < 10 && !fiber.IsTerminated; i++)
        {
            Host.Frame(0.1f);
            fiber.Step();
        }
        Assert.True(fiber.IsTerminated);
        // The animation ends with Progress set to 3 and a scale of 150.
        Assert.Equal(3, bar.Progress);
        Assert.Equal(150, bar.bar.localScale.x);
    }

    [Fact]
    public void SlicedProgressBarRefresh()
    {
        var bar = new GameObject().AddComponent<SlicedProgressBar>();
        bar.container = bar.gameObject.AddComponent<UIContainer>();
        bar.container.size = new Vector2(100, 10);
        bar.barSprite = Child(bar.gameObject).transform;
        bar.maxSprite = Child(bar.gameObject).transform;

        bar.Max = 10;
        bar.Value = 5;
        bar.OverallMax = 8;
        bar.Refresh();
        // 5 of 10 over a width of 100 gives 50, and OverallMax 8 gives 80.
        Assert.Equal((50f, 80f), (bar.barSprite.localScale.x, bar.maxSprite.localScale.x));
        bar.Value = 0;
        bar.OverallMax = 20;
        bar.Refresh();
        // Value 0 still leaves a width of 10, and an OverallMax of 20 above Max stops at the full
        // 100.
        Assert.Equal((10f, 100f), (bar.barSprite.localScale.x, bar.maxSprite.localScale.x));

        bar.Min = bar.Max;
        bar.Value = 10;
        bar.Refresh();
        // With Min equal to Max, the bar's width stays at 10.
        Assert.Equal(10f, bar.barSprite.localScale.x);
    }

    [Fact]
    public void AttentionGroupGetFromID()
    {
        var groups = new List<AttentionGroup> { new AttentionGroup { ID = "menu" }, new AttentionGroup { ID = "shop" } };
        Assert.Same(groups[1], groups.GetFromID("shop"));
        // IDs match only with the same case, and a miss returns null.
        Assert.Null(groups.GetFromID("Shop"));
    }
}
