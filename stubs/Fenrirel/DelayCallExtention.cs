// Stand-in for Fenrirel.Delay: actions run a number of seconds later on the frame loop, on behalf of a component.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fenrirel.Delay
{
    public static class DelayCallExtention
    {
        public static void Delay(this Component owner, Action action, float sec) => DelayRunner.Add(owner, action, sec);

        public static void KillDelay(this Component owner) => DelayRunner.Kill(owner);
    }

    internal sealed class DelayRunner : MonoBehaviour
    {
        sealed class Call
        {
            public Component owner;
            public Action action;
            public float left;
        }

        static DelayRunner current;
        readonly List<Call> calls = new List<Call>();

        internal static void Add(Component owner, Action action, float sec)
            => EngineLoop.Runner(ref current, "[Delay]").calls.Add(new Call { owner = owner, action = action, left = sec });

        internal static void Kill(Component owner)
        {
            if (current != null) current.calls.RemoveAll(c => ReferenceEquals(c.owner, owner));
        }

        // A call whose component has been destroyed is dropped.
        void Update()
        {
            foreach (Call c in calls.ToArray())
            {
                if (!calls.Contains(c)) continue;
                c.left -= Time.deltaTime;
                if (c.owner == null) calls.Remove(c);
                else if (c.left <= 0f)
                {
                    calls.Remove(c);
                    c.action();
                }
            }
        }
    }
}
