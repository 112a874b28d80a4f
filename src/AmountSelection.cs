/*
 * A quantity picker for buying a prop. Open takes the item and, optionally, a store entry. It
 * builds a separate pickedData whose num is the chosen amount, starting at 1, and caps the maximum
 * at the lower of the buyable amount and the store's stock. The buttons, the text field and the
 * keys all clamp the amount and then refresh the quantity text and the total price. Confirm buys
 * the amount and, for limited stock, records it in the purchase history.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class AmountSelection : MUIBase
{
    Button confirm;
    Button cancel;
    InputField input;
    BagItemInterator inter;
    Button add;
    Button sub;
    public Text buyPrice;
    /// <summary>
    /// pickedData holds the chosen quantity; orignData is the caller's item, whose num Open
    /// overwrites with the maximum that can be bought.
    /// </summary>
    EquipData pickedData;
    EquipData orignData;
    TweenScaler _tweenScaler;
    public bool saleNum;
    /// <summary>
    /// Upper bound used by AddProp.
    /// </summary>
    int canbuynum;
    public override void OnAwake()
    {
        base.OnAwake();
        confirm = Utility.FindChild<Button>(this.transform, "confirm");
        cancel = Utility.FindChild<Button>(this.transform, "cancel");
        add = Utility.FindChild<Button>(this.transform, "add");
        sub = Utility.FindChild<Button>(this.transform, "sub");
        input = Utility.FindChild<InputField>(this.transform, "InputField");
        inter = Utility.FindChild<BagItemInterator>(this.transform, "PropItem");
        cancel.OnClickAsObservable().Subscribe(x =>
        {
            Close();

        }).AddTo(this);
        confirm.OnClickAsObservable().Subscribe(x =>
        {
            Confirm();
        }).AddTo(this);
        add.OnClickAsObservable().Subscribe(x =>
        {
            AddProp();
        }).AddTo(this);
        sub.OnClickAsObservable().Subscribe(x =>
        {
            SubProp();

        }).AddTo(this);

        // Text that does not parse as an int is ignored. A parsed value is clamped and written
        // back into the field.
        input.OnValueChangedAsObservable().Subscribe(
            x =>
            {
                int v;
                if (int.TryParse(x, out v))
                    OnInputChange(v);
            }
            ).AddTo(this);


        _tweenScaler = this.GetComponentInChildren<TweenScaler>();
    }
    void OnInputChange(int v)
    {
        if (orignData != null)
        {
            // Clamps to 0 through orignData.num, the maximum set in Open. For example, with a
            // maximum of 5, typing 9 shows 5 and a price of 5 × buyPrice.
            pickedData.num = Mathf.Clamp(v, 0, orignData.num);
            input.text = pickedData.num.ToString();
            buyPrice.text = (pickedData.num * pickedData.GetProp().buyPrice).ToString();
        }

    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);

        orignData = parms[0] as EquipData;
        var da = FacadeMgr.gameData.GetCanBuyAmount(orignData.GetProp());
        // showNum defaults to da, so the later Min only lowers the cap when a store item with
        // hasNum is passed.
        var showNum = da;
        pickedData = new EquipData();
        pickedData.num = 1;
        pickedData.id = orignData.id;
        pickedData.propId = orignData.propId;
        pickedData.ownerId = orignData.ownerId;
        pickedData.slot = orignData.slot;
        saleNum = false;
        // A StoreItem as the second parameter with hasNum set marks limited stock. saleNum then
        // makes Confirm record the purchase history.
        if (parms.Length == 2 && parms[1] is StoreItem)
        {
            var item = parms[1] as StoreItem;
            if (item.slot.hasNum)
            {
                saleNum = true;
                showNum = item.showNum;

            }
        }

        // The chained assignment sets both canbuynum and the passed item's num to the smaller cap,
        // e.g. da 10 and showNum 3 give 3.
        this.canbuynum =
            orignData.num = Mathf.Min(da, showNum);
        inter.SetView(pickedData);
        this.Refresh();

        // The scale tween is rewound before it plays, so it animates again each time the picker
        // opens.
        _tweenScaler.ResetToBeginning();
        _tweenScaler.PlayForward();

    }

    void Confirm()
    {
        var prop = pickedData.GetProp();
        // For combinable props, a cap of zero or below (Max turns negatives into 0) shows a
        // message and buys nothing.
        if (prop.canCombine)
            if (Mathf.Max(canbuynum, 0) == 0)
            {
                FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90633));
                return;
            }

        // The buyable amount is checked again at confirm time, since it may have changed since
        // Open.
        if (FacadeMgr.gameData.GetCanBuyAmount(prop) == 0)
        {
            FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90429));
            return;
        }
        FacadeMgr.gameData.BuyProp(prop.Id, pickedData.num);
        if (saleNum)
        {
            FacadeMgr.gameData.AddBuyHistory(prop.Id, pickedData.num);
        }
        Close();
    }

    void SubProp()
    {
        pickedData.num--;
        // The quantity never goes below 0.
        if (pickedData.num < 0)
        {
            pickedData.num = 0;
        }
        Refresh();
    }

    void AddProp()
    {
        pickedData.num++;
        // If canbuynum is 0, a press raises the quantity to 1 and then clamps it straight back to
        // 0.
        if (pickedData.num > canbuynum)
        {
            pickedData.num = canbuynum;
        }
        Refresh();
    }


    public override void Refresh(params object[] parms)
    {
        base.Refresh(parms);
        input.text = pickedData.num.ToString();
        buyPrice.text = (pickedData.num * pickedData.GetProp().buyPrice).ToString();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // Keys invoke the buttons' onClick, so they run through the same subscriptions as mouse
        // clicks.
        if (InputManager.GetKeyDown(KeyCode.E))
        {
            confirm.onClick.Invoke();
        }
        if (InputManager.GetKeyDown(KeyCode.Escape))
        {
            cancel.onClick.Invoke();
        }
        if (InputManager.GetButtonDown("Left"))
        {
            sub.onClick.Invoke();
        }
        if (InputManager.GetButtonDown("Right"))
        {
            add.onClick.Invoke();
        }
    }

}
