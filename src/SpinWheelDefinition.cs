using System;
using System.Collections.Generic;

/// <summary>
/// A prize wheel: its slots, the levels an owned board may win, the category of boards it gives and
/// its price.
/// </summary>
[Serializable]
public class SpinWheelDefinition
{
    public string ID;
    public List<SpinWheelSlotDefinition> slots = new List<SpinWheelSlotDefinition>();
    public int MinLevelsToGive;
    public int MaxLevelsToGive;
    public string BoardCategory;
    public PriceDefinition Price = new PriceDefinition();
}
