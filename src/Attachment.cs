/*
 * An object mounted on the target that can split into two halves or fall off whole, then go back
 * to its pool. Awake records the whole piece's local pose, and ReInit restores it on all three
 * pieces and freezes their bodies, so a pooled object needs ReInit before reuse. BeHit and Fall
 * act only while isInTarget is true and clear it, so each object reacts once until it is
 * re-initialised.
 */
using UnityEngine;

public class Attachment : MonoBehaviour
{
    [Header("引用对象")]
    [Tooltip("原物体刚体")]
    public Rigidbody2D wholeObjBody;
    [Tooltip("左半个刚体")]
    public Rigidbody2D leftBody;
    [Tooltip("右半个刚体")]
    public Rigidbody2D rightBody;
    [Tooltip("原物体节点")]
    public GameObject wholeObj;
    [Tooltip("声音组件")]
    public AudioSource soundPlayer;

    [Header("属性")]
    public GameData.ObjType eObjType = GameData.ObjType.FRUIT;
    /// <summary>
    /// Set true only by ReInit; the first BeHit or Fall clears it, and the trigger check also stops
    /// on it.
    /// </summary>
    public bool isInTarget = true;
    [Header("声音")]
    public AudioClip beHitAudio;
    private Vector3 originPos;
    private Quaternion originRot;
    public virtual void Awake()
    {
        originPos = wholeObj.transform.localPosition;
        originRot = wholeObj.transform.localRotation;
    }

    public virtual void ReInit()
    {
        isInTarget = true;
        wholeObj.transform.localPosition = originPos;
        wholeObj.transform.localRotation = originRot;
        // Both halves start from the whole piece's pose, so after a split they fly apart from
        // where the whole piece sat.
        leftBody.transform.localPosition = originPos;
        leftBody.transform.localRotation = originRot;
        rightBody.transform.localPosition = originPos;
        rightBody.transform.localRotation = originRot;
        wholeObjBody.isKinematic = true;
        leftBody.isKinematic = true;
        rightBody.isKinematic = true;
        wholeObjBody.velocity = Vector2.zero;
        leftBody.velocity = Vector2.zero;
        rightBody.velocity = Vector2.zero;
        wholeObjBody.angularVelocity = 0;
        leftBody.gameObject.SetActive(false);
        rightBody.gameObject.SetActive(false);
        wholeObj.SetActive(true);
    }

    public virtual void BeHit()
    {
        if (!isInTarget) return;
        isInTarget = false;
        wholeObj.SetActive(false);
        leftBody.gameObject.SetActive(true);
        rightBody.gameObject.SetActive(true);
        leftBody.isKinematic = false;
        rightBody.isKinematic = false;
        // The left half's impulse has x from -1 to -0.3 and y 1, scaled by 2 to 15; the right half
        // mirrors it with x from 0.3 to 1.
        leftBody.AddForce(new Vector2(UnityEngine.Random.Range(-1f, -0.3f), 1f) * UnityEngine.Random.Range(2f, 15f), ForceMode2D.Impulse);
        rightBody.AddForce(new Vector2(UnityEngine.Random.Range(0.3f, 1f), 1f) * UnityEngine.Random.Range(2f, 15f), ForceMode2D.Impulse);
        // Reparenting to the pool stops the pieces from turning with the target; RecoverObj then
        // despawns after its default 1.5 s.
        this.transform.parent = GameManager.instance.objectPool;
        soundPlayer.PlayOneShot(beHitAudio);
        GameManager.instance.RecoverObj(this.transform, eObjType);
    }

    public virtual void Fall()
    {
        if (!isInTarget) return;
        isInTarget = false;
        wholeObjBody.isKinematic = false;
        wholeObjBody.AddForce(new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * UnityEngine.Random.Range(15f, 30f), ForceMode2D.Impulse);
        wholeObjBody.angularVelocity = UnityEngine.Random.Range(300f, 600f);
        this.transform.parent = GameManager.instance.objectPool;
        GameManager.instance.RecoverObj(this.transform, eObjType);
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (!isInTarget) return;
        // Only a knife already stuck in the target (IN_TARGET) splits the object; a knife still
        // flying through does nothing.
        if (other.gameObject.layer == 9)
        {
            var knife = other.GetComponent<Knife>();
            if (knife.eKnifeState == Knife.KnifeState.IN_TARGET)
            {
                BeHit();
            }
        }

    }

    public void RecoverSelf()
    {
        this.transform.parent = GameManager.instance.objectPool;
        GameManager.instance.RecoverObj(this.transform, eObjType);
    }
}
