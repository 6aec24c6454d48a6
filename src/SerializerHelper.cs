/*
 * Flattens floats, ints, vectors and bounds into one caller-supplied float list and reads them
 * back with a cursor. SetLists must be called first. Values must be loaded in the same order they
 * were saved. Reading past the end yields zeros rather than throwing.
 */
using System.Collections.Generic;
using UnityEngine;

public class SerializerHelper
{
	private List<float> floats;
	
	private	int	floatCounter;

    public void SetLists(List<float> floats)
    {
        this.floats = floats;
    }

	public void BeginSave()
	{
		// Clears the caller's list, not a copy, so any earlier contents in it are lost.
		floats.Clear();	
	}
	
	public void Save(float value)
	{
		floats.Add(value);
	}

    public void Save(Vector3 value)
    {
        floats.Add(value.x);
        floats.Add(value.y);
        floats.Add(value.z);
    }

    public void Save(ref Bounds bounds)
    {
        Save(bounds.center);
        Save(bounds.size);
    }

    public void Save(int value)
    {
        // Stored as a float, so ints beyond 16777216 in magnitude may not come back exactly.
        floats.Add(value);
    }
	
	public void BeginLoad()
	{
        floatCounter = 0;
	}

	public float LoadFloat()
	{
        // Past the end, 0 is returned, so a missing Vector3 loads as zero.
        if (floatCounter >= floats.Count)
           return 0;
		return floats[floatCounter++];
	}

    public Vector3 LoadVector()
    {
        return new Vector3(LoadFloat(), LoadFloat(), LoadFloat());
    }

    public Bounds LoadBounds()
    {
        return new Bounds(LoadVector(), LoadVector());
    }

    public int LoadInt()
    {
        // The cast truncates toward zero.
        return (int)LoadFloat();
    }	
}
