/*
 * Starts or stops the splash effect on the GameGrid of each direct child. A child without a
 * GameGrid throws a NullReferenceException when either method reaches it.
 */
using UnityEngine;

public class SplashTest : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void startSp()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			child.gameObject.GetComponent<GameGrid>().startSplash();
		}
	}

	public void stopSp()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			child.gameObject.GetComponent<GameGrid>().stopSplash();
		}
	}
}
