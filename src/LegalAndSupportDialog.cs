/*
 * Escape or CloseDialog go back to the settings dialog, with Escape ignored while a native
 * fullscreen view is up; the privacy button asks Communication, when present, to run its
 * open-privacy event.
 */
using UnityEngine;
using UnityEngine.UI;

public class LegalAndSupportDialog : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!Constants.nativeFullscreenShown){
                CloseDialog();
            }
        }
	}

    public void CloseDialog(){
        MainSceneFlowControll.instance.ShowSettingsDialog();
    }

    public void PrivacyPolicy()
    {
        if (Communication.instance != null)
        {
            Communication.instance.DoMiscellaneousEvent(MiscellaneousEvents.OpenPrivacy);
        }
    }

    public void FAQ(){
        
    }
    public void Credits(){
        
    }
    public void AboutDeveloper(){
        
    }
}
