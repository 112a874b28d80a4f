/*
 * Mirrors money, stars and skill points into values[0], values[1] and values[2] whenever they
 * change, then sets the three currency icons; values needs at least three entries.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class CurrencySystem : MonoBehaviour
{
    [SerializeField]
    private Text[] values;

    void Start()
    {
        FacadeMgr.gameData.money.Subscribe(value =>
        {
            values[0].text = value.ToString();
        }).AddTo(this);
        FacadeMgr.gameData.stars.Subscribe(value =>
        {
            values[1].text = value.ToString();
        }).AddTo(this);
        FacadeMgr.gameData.skillPoint.Subscribe(value =>
        {
            values[2].text = value.ToString();
        }).AddTo(this);
        GameTypes.ChangeCurrencyIcon(GameTypes.CurrencyType.Money, transform);
        GameTypes.ChangeCurrencyIcon(GameTypes.CurrencyType.SkillPoint, transform);
        GameTypes.ChangeCurrencyIcon(GameTypes.CurrencyType.StarCoin, transform);
    }
}
