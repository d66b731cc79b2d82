// Stand-in for UnityEngine.MonoBehaviour, Coroutine, YieldInstruction, WaitForSeconds, WaitForSecondsRealtime and SerializeField (Unity engine): scripts and their coroutines; the Engine class runs them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnableCalled;

        internal override void ResetForClone()
        {
            m_Awoken = false;
            m_Started = false;
            m_EnableCalled = false;
        }

        // Runs the routine up to its first yield at once, then once a frame (see Engine.Tick).
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal double m_WaitUntil;
        internal bool m_Done;

        internal void Stop()
        {
            m_Done = true;
            m_Stack.Clear();
        }
    }

    // Waits this many seconds of scaled time (Time.time), so it does not end while timeScale is 0.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    // Waits this many seconds of unscaled time (Time.realtimeSinceStartup).
    public class WaitForSecondsRealtime : YieldInstruction
    {
        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
