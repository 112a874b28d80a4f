/*
 * Shows one buff's icon, cooldown fill, remaining count and a hover tooltip. SetData must run
 * before the EventListener callbacks fire, since they read the stored BuffData. Constant buffs get
 * only an icon. Other buffs bind to the buff's acc and time properties, and those subscriptions
 * are disposed with this view.
 */
using System;
using System.Text;
using SUIFW;
using UnityEngine;
using UniRx;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

public class BuffView : MonoBehaviour
{
	public Image icon;
    BuffData data;
    public Text leftTime;
    public Image Cd;
   
    EventListener EventListener;

    public void ShowBuff()
    {
        EventListener = EventListener.Get(gameObject);
        EventListener.OnLongEnterOn = (eve) =>
        {
            // When the skill Id matches a HallowConfig entry, that entry's prop name and
            // description replace the skill tooltip entirely.
            var ht = HallowConfig.GetConfigByName(data.skill.Id);
            if (ht != null)
            {
                var sb = new StringBuilder();
                var pc = ht.GetProp();
                sb.AppendLine($"<color=#00ff00><b>{pc.ShowName}</b></color>");
                sb.AppendLine($"<color=#C59700>{pc.des}</color>");
                   
                FacadeMgr.uiMgr.ShowContentTip(sb.ToString(), eve.position);          
                return;
            }
            var sb2 = new StringBuilder();
            // The skill's own des text is prepended only when useLuaInstructions is set. The name
            // and the level-scaled instruction text always follow it.
            if (data.skill.useLuaInstructions&&!string.IsNullOrEmpty(data.skill.des))
            {
                sb2.AppendLine(data.skill.des);
            }

            sb2.AppendLine($"<color=#00ff00><b>{data.skill.ShowName}</b></color>");
            sb2.AppendLine(data.skill.GetInstructionDescriptions(data.skill, data.skillLv, data.levelFactor));
            FacadeMgr.uiMgr.ShowContentTip(sb2.ToString(), eve.position);
        };
        EventListener.OnLongExitOn = () =>
        {
            FacadeMgr.uiMgr.CloseContentTip();
        };
    }

	public void SetData(BuffData data)
	{
		this.data = data;
        if(data.skill.buffType == BuffType.Constant)
        {
            leftTime.text = "";
            Cd.fillAmount = 0;
            icon.sprite =  ResourceMgr.Load<Sprite>(data.skill.iconPath);
            return;
        }
        Debug.Log(data.skill.Name);
        icon.sprite =  ResourceMgr.Load<Sprite>(data.skill.iconPath);
        data.acc.Subscribe(x =>
        {
            if (Cd == null)
            {
                return;
            }
            // Fill rises from 0 to 1 as acc climbs toward pretime; acc 1 of pretime 2 gives 0.5.
            Cd.fillAmount = x / data.skill.pretime;

            // While no tick has happened, the label shows acc rounded down. After the first tick
            // only the time subscription writes it: hotTime 3 after one tick shows 2.
            if (data.time.Value == 0)
            {
                leftTime.text = Mathf.Floor(x) + "";
            }
        }).AddTo(this);
        data.time.Subscribe
            (x =>
            {
                if (leftTime != null)
                {
                    leftTime.text = (data.skill.hotTime - x) + "";
                }
            }).AddTo(this);
	}
}
