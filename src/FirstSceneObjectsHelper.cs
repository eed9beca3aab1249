/*
 * On start, activates the first child unless Communication.firstSceneRuned is set.
 */
using UnityEngine;

public class FirstSceneObjectsHelper : MonoBehaviour
{
	private void Start()
	{
		if(!Communication.firstSceneRuned)
			transform.GetChild(0).gameObject.SetActive(true);
	}
}
