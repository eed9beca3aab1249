/*
 * Tracks internet connectivity through the connect and disconnect events of CustomTimeController
 * and polls the result every two seconds. A disconnected check shows the waiting overlay. After
 * more than two disconnected checks in a row, it hides the overlay and reports the problem to
 * MatchControllFakeGame on every further check. If the time controller's instance is missing when
 * the component is enabled, hooking up is retried once, two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CheckConnectionFakeGame : MonoBehaviour
{
    public GameObject waitLoader;
    bool connected = true;
    /// <summary>
    /// Stops a second subscription and a second polling loop when the component is enabled again.
    /// </summary>
    bool listenersSet = false;

    int numberOfBadConnections = 0;

    void OnEnable()
    {
        if (CustomTimeController.instance != null && !listenersSet)
        {
            listenersSet = true;
            CustomTimeController.instance.ConnectedToInternet.AddListener(ConnectedToInternet);
            CustomTimeController.instance.DisconnectedFromInternet.AddListener(DisconnectedFromInternet);
            // First check after 2 s, then one every 2 s.
            InvokeRepeating("CheckConnection", 2, 2f);
            connected = CustomTimeController.connected;
        }
        else
        {
            // Taken also on a re-enable after listeners are set; SetListenersLater then does
            // nothing. If the instance is still null after this single retry, nothing is hooked up
            // and no polling starts.
            Invoke("SetListenersLater", 2);
        }
    }
    void SetListenersLater()
    {
        if (CustomTimeController.instance != null && !listenersSet)
        {
            listenersSet = true;
            CustomTimeController.instance.ConnectedToInternet.AddListener(ConnectedToInternet);
            CustomTimeController.instance.DisconnectedFromInternet.AddListener(DisconnectedFromInternet);
            connected = CustomTimeController.connected;
            InvokeRepeating("CheckConnection", 2, 2f);

        }
    }

    void ConnectedToInternet()
    {
        connected = true;
    }

    void DisconnectedFromInternet()
    {
        connected = false;
    }

    /// <summary>
    /// Trace while disconnected: checks 1 and 2 show the overlay; check 3 makes the count 3, which
    /// exceeds 2, so the overlay is hidden and the problem is reported. Any later disconnected
    /// check reports again. One connected check resets the count.
    /// </summary>
    void CheckConnection()
    {
        if (connected)
        {
            numberOfBadConnections = 0;
            waitLoader.SetActive(false);
        }
        else
        {
            numberOfBadConnections++;
            waitLoader.SetActive(true);
            if (numberOfBadConnections > 2)
            {
                waitLoader.SetActive(false);
                MatchControllFakeGame.instance.SomethingIsWrongWithYourConnection();
            }
        }
    }
}
