/*
 * Base radial menu panel. ShowPicker instantiates one Picker copy per entry in buttonText, rotates
 * each copy to an equal slice of the circle and tweens it outward. Each copy's button runs its
 * entry and then closes the picker. Each button's slice edges are recorded in an AngleCondition.
 * ClosePicker shrinks and destroys the copies and runs a callback on a timer. SelectButtons points
 * the core and up images from the rect centre toward the mouse.
 */
using BaseData.Grid;
using CatDarkGame.GpUI;
using DG.Tweening;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[System.Serializable]
public class OpenSystemField
{
    public string name;
    public string luaInstrctions; 
}


/// <summary>
/// Slice owned by one wheel button: leftDir and rightDir are the button's up direction turned by
/// plus and minus half a slice.
/// </summary>
[System.Serializable]
public class AngleCondition
{
    public Vector3 leftDir;
    public Vector3 rightDir;
    public Button currentButton;
}

public class WheelPicker : MUIBase
{
    public GameObject Picker;
    public List<GameObject> create;
    public float radius;
    public float speed;
    public Transform createTarget;
    public Text PickerName;
    public Image coreImage;
    public Image upImage;

    /// <summary>
    /// Entries to lay out; subclasses fill this list before calling ShowPicker.
    /// </summary>
    public List<SystemConfig> buttonText;

    protected RectTransform _rectTransform;

    List<GameObject> btns = new List<GameObject>();

    public List<AngleCondition> button;

    public Vector3 dir;

    public float offset;
    public float offset2;
    public Button currentSelect;
    protected bool isshow;

    Vector3 rectPos;

    public float currentAngle;

    public override void OnAwake()
    {
        base.OnAwake();
        create = new List<GameObject>();
        button = new List<AngleCondition>();
        _rectTransform = transform as RectTransform;
        InitButtons();
    }

    protected virtual void InitButtons()
    {
    }

    public virtual void ShowPicker()
    {
        // Destroys any wheel left from a previous show before building a new one.
        for (int i = 0; i < create.Count; i++)
        {
            Destroy(create[i]);
        }

        create.Clear();

        isshow = true;
        float current = 0;
        // pos is the slice width and pos2 is half of it. With 4 entries, buttons sit at 0, 90, 180
        // and 270 degrees about z, and each slice spans 45 degrees on either side.
        float pos = 360f / buttonText.Count;
        float pos2 = 360f / (buttonText.Count * 2);

        for (int i = 0; i < buttonText.Count; i++)
        {
            GameObject obj = Instantiate(Picker, createTarget);
            Transform trans = obj.transform;
            var text = buttonText[i];
            trans.localPosition = Vector3.zero;
            Vector3 ang = Vector3.forward * (current + i * pos);
            trans.localEulerAngles = ang;

            // The copy is rotated first, so trans.up points along its slice and the move places it
            // radius units out from the centre. SetUpdate(true) makes the tween ignore
            // Time.timeScale. The name label is added only when the move completes, 329 units up
            // and turned upright.
            trans.DOLocalMove(trans.up * radius, speed).SetUpdate(true).OnComplete(() =>
            {
                Text x = GameObject.Instantiate(PickerName, obj.transform);
                x.transform.localPosition = Vector3.up * 329;
                x.transform.up = Vector3.up;
                x.gameObject.SetActive(true);
                x.text = text.ShowName;
            });

            obj.gameObject.SetActive(true);
            create.Add(obj);

            Button btn = obj.GetComponentInChildren<Button>();
            // A click runs the entry's action, then closes the wheel through the shrink animation.
            btn.onClick.AddListener(() =>
            {
                text.Do();
                ClosePicker(() => { Close(); });
            });

            button.Add(new AngleCondition() { leftDir = Quaternion.Euler(0, 0, pos2) * trans.up, rightDir = Quaternion.Euler(0, 0, -pos2) * trans.up, currentButton = btn });

            btn.name = text.ShowName;
            
            // The icon is optional. When present it is kept unrotated and forwards click, enter
            // and exit to the button, so hovering the icon highlights the button.
            Transform img = obj.transform.Find("Icon");
            if (img != null)
            {
                Image x = img.GetComponent<Image>();
                x.sprite = ResourceMgr.LoadSprite(text.spritePath);
                x.transform.rotation = Quaternion.identity;
                EventListener listener = EventListener.Get(x.gameObject);
                listener.onClick = (eve) =>
                {
                    btn.onClick?.Invoke();
                };
                listener.onEnter = (eve) =>
                {
                    btn?.Select();
                };
                listener.onExit = (eve) =>
                {
                    btn?.OnDeselect(eve);
                };
            }






        }

    }

    public virtual void ClosePicker(System.Action callback = null)
    {
        isshow = false;
        for (int i = 0; i < create.Count; i++)
        {
            GameObject obj = create[i];
            // Each copy is destroyed and removed from create when its 0.2 s shrink ends.
            obj.transform.DOScale(Vector3.zero, 0.2f).SetUpdate(true).OnComplete(() => { Destroy(obj); create.Remove(obj); });
        }

        // Slice records are cleared at once, while the copies are still shrinking.
        button.Clear();

        // The 0.3 s delay lets the 0.2 s shrink tweens finish before the callback runs.
        MonoSingleton<Timer>.Instance.AddTimerTask(0.3f, () =>
        {
            if (callback != null)
            {
                callback();
            }
        });

    }


    protected virtual void ClickButton()
    {
        // Acts only when currentSelect is set; the button's handler runs first, then Close.
        if (Input.GetMouseButtonDown(0) && currentSelect != null)
        {
            currentSelect.onClick.Invoke();
            Close();
        }
    }

    protected virtual void SelectButtons()
    {

        Vector2 localmPosition = Input.mousePosition;
        Vector2 localPoint;
        bool isRect = RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, localmPosition, null, out localPoint);





        // Outside the rect, dir keeps its previous value. currentAngle is measured
        // counter-clockwise from the positive x axis, so a point straight above the centre gives
        // 90.
        if (isRect)
        {
            Vector2 _localCenter = _rectTransform.rect.center;
            dir = localPoint - _localCenter;
            dir.Normalize();
            currentAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        }
        coreImage.transform.up = dir;
        upImage.transform.up = dir;

    }

}
