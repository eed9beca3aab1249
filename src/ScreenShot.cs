/*
 * Keeps one instance alive across scenes, destroying duplicates. On release of the S key it saves
 * a screenshot, scaled by screenshotMultiplier, into a Screen folder beside the data path; Start
 * creates that folder if needed.
 */
using System;
using System.IO;
using UnityEngine;

public class ScreenShot : MonoBehaviour
{
    public static ScreenShot scrsh;
    public int screenshotMultiplier = 3;

    void Awake()
    {
        if (scrsh == null)
        {
            DontDestroyOnLoad(gameObject);
            scrsh = this;
        }
        else if (scrsh != this)
        {
            Destroy(gameObject);
        }
    }
    void Start()
    {
        if (!Directory.Exists(Application.dataPath + "/../Screen"))
        {
            Directory.CreateDirectory(Application.dataPath + "/../Screen");
        }
    }
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.S))
        {
            // Colons in the time string are replaced because Windows file names cannot contain
            // them. Shots taken within the same second get the same name.
            ScreenCapture.CaptureScreenshot(Application.dataPath + "/../Screen/" + "Screen" + DateTime.Now.ToLongTimeString().Replace(":", "-") + ".png",  screenshotMultiplier);

            Debug.Log(Application.dataPath + "/../Screen/" + "Screen" + DateTime.Now.ToLongTimeString().Replace(":", "-") + ".png" );
        }
    }
}
