/*
 * Singleton holding shared sprites and sounds. knifePic is indexed by the player's selected knife
 * index, so it must cover every index used.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResManager : MonoBehaviour
{
    public static ResManager instance;
    [Header("飞刀图片精灵")]
    public List<Sprite> knifePic;
    [Header("标靶声音")]
    public List<AudioClip> targetHitSound;
    public AudioClip normalDestroySound;
    public AudioClip specialDestroySound;
    public AudioClip failSound;
    public AudioClip gameOverSound;

    private void Awake()
    {
        instance = this;
    }



}
