/*
 * Controls the round target that knives stick into. It grows in, spins at an eased speed that
 * randomly switches between stopping and turning either way, jolts and flashes on each hit, and
 * breaks apart when destroyed. Awake builds three paused sequences that later calls restart.
 * ReInit applies the stage's type, skin and speed and sets the scale to zero, so Appear's grow-in
 * starts from nothing and its completion starts rolling. BeHit records the knife and asks
 * GameManager to judge the stage. BeDestroy drops attachments and returns the target through
 * RecoverObj, and OnDisable resets state for reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

public class Target : MonoBehaviour
{
    [Header("标靶属性")]
    [Tooltip("标靶类型")]
    public GameData.TargetType eTargetType;

    /// <summary>
    /// The break-apart root's world position is captured once in Awake. ReInit and OnDisable put
    /// the root back here after it has fallen under gravity.
    /// </summary>
    private Vector3 partMainOriginPos;

    public float maxRollSpeed = 0;
    public float rollSpeed = 0;
    /// <summary>
    /// AdjustRoll sets this speed, and Update eases rollSpeed toward it.
    /// </summary>
    private float targetSpeed;
    [Tooltip("标靶半径")]
    public float radius = 3.5f;

    [Header("引用对象")]
    [Tooltip("标靶刚体")]
    public Rigidbody2D body;
    [Tooltip("碎裂后的根节点")]
    public Transform spinePartMain;
    [Tooltip("碎裂后根节点刚体")]
    public Rigidbody2D spinePartMainRigidbody;
    [Tooltip("骨骼动画")]
    public SkeletonAnimation skeletonAnimation;
    [Tooltip("音效播放")]
    public AudioSource soundPlayer;
    [Tooltip("闪烁图片")]
    public SpriteRenderer flashPic;
    private AudioClip beHitAudio;
    private AudioClip beDestroyAudio;
    public AudioClip appearAudio;

    [Header("骨骼动画")]
    [SpineAnimation]
    public string idelAnimationName;
    [SpineAnimation]
    public string destroyAnimationName;

    [Header("附属物体")]
    [Tooltip("标靶上刀的刚体")]
    public List<Knife> knifeScripts;
    [Tooltip("标靶上水果的刚体")]
    public List<Attachment> fruitScripts;


    private Sequence targetAppear;
    private Sequence targetBeHitMove;
    private Sequence targetBeHitFlash;
    private bool isRolling;
    /// <summary>
    /// True while the last choice was a stop, or before any choice, so the next AdjustRoll cannot
    /// pick a stop.
    /// </summary>
    private bool isDirZero = true;
    public bool beDestroy;


    void Awake()
    {
        partMainOriginPos = spinePartMain.position;


        targetAppear = DOTween.Sequence();
        targetAppear.Append(transform.DOScale(1.2f, 0.3f));
        targetAppear.Append(transform.DOScale(1f, 0.1f));
        targetAppear.Pause();
        targetAppear.onComplete = () =>
        {
            // Finishing the grow-in starts the roll cycle. Because isDirZero is true, the first
            // choice is always a roll, and beDestroy is cleared so the target can be destroyed
            // again.
            isRolling = true;
            isDirZero = true;
            beDestroy = false;
            AdjustRoll();
        };

        targetBeHitMove = DOTween.Sequence();
        // The target bumps up 0.7 units in 0.03s, then moves to the fixed GameData.targetPos in
        // 0.07s rather than back to where the bump began.
        targetBeHitMove.Append(transform.DOBlendableMoveBy(Vector3.up * 0.7f, 0.03f));
        targetBeHitMove.Append(transform.DOMove(GameData.targetPos, 0.07f));
        targetBeHitMove.Pause();

        targetBeHitFlash = DOTween.Sequence();
        // The flash overlay's alpha rises to 0.5 and drops back to 0, taking 0.1s in total.
        targetBeHitFlash.Append(DOTween.To(()=>flashPic.color,(x)=> flashPic.color=x, new Color(1, 1, 1, 0.5f), 0.05f));
        targetBeHitFlash.Append(DOTween.To(() => flashPic.color, (x) => flashPic.color = x, new Color(1, 1, 1, 0), 0.05f));
        targetBeHitFlash.Pause();
 
    }

    /// <summary>
    /// 更具不同的关卡重置目标
    /// </summary>
    public void ReInit(StageInfo info)
    {
        this.eTargetType = info.eTargetType;
        this.maxRollSpeed = info.maxRollSpeed;


        skeletonAnimation.initialSkinName = GameData.GetSkinName(eTargetType);
        // Initialize(true) rebuilds the skeleton so the newly set initial skin takes effect.
        skeletonAnimation.Initialize(true);
        skeletonAnimation.AnimationState.SetAnimation(0, idelAnimationName, false);

        destroyAnimationName = GameData.GetDestroyAnimation(eTargetType);



        spinePartMainRigidbody.gravityScale = 0;
        spinePartMainRigidbody.velocity = Vector2.zero;
        spinePartMain.position = partMainOriginPos;
        // In play mode the target is shrunk to zero so that Appear grows it in from nothing.
        if (Application.isPlaying)
            transform.localScale = Vector3.zero * 0.01f;
        rollSpeed = 0;
    }

    private void OnDisable()
    {
        skeletonAnimation.AnimationState.SetAnimation(0, idelAnimationName, false);
        spinePartMain.position = partMainOriginPos;
        spinePartMainRigidbody.gravityScale = 0;
        spinePartMainRigidbody.velocity = Vector3.zero;
        isRolling = false;
        knifeScripts.Clear();
        fruitScripts.Clear();
        // Cancelling the pending AdjustRoll stops a pooled target from continuing its old roll
        // cycle.
        CancelInvoke();
        StopAllCoroutines();
    }

    void Update()
    {
        if (isRolling&&!UIManager.instance.losePanel.isLosePanelAppear)
        {
            // The easing is per frame: each frame closes 3% of the gap, so going from 0 toward 300
            // gives 9 on the first frame. Rotation freezes while the lose panel is shown.
            rollSpeed = Mathf.Lerp(rollSpeed, targetSpeed, 0.03f);
            transform.Rotate(Vector3.forward, rollSpeed * Time.deltaTime);
        }
    }

    public void Appear()
    {
        soundPlayer.PlayOneShot(appearAudio);
        targetAppear.Restart();
    }

    private void AdjustRoll()
    {
        // The integer Range excludes its upper bound, giving -1, 0 or 1. After a stop, a 0 is
        // redrawn from {-1, 0} until it is nonzero, so the next move is 1 with chance 1/3 and -1
        // with chance 2/3.
        int randomDir = Random.Range(-1, 2);
        while (isDirZero && randomDir == 0)
            randomDir = Random.Range(-1, 1);
        //stop
        if (randomDir == 0)
        {
            isDirZero = true;
            Vector2 range = GameManager.instance.curStageInfo.stopTimeRange;
            float random = Random.Range(range.x, range.y);
            targetSpeed = 0;
            // Each branch schedules the next choice by name, so the cycle continues until
            // CancelInvoke in OnDisable.
            Invoke("AdjustRoll", random);
        }
        //roll 
        else if (randomDir == -1)
        {
            isDirZero = false;
            Vector2 range = GameManager.instance.curStageInfo.rollTimeRange;
            float random = Random.Range(range.x, range.y);
            // A choice of -1 means positive maxRollSpeed, and 1 means negative maxRollSpeed.
            targetSpeed = maxRollSpeed;
            Invoke("AdjustRoll", random);
        }
        //unwind
        else if (randomDir == 1)
        {
            isDirZero = false;
            Vector2 range = GameManager.instance.curStageInfo.rollTimeRange;
            float random = Random.Range(range.x, range.y);
            targetSpeed = -maxRollSpeed;
            Invoke("AdjustRoll", random);
            
        }
    }

    private void BreakDown()
    {

    }

    public void BeHit(Knife knife)
    {
        Debug.Log("beHit");
        // Restarting the prebuilt sequences makes a rapid second hit replay the effect from the
        // start.
        targetBeHitMove.Restart();
        targetBeHitFlash.Restart();

        StartCoroutine(GameManager.instance.ShowDust());
        soundPlayer.PlayOneShot(ResManager.instance.targetHitSound[(int)eTargetType],0.8f);

        // Stored knives are later dropped by BeDestroy and recovered by RecoverTarget; the list is
        // emptied in OnDisable, when the target goes back to its pool.
        knifeScripts.Add(knife);
        GameManager.instance.StagePassJudgement();
        UIManager.instance.gamingPanel.RefreshKnifeBar();
    }



    //小刀命中后调用的函数
    public void BeDestroy()
    {
        // The guard makes destruction run once; the grow-in's completion clears it for the next
        // appearance.
        if (beDestroy)
            return;
        beDestroy = true;
        body.angularVelocity = 0;
        // Giving the break-apart root gravity makes the pieces fall. ReInit and OnDisable set it
        // back to zero.
        spinePartMainRigidbody.gravityScale = 5;
        isRolling = false;
        skeletonAnimation.AnimationState.SetAnimation(0, destroyAnimationName, false);

        soundPlayer.clip = beDestroyAudio;
        soundPlayer.Play();

        //附属物掉落
        foreach (var fruit in fruitScripts)
            fruit.Fall();
        foreach (var knife in knifeScripts)
            knife.TargetDestroyFall();
        //音效等级
        if (GameManager.instance.curStageInfo.eStageType == StageInfo.StageType.NORMAL)
        {

            soundPlayer.PlayOneShot(ResManager.instance.normalDestroySound); ;
        }
        else if (GameManager.instance.curStageInfo.eStageType == StageInfo.StageType.BOSS)
        {
            soundPlayer.PlayOneShot(ResManager.instance.specialDestroySound);
        }

        // The target is recycled after 1.55s here, compared with 0.2s in RecoverTarget.
        GameManager.instance.RecoverObj(transform,GameData.ObjType.TATGET,1.55f);
    }

    public void RecoverTarget()
    {
        // RecoverTarget recycles the stuck knives, the fruit and then the target itself, without
        // playing the break-apart.
        foreach (var knife in knifeScripts)
        {
            knife.RecoverSelf();
        }
        foreach (var fruit in fruitScripts)
        {
            fruit.RecoverSelf();
        }
        GameManager.instance.RecoverObj(transform, GameData.ObjType.TATGET, 0.2f);
    }
}
