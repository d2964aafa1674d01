/*
 * Switches to the game scene as the animator leaves this state.
 */
using UnityEngine;

public class MainUIToGame : StateMachineBehaviour
{
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		UIManager.Instance.gotoGameScene();
	}
}
