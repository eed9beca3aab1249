/*
 * Moves this object onto targetFrame's world position and shows its Image only while the target is
 * active in the hierarchy; nothing happens until enableRefresh is set, as LeaderboardDialog does.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerFollowFrame : MonoBehaviour {

    public GameObject targetFrame;

    public bool enableRefresh;

    void Start () {
	}

    void Update()
    {
    }

    public void RefreshPosition(){
        if (!enableRefresh){
            return;
        }
        if (targetFrame.activeInHierarchy)
        {
            if (!(GetComponent<Image>().enabled))
            {
                GetComponent<Image>().enabled = true;
            }
        }
        else
        {
            if (GetComponent<Image>().enabled)
            {
                GetComponent<Image>().enabled = false;
            }
        }
        transform.position = targetFrame.transform.position;
    }
}
