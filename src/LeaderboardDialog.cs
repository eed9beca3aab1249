/*
 * Escape closes the leaderboard unless a native fullscreen view is up; enabling turns on refresh
 * for the sticky list and follow frame after 0.5 seconds, and disabling turns it off.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardDialog : MonoBehaviour {

    public CustomStickyContent sticky;
    public PlayerFollowFrame followFrame;


    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!Constants.nativeFullscreenShown){
                MainSceneFlowControll.instance.CloseLeaderboardDialog();
            }
        }
    }

    private void OnEnable()
    {
        Invoke("EnableRefresh", 0.5f);
    }

    /// <summary>
    /// Refresh is enabled first because RefreshPosition returns early otherwise.
    /// </summary>
    void EnableRefresh(){
        sticky.enableRefresh = true;
        followFrame.enableRefresh = true;
        followFrame.RefreshPosition();
    }

    private void OnDisable()
    {
        sticky.enableRefresh = false;
        followFrame.enableRefresh = false;
    }
}
