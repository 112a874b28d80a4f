/*
 * On Start, passes the serialized TextAsset's text to luaMgr.SafeDoString.
 */
using UnityEngine; 
  public class TestLuaScripts : MonoBehaviour
{
    [SerializeField]
    private TextAsset asset;
    void Start()
    {
        FacadeMgr.luaMgr.SafeDoString(asset.text);
    }
 
}
