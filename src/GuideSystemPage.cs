/*
 * A guide index page. Refresh, first run from Awake, makes a title button for each guide config of
 * showGuideType and clicks the first. Each button marks itself selected, and ShowInfo rebuilds the
 * content column with that guide's title, localized texts and images. SelectKey lets
 * GuideBookSystem open a guide by its config key.
 */
using Boo.Proto;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GuideSystemPage : SystemPage
{
    public Transform layout;

    public Transform contentLayout;


    public GameObject text;

    public GameObject img;

    public GameObject titleBtn;

    public Dictionary<int, Button> layoutbtns = new Dictionary<int, Button>();
    public List<GameObject> caches = new List<GameObject>();

    public bool init;
    public GuideConfig.GuideType showGuideType;


    void Awake()
    {
        Refresh();
    }

    public override void Refresh()
    {
        // The init flag makes the buttons get built only once, even though SystemPage.Open calls
        // Refresh on every opening.
        if (init)
        {
            return;
        }
        if (!init)
        {
            init = true;
        }

        foreach (var kv in ConfigInfo.GuideConfigs)
        {
            if (kv.Value.guideType == showGuideType)
            {
                //creat the btn
                GameObject go = ResourceMgr.CreateUIPrefab(titleBtn, layout);
                go.GetComponentInChildren<Text>().text = (Localization.Get(kv.Value.titleId));

                Button btn = go.GetComponent<Button>();
                layoutbtns.Add(kv.Key, btn);

                // Each closure captures its own loop variable, so a button always shows the guide
                // it was made for.
                btn.onClick.AddListener(() =>
                {
                    GuideConfig gc = kv.Value;

                    Utility.CreateSelecting(btn.transform, "selecting");

                    ShowInfo(gc);
                });
                go.SetActive(true);
            }
        }

        // Shows the first guide at once; First throws if no config matches showGuideType.
        layoutbtns.First().Value.onClick.Invoke();

    }

    public void SelectKey(int key)
    {
        // The key must be a config id of this page's guide type, or the dictionary lookup throws.
        layoutbtns[key].onClick.Invoke();
    }


    public void ShowInfo(GuideConfig guideConfig)
    {
        GameObject txt = ResourceMgr.CreateUIPrefab(text, contentLayout);

        // The new title joins caches only after ResetCache, so the reset acts on the previous
        // guide's objects alone.
        Utility.ResetCache(caches);
        caches.Add(txt);


        Text ut = txt.GetComponent<Text>();
        ut.fontStyle = FontStyle.Bold;
        //标题
        ut.text = (Localization.Get(guideConfig.titleId));
        ut.gameObject.SetActive(true);


        foreach (var item in guideConfig.imgs)
        {
            // Whether text appears depends on content, but the string shown comes from contentId
            // through Localization.
            if (!string.IsNullOrEmpty(item.content))
            {
                GameObject textGo = ResourceMgr.CreateUIPrefab(text, contentLayout);

                caches.Add(textGo);
                textGo.GetComponent<Text>().text = (Localization.Get(item.contentId));

                textGo.SetActive(true);
            }
            if (!string.IsNullOrEmpty(item.sprite))
            {
                //配置有图片
                GameObject imgGo = ResourceMgr.CreateUIPrefab(img, contentLayout);

                caches.Add(imgGo);
                Image image = imgGo.GetComponent<Image>();

                image.sprite = ResourceMgr.LoadSprite(item.sprite);

                //偏移
                (image.transform as RectTransform).sizeDelta = item.offset;

                imgGo.SetActive(true);
            }
        }

        // Recomputes the layout now, so the new content is sized within this frame.
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(contentLayout as RectTransform);
    }
}
