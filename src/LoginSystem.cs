/*
 * Sets up the title screen: the start button replaces any existing game data with a freshly loaded
 * set, names the starting map and loads the CharacterCreator scene asynchronously, while a
 * material float tweens from 1 to 0.25 over 4 seconds and the background fades in over 1 second.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using Mgr;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UniRx;
using System.Linq;
using LitJson;


public class LoginSystem : MonoBehaviour
{
    private Button loginbtn;
    private Button Contine;
    
    public Image img;
    public Text start;
    public Image bg;
    void Start()
    {
       
        loginbtn = Utility.FindChild<Button>(transform, "startGame");
        Contine = Utility.FindChild<Button>(transform, "Contine");

        loginbtn.onClick.AddListener((() =>
        {
            // Disposes the previous session's data, if any, before LoadGameData replaces it.
            FacadeMgr.gameData?.Dispose();
            FacadeMgr.Instance.LoadGameData();

           
            FacadeMgr.gameData.currentMapRootName.Value = MessageEnum.梅特拉蒂.ToString();
            FacadeMgr.gameData.orignalMapName = MessageEnum.梅特拉蒂.ToString();
            FacadeMgr.sceneMgr.LoadSceneAsync("CharacterCreator",
                LoadSceneMode.Single, 1);
        }));
        img.material.SetFloat("_ColorCulling", 1);
        img.material.DOFloat(0.25f, "_ColorCulling", 4);


        // A zero-length fade snaps alpha to 0 so the next tween starts from transparent.
        bg.DOFade(0, 0);
        bg.DOFade(1, 1);
        
    }
    
    public static void TestLoad()
    {
        SceneMgr.Instance.LoadSceneAsync("Login",
            LoadSceneMode.Single, 1);
    }

    public void Quit()
    {
        FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton, () =>
        {
            Application.Quit();
        }, null,Localization.Get(200089), Localization.Get(90152), Localization.Get(90153),Localization.Get(200297));
    }
}
