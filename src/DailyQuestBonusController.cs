/*
 * Adds a daily quest once at least 24 hours have passed since the last one, using time from
 * CustomTimeController, and shows bonusObject while quests are active. The active count and the
 * last add time live in PlayerPrefs. Listeners on the time controller's events are attached once,
 * in OnEnable or two seconds later, and run CheckQuests when internet time arrives.
 */
using UnityEngine;

public class DailyQuestBonusController : MonoBehaviour {
    public GameObject bonusObject;
    /// <summary>
    /// Guards against attaching the same listeners twice across repeated enables.
    /// </summary>
    bool listenersSet = false;

    /// <summary>
    /// PlayerPrefs key holding the last add time as DateTime.ToBinary text.
    /// </summary>
    string prefsKey = "lastQuestAddedTime";

    void OnEnable(){
        if(CustomTimeController.instance != null && listenersSet == false) {
            listenersSet = true;
            CustomTimeController.instance.TimeFetchedFromInternet.AddListener(TimeFetchedFromInternet);
            CustomTimeController.instance.ConnectedToInternet.AddListener(ConnectedToInternet);
            CustomTimeController.instance.DisconnectedFromInternet.AddListener(DisconnectedFromInternet);

            if(CustomTimeController.connected && CustomTimeController.timeSetFromInternet){
                CheckQuests();
            }
        } else {
            // Also reached when listeners are already set, in which case SetListenersLater does
            // nothing. It retries once only and is found by its method name.
            Invoke("SetListenersLater", 2f);
        }
    }

    void OnDestroy(){
        if(CustomTimeController.instance != null) {
            CustomTimeController.instance.TimeFetchedFromInternet.RemoveListener(TimeFetchedFromInternet);
            CustomTimeController.instance.ConnectedToInternet.RemoveListener(ConnectedToInternet);
            CustomTimeController.instance.DisconnectedFromInternet.RemoveListener(DisconnectedFromInternet);
        }
    }

    private void SetListenersLater(){
        if(CustomTimeController.instance != null && listenersSet == false) {
            listenersSet = true;
            CustomTimeController.instance.TimeFetchedFromInternet.AddListener(TimeFetchedFromInternet);
            CustomTimeController.instance.ConnectedToInternet.AddListener(ConnectedToInternet);
            CustomTimeController.instance.DisconnectedFromInternet.AddListener(DisconnectedFromInternet);
            if(CustomTimeController.connected && CustomTimeController.timeSetFromInternet){
                CheckQuests();
            }
        }
    }

    private System.DateTime GetCurrentTime(){
        System.DateTime currentTime = CustomTimeController.instance.GetCurrentTime();
        return currentTime;
    }

    private void TimeFetchedFromInternet(){
        CheckQuests();
    }

    private void ConnectedToInternet(){
    }

    /// <summary>
    /// Hides the bonus while offline; reconnecting shows nothing until CheckQuests runs again.
    /// </summary>
    private void DisconnectedFromInternet(){
        bonusObject.SetActive(false);
    }

    private void CheckQuests(){
        int activeQuests = PlayerPrefs.GetInt("activeQuests", 0);
        // Three active quests is the limit. Nothing is added and the timer is left alone, but the
        // bonus is shown, since quests are active.
        if(activeQuests == 3){
            bonusObject.SetActive(true);
            return;
        } else {
            if(PlayerPrefs.HasKey(prefsKey)){
                // HasKey was checked, so the stored value is read and the default is not used.
                long lastQuestAddedBinary = System.Convert.ToInt64(PlayerPrefs.GetString(prefsKey, GetCurrentTime().ToBinary().ToString()));
                System.DateTime lastQuestAddedTime = System.DateTime.FromBinary(lastQuestAddedBinary);
                System.DateTime currentTime = GetCurrentTime();
                
                // Example: after an add at 09:00, a check at 09:01 the next day adds a quest,
                // while one at 08:59 does not.
                if(lastQuestAddedTime.AddHours(24) < currentTime){
                    // add quest
                    Debug.Log("dodaje novi quest jer je proslo 24 sata");
                    // The timer restarts from now, not from the previous add, so a late check
                    // pushes the next quest later.
                    PlayerPrefs.SetString(prefsKey, currentTime.ToBinary().ToString());
                    activeQuests++;
                    AddNewQuest();
                    PlayerPrefs.SetInt("activeQuests", activeQuests);
                } else {
                    Debug.Log("nije proslo 24 sata od poslednjeg questa");
                }
                
            } else {
                // add quest
                Debug.Log("dodaje novi quest prvi put");
                System.DateTime currentTime = GetCurrentTime();
                PlayerPrefs.SetString(prefsKey, currentTime.ToBinary().ToString());
                activeQuests++;
                AddNewQuest();
                PlayerPrefs.SetInt("activeQuests", activeQuests);
            }
            // Reached after an add or a failed 24 hour check; any active quest shows the bonus.
            if(activeQuests > 0){
                bonusObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Decrements the count, hides the bonus at 0 and saves the count, then CheckQuests may add a
    /// quest at once if 24 hours have passed.
    /// </summary>
    public void QuestCompleted(int quest){
        int activeQuests = PlayerPrefs.GetInt("activeQuests", 0);
        activeQuests--;

        if(activeQuests == 0){
            bonusObject.SetActive(false);
        }
        PlayerPrefs.SetInt("activeQuests", activeQuests);
        CheckQuests();
    }
    void AddNewQuest(){
    }
}
