/*
 * Tweens the material colour through seven 5-second steps, red to magenta, repeating forever.
 */
using DG.Tweening;
using UnityEngine;

public class BgColorChange : MonoBehaviour
{
    public Material mat;
    void Start()
    {
        var sq = DOTween.Sequence();
        sq.Append(mat.DOColor(Color.red, 5f));
        sq.Append(mat.DOColor(Color.yellow, 5f));
        sq.Append(mat.DOColor(Color.green, 5f));
        sq.Append(mat.DOColor(Color.white, 5f));
        sq.Append(mat.DOColor(Color.blue, 5f));
        sq.Append(mat.DOColor(Color.red, 5f));
        sq.Append(mat.DOColor(Color.magenta, 5f));
        
        // SetLink kills the endless sequence when this GameObject is destroyed.
        sq.SetLoops(-1).SetLink(gameObject);
    }
}
