/*
 * A shared on/off flag for message display, created lazily as true. It follows this component
 * being enabled or disabled, and the static methods also set it directly.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MeloShow : MonoBehaviour
{
    static ReactiveProperty<bool> show;

    public static ReactiveProperty<bool> Show
    {
        get
        {
            if (show == null)
            {
                show = new ReactiveProperty<bool>(true);
            }

            return show;
        }
    }

    void OnEnable()
    {
        StartShow();
    }

    public static void StartShow()
    {
        Show.Value = true;
    }

    void OnDisable()
    {
        StopShow();
    }

    public static void StopShow()
    {
        Show.Value = false;
    }
}
