// Stand-in for the Enviro sky system (EnviroSky, EnviroSkyMgr, EnviroVolumeCloudsQuality and the settings
// classes the Enviro*.cs files and GameOptions reach). Holds only what src calls. Plain: no sky is drawn;
// the settings keep what is set, the time of day stays where it is set, and `instance` is the live
// component (null when there is none).
using System;
using UnityEngine;

[Serializable]
public class EnviroTime
{
    public int Days;
    public float Hours = 12f;
}

[Serializable]
public class EnviroVolumeCloudsQualitySettings
{
    public float bottomCloudHeight, topCloudHeight, stepsInDepthModificator, lodDistance, baseNoiseUV, detailNoiseUV;
    public int raymarchSteps, cloudsRenderResolution, reprojectionPixelSize, detailQuality;
}

[Serializable]
public class EnviroCloudSettings
{
    public float cloudsWindDirectionX, cloudsWindDirectionY;
    public EnviroVolumeCloudsQualitySettings cloudsQualitySettings = new EnviroVolumeCloudsQualitySettings();
}

public class EnviroVolumeCloudsQuality : ScriptableObject
{
    public EnviroVolumeCloudsQualitySettings qualitySettings = new EnviroVolumeCloudsQualitySettings();
}

public class EnviroSky : MonoBehaviour
{
    public static EnviroSky instance { get; private set; }
    public EnviroTime GameTime = new EnviroTime();
    public EnviroCloudSettings cloudsSettings = new EnviroCloudSettings();
    public Vector3 cloudAnim;
    public Vector2 cloudAnimNonScaled;

    private void Awake() => instance = this;
    public float GetTimeOfDay() => GameTime.Hours;
    public float Remap(float value, float from1, float to1, float from2, float to2) => (value - from1) / (to1 - from1) * (to2 - from2) + from2;
}

public class EnviroSkyMgr : MonoBehaviour
{
    public static EnviroSkyMgr instance { get; private set; }
    public EnviroCloudSettings CloudSettings = new EnviroCloudSettings();
    private void Awake() => instance = this;
}
