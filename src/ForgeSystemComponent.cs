/*
 * Holds three small UI helpers for the forge screen. NumberPicker limits a craft count to what the
 * stock allows: SetData is called once per material after ResetCaches, each call recomputes Max,
 * and num reads the input field capped at Max. PercentRateView draws a check result as a fill and
 * a coloured bonus. ButtonLongPress repeats a button's click while it is held down.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NumberPicker : MonoBehaviour
{
    public Text maxText;
    public int Max;
    public List<HasPropInfo> hasprops = new List<HasPropInfo>();
    public InputField InputField;
    /// <summary>
    /// Stores one material's stock and requirement. GetAmount is how many crafts this material
    /// alone allows, by integer division; for example, 7 owned and 3 needed give 2. A need of 0 is
    /// rewritten to 1 in place, so it never divides by zero.
    /// </summary>
    public class HasPropInfo {
        public string propId;
        public int hasnum;
        public int need;
        public int GetAmount()
        {
            if(need == 0)
            {
                need = 1;
            }
            return this.hasnum / need;
        }
    }

    private int CacaulateMaxAmount()
    {
        // The start value is returned unchanged when hasprops is empty, so with no materials Max
        // is 99999999 before any clamp.
        var min = 99999999;
        for (int i = 0; i < hasprops.Count; i++)
        {
            var amount = hasprops[i].GetAmount();
            if (amount < min)
            {
                min = amount;
            }
        }
        return min;
    }

    private int combinenum = 1;

    public int num
    {
        get
        {
            try
            {
                // When Max allows at least one craft and the cached count is 0, the field is reset
                // to "1" before it is parsed.
                if (Max >= 1 && combinenum == 0)
                {
                    combinenum = 1;
                    InputField.text = combinenum.ToString();
                }
                // The field is parsed and capped at Max, and a parse failure falls back to 1. The
                // setter only stores the value, so the next get parses the field again.
                combinenum = Utility.CTInt(InputField.text);
                if (combinenum >= Max)
                {
                    combinenum = Max;
                }
            }
            catch (Exception)
            {
                combinenum = 1;
            }
            return combinenum;
        }
        set
        {
            combinenum = value;
        }
    }

    public void ResetNumber()
    {
        InputField.text = "1";
        combinenum = 1;
    }

    public void ResetCaches()
    {
        hasprops.Clear();
    }

    public void SetMax()
    {
        maxText.text = Max.ToString();
    }

    private void Awake()
    {
        // Typed values at or above Max are replaced by Max in the field, and text that
        // Convert.ToInt32 cannot parse resets the picker to 1.
        InputField.onValueChanged.AddListener(value =>
        {
            try
            {
                var value1 = Convert.ToInt32(value);
                if (value1 >= this.Max)
                {
                    value1 = this.Max;
                    InputField.text = value1.ToString();
                }
            }
            catch (Exception)
            {
                ResetNumber();
            }
        });
    }

    public void SetData(ForgeMaterialItem item, ForgeConfig forgeConfig)
    {
        var m = new NumberPicker.HasPropInfo();
        m.hasnum = item.has;
        m.need = item.need;
        m.propId = item.propConfig.Id;
        hasprops.Add(m);
        Max = CacaulateMaxAmount();
        var f = forgeConfig.GetCombineProp().propfuc;
        // For these product functions, Max is also limited by the room left under the product's
        // maxAmount. For example, maxAmount 99 with 95 held caps Max at 4, and negative room
        // clamps to 0.
        if (f == GameTypes.PropFuc.素材 || f == GameTypes.PropFuc.药草 || f == GameTypes.PropFuc.食材 || f == GameTypes.PropFuc.药剂)
        {
            Max = Mathf.Clamp(Max, 0, forgeConfig.GetCombineProp().maxAmount - FacadeMgr.gameData.GetPropAmount(forgeConfig.combinedProp));
        }
        maxText.text = string.Format("<color=#00ff00>/ {0}</color>", Max);
        // Reading num here parses the field again; if the result is at or above Max, both the
        // cached count and the field are set to Max.
        if (num >= Max)
        {
            num = Max;
            InputField.text = num.ToString();
        }
    }
}

public class PercentRateView : MonoBehaviour
{

    public Image percentImg;
    public Text percentRate;

    public void SetResult(GameDataMgr.ForgeCheckResult checkResult)
    {
        // The image fills with what remains of createPercent; for example, 0.3 fills 70%.
        percentImg.fillAmount = 1 - checkResult.createPercent;
        percentRate.text = string.Format("+ {0}", Math.Round(checkResult.createAmount, 1));
        // Color.Lerp clamps its factor, so a createAmount of 0 or less shows red, 1 or more shows
        // green, and 0.5 is halfway.
        percentRate.color = Color.Lerp(Color.red,Color.green,checkResult.createAmount);
    }
}

public class ButtonLongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    Button btn;

    /// <summary>
    /// longtime is the interval between repeated clicks. Start saves it as startTime, and each
    /// press, release and disable restores it.
    /// </summary>
    public float longtime = 0.01f;
    public float acc;
    float startTime;
    public float num;
    public bool useNum;
    bool clicked;
    float delayacc;

    void Start()
    {
        btn = GetComponent<Button>();
        startTime = longtime;
    }

    bool isdown;

    void Update()
    {
        // While the button is held, nothing fires for the first second, counted by delayacc. After
        // that a click fires each time acc reaches longtime, and longtime then shrinks by 0.01
        // down to 0.01, so the repeats speed up.
        if (isdown)
        {
            if (useNum)
            {
                delayacc += Time.deltaTime;
                if (delayacc >= 1)
                {
                    // In count mode num grows with held time after the delay and jumps to 60 once
                    // it reaches 5. Each tick invokes onClick num times rounded up; for example,
                    // num 2.3 gives 3 calls.
                    num += Time.deltaTime;
                    if (num >= 5)
                    {
                        num = 60;
                    }
                    if (btn != null)
                    {
                        if (acc >= longtime)
                        {
                            for (int i = 0; i < num; i++)
                            {
                                btn.onClick.Invoke();
                            }
                            longtime = Mathf.Clamp(longtime - 0.01f, 0.01f, 1f);
                            acc = 0;
                        }
                    }
                    acc += Time.deltaTime;
                }
            }
            else
            {
                delayacc += Time.deltaTime;
                if (delayacc >= 1)
                {
                    if (btn != null)
                    {
                        if (acc >= longtime)
                        {
                            btn.onClick.Invoke();
                            longtime = Mathf.Clamp(longtime - 0.01f, 0.01f, 1f);
                            acc = 0;
                        }
                    }
                    acc += Time.deltaTime;
                }
            }
        }
        else
        {
            // Releasing resets the counters every frame, so each new press starts again with the
            // one-second delay.
            acc = 0;
            this.num = 0;
            longtime = startTime;
            delayacc = 0;
            clicked = false;
        }
    }

    void OnDestroy()
    {
        isdown = false;
        acc = 0;
        longtime = startTime;
    }

    public void OnDisable()
    {
        isdown = false;
        acc = 0;
        longtime = startTime;
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        isdown = true;
        acc = 0;
        longtime = startTime;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isdown = false;
        acc = 0;
        longtime = startTime;
    }
}
