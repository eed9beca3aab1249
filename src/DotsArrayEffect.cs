/*
 * Staggers child particle bursts on each enable, in edit mode too: child i's first burst starts at
 * offsetTime times i, wrapped to at most lengthTime.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DotsArrayEffect : MonoBehaviour {
	public float lengthTime = 3;
	public float offsetTime = 0.5f;

	void OnEnable(){
	
		for (int i = 0; i < transform.childCount; i++) {

			ParticleSystem ps = transform.GetChild (i).GetComponent<ParticleSystem> ();

			float startTime = offsetTime * i;

			while (startTime > lengthTime)
				startTime -= lengthTime;

	    	ParticleSystem.Burst burst = ps.emission.GetBurst(0);

			burst.time = startTime;
			// Burst is a struct copy, so the new time takes effect only once it is written back
			// with SetBurst.
			ps.emission.SetBurst (0, burst);


		}
	
	
	}

}
