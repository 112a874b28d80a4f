/*
 * Reveal window for a newly obtained character. Open receives an int id and a bool marking a drawn
 * character: a drawn one is added by id, otherwise the character from lastCreateSoulId is added
 * only if not yet owned, and if no character results the window closes at once. It then fills
 * texts and portraits, fades in, spawns the character model under showRoot, and after four seconds
 * reveals the close button and allows closing with E. Close grants the shown character's reward
 * and resets the flags Open set.
 */
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class SoulSystem : MUIBase
{
    private Animator ani;

    private Image quality;

    private Text nameText;
    private Text contentText;

    private Text weapName;

    private Button close;

    private Image job;
    private Image jobName;

    private Image face;
    private Image weapImg;

    private CharacterData soulData;
    private CanvasGroup CG;
    public Transform showRoot;

    public CanvasGroup faceView;
    public Image faceViewSprite;
    public   GameObject faceItem;
    public Text faceViewname;
    public Image jobSprite;

    private GameObject lastPlayer;

    private bool EscClose;

    public override void OnAwake()
    {
        FacadeMgr.uiMgr.AddUI(this);
        transform.SetParent(FacadeMgr.uiMgr.DynamiCanvas, false);
        ani = GetComponent<Animator>();
        quality = Utility.FindChild<Image>(transform, "power");
        nameText = Utility.FindChild<Text>(transform, "Name");
        contentText = Utility.FindChild<Text>(transform, "Content");
        close = Utility.FindChild<Button>(transform, "next");
        job = Utility.FindChild<Image>(transform, "Job");
        jobName = Utility.FindChild<Image>(transform, "JobName");
        weapImg = Utility.FindChild<Image>(transform, "weapon");
        weapName = Utility.FindChild<Text>(transform, "weaponName");
        face = Utility.FindChild<Image>(transform, "face");
        CG = GetComponent<CanvasGroup>();
        close.onClick.AddListener(() =>
        {
            Close();
        });
    }


    public override void Open(params object[] parms)
    {
        try
        {
            base.Open(parms);
            // Cleared first so that an early exit does not grant the previous character's reward
            // in Close.
            soulData = null;
        // Expects parms[0] to be an int and parms[1] a bool; anything else throws and is handled
        // by the catch below.
        if ((bool)parms[1] == true) //判断是抽到的
            {
                soulData = FacadeMgr.gameData.AddCharacterByDrop((int)parms[0]);
            }
            else if (!FacadeMgr.gameData.ContainCharacter(FacadeMgr.gameData.lastCreateSoulId.ToString())){
                soulData = FacadeMgr.gameData.AddCharacter(FacadeMgr.gameData.lastCreateSoulId);
            }

        if (soulData == null)
        {
            Close();
            return;
        }


        
            close.gameObject.SetActive(false);
            CG.alpha = 0;
            CG.DOFade(1, 1);
            // Only the alpha of the job colour is changed before use, leaving it at 0.1.
            var color = ColorMgr.GetJobType(soulData.battleInfo.job);
            color.a = 0.1f;
            quality.color = color;
            nameText.text = soulData.Name;
            contentText.text = soulData.summontext;
            var sprite = soulData.GetFaceView();
            // Characters with a full face view get the rotating, fading card; the rest fall back
            // to a face icon.
            if (sprite != null)
            {
                faceView.gameObject.SetActive(true);
                faceView.transform.localEulerAngles = Vector3.up * 90f;
                faceView.alpha = 0;
                faceView.DOFade(1, 1.2f);
                faceView.transform.DORotate(Vector3.up, 0.5f);
                faceViewSprite.sprite = sprite;
                faceItem.SetActive(false);
                faceViewname.text = soulData.Name;
                jobSprite.sprite = ResourceMgr.LoadSprite("Sprites/Icons/jobs/"+(int)soulData.battleInfo.job);
            }
            else
            {
                faceView.gameObject.SetActive(false);
                faceItem.SetActive(true);
                face.sprite = soulData.GetFaceIcon();
            }
            jobName.sprite = ResourceMgr.LoadSprite("Sprites/Icons/jobs/"+(int)soulData.battleInfo.job);
            job.sprite = ResourceMgr.LoadSprite("Sprites/Acard/ICON/" + (int)soulData.battleInfo.job);
            // AddTo ties the delayed callback to this component, so it is disposed if the window
            // is destroyed first.
            Utility.Instance.WaitForSecond(4, () =>
            {
                close.gameObject.SetActive(true);
                close.GetComponent<Image>().DOFade(0, 0);
                close.GetComponent<Image>().DOFade(1, 1);
                // Lets Update close the window with the E key only after the close button has
                // appeared.
                EscClose = true;
            }).AddTo(this);
            
            
            ShowPlayerModel(soulData);

           
        }
        catch (System.Exception)
        {

            base.Close(parms);
        }


    }

    /// <summary>
    /// Keeps at most one preview model: the previous one is destroyed before the new model, its
    /// job-specific animator controller and its weapon are set up.
    /// </summary>
    public void ShowPlayerModel(CharacterData cd)
    {
        if (lastPlayer != null)
            Destroy(lastPlayer);
        lastPlayer = ResourceMgr.CreateObj(cd.characterModelPath, showRoot);
        lastPlayer.layer = 31;
        lastPlayer.GetComponent<Animator>().runtimeAnimatorController =
            ResourceMgr.Load<RuntimeAnimatorController>("Animator/ShowView/" + (int) cd.battleInfo.job);
        WeaponMgr.GetWeapon(cd, lastPlayer);
    }


    private void Update()
    {
        if (EscClose && InputManager.GetKeyDown(KeyCode.E))
        {
            Close();
            
        }

    }

    public override void Close(params object[] parms)
    {
        
        base.Close(parms);
        SoundManager.Stop2DAudio(GameSoundType.BGM);
        // The reward is granted here, when the window closes, and only if Open produced a
        // character.
        if (soulData != null) soulData.GetRewawrd();
        EscClose = false;
        FacadeMgr.uiMgr.isLoadingOtherScene = false;
    }
}
