/*
 * Saves a PNG screenshot to a Screenshots folder under Application.dataPath. With usePrintScreen
 * set, OnGUI captures on a SysReq key release; otherwise Update captures on key1 through
 * InputManager.
 */
using System;
using System.IO;
using UnityEngine;

public class Screenshotter : MonoBehaviour
{
    public KeyCode key1 = KeyCode.Print;

    public bool usePrintScreen = true;

    public bool debugLogging;

    private void Update()
    {
        if (!usePrintScreen && InputManager.GetKeyDown(key1))
        {
            string path = GetScreenShotPath();
            if (debugLogging)
            {
                Debug.Log("Save Screenshot to: " + path);
            }

            ScreenCapture.CaptureScreenshot(path);
        }
    }

    private void OnGUI()
    {
        if (usePrintScreen)
        {
            // Acting only on KeyUp gives one capture per release, even though OnGUI runs several
            // times per frame.
            if (Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.SysReq)
            {
                string path = GetScreenShotPath();
                if (debugLogging)
                {
                    Debug.Log("Save Screenshot to: " + path);
                }

                ScreenCapture.CaptureScreenshot(path);
            }
        }
    }

    private string GetScreenShotPath()
    {

        string filepth = Application.dataPath;




        // The milliseconds keep quick shots distinct, and the hyphens keep colons out of the file
        // name.
        var timeString = DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss-fff") + ".png";


        filepth = Application.dataPath + Path.DirectorySeparatorChar + "Screenshots" + Path.DirectorySeparatorChar + timeString;

        return filepth;
    }


}
