/*
 * While a player stays inside, fires a bullet from firePort every skip seconds; each bullet moves
 * along its forward at speed every physics step until destroyed.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

public class TrapGun : TrapBase
{
    private float acc = 0;
    private float duration = 0;
    public float speed;
    public GameObject bullet;
    public Transform firePort;
    public float skip;
    public float timeOffset;

    public override void OnTrapTriggerArea(CharacterBattleCtrl target)
    {
        base.OnTrapTriggerArea(target);
        if (target != null)
        {
            acc += Time.deltaTime;
            if (acc >= skip)
            {
                DoFire();
                acc = 0;
            }
        }
    }

    public override void OnTrapTriggerEnter(CharacterBattleCtrl target)
    {
        base.OnTrapTriggerEnter(target);
        // Priming the timer makes the first shot come timeOffset seconds after entry. With skip 2
        // and timeOffset 0.5, acc starts at 1.5, so the first shot fires after 0.5 s and then
        // every 2 s.
        acc = skip - timeOffset;
    }

    private void DoFire()
    {
        var newbullet = ResourceMgr.CreateObj(bullet, firePort.position, firePort.forward);
        newbullet.SetActive(true);
        newbullet.gameObject.FixedUpdateAsObservable().Subscribe(t =>
        {
            newbullet.transform.position += newbullet.transform.forward * speed * Time.deltaTime;
        }).AddTo(newbullet);
    }
}
