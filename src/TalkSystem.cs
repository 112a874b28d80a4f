/*
 * Shows speech bubbles from Talk prefabs. Each new bubble fades in over one second while moving to
 * showpoint1, and EnTalkQueue pushes the older ones back. After each enqueue the lazily created
 * queue holds at most two bubbles; a third one is only visible while it fades out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BehaviorDesigner.Runtime.Tasks;
using TableConfig;
public class TalkSystem : MUIBase
{
    private string prefabPath = "TalkSystem/Talk";
    Queue<GameObject> talks;
    public Transform showpoint1;
    public Transform showpoint2;
    public void CreateTalk(string talk, string name, Sprite icon)
    {
        var go = ResourceMgr.CreateUIPrefab(prefabPath, transform, false);
        // The CanvasGroup added here is what EnTalkQueue later reads to dim and fade this bubble.
        go.AddComponent<CanvasGroup>().alpha = 0;
        go.GetComponent<CanvasGroup>().DOFade(1, 1);
        // Starts at the parent's local origin, then tweens to showpoint1 in world space.
        go.transform.localPosition = Vector3.zero;
        go.transform.DOMove(showpoint1.position, 1);
        Utility.FindChild<Image>(go.transform, "characterFace").sprite = icon;
        Utility.FindChild<Text>(go.transform, "Name").text = name;
        Utility.FindChild<Text>(go.transform, "Content").text = talk;
        EnTalkQueue(go);

    }

    private void EnTalkQueue(GameObject go)
    {
        if (talks == null)
        {
            talks = new Queue<GameObject>();
        }

        // With one bubble showing, it dims to 0.7 alpha and moves to showpoint2 to make room.
        if (talks.Count == 1)
        {
            GameObject prepareDestroy = talks.Peek();
            prepareDestroy.GetComponent<CanvasGroup>().alpha = 0.7f;
            prepareDestroy.transform.DOMove(showpoint2.position, 1);
        }

        // With two bubbles, the oldest is dequeued, fades while rising to local y 100, and is
        // destroyed when that tween completes. The remaining bubble then takes showpoint2, so the
        // queue holds two again after the enqueue.
        if (talks.Count == 2)
        {
            GameObject destroyTalk = talks.Dequeue();
            destroyTalk.GetComponent<CanvasGroup>().DOFade(0, 1);
            destroyTalk.transform.DOLocalMoveY(100,1).OnComplete(()=> {
                Destroy(destroyTalk);
            });
            GameObject prepareDestroy = talks.Peek();
            prepareDestroy.GetComponent<CanvasGroup>().alpha = 0.7f ;
            prepareDestroy.transform.DOMove(showpoint2.position, 1);
        }

        talks.Enqueue(go);
    }
}
