/*
 * Plain data holders for display: a skill with its prop and parameter, and a rune's orientation,
 * index and skill.
 */
using UnityEngine;

public class ShowProptieSkill
{
   public string propId;
   public string skillId;
   public double param;
}
public class ShowRune
{
    public ShowRune(Oriation o, int index, SkillConfig sk)
    {
        this.o = o;
        this.index = index;
        this.sk = sk;
    }

    public Oriation o;
    public int index;
    public SkillConfig sk;
}
