/*
 * Constructor and Dispose are both empty, so a using block around it does no work.
 */
using UnityEngine;
using System;


public class BasicProfilerTimer : IDisposable
{
    public BasicProfilerTimer(string id)
    {
    }

    public void Dispose()
    {
    }
}
