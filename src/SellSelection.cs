/*
 * Sell quantity dialog. Open receives the original EquipData and the SellItemInterator, then
 * builds a separate pickedData copy that starts at quantity 1. The add and sub buttons, the text
 * field, and the E, Escape, Left and Right inputs all adjust that copy within 0 to the original
 * count. Confirm closes the dialog and sends UpdateSelling with the copy and the interator.
 */
using UnityEngine.UI;
using UnityEngine;
using MOBA;
using UnityEngine.Events;
using UniRx;

/// <summary>
/// 出售道具界面
/// </summary>
public class SellSelection : MUIBase
{
    Button confirm;
    Button cancel;
    InputField input;
    BagItemInterator inter;
    Button add;
    Button sub;

    EquipData pickedData;
    EquipData orignData;
    SellItemInterator _sellItemInterator;
    public override void OnAwake()
    {
        base.OnAwake();
        confirm = transform.FindChild<Button>("confirm");
        cancel = transform.FindChild<Button>("cancel");
        add = transform.FindChild<Button>("add");
        sub = transform.FindChild<Button>("sub");
        input = transform.FindChild<InputField>("InputField");
        inter = transform.FindChild<BagItemInterator>("PropItem");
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
        input.OnValueChangedAsObservable().Subscribe(x =>
        {
            int value;
            // Text that is not a number is ignored, so the quantity stays unchanged.
            if (int.TryParse(x, out value))
            {
                OnInputChange(value);
            }
        });

    }
    private void OnInputChange(int v)
    {
        if (orignData != null)
        {
            // Typed values are clamped to 0 through the owned count. With 3 owned, typing 10 gives
            // 3 and typing -2 gives 0.
            pickedData.num = Mathf.Clamp(v, 0, orignData.num);
            Refresh();
        }
    }
    public override void Open(params object[] parms)
    {
        base.Open(parms);
        // parms[0] must be an EquipData and parms[1] a SellItemInterator. The original is only
        // read, and all edits go to pickedData.
        orignData = parms[0] as EquipData;
        _sellItemInterator = parms[1] as SellItemInterator;
        pickedData = new EquipData();
        pickedData.num = 1;
        pickedData.id = orignData.id;
        pickedData.propId = orignData.propId;
        pickedData.ownerId = orignData.ownerId;
        pickedData.slot = orignData.slot;
        inter.SetView(pickedData);
        Refresh();
        input.ActivateInputField();
    }
    void Confirm()
    {
        UnityEngine.Debug.Log(Localization.Get(90170));
        Close();
        // The dialog is closed first, and then the chosen quantity and source entry are sent to
        // the command handler.
        command.SendMessage(Commands.UpdateSelling, this, pickedData, _sellItemInterator);
    }
    void SubProp()
    {
        pickedData.num--;
        if (pickedData.num <= 0)
        {
            pickedData.num = 0;
        }
        Refresh();
    }
    void AddProp()
    {
        pickedData.num++;
        if (pickedData.num > orignData.num)
        {
            pickedData.num = orignData.num;
        }
        Refresh();
    }
    public override void Refresh(params object[] parms)
    {
        base.Refresh(parms);
        // Writes the clamped count back to the field, so the text shows the corrected value after
        // clamping.
        input.text = pickedData.num.ToString(); ;
    }
    private void Update()
    {
        if (InputManager.GetKeyDown(KeyCode.E))
        {
            // Keys call the buttons' onClick, so keyboard and gamepad input take the same path as
            // mouse clicks.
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
