using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gameplay settings panel that toggles sound and music preferences and opens the help or leave
/// dialog.
/// </summary>
public class SettingsGameplayButton : MonoBehaviour {
    public GameObject soundOn;
    public GameObject soundOff;
    string soundKey = "IsSoundEnabledKey";

    public GameObject musicOn;
    public GameObject musicOff;
    string musicKey = "IsMusicEnabledKey";

    public GameObject leaveDialog;

    bool settingsShowed = false;

    public GameObject helpDialog;

	/// <summary>
	/// Reapplies both stored preferences on every enable, so the icons, the Constants flags and the
	/// mixer all match the saved values.
	/// </summary>
	void OnEnable() {
        SetSound();
        SetMusic();
    }

    /// <summary>
    /// Each call flips between the "showed" and "hide" triggers, so settingsShowed has to keep
    /// matching the animator state.
    /// </summary>
    public void SettingsButton(){
        if(!settingsShowed){
            settingsShowed = true;
            GetComponent<Animator>().SetTrigger("showed");
        } else {
            settingsShowed = false;
            GetComponent<Animator>().SetTrigger("hide");
        }
    }
    public void ToggleSoundClicked() {
        // Toggle prefs on and off. Read full prefs value and toggle between on and off whenever the Button gets clicked
        PlayerPrefs.SetInt (soundKey, PlayerPrefs.GetInt(soundKey, 1) == 1 ? 0 : 1);
        SetSound();
    }
    public void ToggleMusicClicked() {
        // Toggle prefs on and off. Read full prefs value and toggle between on and off whenever the Button gets clicked
        PlayerPrefs.SetInt (musicKey, PlayerPrefs.GetInt(musicKey, 1) == 1 ? 0 : 1);
        SetMusic();
    }
    private void SetSound() {
        // Check whether sound fx are turned on or off
        if(PlayerPrefs.GetInt(soundKey, 1) == 1){
            Constants.soundEnabled = true;
            // sound on
            soundOn.SetActive(true);
            soundOff.SetActive(false);

            // The mixer may not exist yet; the Constants flag and the icons are still updated
            // without it.
            if(MixerController.instance != null){
                MixerController.instance.SetSoundOnOff(true);
            }
        } else {
            Constants.soundEnabled = false;
            // sound off
            soundOn.SetActive(false);
            soundOff.SetActive(true);

            if(MixerController.instance != null){
                MixerController.instance.SetSoundOnOff(false);
            }
        }
    }

    private void SetMusic() {
        // Check whether music fx are turned on or off
        if(PlayerPrefs.GetInt(musicKey, 1) == 1){
            Constants.musicEnabled = true;
            // music on
            musicOn.SetActive(true);
            musicOff.SetActive(false);

            if(MixerController.instance != null){
                MixerController.instance.SetMusicOnOff(true);
            }
        } else {
            Constants.musicEnabled = false;
            // music off
            musicOn.SetActive(false);
            musicOff.SetActive(true);

            if(MixerController.instance != null){
                MixerController.instance.SetMusicOnOff(false);
            }
        }
    }

    public void HelpClicked(){
        helpDialog.SetActive(true);
        // Toggles the panel again, which hides it when it is open.
        SettingsButton();
    }

    public void LeaveGameClicked(){
        leaveDialog.SetActive(true);
        SettingsButton();
    }
}
