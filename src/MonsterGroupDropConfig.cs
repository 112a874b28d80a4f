/*
 * A drop entry of a monster or monster group: with dropRate percent, the props of sub group
 * dropSubName of drop table dropId are given.
 */
public class MonsterGroupDropConfig
{
    public float dropRate = 100;
    public string dropId;
    public string dropSubName;
}
