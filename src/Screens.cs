/*
 * An empty MonoBehaviour whose Start and Update run no code.
 */
using UnityEngine;

public class Screens : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
