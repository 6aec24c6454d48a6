/*
 * Times code between Begin and End with a Stopwatch, keeping the shortest and longest intervals
 * and a running total. Print logs all three in milliseconds and then resets min and max. Reset
 * leaves total alone, so total keeps growing across prints. If Print runs before any End, min and
 * max still hold their sentinel values.
 */
using System;
using System.Diagnostics;
using UnityEngine;

public class BasicProfiler
{
    private string text;
    System.Diagnostics.Stopwatch timer;
    TimeSpan min, max;
    public TimeSpan total;

    public BasicProfiler(string text)
    {
        this.text = text;
        timer = new Stopwatch();
        Reset();
    }

    public void Reset()
    {
        min = TimeSpan.MaxValue;
        max = TimeSpan.MinValue;
    }

    public void Begin()
    {
        // Reset before Start so each interval is measured from zero instead of adding to the
        // previous one.
        timer.Reset();
        timer.Start();
    }

    public TimeSpan End()
    {
        timer.Stop();
        TimeSpan time = timer.Elapsed;

        if (time > max)
        {
            max = time;
        }

        if (time < min)
        {
            min = time;
        }

        total += time;

        return time;
    }

    public void Print(string text = null)
    {
        UnityEngine.Debug.Log( ( (text != null ? text : this.text) + string.Format(" min : {0}, max : {1}, total : {2}", min.TotalMilliseconds, max.TotalMilliseconds, total.TotalMilliseconds) ) ); 
        Reset();
    }
}
