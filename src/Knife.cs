/*
 * Drives a throwing knife through its states. KnifeAppear fades the knife in and slides it to the
 * ready spot, and it becomes READY 0.1 s later. Shoot launches it and spawns the next player knife
 * while knives remain. After 0.1 s, CheckHit raycasts from the ready spot and decides whether the
 * knife sticks in the target or strikes another knife. A knife that sticks hands itself to
 * Target.BeHit; falling knives move to the object pool and are despawned through GameManager.
 */
using DG.Tweening;
using UnityEngine;

public class Knife : MonoBehaviour
{
    public enum KnifeState
    {
        IN_STOCK,//在刀库里
        READY,//待发射
        FLYING,//飞行中
        IN_TARGET,//已射入标靶
        FALLING,//在掉落
        HIT_KNIFE,//击中飞刀，使游戏失败
        HIT_ATTACHMENT//击中水果，完成过关
    }

    [Header("引用对象")]
    [Tooltip("飞刀刚体")]
    public Rigidbody2D knifeBody;
    [Tooltip("碰撞器")]
    public BoxCollider2D knifeCollider;
    [Tooltip("声音组件")]
    public AudioSource soundPlayer;
    [Tooltip("精灵对象")]
    public SpriteRenderer knifePic;

    [Header("飞刀属性")]
    [Tooltip("飞行初始速度")]
    public float factor;
    public KnifeState eKnifeState;
    [Tooltip("飞刀类型")]
    public GameData.ObjType eObjType = GameData.ObjType.ORIGIN_KNIFE;
    [Header("声音")]
    public AudioClip hitKnifeAudio;
    public AudioClip flyAudio;


    /// <summary>
    /// Both tweens are built once in Awake and paused; KnifeAppear replays them with Restart each
    /// time the knife appears.
    /// </summary>
    private Tweener knifePosTweener;//飞刀重生时位置缓动器
    private Tweener knifePicTweener;//飞刀重生时渐变效果缓动器

    void Awake()
    {
        knifePosTweener = transform.DOMove(GameData.knifeReadyPos, 0.15f);
        knifePosTweener.Pause();
        knifePosTweener.onComplete = () =>
        {
            
        };
        knifePicTweener = DOTween.To(() => knifePic.color, x => knifePic.color = x, new Color(1, 1, 1, 1), 0.2f);
        knifePicTweener.Pause();
    }

    /// <summary>
    /// Disabling puts the knife back to IN_STOCK with a kinematic body.
    /// </summary>
    void OnDisable()
    {
        eKnifeState = KnifeState.IN_STOCK;
        knifeBody.isKinematic = true;
    }

    void Start()
    {
    }


    void Update()
    {

    }


    //发射飞刀
    public void Shoot()
    {
        // Only a READY knife can be shot, so taps during the fade-in or the flight are ignored.
        if (eKnifeState != KnifeState.READY) return;
        Debug.Log("Shoot a knife");
        knifeBody.velocity = Vector2.up * factor;//飞起来@_@
        eKnifeState = KnifeState.FLYING;
        soundPlayer.PlayOneShot(flyAudio, 1f);
        // The count drops at launch, and a replacement knife is spawned only while at least one
        // remains; going from 1 to 0 spawns none.
        GameManager.instance.leftKnifeCount--;
        if (GameManager.instance.leftKnifeCount >= 1)
        {
            GameManager.instance.SpawnKnife();
        }
            
        // The hit is decided by raycast after 0.1 s, not by collision; the collider stays off
        // until CheckHit turns it on.
        Invoke("CheckHit", 0.10f);

    }

    void CheckHit()
    {
        if (GameManager.instance.curTarget.beDestroy) return;
        //射线检测目标位置，左右线检测，有可能击中飞刀或者目标
        RaycastHit2D leftRay, rightRay;
        // Two rays start 0.35 units either side of the ready spot and each goes 10 units up
        // against layers 8 and 9 (mask 768 = 256 + 512).
        Vector3 leftRayPosition = GameData.knifeReadyPos + new Vector3(-0.35f, 0, 0);
        Vector3 rightRayPosition = GameData.knifeReadyPos + new Vector3(0.35f, 0, 0);


        leftRay = Physics2D.Raycast(leftRayPosition, Vector2.up, 10, 768);
        rightRay = Physics2D.Raycast(rightRayPosition, Vector2.up, 10, 768);
        Debug.Log("leftObj:" + leftRay.collider.gameObject.name);
        Debug.Log("rightObj:" + rightRay.collider.gameObject.name);
        // The knife sticks only if both rays first hit layer 8, which HitTarget treats as the
        // target. If either ray meets anything else first, the throw fails.
        if (leftRay.collider.gameObject.layer == 8 && rightRay.collider.gameObject.layer == 8)
        {
            eKnifeState = KnifeState.IN_TARGET;
            HitTarget(leftRay.collider.transform);

        }
        else
        {
            eKnifeState = KnifeState.HIT_KNIFE;
            HitKnife(null);

        }
        knifeCollider.enabled = true;

    }

