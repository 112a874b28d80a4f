/*
 * Editor context-menu tests that spawn star prefabs under the Canvas object and tween them to
 * target points with DOTween. One test staggers the spawns with a coroutine; the other spawns all
 * at once and staggers with tween delays.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class TestStart : MonoBehaviour
{
    public GameObject star;
    public Transform[] createPos;
    [ContextMenu("Test")]
    public void CreateStars()
    {
        StartCoroutine(DelayCreate(0.1f,5, (index)=> {
          var  gb = Instantiate<GameObject>(star, GameObject.Find("Canvas").transform,false);
            gb.transform.DOMove(createPos[index].transform.position, 0.5f);
        }));
    }
    [ContextMenu("Test2")]
    public void CreateStars2()
    {
        for (int i = 0; i < 10; i++)
        {
            var gb = Instantiate<GameObject>(star, GameObject.Find("Canvas").transform, false);
            // Star i heads i*50 units right of the first target after i*0.5 s; star 3 waits 1.5 s
            // and ends 150 units right.
            gb.transform.DOMove(createPos[0].transform.position+i*Vector3.right*50, 0.5f).SetDelay(i*0.5f);
        }
    }
    /// <summary>
    /// Calls back with 0, 1, ... num-1, waiting time seconds after each call.
    /// </summary>
    IEnumerator DelayCreate(float time,int num,Action<int> callback)
    {
        int count = 0;
        do
        {
            callback?.Invoke(count);
            yield return new WaitForSeconds(time);
            count++;
        } while (count!=num);
    }
}
