/*
 * Shows a combo popup: swaps in the given sprite at native size, activates itself, plays the
 * "Cool" animation state and plays the sound once.
 */
using UnityEngine;
using UnityEngine.UI;

public class CECoolShow : MonoBehaviour
{
	public Animator m_animator;

	public Image m_showImg;

	public void initCoolFunc(Sprite sprite, GameDeclare.EAudioClip sound)
	{
		m_showImg.sprite = sprite;
		m_showImg.SetNativeSize();
		gameObject.SetActive(true);
		m_animator.Play("Cool");
		AudioMng.Instance.playClipOnceEffect(sound);
	}
}
