/*
 * Destroys the animator's object whenever it exits the attached state.
 */
using UnityEngine;

public class SmokeAnimation : StateMachineBehaviour {

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		Destroy(animator.gameObject);
	}

}
