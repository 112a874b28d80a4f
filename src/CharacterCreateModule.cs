/*
 * Holds the in-progress state for creating one character. The constructor makes a fresh
 * CharacterData with the given id and job, fills its base attributes from the job template, and
 * starts an empty addAttributes and a CostCreateAP counter of zero. Finish and DataCompleted
 * report readiness from the name and the model.
 */
using UniRx;
using UnityEngine;

public class CharacterCreateModule
{
    public GameTypes.JobType currentJob;
    public CharacterData characterData;
    public Attribtues addAttributes;
    public GameObject model;
    public ReactiveProperty<int> CostCreateAP;

    public bool CanChange(string attribute)
    {
        // Reflection reads the public field with the given name and unboxes it as double. The
        // field must exist and hold a double, otherwise the call throws.
        return (double)addAttributes.GetType().GetField(attribute).GetValue(addAttributes) > 0d;
    }
    /// <summary>
    /// 可以减少属性点
    /// </summary>
    public bool CanDecreaseAttributes()
    {
        return CostCreateAP.Value > 0;
    }
    public CharacterCreateModule(long id, GameTypes.JobType jobType)
    {
        CostCreateAP = new ReactiveProperty<int>(0);
        characterData = new CharacterData();
        characterData.battleInfo.job = jobType;
        currentJob = jobType;
        InitAttribute();

        characterData.Cid = id;
        characterData.tempId = -1;
        characterData.useCreated = true;
        addAttributes = new Attribtues();
        characterData.cnName = Localization.Get(90489);
    }
    void InitAttribute()
    {
        characterData.battleInfo.att = GameDataMgr.GetJobTemplate(currentJob);
    }
    public bool Created = false;
    public bool Finish
    {
        // Creation counts as finished once a non-empty Name has been set.
        get { return !string.IsNullOrEmpty(characterData.Name); }
    }
    public bool DataCompleted {
        get { return Finish && model != null; }
    }
}
