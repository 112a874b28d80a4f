/*
 * Init subscribes to the battle's current group and shows it against the maximum, e.g. "3/10".
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class DefendRoundView : MonoBehaviour
{

    public Text roundText;
    public void Init()
    {
        SimBattle.Instance.currentGroup.Subscribe(x =>
        {
            roundText.text = string.Format("{0}/{1}", x, SimBattle.Instance.maxMonsterGroup);
        }).AddTo(this);
    }
}
