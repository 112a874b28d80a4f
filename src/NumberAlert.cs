/*
 * Quantity dialog: opened with an EquipData stack, it makes a separate EquipData whose num the
 * player sets between 1 and the stack's count. The count can be set through the add and sub
 * buttons, the text field or keys, and confirm broadcasts the copy as AddToCombieSlot. The copy
 * keeps id, propId, ownerId and slot from the source, so receivers can identify the item while the
 * source count is untouched. FacadeMgr.canExit is false while the dialog is enabled.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class NumberAlert : MUIBase
{
    Button confirm;
    Button cancel;
    InputField input;
    BagItemInterator inter;
    Button add;
    Button sub;
    EquipData equipData;
    EquipData sendData;
    TweenScaler _tweenScaler;

    public override void OnAwake()
    {
        base.OnAwake();
        confirm = Utility.FindChild<Button>(this.transform, "confirm");
        cancel = Utility.FindChild<Button>(this.transform, "cancel");
        add = Utility.FindChild<Button>(this.transform, "add");
        sub = Utility.FindChild<Button>(this.transform, "sub");
        input = Utility.FindChild<InputField>(this.transform, "InputField");
        inter = Utility.FindChild<BagItemInterator>(this.transform, "PropItem");
        cancel.OnClickAsObservable().Subscribe(x => { Close(); }).AddTo(this);
        confirm.OnClickAsObservable().Subscribe(x =>
        {
            SendToCombineBox();
        }).AddTo(this);
        add.OnClickAsObservable().Subscribe(x => AddProp()).AddTo(this);
        sub.OnClickAsObservable().Subscribe(x => SubProp()).AddTo(this);
        // Text that doesn't parse as an int is ignored; parsed values go through OnInputChange's
        // clamp.
        input.OnValueChangedAsObservable().Subscribe(x =>
        {
            int v;
            if (int.TryParse(x, out v))
            {
                OnInputChange(v);
            }
        });
        _tweenScaler = GetComponentInChildren<TweenScaler>();
    }

    void OnInputChange(int v)
    {
        if (sendData != null)
        {
            // Example: with a source count of 5, typing 9 gives 5 and typing 0 gives 1; the null
            // check skips input that arrives before the first Open.
            equipData.num = Mathf.Clamp(v, 1, sendData.num);
            Refresh();
        }
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);
        // The source stack; its num is the upper bound for every adjustment.
        sendData = parms[0] as EquipData;
        // A new object starting at 1 is sent instead of the source, so the chosen count never
        // overwrites the stack's own num.
        equipData = new EquipData();
        equipData.num = 1;
        equipData.id = sendData.id;
        equipData.propId = sendData.propId;
        equipData.ownerId = sendData.ownerId;
        equipData.slot = sendData.slot;
        inter.SetView(equipData);
        Refresh();
        // Rewinding before playing makes the scale-in animation run on every open, not just the
        // first.
        _tweenScaler.ResetToBeginning();
        _tweenScaler.PlayForward();
    }

    void SendToCombineBox()
    {
        FacadeMgr.BoardMessage(Commands.AddToCombieSlot, this, equipData);
        Close();
    }


    void SubProp()
    {
        equipData.num -= 1;
        if (equipData.num <= 0)
        {
            equipData.num = 1;
        }

        Refresh();
    }

    void AddProp()
    {
        equipData.num += 1;
        if (equipData.num > sendData.num)
        {
            equipData.num = sendData.num;
        }

        Refresh();
    }

    public override void Refresh(params object[] parms)
    {
        base.Refresh(parms);
        input.text = equipData.num.ToString();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // Keys invoke the buttons' onClick, so they follow exactly the same paths as mouse clicks.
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

    private void OnEnable()
    {
        // Blocks the global exit action while this dialog is enabled; OnDisable restores it.
        FacadeMgr.canExit = false;
    }

    private void OnDisable()
    {
        FacadeMgr.canExit = true;
    }
}
