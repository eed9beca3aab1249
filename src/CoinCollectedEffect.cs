/*
 * Starts the PlaySounds coroutine on each enable, but only while a SoundManager instance exists.
 */
using UnityEngine;
using System.Collections;

public class CoinCollectedEffect : MonoBehaviour {

	public int numberOfParticles = 30;



	void OnEnable(){
		if (SoundManager.instance!=null)
			StartCoroutine ("PlaySounds");
	}



	IEnumerator PlaySounds(){

		yield break;

	}




}
