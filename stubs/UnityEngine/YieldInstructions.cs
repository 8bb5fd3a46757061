// Stand-in for Unity's coroutine yield types, Coroutine handles and AsyncOperation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_frame, m_fixed;
        internal float m_until;
        internal bool m_done, m_eof;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal float m_progress;
        internal bool m_done;
        public bool isDone { get { return m_done; } }
        public float progress { get { return m_progress; } }
        public bool allowSceneActivation { get; set; } = true;
        internal virtual void Tick() { }
        internal void Finish()
        {
            m_progress = 1f;
            m_done = true;
        }
    }
}
