/*
 * Casts a fishing bait and later reels it back to the player. Release rolls a distance and
 * raycasts down at that point in front of the player. On Water, it spawns ripple and splash
 * effects, plays a sound and sets FishState to 1. Any other landing, or a missed ray, calls
 * CantFish. GetBack resets the bait, flies it to the player's left hand and destroys it.
 */
using DG.Tweening;
using UnityEngine;

public class FishingBait : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so it points at the most recently created bait.
    /// </summary>
    public static FishingBait fishBait;
    public Vector2 distanceRange;
    public float jumpTime;
    public Animator ani;
    public Tween jump;
    private float jumppower;
    private static readonly int FishState = Animator.StringToHash("FishState");
    public AudioClip waterSound;
    public GameObject waterWaveEffect;
    private GameObject createWaterWaveEffect;
    public GameObject hitWaterEffect;
    private GameObject createhitWaterEffect;
    public GameObject biteWaterWaveEffect;
    private GameObject createbiteWaterWaveEffect;

    private void Awake()
    {
        fishBait = this;
    }

    // Start is called before the first frame update
    public void Start()
    {
        ani = GetComponent<Animator>();

        Release();
    }

    public void Release()
    {
        SearchMan player = MonoSingleton<NormalSearchSystem>.Instance.player;
        // The rolled value is both the forward distance and the jump arc height. For example, a
        // range of (3, 8) rolling 5 lands the bait 5 units ahead with a jump power of 5.
        float jumpDirection = Utility.RollRound(distanceRange.x, distanceRange.y);



        RaycastHit leaveRay;
        // The ray starts 10 units above the target point in the player's local space. It skips the
        // Trigger and DirClick layers, so trigger volumes such as FishTrigger don't catch it.
        if (Physics.Raycast(
            player.transform.TransformPoint(new Vector3(0, 10, jumpDirection)),
            Vector3.down, out leaveRay, 1000, ~((1 << LayerMask.NameToLayer("Trigger")) |
                                                (1 << LayerMask.NameToLayer("DirClick")))))
        {
            Debug.DrawLine(player.transform.position, leaveRay.point, Color.red, 2);
            // The water check is made at cast time, and the landing callback acts on that stored
            // result.
            var hitwater = leaveRay.collider.gameObject.layer == LayerMask.NameToLayer("Water");
            jump = transform.DOJump(leaveRay.point, jumpDirection, 1, jumpTime).OnComplete((() =>
            {
                if (hitwater)
                {
                    createWaterWaveEffect = ResourceMgr.CreateObj(waterWaveEffect, transform);
                    createhitWaterEffect = ResourceMgr.CreateObj(hitWaterEffect, transform.position);
                    SoundManager.PlayEffect(waterSound);
                    ani.SetInteger(FishState, 1);
                }
                else
                {
                    player.CantFish();
                }
            
            }));
        }
        else
        {
            // With nothing below the target, the bait still jumps to that distance at the player's
            // own height, and the cast fails when it lands.
            jump = transform.DOJump(player.transform.TransformPoint(new Vector3(0, 0, jumpDirection)), jumpDirection, 1,
                jumpTime).OnComplete((() => { player.CantFish(); }));
        }
        
        jump.PlayForward();

    }

    public void Bite()
    {
        createbiteWaterWaveEffect = ResourceMgr.CreateObj(biteWaterWaveEffect, transform.position);
    }

    public void GetBack(bool inwater)
    {
        if (inwater)
        {
            SoundManager.PlayEffect(waterSound);
        }

        createhitWaterEffect = ResourceMgr.CreateObj(hitWaterEffect, transform,false);
        Destroy(createWaterWaveEffect);
        ani.SetInteger(FishState, 0);
        // The cast tween is killed first so that it and the return jump don't both move the
        // transform.
        jump.Kill();
        jump = transform.DOJump(MonoSingleton<NormalSearchSystem>.Instance.player.ani.GetBoneTransform(HumanBodyBones.LeftHand)
            .position, 5, 1, jumpTime).OnComplete((() =>
        {
            // The jump target was the hand position when GetBack ran. This linear one-second move
            // re-reads the hand position as it starts, covering any movement since, and then the
            // bait is destroyed.
            DOTween.To(() => transform.position, pos => transform.position = pos,
                MonoSingleton<NormalSearchSystem>.Instance.player.ani.GetBoneTransform(HumanBodyBones.LeftHand)
                .position, 1).SetEase(Ease.Linear).OnComplete((() =>
            {
                Destroy(gameObject);
            }));
        }));
    }
}
