/*
 * Fills ten slot transforms, found as children named 0 through 9, with the characters held by the
 * shared on-fight entries in game data. Each entry is observed. On every change its slot is
 * cleared, and unless the value is -1 a person prefab is built for that character id.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class OnFightView : MUIBase
{
    public List<Transform> blocks;

    public override void OnAwake()
    {
        base.OnAwake();

        blocks = new List<Transform>();
        for (int i = 0; i < 10; i++)
        {
            var block = Utility.FindChild<Transform>(transform, i.ToString());
            blocks.Add(block);
        }

        // Entry i feeds blocks[i], so this expects no more than ten on-fight entries.
        for (int i = 0; i < FacadeMgr.gameData.onfightDatas.Count; i++)
        {
            var data = FacadeMgr.gameData.onfightDatas[i];
            // A per-iteration copy, so each closure keeps its own slot instead of the shared loop
            // variable.
            int index = i;
            data.Subscribe(Value =>
            {
                NGUITools.DestroyChildren(blocks[index]);
                // -1 marks an empty slot: the old portrait is removed and nothing replaces it.
                if (Value == -1)
                {
                    return;
                }
                Debug.Log(index);
                var person = ResourceMgr.CreateUIPrefab("TeamSystem/PersonView", blocks[index], false);
                person.GetComponent<TeamItem>().SetData(FacadeMgr.gameData.GetCharacterData(Value));
                // Raycasts are turned off so the spawned portrait does not catch pointer events
                // meant for the slot.
                person.GetComponent<Image>().raycastTarget = false;
            }).AddTo(blocks[i]);
        }
    }
}
