/*
 * Moves a battle effect from where it spawns toward a target according to trackType, taking caster
 * and target from a BattleInfo found on the object, its parents or its children. Start resolves
 * the target, rescales speed and prepares the path once; FixedUpdate then waits out delay, enables
 * the collider and hands each physics step to one handler per track type. For the timed tracks acc
 * accumulates seconds and acc / speed is the path fraction, so speed acts as a duration;
 * BezierUtils supplies the curve points.
 */
using System.Collections.Generic;
using LF.Net;
using UnityEngine;

public class ProjectileMover : MonoBehaviour {
    public BattleInfo info;
    public float speed = 15f;
    public TrackShowType trackType;
    public CharacterBattleCtrl cbc;
    public GameObject target;
    public Vector3 pos;
    public Vector3 startPos;
    /// <summary>
    /// Offset added to the Bezier control point: a random direction times randomFactor, lifted one
    /// unit.
    /// </summary>
    private Vector3 controllPos;
    public float randomFactor;
    public Vector3 ndir;
    public float controllerFactor = 0.8f;
    /// <summary>
    /// Scales how far along ndir the control point sits; distance 10 with controllerFactor 0.8 puts
    /// it 8 units out from startPos before controllPos is added.
    /// </summary>
    public float distance;
    public float delay;
    /// <summary>
    /// Seconds of fixed steps since spawn; nothing moves until this exceeds delay.
    /// </summary>
    private float delaytime;
    public bool TraceTargetPos;
    public Vector3 localPos;
    public Vector3 disPos;
    public Collider co;
    public bool delayOpenCollider;
    public bool helpOther;
    public bool noPreLook;
    /// <summary>
    /// Position in targets of the ally the effect is currently hopping from.
    /// </summary>
    private int index = 0;
    private List<CharacterBattleCtrl> targets;
    /// <summary>
    /// Progress accumulator for the handlers: seconds for the timed tracks, a 0 to 1 fraction for
    /// the ally hops.
    /// </summary>
    private float acc;
    /// <summary>
    /// Target position plus one unit up, captured once in Start for the curve that does not follow
    /// the target.
    /// </summary>
    private Vector3 lastPos;
    void Start()
    {
        // Recorded before any repositioning, so the tracking paths start from the spawn point.
        startPos = transform.position;
        // Searches this object, then its parents, then its children; without a BattleInfo the
        // setup stops here.
        if (info == null) {
            info = GetComponent<BattleInfo>();
        }
        if (info == null)
        {
            info = GetComponentInParent<BattleInfo>();
        }
        if (info == null)
        {
            info = GetComponentInChildren<BattleInfo>();
        }
        if (info == null)
        {
            return;
        }
        if (info.from != null) {
            cbc = info.from.GetComponent<CharacterBattleCtrl>();
            // An assigned target wins; otherwise the caster's current target is used and its
            // position is snapshotted into pos for the instant and drop tracks.
            if (target == null && cbc.target!=null)
            {
                target = cbc.target;
                pos = target.transform.position;
            }
        }       
        float dist = 1;
        if (trackType == TrackShowType.曲线追踪) {
            // Tracking types without a target fall back to flying straight forward at 15;
            // returning early also skips the pre-look below.
            if (target == null)
            {
                trackType = TrackShowType.直线非跟踪;
                speed = 15f;
                return;
            }
            // Speed becomes a duration scaled by distance: speed 15 over 20 units gives 15 × 2 =
            // 30, so acc / speed reaches 1 after 30 seconds of fixed time.
            dist = Vector3.Distance(startPos, TraceTargetPos ? target.transform.position : Utility.GetBoundByTarget(info.from.transform, target.transform)) / 10f;
            Vector3 rpos = UnityEngine.Random.onUnitSphere;
            // Flipping y keeps the random offset on or above the horizontal plane, so the arc
            // never bows downward.
            if (rpos.y<0)
            {
                rpos.y = -rpos.y;
            }
            speed = speed *dist;
            controllPos = rpos * randomFactor + Vector3.up;
            ndir = (target.transform.position - transform.position).normalized;
            // Zeroing y keeps the control point's forward push horizontal.
            ndir.y = 0;
        }
        else if (trackType == TrackShowType.直线追踪)
        {
            if (target == null)
            {
                trackType = TrackShowType.直线非跟踪;
                speed = 15f;
                return;
            }
            dist = Vector3.Distance(startPos, TraceTargetPos ? target.transform.position : Utility.GetBoundByTarget(info.from.transform, target.transform))/10f;
            speed = speed*dist; 
        }
        else if (trackType == TrackShowType.瞬间)
        {
            // Keeps the spawn height and jumps only horizontally to the snapshotted target
            // position.
            transform.position = new Vector3(pos.x, transform.position.y, pos.z);
        }
        else if (trackType == TrackShowType.头顶掉落) {
            // disPos is where the drop ends: the spawn point, or the snapshotted target position
            // when a target exists.
            disPos = transform.position;
            if (target != null) {
                disPos = pos;
            }
            transform.position = new Vector3(pos.x, disPos.y, pos.z) + transform.TransformVector(localPos);
        }
        else if (trackType == TrackShowType.所有友军) {
            if (cbc != null) {
                // Ally hops start from the caster and then move from friend to friend in
                // GetFriends order.
                targets = cbc.GetFriends();
                index = 0;
                startPos = cbc.transform.position;
            }
        }
        else if (trackType == TrackShowType.瞬间地面)
        {
            if (target != null) {
                transform.position = target.transform.position;
            }
        } else if (trackType == TrackShowType.曲线追踪当前位置) {
            if (target == null) {
                trackType = TrackShowType.直线非跟踪;
                speed = 15f;
                return;
            }
            // dist is still 1 here, so speed is used unchanged as the flight duration.
            speed =  speed * dist;
            controllPos = UnityEngine.Random.onUnitSphere * randomFactor + Vector3.up;
            ndir = (target.transform.position - transform.position).normalized;
            ndir.y = 0;
            // Captured once, so this curve ends where the target stood at launch even if it moves.
            lastPos = target.transform.position + Vector3.up;
        }

        // Only effects that actually move (speed at least 0.1) and whose caster is the player
        // trigger the caster's pre-look.
        if (!noPreLook && info !=null && info.from!=null && speed>=0.1)
        {
            CharacterBattleCtrl cbc = info.from.GetComponent<CharacterBattleCtrl>();
            if (cbc.isPlayer.Value)
            {
                cbc.TraceSpeed = 20f;
                cbc.PreLookTarget();
            }
        }
        
    }

