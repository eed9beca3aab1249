/*
 * Loading screen: Start frees unused assets, forces a collection, then loads scene sceneToLoad
 * asynchronously; Update reports progress to SetLoader.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BetweenScenesController : MonoBehaviour {

    public static int sceneToLoad = 2;

    float percentage = 0;
    float fakePercentage = 0;
    AsyncOperation async;
    // Use this for initialization
    IEnumerator Start () {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        async = SceneManager.LoadSceneAsync(sceneToLoad);
        yield return async;
    }
	
	// Update is called once per frame
	void Update () {
        fakePercentage += Time.deltaTime / 2;
        fakePercentage = Mathf.Clamp(fakePercentage, 0, 0.7f);
        percentage = async.progress;
        // Shows the larger of real and fake progress; the fake one rises 0.5 per second to a 0.7
        // cap, so it reads 0.5 after one second.
        float perc = (percentage > fakePercentage) ? percentage : fakePercentage;
        SetLoader(perc);
    }

    void SetLoader(float perc){}
}
