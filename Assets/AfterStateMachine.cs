using System;
using UnityEngine;

/// <summary>
/// Tells when the animator's state exits, with the animator's object.
/// </summary>
public class AfterStateMachine : StateMachineBehaviour
{
    public event Action<GameObject> EOnStateExit;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        EOnStateExit?.Invoke(animator.gameObject);
    }
}
