/*
 * The colour field of the character look screen. SetColorImg chooses what to colour: a swatch, the
 * material colour property it stands for (the swatch's name) and the material, and shows the
 * material's colour on the swatch. A press or drag on the field (its ColorPickClick) takes the
 * colour under the point, hue across and brightness up, for the swatch and the material.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorPick : MonoBehaviour
{
    public ColorPickClick field;

    Image target;
    string property;
    Material mat;

    void Awake()
    {
        if (field == null) field = GetComponentInChildren<ColorPickClick>();
        if (field == null) return;
        if (field.Click == null) field.Click = new Button.ButtonClickedEvent();
        field.Click.AddListener(OnPick);
    }

    public void SetColorImg(Image picker, string name, Material mat)
    {
        target = picker;
        property = name;
        this.mat = mat;
        if (picker != null && mat != null) picker.color = mat.GetColor(name);
    }

    void OnPick()
    {
        var rect = ((RectTransform)field.transform).rect;
        if (target == null || rect.width <= 0 || rect.height <= 0) return;
        var h = Mathf.Clamp01((field.ClickPoint.x - rect.x) / rect.width) * 6;
        var v = Mathf.Clamp01((field.ClickPoint.y - rect.y) / rect.height);
        var c = new Color(Mathf.Clamp01(Mathf.Abs(h - 3) - 1), Mathf.Clamp01(2 - Mathf.Abs(h - 2)), Mathf.Clamp01(2 - Mathf.Abs(h - 4))) * v;
        c.a = 1;
        target.color = c;
        if (mat != null) mat.SetColor(property, c);
    }
}
