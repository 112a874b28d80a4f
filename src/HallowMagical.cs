/// <summary>
/// Abstract IHallow base pairing a public CharacterBattleCtrl with an abstract HallowEffect.
/// </summary>
public abstract class HallowMagical:IHallow
{
    public CharacterBattleCtrl cbc;
    public abstract void HallowEffect();
}
