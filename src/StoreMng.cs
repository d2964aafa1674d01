/*
 * Holds empty Start and Update hooks and performs no work.
 */
using UnityEngine;

public class StoreMng : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
