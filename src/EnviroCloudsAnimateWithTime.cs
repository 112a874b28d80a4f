/*
 * Each frame, including in the editor, turns the sky's time of day into the shared EnviroSky cloud
 * animation offsets, scaled by the cloud wind direction.
 */
using DarkTonic.MasterAudio;
using LF5;
using LF.Net;
using LF.UI;
using UnityEngine;

[ExecuteInEditMode]
public class EnviroCloudsAnimateWithTime : MonoBehaviour
{

    private void Update()
    {

        if (EnviroSky.instance == null) return;
       

            // Hours 0 to 24 map to -1 to 1, so noon gives 0 and hour 18 gives 0.5; the unscaled
            // value instead adds 24 per elapsed day and keeps growing.
            float time = EnviroSky.instance.Remap(EnviroSky.instance.GetTimeOfDay(), 0, 24, -1, 1);
            float timeFloat = EnviroSky.instance.GetTimeOfDay() + EnviroSky.instance.GameTime.Days * 24;

            EnviroSky.instance.cloudAnim = new Vector3(time * EnviroSky.instance.cloudsSettings.cloudsWindDirectionX,    time * -1.0f, time * EnviroSky.instance.cloudsSettings.cloudsWindDirectionY);
            EnviroSky.instance.cloudAnimNonScaled = new Vector2(timeFloat * EnviroSky.instance.cloudsSettings.cloudsWindDirectionX, timeFloat * EnviroSky.instance.cloudsSettings.cloudsWindDirectionY);

      
    }
}
