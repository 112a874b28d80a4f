/*
 * Defines the controllers that NormalSearchSystem registers. Each controller stores the manager in
 * Init and may build scene objects or UI, and Finish is empty by default. PlayerSpwan spawns and
 * configures the player model. The other controllers add a rod, buttons, an aim arrow, audio,
 * currency and excavation UI, a compass or a light, and several of them read mgr.player.
 * FishMgrCtrl also rolls the drop list for a catch.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

public class SearchCtrlBase
{
    public NormalSearchSystem mgr;
    public virtual void Init(NormalSearchSystem mgr)
    {
        this.mgr = mgr;
    }

    public virtual void Finish()
    {

    }

}

public class PlayerSpwan : SearchCtrlBase
{
    public Transform createPos;
    public override void Init(NormalSearchSystem mgr)
    {
        base.Init(mgr);
        // A StartPoint-tagged object must exist in the scene, or this line throws.
        this.createPos = GameObject.FindWithTag("StartPoint").transform;
        var model = ResourceMgr.CreateObj(mgr.chardata.characterModelPath, createPos.position);
        mgr.player = model.AddComponent<SearchMan>();
        var foward = Camera.main.transform.forward;
        var controllerpath = "Animator/SearchingCtrl";
        model.GetComponent<Animator>().runtimeAnimatorController =
            ResourceMgr.Load<RuntimeAnimatorController>(controllerpath);
        // The camera's forward is flattened onto the ground plane, so the model faces away from
        // the camera horizontally. For example, a camera forward of (0, -0.6, 0.8) gives (0, 0,
        // 1).
        foward.y = 0;
        foward = foward.normalized;
        model.transform.forward = foward;
        Utility.SetLayerWithChildren(model, 31);
        ResourceMgr.CreateObj("Prefabs/PlayerCycle",model.transform).transform.localPosition = Vector3.up*0.2f;

        model.tag = "Player";
        EffectMgr.CreateEffectDirectionIsChild("Effects/CreatePlayer", Vector3.zero, model.transform, 2, false);
        MonoSingleton<FinshCameraFollow>.Instance.Target = model.transform;
        MonoSingleton<FinshCameraFollow>.Instance.OnStartBattle(null);
        // A Rigidbody is added only when the model lacks one. FreezeAll locks both position and
        // rotation, so physics does not move it.
        if (model.GetComponent<Rigidbody>() == null)
        {

            var rb = model.AddComponent<Rigidbody>();
            rb.freezeRotation = true;
            rb.constraints = RigidbodyConstraints.FreezeAll;
            rb.drag = 2;
            rb.interpolation = RigidbodyInterpolation.Interpolate;
            rb.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;

        }
        
        // Broadcasts the new model so listeners can react once the player exists.
        FacadeMgr.BoardMessage(Commands.NormalSearchingPlayerCreate,this,model);
    }
}

public class FishMgrCtrl : SearchCtrlBase
{
    public GameObject fishRod;
    public string dropId;
    public string subDropId;
    public Lorsario.Scripts.OtherSystem.FishBiteEnergy FishBaitEnergy;
    public List<DropConfig.DropPropConfig> currentDrops;

    public override void Init(NormalSearchSystem mgr)
    {
        base.Init(mgr);
        // The rod is placed under an RWP holder on the right-hand bone and starts hidden.
        var parent = mgr.player.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.RightHand);
        var rwp = ResourceMgr.CreateObj("Models/RWP",parent);
        rwp.name = "RWP";
        fishRod = ResourceMgr.CreateObj("Models/SeachProp/Rod0", rwp.transform);
        fishRod.SetActive(false);
        FishBaitEnergy = ResourceMgr.CreateUIPrefab("Alerts/FishBiteEnergy",FacadeMgr.uiMgr.Canvas,false).GetComponent<Lorsario.Scripts.OtherSystem.FishBiteEnergy>();
       
    }

    public void CreateDropConfig()
    {
        if (currentDrops != null)
        {
            currentDrops.Clear();
        }
        else
        {
            currentDrops = new List<DropConfig.DropPropConfig>();
        }
        // Keeps rolling drops for as long as the result is empty. The returned list then replaces
        // the one that was just cleared or created.
        while (currentDrops.Count==0)
        {
            currentDrops = MonoSingleton<PropDropCtrl>.Instance.CreateFishPre(dropId,subDropId);
        }

    }
}

public class SearchingButtonCtrl : SearchCtrlBase
{
    public SearchButtonMgr SearchButtonMgr;
    public override void Init(NormalSearchSystem mgr)
    {
        base.Init(mgr);
        SearchButtonMgr = ResourceMgr.CreateUIPrefab("Alerts/SearchingButtonMgr",FacadeMgr.uiMgr.Canvas).GetComponent<SearchButtonMgr>();
    }
}

public class AimTargetCtrl : SearchCtrlBase
{


    public GameObject aimTarget;
    public override void Init(NormalSearchSystem mgr)
    {
        base.Init(mgr);
        // The arrow is created only once. A repeated Init reuses it and parents it again at the
        // player's origin.
        if (aimTarget==null )
        {
            aimTarget = ResourceMgr.CreateObj("Prefabs/AimArrow");
        }
        aimTarget.transform.SetParent(mgr.player.transform);
        aimTarget.transform.localPosition = Vector3.zero;
    }

    public Vector3 GetDir()
    {
        // The arrow's forward in world space, which follows the player it is parented to.
        return aimTarget.transform.forward;
    }

}

public class SearcherAudioCtrl : SearchCtrlBase
{
    public SoundCtrl ctrl;
    public override void Init(NormalSearchSystem mgr)
    {
        base.Init(mgr);
        // SoundCtrl is attached directly to the player object, so PlayerSpwan must have run first.
        ctrl = mgr.player.gameObject.AddComponent<SoundCtrl>();
    }
}

public class SearchCurrencyCtrl : SearchCtrlBase
{
    public GameObject currency;
    public override void Init(NormalSearchSystem mgr)
    {
        base.Init(mgr);
        currency = ResourceMgr.CreateUIPrefab("SearchingCurrency", FacadeMgr.uiMgr.Canvas, false);

    }
}

public class ExcavateProcessingCtrl : SearchCtrlBase
{
    public ExcavateProcessing currency;
    public override void Init(NormalSearchSystem mgr)
    {
        base.Init(mgr);
        currency = ResourceMgr.CreateUIPrefab("Alerts/ExcavateProcessing", FacadeMgr.uiMgr.Canvas, false).GetComponent<ExcavateProcessing>();
    }
}
public class DarkLightCtrl : SearchCtrlBase
{
    public Light light;
    public override void Init(NormalSearchSystem mgr)
    {
        base.Init(mgr);
        light = ResourceMgr.CreateObj("Prefabs/SearchLight", mgr.player.transform)
            .GetComponent<Light>();
    }
}


public class CompassCtrl : SearchCtrlBase
{
    public Compass Compass;
    public override void Init(NormalSearchSystem mgr)
    {
        base.Init(mgr);
        Compass=ResourceMgr.CreateUIPrefab("Alerts/Compass", FacadeMgr.uiMgr.Canvas, false).GetComponent<Compass>();
    }
}
