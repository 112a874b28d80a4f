/*
 * Asset holding the list of character records, created from the AssetDataBase/CreateCharacter
 * menu.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(menuName = ("AssetDataBase/CreateCharacter"))]
public class CharacterDataBase : ScriptableObject
{
    public List<CharacterModel> characters;
}
