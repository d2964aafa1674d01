/*
 * Calls closeCool on each state update once the animation state has played through.
 */
using UnityEngine;

public class CEClose : StateMachineBehaviour
{
	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (stateInfo.normalizedTime >= 1f)
		{
			PlayGameUI.Instance.closeCool();
		}
	}
}
