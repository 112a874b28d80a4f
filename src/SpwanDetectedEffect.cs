/*
 * After a delay, spawns copies of the HitEffect prefab at positions chosen by SpwanType: around
 * this object, along its forward line, or at player positions. CreateEffect fills a position list
 * and, for some types, a matching facing list. It spawns them all at once when frequence is at
 * most 0.01, or hands them to Utility.FrequenceDo otherwise. Each copy is destroyed after
 * createDestoryTime, and non-child copies receive this object's BattleInfo on their HitDetect
 * children. SetProjectileMover then points any ProjectileMover at the target of bin.from's
 * CharacterBattleCtrl.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class SpwanDetectedEffect : MonoBehaviour
{
    public EffectSpwanType SpwanType;
    public GameObject HitEffect;
    public float createDestoryTime;
    public bool isChild;
    public int num;
    public float frequence;
    public float delay;
    public Vector3 offset;
    public float spwanRadius;
    public int everyGroupNum;
    public bool useReverseDir;
    private void Start()
    {
        // CreateEffect runs once, delay seconds after Start; AddTo(this) ties the timer
        // subscription to this component's lifetime.
        var timeSpan = TimeSpan.FromSeconds(delay);
        var observable = Observable.Timer(timeSpan);
        observable.Subscribe(_ =>
        {
            CreateEffect();
        }).AddTo(this);
    }

    private void CreateEffect()
    {
        // Captured once, so the group callback below keeps using this centre even if the object
        // has moved by the time it runs.
        var centerPos = transform.position;
        List<Vector3> dirList = new List<Vector3>();
        List<Vector3> posList = new List<Vector3>();
        // May be null; then no battle info is passed on and SetProjectileMover does nothing.
        BattleInfo bin = GetComponent<BattleInfo>();
        if (SpwanType == EffectSpwanType.Circle)
        {
            // Evenly spaced angles on the XZ plane: num 4 gives 0, 90, 180 and 270 degrees at
            // distance spwanRadius, each snapped by GetGroundPos before offset is added.
            var serAngle = 360f / num;
            for (int i = 0; i < num; i++)
            {
                float angle = serAngle * i * Mathf.Deg2Rad;
                var x = centerPos.x + spwanRadius * Mathf.Cos(angle);
                var z = centerPos.z + spwanRadius * Mathf.Sin(angle);
                var pos = Utility.GetGroundPos(new Vector3(x, 0, z));
                posList.Add(pos + offset);
            }
        }
        else if (SpwanType == EffectSpwanType.Spread)
        {
            for (int i = 0; i < num; i++)
            {
                // A random point inside a disc of radius spwanRadius; the circle's y component
                // becomes world z.
                var pos = UnityEngine.Random.insideUnitCircle * spwanRadius;
                var spawpos = Utility.GetGroundPos(new Vector3(pos.x + centerPos.x, 0, pos.y + centerPos.z));
                posList.Add(spawpos + offset);
            }
        }
        else if (SpwanType == EffectSpwanType.DirLine)
        {
            for (int i = 0; i < num; i++)
            {
                // Points step along forward by spwanRadius, starting at the object itself: radius
                // 2 and num 3 give 0, 2 and 4 units ahead.
                Vector3 temp = transform.position + transform.forward * (spwanRadius * i);
                var pos = Utility.GetGroundPos(new Vector3(temp.x, 0, temp.z));
                posList.Add(pos + offset);
            }
        }
        else if (SpwanType == EffectSpwanType.CenterCircleCast)
        {
            var serAngle = 360f / num;
            for (int i = 0; i < num; i++)
            {
                float angle = serAngle * i * Mathf.Deg2Rad;
                var x = centerPos.x + spwanRadius * Mathf.Cos(angle);
                var z = centerPos.z + spwanRadius * Mathf.Sin(angle);
                var pos = Utility.GetGroundPos(new Vector3(x, 0, z));
                posList.Add(pos + offset);
                // Horizontal direction from this object to the grounded ring point (before
                // offset), so effects face outward, or inward when useReverseDir is set.
                var temp = pos - transform.position;
                if (useReverseDir)
                {
                    temp = -temp;
                }
                temp.y = 0;
                dirList.Add(temp.normalized);
            }
        }
        else if (SpwanType==EffectSpwanType.OrignalPos)
        {
            for (int i = 0; i < num; i++)
            {
                // All num copies share one grounded spot and all face transform.forward.
                var pos = Utility.GetGroundPos(new Vector3(transform.position.x, 0, transform.position.z));
                posList.Add(pos + offset);
                dirList.Add(transform.forward);
            }
        }
        else if (SpwanType==EffectSpwanType.EveryPlayer)
        {
            int index = 0;
            for (int i = 0; i < num; i++)
            {
                // Players are taken round robin: num 5 with 2 players gives indices 0, 1, 0, 1, 0;
                // these positions are not ground-snapped.
                var pos = SimBattle.Instance.players[index].transform.position;
                posList.Add(pos+offset);
                index++;
                index %= SimBattle.Instance.players.Count;
            }
        }else if (SpwanType==EffectSpwanType.EvetyPlayerTrackPos)
        {
            // Fills posList the same way as EveryPlayer; in the timed path these positions are
            // only used to size the ticks, as each tick rereads every player's current position.
            int index = 0;
            for (int i = 0; i < num; i++)
            {
                var pos = SimBattle.Instance.players[index].transform.position;
                posList.Add(pos + offset);
                index++;
                index %= SimBattle.Instance.players.Count;
            }
        }
        else if (SpwanType==EffectSpwanType.CenterCircleCastGroup)
        {
            // Returns early, skipping the shared spawn code below; each callback run spawns a full
            // ring of everyGroupNum effects facing outward from the object.
            Utility.FrequenceDo(frequence, num, this, index => {
                var serAngle = 360f / everyGroupNum;
                for (int i = 0; i < everyGroupNum; i++)
                {
                    float angle = serAngle * i * Mathf.Deg2Rad;
                    var x = centerPos.x + spwanRadius * Mathf.Cos(angle);
                    var z = centerPos.z + spwanRadius * Mathf.Sin(angle);
                    var pos = Utility.GetGroundPos(new Vector3(x, 0, z));
                    var temp = pos - transform.position;
                    temp.y = 0;
                    temp = temp.normalized;
                    pos += offset;
                    if (isChild)
                    {
                        // Parented under this transform, then moved to the world position; only
                        // the ProjectileMover receives battle info here.
                        var bu = ResourceMgr.CreateObj(HitEffect, transform, false);
                        Destroy(bu, createDestoryTime);
                        bu.transform.position = pos;
                        bu.transform.forward = temp;
                        SetProjectileMover(bin, bu);
                    }
                    else
                    {
                        var tepp = ResourceMgr.CreateObj(HitEffect, pos);
                        tepp.transform.forward = temp;
                        if (bin != null)
                        {
                            // Inactive children are included; a HitDetect without bi gets a new
                            // BattleInfo filled from bin, otherwise its existing one is
                            // overwritten with Setinfo.
                            var hList = tepp.GetComponentsInChildren<HitDetect>(true);
                            for (int j = 0; j < hList.Length; j++)
                            {
                                if (hList[j].bi == null)
                                {

                                    hList[j].gameObject.AddComponent<BattleInfo>().Setinfo(bin);
                                }
                                else
                                {
                                    hList[j].bi.Setinfo(bin);
                                }
                            }
                        }

                        Destroy(tepp, createDestoryTime);
                        SetProjectileMover(bin, tepp);
                    }
                }
            },true);
            
            return;
        }
        // A frequence at or below 0.01 counts as instant: every position spawns in this frame.
        if (frequence<=0.01f)
        {
            for (int i = 0; i < posList.Count; i++)
            {
                var pos = posList[i];
                if (isChild)
                {
                    var bu = ResourceMgr.CreateObj(HitEffect, transform, false);
                    Destroy(bu, createDestoryTime);
                    bu.transform.position = pos;
                    // dirList is either empty or one entry per position, so dirList[i] stays in
                    // range whenever it is read.
                    if (dirList.Count>0)
                    {
                        bu.transform.forward = dirList[i];
                    }
                    SetProjectileMover(bin, bu);
                }
                else
                {
                    var tempGo = ResourceMgr.CreateObj(HitEffect, pos);
                    if (dirList.Count > 0)
                    {
                        tempGo.transform.forward = dirList[i];
                    }
                    if (bin!=null)
                    {
                        var hList = tempGo.GetComponentsInChildren<HitDetect>(true);
                        for (int j = 0; j < hList.Length; j++)
                        {
                            // In the instant path each HitDetect references this object's own
                            // BattleInfo, rather than receiving a copy through Setinfo as in the
                            // timed path.
                            hList[j].bi = bin;
                        }
                    }
                    SetProjectileMover(bin, tempGo);
                    Destroy(tempGo, createDestoryTime);
                }
            } 
        }
        else
        {
            Utility.FrequenceDo(frequence, num, this, index => {
                // The tick index picks both the position and, when directions exist, the matching
                // facing.
                var pos = posList[(int) index];
                if (SpwanType ==EffectSpwanType.EvetyPlayerTrackPos)
                {
                    // The precomputed pos is ignored: every tick spawns one effect at each
                    // player's current position, so effects follow players who move.
                    foreach (var player in SimBattle.Instance.players)
                    {
                        pos = player.transform.position;
                        var pppp=ResourceMgr.CreateObj(HitEffect, pos);
                        if (dirList.Count>0)
                        {
                            pppp.transform.forward = dirList[(int)index];
                        }
                        if (bin!=null)
                        {
                            var hList = pppp.GetComponentsInChildren<HitDetect>(true);
                            for (int j = 0; j < hList.Length; j++)
                            {
                                if (hList[j].bi==null)
                                {
                                    
                                    hList[j].gameObject.AddComponent<BattleInfo>().Setinfo(bin);
                                }
                                else
                                {
                                    hList[j].bi.Setinfo(bin);
                                }
                            }
                        }

                        Destroy(pppp, createDestoryTime);
                        SetProjectileMover( bin, pppp);
                    }
                    return;
                }
                // The rest mirrors the instant path, except that battle info is copied with
                // Setinfo instead of shared.
                if (isChild)
                {
                    var bu = ResourceMgr.CreateObj(HitEffect, transform, false);
                    Destroy(bu, createDestoryTime);
                    bu.transform.position = pos;
                    if (dirList.Count > 0)
                    {
                        bu.transform.forward = dirList[(int)index];
                    }
                    SetProjectileMover(bin, bu);
                }
                else
                {
                    var tempGo = ResourceMgr.CreateObj(HitEffect, pos);
                    if (dirList.Count > 0)
                    {
                        tempGo.transform.forward = dirList[(int)index];
                    }
                    if (bin != null)
                    {
                        var hList = tempGo.GetComponentsInChildren<HitDetect>(true);
                        for (int j = 0; j < hList.Length; j++)
                        {
                            if (hList[j].bi == null)
                            {

                                hList[j].gameObject.AddComponent<BattleInfo>().Setinfo(bin);
                            }
                            else
                            {
                                hList[j].bi.Setinfo(bin);
                            }
                        }
                    }
                    SetProjectileMover(bin, tempGo);
                    Destroy(tempGo, createDestoryTime);
                }
            },true);
        }
        
    }

    /// <summary>
    /// Acts only when bin names a source object carrying a CharacterBattleCtrl; the first
    /// ProjectileMover found in the effect gets noPreLook, battle info and that controller's
    /// target.
    /// </summary>
    private static void SetProjectileMover(BattleInfo bin, GameObject eff)
    {
        if (bin != null && bin.from!=null && bin.from.GetComponent<CharacterBattleCtrl>())
        {
            var mover = eff.GetComponentInChildren<ProjectileMover>();
            if (mover!=null)
            {
						mover.noPreLook = true;
						// When mover.info is empty, a BattleInfo is added and linked only if the
						// mover's object has none; a BattleInfo already on that object is left
						// unlinked.
						if (mover.info == null)
						{
							if (mover.GetComponent<BattleInfo>() == null)
							{
								var tempinfo = mover.gameObject.AddComponent<BattleInfo>();
								mover.info = tempinfo;
								tempinfo.Setinfo(bin);
							}
						}
						else
						{
							// An existing info object is refreshed from bin rather than replaced.
							mover.info.Setinfo(bin);
						}
						    mover.target = bin.from.GetComponent<CharacterBattleCtrl>().target;
					    
            }
                
        }
    }
}
