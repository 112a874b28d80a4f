/*
 * Dialog for choosing how many items of one stack to use. Open copies the identity fields of the
 * passed EquipData into a separate working copy whose count starts at 1. The add and sub buttons,
 * the keyboard keys and typed text all change that count within 1 and the original stack size.
 * Confirm hands the copy to the game data's UseProp and closes. Refresh writes the current count
 * back into the input field.
 */
using CatDarkGame.GpUI;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 
/// 物品数量输入器
/// 
/// </summary>
public class UsePropAmount : MUIBase
{
    Button confirm, cancel;
    InputField input;
    BagItemInterator inter;
    Button add;
    Button sub;

    /// <summary>
    /// Working copy whose num is the chosen amount; orignData is the stack passed to Open and only
    /// supplies the identity fields and the upper bound.
    /// </summary>
    EquipData pickedData;
    EquipData orignData;



    TweenScaler _tweenScaler;

    public override void OnAwake()
    {
        base.OnAwake();
        confirm = Utility.FindChild<Button>(transform, "confirm");
        cancel = Utility.FindChild<Button>(transform, "cancel");
        add = Utility.FindChild<Button>(transform, "add");
        sub = Utility.FindChild<Button>(transform, "sub");
        input = Utility.FindChild<InputField>(transform, "InputField");
        inter= Utility.FindChild<BagItemInterator>(transform, "PropItem");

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

        // Text that does not parse as an integer is ignored. Parsed values are clamped, so typing
        // 0 shows 1, and typing 99 with a stack of 5 shows 5.
        input.OnValueChangedAsObservable().Subscribe(x=>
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
        // Ignores input events that arrive before Open has set the original stack.
        if(orignData != null)
        {
            pickedData.num = Mathf.Clamp(v, 1, orignData.num);
            Refresh();
        }
    }

    public override void Open(params object[] parms)
    {
        base.Open(parms);

        // parms[0] must be an EquipData. The amount starts at 1 whatever the stack size.
        orignData = parms[0] as EquipData;

        pickedData = new EquipData();
        pickedData.num = 1;
        pickedData.id = orignData.id;
        pickedData.propId = orignData.propId;
        pickedData.ownerId= orignData.ownerId;
        pickedData.slot = orignData.slot;
        inter.SetView(pickedData);

        Refresh();
        _tweenScaler.ResetToBeginning();
        _tweenScaler.PlayForward();
    }

    /// <summary>
    /// 确认使用
    /// </summary>
    void Confirm()
    {

        pickedData.GetProp();

        FacadeMgr.gameData.UseProp(pickedData);

        Close();

    }

    void SubProp()
    {
        pickedData.num--;
        // Lower bound is 1, so pressing sub at a count of 1 leaves the count at 1.
        if(pickedData.num <= 0)
        {
            pickedData.num = 1;
        }
        Refresh();
    }

    void AddProp()
    {
        pickedData.num++;
        // Upper bound is the stack size; with a stack of 3, add at a count of 3 keeps it at 3.
        if (pickedData.num > orignData.num)
        {
            pickedData.num = orignData.num;
        }
        Refresh();
    }

    public override void Refresh(params object[] parms)
    {
        base.Refresh(parms);
        input.text = pickedData.num.ToString();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // Keyboard shortcuts invoke the buttons' onClick handlers. E confirms, Escape cancels, and
        // Left and Right step the count exactly as clicks do.
        if(InputManager.GetKeyDown(KeyCode.E))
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
