// Stand-in for UnityEngine's coroutine types: Coroutine, YieldInstruction, WaitForSeconds, WaitForSecondsRealtime, CustomYieldInstruction (the Unity engine is not here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int lastFrame;
        object waitingFor;
        double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            this.owner = owner;
            this.root = root;
            this.methodName = methodName;
            stack.Push(root);
        }

        internal void Wait(object yielded)
        {
            lastFrame = Time.frameCount;
            waitingFor = yielded;
            if (yielded is WaitForSeconds w)
            {
                resumeAt = Time.timeD + w.seconds;
            }
        }

        internal bool Ready()
        {
            if (waitingFor is WaitForSeconds)
            {
                return Time.timeD >= resumeAt - 1e-6;
            }
            if (waitingFor is Coroutine inner)
            {
                return inner.done;
            }
            // Any other yielded value resumes in the next frame's coroutine pass, whereas Unity
            // resumes WaitForEndOfFrame later in the same frame and waits for an AsyncOperation to
            // finish.
            return true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double until;

        public WaitForSecondsRealtime(float time)
        {
            until = Time.unscaledTimeD + time;
        }

        public override bool keepWaiting
        {
            get { return Time.unscaledTimeD < until - 1e-6; }
        }
    }
}
