// Stand-in for Unity's Animator: a played state lasts stateLength seconds; its behaviours are told
// when it is entered and when it exits.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public float stateLength = 1;
        float exitTime = -1;

        public T GetBehaviour<T>() where T : StateMachineBehaviour => behaviours.OfType<T>().FirstOrDefault();

        public void Play(string stateName)
        {
            exitTime = Time.time + stateLength;
            behaviours.ForEach(b => b.OnStateEnter(this, new AnimatorStateInfo(), 0));
        }

        void Update()
        {
            if (exitTime < 0 || Time.time < exitTime) return;
            exitTime = -1;
            behaviours.ToList().ForEach(b => b.OnStateExit(this, new AnimatorStateInfo(), 0));
        }

        internal override void OnCopied()
        {
            behaviours = behaviours.Select(b => b.Copy()).ToList();
        }
    }
}
