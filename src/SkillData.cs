/*
 * The numbers a thrown or area hit carries to what it hits.
 */
using System;

[Serializable]
public class SkillData
{
    public float SkillAttack;
}
