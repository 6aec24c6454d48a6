// Replacement for the Fibers coroutine library: fibers that run IEnumerators step by step, their helpers and animations.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fibers
{
    public enum FiberBucket
    {
        Update,
        Manual
    }

    /// <summary>Runs a coroutine: a yielded IEnumerator runs nested, `yield return null` waits one
    /// step. A Manual fiber is stepped by its owner; any other is stepped once a frame.</summary>
    public class Fiber
    {
        static readonly List<Fiber> running = new List<Fiber>();
        static Runner runner;
        readonly FiberBucket bucket;
        readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        readonly List<Action> exitActions = new List<Action>();
        readonly List<IEnumerator> dropped = new List<IEnumerator>();
        bool stepping;

        /// <summary>Yielded, its action runs when the fiber ends or is terminated.</summary>
        public class OnExit
        {
            internal readonly Action action;

            public OnExit(Action action)
            {
                this.action = action;
            }
        }

        class Runner : MonoBehaviour
        {
            private void Update()
            {
                foreach (Fiber fiber in running.ToArray()) fiber.Step();
                running.RemoveAll(fiber => fiber.IsTerminated);
            }
        }

        public Fiber(FiberBucket bucket)
        {
            this.bucket = bucket;
        }

        public Fiber(IEnumerator routine, FiberBucket bucket) : this(bucket)
        {
            Start(routine);
        }

        public Fiber(IEnumerator routine) : this(routine, FiberBucket.Update)
        {
        }

        public bool IsTerminated
        {
            get { return routines.Count == 0; }
        }

        /// <summary>Ends what runs now and runs the routine instead.</summary>
        public void Start(IEnumerator routine)
        {
            Terminate();
            routines.Push(routine);
            if (bucket == FiberBucket.Manual || running.Contains(this)) return;
            running.Add(this);
            if (runner == null) runner = new GameObject("Fibers").AddComponent<Runner>();
        }

        /// <summary>Runs up to the next wait; false once the fiber has ended.</summary>
        public bool Step()
        {
            stepping = true;
            try
            {
                return StepRoutines();
            }
            finally
            {
                stepping = false;
                DisposeDropped();
            }
        }

        bool StepRoutines()
        {
            while (routines.Count > 0)
            {
                IEnumerator routine = routines.Peek();
                bool more = routine.MoveNext();
                // Terminate (or Start) may have been called from inside the routine.
                if (routines.Count == 0 || routines.Peek() != routine) return !IsTerminated;
                if (!more)
                {
                    routines.Pop();
                    if (IsTerminated) RunExitActions();
                }
                else if (routine.Current is OnExit onExit)
                {
                    exitActions.Add(onExit.action);
                }
                else if (routine.Current is IEnumerator nested)
                {
                    routines.Push(nested);
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Runs the OnExit actions at once. The routines' finally blocks run now, or, when
        /// called from inside the fiber's own step, once that step has returned.</summary>
        public void Terminate()
        {
            dropped.AddRange(routines);
            routines.Clear();
            if (!stepping) DisposeDropped();
            RunExitActions();
        }

        void DisposeDropped()
        {
            IEnumerator[] routinesToDispose = dropped.ToArray();
            dropped.Clear();
            foreach (IEnumerator routine in routinesToDispose) (routine as IDisposable)?.Dispose();
        }

        void RunExitActions()
        {
            Action[] actions = exitActions.ToArray();
            exitActions.Clear();
            for (int i = actions.Length - 1; i >= 0; i--) actions[i]();
        }
    }
}

public static class FiberCtrl
{
    public static class Pool
    {
        /// <summary>Runs the routine by itself, a step each frame.</summary>
        public static Fibers.Fiber Run(IEnumerator routine)
        {
            return new Fibers.Fiber(routine);
        }
    }
}

public static class FiberHelper
{
    public static IEnumerator Compound(params IEnumerator[] routines)
    {
        return RunParallel(routines);
    }

    /// <summary>Steps all the routines together until each has ended.</summary>
    public static IEnumerator RunParallel(params IEnumerator[] routines)
    {
        Fibers.Fiber[] fibers = Array.ConvertAll(routines, routine => new Fibers.Fiber(routine, Fibers.FiberBucket.Manual));
        try
        {
            while (true)
            {
                bool running = false;
                foreach (Fibers.Fiber fiber in fibers) running |= fiber.Step();
                if (!running) yield break;
                yield return null;
            }
        }
        finally
        {
            foreach (Fibers.Fiber fiber in fibers) fiber.Terminate();
        }
    }

    public static IEnumerator RunSerial(params IEnumerator[] routines)
    {
        foreach (IEnumerator routine in routines) yield return routine;
    }

    public static IEnumerator Wait(float seconds)
    {
        float end = Time.time + seconds;
        while (Time.time < end) yield return null;
    }
}

/// <summary>Each animation applies the curve at the time reached in each step and ends on the curve's
/// value at 1.</summary>
public static class FiberAnimations
{
    public static IEnumerator AnimateCameraLocal(Camera camera, Camera from, Camera target, float duration,
        AnimationCurve positionCurve, AnimationCurve rotationCurve, AnimationCurve fieldOfViewCurve)
    {
        Vector3 position = from.transform.localPosition;
        Quaternion rotation = from.transform.localRotation;
        float fieldOfView = from.fieldOfView;
        yield return Animate(duration, t =>
        {
            camera.transform.localPosition = Lerp(position, target.transform.localPosition, positionCurve.Evaluate(t));
            camera.transform.localRotation = Lerp(rotation, target.transform.localRotation, rotationCurve.Evaluate(t));
            camera.fieldOfView = fieldOfView + (target.fieldOfView - fieldOfView) * fieldOfViewCurve.Evaluate(t);
        });
    }

    public static IEnumerator ScaleTransform(Transform transform, Vector3 from, Vector3 to, AnimationCurve curve, float duration)
    {
        return Animate(duration, t => transform.localScale = Lerp(from, to, curve.Evaluate(t)));
    }

    public static IEnumerator MoveLocalTransform(Transform transform, Vector3 from, Vector3 to, AnimationCurve curve, float duration)
    {
        return Animate(duration, t => transform.localPosition = Lerp(from, to, curve.Evaluate(t)));
    }

    public static IEnumerator TimedEvent(float delay, Action action)
    {
        yield return FiberHelper.Wait(delay);
        action();
    }

    static IEnumerator Animate(float duration, Action<float> apply)
    {
        for (float time = 0; time < duration; time += Time.deltaTime)
        {
            apply(time / duration);
            yield return null;
        }
        apply(1);
    }

    static Vector3 Lerp(Vector3 from, Vector3 to, float t)
    {
        return from * (1 - t) + to * t;
    }

    static Quaternion Lerp(Quaternion from, Quaternion to, float t)
    {
        float sign = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w < 0 ? -t : t;
        var q = new Quaternion(from.x * (1 - t) + to.x * sign, from.y * (1 - t) + to.y * sign, from.z * (1 - t) + to.z * sign, from.w * (1 - t) + to.w * sign);
        float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
        return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
    }
}
