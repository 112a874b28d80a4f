/*
 * Plays the boot splash as chains of DOTween callbacks, so each step starts only when the one
 * before it completes. Both logos fade in over 3 seconds together, then each fades out over 1
 * second and is deactivated. When the first logo is done, the info text shows two localized
 * notices in turn. After the last notice fades out, the next scene is loaded.
 */
using DG.Tweening;
using SceneManagement;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SlashController : MonoBehaviour
{
    public Image logo;
    public Image logo2;
    public Text info;
    void Start()
    {
        logo.gameObject.SetActive(false);
        info.gameObject.SetActive(false);

        // Alpha is zeroed before the logo is activated, so the logos never show at full opacity on
        // their first frame.
        logo.color = new Color(1, 1, 1, 0);
        logo2.color = new Color(1, 1, 1, 0);

        logo.gameObject.SetActive(true);

        logo2.DOFade(1, 3).OnComplete(() =>
        {
            logo2.DOFade(0, 1).OnComplete(() =>
            {
                logo2.gameObject.SetActive(false);
            });
        });
        logo.DOFade(1, 3).OnComplete(() =>
    {
        logo.DOFade(0, 1).OnComplete(() =>
        {
            logo.gameObject.SetActive(false);
            info.gameObject.SetActive(true);
            info.DOFade(1, 1);
            info.text = Localization.Get(90032);
            info.DOFade(0, 3).SetDelay(1).OnComplete(() =>
            {
                info.text = "";
                info.text = Localization.Get(90033);
                info.DOFade(1, 0.34f).OnComplete(() =>
                {
                    info.DOFade(0, 4.0f).OnComplete(() =>
                    {
                        // isTrail picks the scene: AddToFav when it is set, Login otherwise.
                        if (FacadeMgr.Instance.isTrail)
                        {
                            MonoSingleton<SceneMgr>.Instance.LoadSceneAsync("AddToFav");

                        }
                        else
                        {
                            MonoSingleton<SceneMgr>.Instance.LoadSceneAsync("Login");

                        }

                    });
                });
            });

        });
    });
    }
}
