// Stand-in for Unity's MonoBehaviour: scripts, with Invoke, InvokeRepeating and coroutines run by
// the player loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        class Timer
        {
            public string method;
            public float due;
            public float repeat;
        }

        class Routine
        {
            public IEnumerator body;
            public int resumeFrame;
        }

        List<Timer> timers = new List<Timer>();
        List<Routine> routines = new List<Routine>();

        public void Invoke(string methodName, float time) => timers.Add(new Timer { method = methodName, due = Time.time + time, repeat = -1 });

        public void InvokeRepeating(string methodName, float time, float repeatRate) => timers.Add(new Timer { method = methodName, due = Time.time + time, repeat = repeatRate });

        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { body = routine };
            if (Step(r)) routines.Add(r);
        }

        bool Step(Routine r)
        {
            if (!r.body.MoveNext()) return false;
            r.resumeFrame = r.body.Current is WaitForEndOfFrame || r.body.Current is AsyncOperation ? PlayerLoop.frame : PlayerLoop.frame + 1;
            return true;
        }

        internal void RunTimers()
        {
            foreach (var t in timers.ToArray())
            {
                if (Time.time < t.due) continue;
                if (t.repeat < 0) timers.Remove(t);
                else t.due += t.repeat;
                PlayerLoop.Call(this, t.method);
            }
            foreach (var r in routines.ToArray())
            {
                if (PlayerLoop.frame < r.resumeFrame) continue;
                if (r.body.Current is AsyncOperation op && !op.isDone) continue;
                PlayerLoop.Guard(() => { if (!Step(r)) routines.Remove(r); });
            }
        }

        internal override Component CopyTo(GameObject target)
        {
            var copy = (MonoBehaviour)base.CopyTo(target);
            copy.timers = new List<Timer>();
            copy.routines = new List<Routine>();
            return copy;
        }
    }
}
