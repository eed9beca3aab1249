/*
 * Sets this panel's top and bottom insets at start, with larger margins when the screen's safe
 * area is shorter than the full screen.
 */
using UnityEngine;

public class MainPanelFixer : MonoBehaviour {

    void Start() {
        
        Debug.Log("width: " + Screen.width);
        Debug.Log("height: " + Screen.height);
        Debug.Log("safe area:" + Screen.safeArea);

        if(Screen.safeArea.height < Screen.height) {

            // offsetMin lifts the bottom edge up by 90 and offsetMax moves the top edge down by
            // 112. Without a cut-out, both edges are inset by 30.
            GetComponent<RectTransform>().offsetMin = new Vector2(0, 90);
            GetComponent<RectTransform>().offsetMax = new Vector2(0, -112);
        } else {

            GetComponent<RectTransform>().offsetMin = new Vector2(0, 30);
            GetComponent<RectTransform>().offsetMax = new Vector2(0, -30);
        }
    }
}