    void HitTarget(Transform target)
    {
        knifeBody.bodyType = RigidbodyType2D.Kinematic;
        knifeBody.velocity = Vector2.zero;
        // The knife is placed 3.5 units below the target and parented to it. Its local rotation
        // cancels the target's current z rotation, so it points straight up in the world when it
        // sticks.
        this.transform.localPosition = target.position + new Vector3(0, -1, 0) * 3.5f;
        this.transform.SetParent(target);
        Quaternion quat = Quaternion.Euler(0, 0, -target.transform.rotation.eulerAngles.z);
        this.transform.localRotation = quat;
        eKnifeState = KnifeState.IN_TARGET;
        target.GetComponent<Target>().BeHit(this);
    }

    void HitKnife(Transform otherKnife)
    {
        HitKnifeFall();
        soundPlayer.PlayOneShot(hitKnifeAudio, 0.8f);
        Invoke("ShakePhone", 0.3f);
        // The failed knife is counted back. With 3 knives: Shoot leaves 2 and spawns the next
        // knife, then the failure brings it back to 3, which is more than 1, so that next knife is
        // recovered. With 1 knife: 0, then back to 1, and nothing is recovered.
        GameManager.instance.leftKnifeCount++;
        if (GameManager.instance.leftKnifeCount > 1)
        {
            GameManager.instance.RecoverCurKnife();
        }
        //人在干，天在看*^_^*
        Debug.Log("HitFail-------------");
        GameManager.instance.StageLose();
    }

    void ShakePhone()
    {
        Handheld.Vibrate();
    }

    void HitAttachment(Attachment attach)
    {
        attach.BeHit();
    }

    void KnifeFly()
    {
        
    }

    public void KnifeAppear()
    {
        knifeCollider.enabled = false;
        knifePicTweener.Restart(true, -1);
        knifePosTweener.Restart(true, -1);
        Invoke("KnifeReady", 0.1f);

    }

    void KnifeReady()
    {
        eKnifeState = KnifeState.READY;
    }


    //标靶破碎效果
    public void TargetDestroyFall()
    {
        // When the target breaks, gravity becomes 10 and the knife gets a small random diagonal
        // push; each axis is 0.3 to 1 in size with a random sign, scaled by 0.3.
        knifeBody.isKinematic = false;
        knifeBody.gravityScale = 10;
        float xDir = UnityEngine.Random.Range(0.3f, 1f) * (UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1);
        float yDir = UnityEngine.Random.Range(0.3f, 1f) * (UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1);
        knifeBody.AddForce(new Vector2(xDir, yDir) * 0.3f, ForceMode2D.Impulse);
        knifeBody.angularVelocity = UnityEngine.Random.Range(300f, 600f);
        this.transform.parent = GameManager.instance.objectPool;
        GameManager.instance.RecoverObj(this.transform, eObjType);

    }

    public void HitKnifeFall()
    {

        // A knife that strikes another knife loses its speed, gets gravity 3 and a slight downward
        // push, and spins at 1000 to 1500.
        knifeBody.isKinematic = false;
        knifeBody.gravityScale = 3;
        knifeBody.velocity = Vector2.zero;
        knifeBody.AddForce(new Vector2(UnityEngine.Random.Range(-0.5f, 0.5f), -1) * 0.3f, ForceMode2D.Impulse);
        knifeBody.angularVelocity = UnityEngine.Random.Range(1000f, 1500f);
        transform.parent = GameManager.instance.objectPool;
        GameManager.instance.RecoverObj(this.transform, eObjType);

    }

    public void RecoverSelf()
    {
        this.transform.parent = GameManager.instance.objectPool;
        GameManager.instance.RecoverObj(this.transform, eObjType);
    }
}
