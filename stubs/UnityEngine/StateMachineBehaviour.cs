// Stand-in for Unity's StateMachineBehaviour: a script an Animator tells of its states.
namespace UnityEngine
{
    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        internal StateMachineBehaviour Copy() => (StateMachineBehaviour)MemberwiseClone();
    }
}
