/*
 * Attaches weapon models to a humanoid character's hands. GetWeapon starts from the paths stored
 * in the CharacterData. It replaces them with a job-based pick when useCreated or RandJob is set.
 * It then creates LWP and RWP anchors under the Animator's left and right hand bones, and places
 * each weapon on its anchor or, for custom hands, directly on the bone. CreateWeaponTrail fits a
 * weapon trail to a mesh's bounds.
 */
using GarleDex.ResourceManage;
using System.Collections.Generic;
using UnityEngine;
using XftWeapon;
using FluffyUnderware.Curvy.Controllers;
using System;
using DG.Tweening;
using UnityEngine.Timeline;
using Newtonsoft.Json;
using UnityEngine.Playables;
using GarleDex.Utility;

public class WeaponMgr
{
    /// <summary>
    /// Model path pools per weapon role; picks draw a random index, so with one entry per list the
    /// same model is chosen every time.
    /// </summary>
    static List<string> bows = new List<string> { "Weapons/TwoHandBow/Bow01" };
    static List<string> mages = new List<string> { "Weapons/TowHandSpear/SM_Wep_Spear_01" };
    static List<string> presients = new List<string> { "Weapons/TowHandSpear/SM_Wep_Spear_01" };
    static List<string> shields = new List<string> { "Weapons/Shield/SM_Prop_Shield_Decor_03" };
    static List<string> swords = new List<string> { "Weapons/OneHandSword/SM_Wep_Shortsword_01" };
    static List<string> bigswords = new List<string> { "Weapons/TwoHandSword/SM_Wep_GreatSword_01" };
    public static void GetWeapon(CharacterData cd, GameObject target)
    {
        string leftPath = "";
        string rightPath = "";
        leftPath = cd.LeftHandWeaponPath;
        rightPath = cd.RightHandWeaponPath;
        // Only the hands a job's case sets are replaced: a 游侠 gets a bow on the left and keeps its
        // stored right-hand path. Jobs without a case keep both stored paths.
        if (cd.useCreated)
        {
            switch (cd.battleInfo.job)
            {
                case GameTypes.JobType.游侠:
                    leftPath = bows[UnityEngine.Random.Range(0, bows.Count)];
                    break;
                case GameTypes.JobType.战士:
                    rightPath = bigswords[UnityEngine.Random.Range(0, bigswords.Count)];
                    break;
                case GameTypes.JobType.法师:
                    rightPath = mages[UnityEngine.Random.Range(0, mages.Count)];
                    break;
                case GameTypes.JobType.牧师:
                    leftPath = presients[UnityEngine.Random.Range(0, presients.Count)];
                    break;
                case GameTypes.JobType.骑士:
                    leftPath = shields[UnityEngine.Random.Range(0, shields.Count)];
                    rightPath = swords[UnityEngine.Random.Range(0, swords.Count)];
                    break;
                default:
                    break;
            }
        }
        // Same mapping as above; when both flags are set, the pick runs twice and the later result
        // wins.
        if (cd.RandJob)
        {
            switch (cd.battleInfo.job)
            {
                case GameTypes.JobType.游侠:
                    leftPath = bows[UnityEngine.Random.Range(0, bows.Count)];
                    break;
                case GameTypes.JobType.战士:
                    rightPath = bigswords[UnityEngine.Random.Range(0, bigswords.Count)];
                    break;
                case GameTypes.JobType.法师:
                    rightPath = mages[UnityEngine.Random.Range(0, mages.Count)];
                    break;
                case GameTypes.JobType.牧师:
                    leftPath = presients[UnityEngine.Random.Range(0, presients.Count)];
                    break;
                case GameTypes.JobType.骑士:
                    leftPath = shields[UnityEngine.Random.Range(0, shields.Count)];
                    rightPath = swords[UnityEngine.Random.Range(0, swords.Count)];
                    break;
                default:
                    break;
            }
        }
        // GetBoneTransform needs a humanoid Animator on the target; both anchors are created even
        // when no weapon path is set.
        Transform lct = target.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.LeftHand);

        GameObject lWP = ResourceMgr.CreateObj("Models/LWP", lct);
        lWP.name = "LWP";
        // An empty path or "?" means no weapon for that hand, leaving only the empty anchor.
        if (!string.IsNullOrEmpty(leftPath) && leftPath != "?")
        {
            // Custom weapons are parented to the hand bone itself instead of the LWP anchor.
            if (cd.LeftHandCustom)
            {
                ResourceMgr.CreateObj(leftPath, lct);
            }
            else
            {
                ResourceMgr.CreateObj(leftPath, lWP.transform);
            }
        }

        Transform rct = target.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.RightHand);

        GameObject rWP = ResourceMgr.CreateObj("Models/RWP", rct);
        rWP.name = "RWP";
        if (!string.IsNullOrEmpty(rightPath) && rightPath != "?")
        {
            Debug.Log(target.name);
            if (cd.RightHandCustom)
            {
                ResourceMgr.CreateObj(rightPath, rct);
            }
            else
            {
                ResourceMgr.CreateObj(rightPath, rWP.transform);
            }
        }
    }
    private void CreateWeaponTrail(GameObject obj)
    {
        MeshRenderer mr = obj.GetComponent<MeshRenderer>();
        if (mr != null)
        {
            // p1 sits half the bounds height above the center, at the top of the bounds, so the
            // trail spans from the middle of the mesh to its top.
            Vector3 p1 = mr.bounds.center + Vector3.up * mr.bounds.size.y / 2.0f;
            Vector3 p2 = mr.bounds.center;
            // An existing trail under the renderer is reused; the WeaponTrail prefab from
            // Resources is instantiated only when none is found.
            XWeaponTrail trail = mr.GetComponentInChildren<XWeaponTrail>();
            if (trail == null)
            {
                GameObject objTrail = GameObject.Instantiate(Resources.Load<GameObject>("WeaponTrail"), mr.transform, false) as GameObject;
                trail = objTrail.GetComponent<XWeaponTrail>();
            }
            trail.PointStart.transform.localPosition = p2;
            trail.PointEnd.transform.localPosition = p1;
            trail.MaxFrame = 30;
            trail.MyColor = Color.red;
        }
    }
}
