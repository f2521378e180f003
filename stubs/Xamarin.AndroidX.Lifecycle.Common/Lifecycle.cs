// Stand-in for the Xamarin.AndroidX.Lifecycle.Common binding: Lifecycle and its State (a Java enum, compared by order).
using System;

namespace AndroidX.Lifecycle
{
    public interface ILifecycleOwner : Android.Runtime.IJavaObject
    {
        Lifecycle Lifecycle { get; }
    }

    /// <summary>
    /// Unlike AndroidX's Lifecycle, this stub has no AddObserver or RemoveObserver, so observers
    /// cannot be registered with it.
    /// </summary>
    public abstract class Lifecycle : Java.Lang.Object
    {
        protected Lifecycle() { }

        public abstract State CurrentState { get; }

        public sealed class State : Java.Lang.Object
        {
            readonly int order;
            readonly string name;
            State(int order, string name) { this.order = order; this.name = name; }

            public static State Destroyed { get; } = new State(0, "DESTROYED");
            public static State Initialized { get; } = new State(1, "INITIALIZED");
            public static State Created { get; } = new State(2, "CREATED");
            public static State Started { get; } = new State(3, "STARTED");
            public static State Resumed { get; } = new State(4, "RESUMED");

            public bool IsAtLeast(State state) => order >= (state ?? throw new ArgumentNullException(nameof(state))).order;
            public override string ToString() => name;
        }
    }
}