    private void FixedUpdate()
    {
        
        // Counting fixed time keeps the delay and all progress values independent of frame rate.
        delaytime += Time.fixedDeltaTime;
        if (delaytime<=delay)
        {
            return;
        }
        // A collider left disabled is switched on at the first step past the delay.
        if (co != null && delaytime > delay && !co.enabled) {
            co.enabled = true;
        }       

        // Once the target is gone, for example destroyed, each step goes to HandleNoTarget instead
        // of the track handlers.
        if (target == null)
        {
            HandleNoTarget();return;
        }

        // Exceptions from a handler are logged, and the next step runs again.
        try
        {
            if (trackType == TrackShowType.直线追踪)
            {
               HandleLinearTrack();
            }
            else if (trackType == TrackShowType.曲线追踪)
            {
               HandleCurveTrack();
            }
            else  if (trackType == TrackShowType.直线非跟踪) {
                HandleLinearNonTrack();
            }
            else if (trackType == TrackShowType.瞬间) {
                HandleInstant();
            }
            else if (trackType == TrackShowType.瞬间追踪) {
                HandleInstantTrack();
            }
            else if (trackType == TrackShowType.头顶掉落) {
                HandleHeadDrop();
            }
            else if (trackType == TrackShowType.所有友军) {
                HandleAllies();
            }else if (trackType == TrackShowType.曲线追踪当前位置)
            {
                HandleCurveTrackOneTime();
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }

    }

    private void HandleCurveTrackOneTime() {
        if (target == null)
        {
            transform.position += transform.forward * (15f * Time.deltaTime);
            speed = 15f;
            return;
        }

        // The end point stays at lastPos rather than following the target.
        pos = lastPos;
        acc += Time.fixedDeltaTime;
        // With speed 2 and acc 1, t is 0.5; Min clamps t so the effect rests at the end once acc
        // exceeds speed.
        transform.position = BezierUtils.CalculateCubicBezierPoint(Mathf.Min(1, acc / speed), startPos, startPos + distance * ndir * controllerFactor + controllPos, pos);
        transform.LookAt(pos);
    }
    private void HandleNoTarget() {
        // Instant and drop tracks stay where they are; every other track keeps flying along its
        // forward axis, and Time.deltaTime read inside FixedUpdate is the fixed step.
        if (trackType == TrackShowType.瞬间 || trackType == TrackShowType.瞬间地面 || trackType == TrackShowType.头顶掉落) {
            transform.position = transform.position;
            return;
        }
        transform.position += transform.forward * (speed * Time.deltaTime);
    }
    private void HandleLinearTrack()
    {
     
        acc += Time.fixedDeltaTime;
        if (info.from != null)
        {
            // Lerp clamps acc / speed to 1, so after arriving the effect keeps sitting on the
            // moving end point.
            transform.position = Vector3.Lerp(startPos, TraceTargetPos ? target.transform.position : Utility.GetBoundByTarget(info.from.transform, target.transform)+Vector3.up, acc / speed);
        }
    }
    private void HandleCurveTrack()
    {
        if (target == null)
        {
            transform.position += transform.forward * (15f * Time.deltaTime);
            speed = 15f;
            return;
        }

        // The end point is re-read every step, so the arc bends toward a moving target while
        // startPos and the control point stay fixed.
        pos = TraceTargetPos ? target.transform.position + Vector3.up : Utility.GetBoundByTarget(info.from.transform, target.transform) + Vector3.up;
        acc += Time.fixedDeltaTime;
        transform.position = BezierUtils.CalculateCubicBezierPoint(Mathf.Min(1, acc / speed), startPos, startPos + distance * ndir * controllerFactor + controllPos, pos);
        transform.LookAt(pos);
    }
    private void HandleLinearNonTrack() {
        // A speed of zero leaves the effect in place.
        if (speed != 0f)
        {
            transform.position += transform.forward * (speed * Time.deltaTime);
        }      
           
    }
    private void HandleInstant() {
        transform.position = new Vector3(pos.x, transform.position.y, pos.z);
    }
    private void HandleInstantTrack()
    {
        // Follows the target's current horizontal position every step.
        transform.position = new Vector3(target.transform.position.x, transform.position.y, target.transform.position.z)+Vector3.up;
    }
    private void HandleHeadDrop() {
        acc += Time.fixedDeltaTime;
        // Lerping from the current position with a growing t eases in: the gap shrinks faster each
        // step and closes once acc reaches speed.
        transform.position = Vector3.Lerp(transform.position, disPos, acc / speed);
    }

    private void HandleAllies() {
        // Stops at the last ally; with one friend or none there is nothing to hop to.
        if (index+1 >= targets.Count)
        {
            return;
        }
        Vector3 start = targets[index].transform.position;
        Vector3 end = targets[index + 1].transform.position;
        // acc is used before it grows, so each hop starts exactly at the current ally.
        transform.position = Vector3.Lerp(start, TraceTargetPos ? end : Utility.GetBoundByTarget(info.from.transform, targets[index + 1].transform.transform) + Vector3.up, acc);
        // Here speed is a rate: speed 2 makes each hop take 0.5 seconds.
        acc += Time.fixedDeltaTime * speed;
        // Reaching 1 moves on to the next pair of allies and restarts the hop.
        if (acc >=1)
        {
            index++;
            acc = 0;
        }
    }

}

public class BezierUtils
{
    /// <summary>
    ///根据贝塞尔二次方程,计算得出一条贝塞尔曲线上的点
    ///p1   控制点(a0、b0)
    ///t=0时,返回起点p0
    ///t=1时,返回终点p2
    /// </summary>
    public static Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    { 
        float u = 1 - t;
        float tt = t * t;
        // Evaluates (1-t)²p0 + 2(1-t)t p1 + t²p2; t = 0.5 gives 0.25 p0 + 0.5 p1 + 0.25 p2,
        // halfway between the chord's midpoint and the control point.
        return u * u * p0 + 2 * u * t * p1 + tt * p2;
    }

    // t : 0-1
    /// <summary>
    /// 得到点列
    /// </summary>
    /// <param name="segmentNum">分割数</param>
    public static Vector3[] GetBeizerList(Vector3 startPoint, Vector3 controlPoint, Vector3 endPoint, int segmentNum)
    {
        // segmentNum segments need segmentNum + 1 points; the loop fills indices 1 to segmentNum,
        // so the last entry is exactly endPoint and segmentNum 0 returns only startPoint.
        var path = new Vector3[segmentNum + 1];
        path[0] = startPoint;
        for (var i = 1; i <= segmentNum; i++)
        {
            var tmp = CalculateCubicBezierPoint(i / (float)segmentNum, startPoint, controlPoint, endPoint);
            path[i] = tmp;
        }
        return path;
    }

}
