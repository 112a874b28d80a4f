/*
 * A list entry holding name, info, icon and button references that writes its bound data to the
 * log each time it is rendered.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemRender : DynamicInfinityItem
{
    public Text Name;
    public Button m_Btn;
    public Text info;
    public Image icon;
    void Start()
    {
        m_Btn.onClick.AddListener(
        () =>
        {

        }
        );
    }
    protected override void OnRenderer()
    {
        base.OnRenderer();
        Debug.Log(mData);
    }
}
