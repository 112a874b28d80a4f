/*
 * Copies this component's public inspector fields into a new CharacterModel and appends it to the
 * CharacterDataBase asset. It also draws an IMGUI "AddCharacter" button and, below it, one image
 * button per stored character. The copy matches fields by name through reflection, so each public
 * field of CharacterModel needs a public field of the same name and type here.
 */
using System;
using System.Reflection;
using System.Text;
using UnityEngine;
using LitJson;
public class CharacterCreatorTool : MonoBehaviour
{
    public CharacterDataBase characterDataAssets;
    public int playerId;
    public Sprite icon;
    public string playerName;
    public int sex;
    public double HP ;
    public double ATK ;
    public double MAG;
    public double HIT ;
    public double RDM ;
    public double RST ;
    public double AVG ;
    public double SPD ;
    public double Wind;
    public double Fire ;
    public double Lighting ;
    public double Ground ;
    public double Water ;
    public double Holy ;
    public double Dark ;
    public double Time ;
    public double HpAcc;
    public double ATKAcc ;
    public double MAGAcc ;
    public double HITAcc ;
    public double RDMAcc ;
    public double RSTAcc ;
    public double AVGAcc ;
    public double SPDAcc;
    public int level = 1;
    private Vector2 scrollPos;
   
    void OnGUI()
    {
        if (GUILayout.Button("AddCharacter")) {
            CreateAssets();
            
        }
        scrollPos = GUILayout.BeginScrollView(scrollPos, GUILayout.Width(Screen.width), GUILayout.Height(Screen.height));
        foreach (var item in characterDataAssets.characters)
        {
            var fields = item.GetType().GetFields();
            StringBuilder sb = new StringBuilder();
            foreach (FieldInfo f in fields)
            {
                if (!f.Name.Equals("icon"))
                {
                    sb.AppendLine(string.Format("{0}:{1}", f, f.GetValue(item)));
                }
            }

            // Each frame, the sprite's region is copied out of its texture into a new Texture2D,
            // so the button shows only that sprite. This needs every entry to have an icon whose
            // texture is readable.
            var sprite = item.icon;
            var tex = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
            var pixels = sprite.texture.GetPixels((int)sprite.textureRect.x, (int)sprite.textureRect.y, (int)sprite.textureRect.width, (int)sprite.textureRect.height);
            tex.SetPixels(pixels);
            tex.Apply();
            GUILayout.Button(tex);
            Destroy(tex);
        }
        GUILayout.EndScrollView();
    }
    public void CreateAssets()
    {
        CharacterModel characterInfo = new CharacterModel();
        var fields = characterInfo.GetType().GetFields();
        var thisType = this.GetType();

        foreach (var field in fields)
        {

            // GetField returns null when this class has no public field with that name, and
            // GetValue on it then throws. The value is assigned as is, so the field types must
            // match.
            var value = thisType.GetField(field.Name);
            Debug.Log(field.Name);
            var thisValue = value.GetValue(this);
            field.SetValue(characterInfo, thisValue);
        }
        
        characterDataAssets.characters.Add(characterInfo);
    }

    
}
