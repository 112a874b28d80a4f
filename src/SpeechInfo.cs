/*
 * Serializable record holding an id, two string keys, a Commands value and a string.
 */
using BehaviorDesigner.Runtime;
using PonyTriad.Model;
using System;
using UnityEngine;
using UniRx;
using UnityEngine.Events;
using UnityEngine.UI;

[Serializable]
public class SpeechInfo
{
    public int id;
    public string keyname;
    public string cnkey;
    public Commands Commands;
    public string luaFuc;
}
