/*
 * Runs the game loop as a singleton that persists across scene loads. It loads 1-based stage data
 * and builds a target with stage knives, fruits and monsters from named pools. It hands out one
 * player knife at a time and despawns pooled objects by type after a delay. Knife and monster hits
 * change leftKnifeCount and leftMonsterCount, and StagePassJudgement turns those counts into a win
 * or a loss. A win saves progress and either starts the next stage after a delay or shows the
 * reward panel. A loss costs a life and shows the lose or result panel, and AdFinish resumes play
 * after the revive video.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public enum GameState
    {
        LOGO_SCENE,       //logo scene
        START_SCENE,      //start scene
        GAMING,           //playing
        GAME_PAUSE,       //pause game
        COUNT_DOWN,       //count down to the end
        RESULT            //result scene
    }


    public static GameManager instance;                   //单例
    private GameState eGameState;                         //游戏状态
    private StageData stageData;                          //关卡数据
    public int curStageID;                                //当前关卡
    public StageInfo curStageInfo;                        //当前关卡信息
    private StageInfo nextStageInfo;                      //下一关卡信息
    public BossFightAnimator bossFightAnimator;           //进入boss关动画

    public Transform objectPool;                          //对象池，用于管理不回收的图形对象和物理对象
    private SpawnPool targetPool;                         //标靶池
    private SpawnPool stageKnifePool;                     //靶子上随机生成的飞刀池
    private SpawnPool fruitPool;                          //靶子上随机生成的水果生成池
    private SpawnPool monsterPool;                        //靶子上随机生成的怪物生成池
    private SpawnPool playerKnifePool;                    //玩家飞刀池
    private SpawnPool dustPool;                           //击中怪物时产生的尘土效果产生池

    public Knife curKnife;
    public Target curTarget;//当前场景中标靶
    public int leftKnifeCount;//当前场景中还剩的飞刀数量
    public int leftMonsterCount;//当前场景中还剩的怪物数量
    public int fruitCount;//击中水果个数
    public int playerLife = 3;//玩家生命值
    public bool videoHasShowed;//是否已经播放了复活广告
    public bool isDebugLog = true;//Debug开关

    public PlayerData playerData;//玩家在游戏中的数据信息
    public AudioSource soundPlayer;//环境音播放器
    public bool isNewRecord;//是否新纪录

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        // isDebugLog turns the Unity logger on or off for the whole app.
        Debug.unityLogger.logEnabled = isDebugLog;
        stageData = Resources.Load<StageData>("StageData/StageAsset");
    }


    void Start()
    {
        // Pools are looked up in Start, so spawn and recover calls can only work once Start has
        // run.
        targetPool = PoolManager.Pools["Target"];
        stageKnifePool = PoolManager.Pools["StageKnife"];
        fruitPool = PoolManager.Pools["Fruit"];
        monsterPool = PoolManager.Pools["Monster"];
        playerKnifePool = PoolManager.Pools["PlayerKnife"];
        dustPool = PoolManager.Pools["Dust"];
        playerData = PlayerDataOperator.LoadPlayerData();
        Debug.Log(playerData.reachedStage);
        playerLife = 3;
        fruitCount = 0;
    }

    //重新开始当前关卡
    public void RestartGame(int stage)
    {
        LoadStageInfo(stage);
        StartStage();
    }

    //加载关卡
    public bool LoadStageInfo(int stageID)
    {
        // stageID is 1-based, and stage 1 reads stageList[0]. With 10 stages, LoadStageInfo(10)
        // loads the last entry, and LoadStageInfo(11) takes the branch below.
        if (stageData.stageList.Count >= stageID)
        {
            curStageID = stageID;
            curStageInfo = stageData.stageList[curStageID - 1];
            Debug.Log("load stage:" + stageID);
            leftKnifeCount = curStageInfo.targetKnife;
            leftMonsterCount = curStageInfo.monsterCount;
            return true;
        }
        else if (stageData.stageList.Count < stageID)
        {
            Debug.LogError("did not find stage:" + stageID);
            // Past the last stage, curStageID is set to the last existing stage and the result
            // panel with the final-level tip is shown. The caller gets false.
            curStageID = stageID - 1;
            UIManager.instance.resultPanel.ShowResultPanel();
            UIManager.instance.gamingPanel.HideGamingPanel();
            UIManager.instance.tipPanel.finialLevelTip.SetActive(true);
            return false;
        }
        return false;

    }

    //开始当前关卡
    public void StartStage()
    {
        // The old player knife is despawned before SpawnKnife sets curKnife to the new one.
        RecoverCurKnife();
        SpawnKnife();
        SpawnTarget();
        // The counters are reset here as well as in LoadStageInfo, so RestartGame and a delayed
        // StartStage both begin with full counts.
        leftKnifeCount = curStageInfo.targetKnife;
        leftMonsterCount = curStageInfo.monsterCount;
        UIManager.instance.gamingPanel.RefreshStageBar();
        UIManager.instance.gamingPanel.InitKnifeBar();
        UIManager.instance.gamingPanel.RefreshLife();

        // Only a stage higher than the best one reached is saved right away and marks isNewRecord;
        // replaying an earlier stage changes nothing.
        if (curStageID > playerData.reachedStage)
        {
            playerData.reachedStage = curStageID;
            PlayerDataOperator.SavePlayerData(playerData);
            isNewRecord = true;
        }
    }


    //生成标靶
    public void SpawnTarget()
    {
        // A previous target still active and not already being destroyed is recovered before a new
        // one is spawned.
        if (curTarget && !curTarget.beDestroy && curTarget.gameObject.activeInHierarchy)
        {
            curTarget.RecoverTarget();
        }
        var target = targetPool.Spawn("Target");
        target.localScale = Vector3.one;
        target.localRotation = Quaternion.identity;
        var targetComp = target.GetComponent<Target>();
        curTarget = targetComp;

        // The stage works on a copy of the shared angle list. Random arrangement draws angles
        // without replacement, so knives, fruits and monsters never share an angle. The copy needs
        // at least originKnifeInTarget + originFruitInTarget + monsterCount entries.
        List<int> AngleBetween20 = new List<int>(GameData.angleBetween);

        for (int i = 0; i < curStageInfo.originKnifeInTarget; i++)
        {
            var knife = stageKnifePool.Spawn("Knife", target);
            knife.localScale = Vector3.one;
            var knifeComp = knife.GetComponent<Knife>();
            knifeComp.knifeBody.isKinematic = true;
            int angle = 0;
            // In MANNAL mode, each angle array must hold at least as many entries as its matching
            // count.
            if (curStageInfo.eObjArrangementWay == StageInfo.ObjArrangementWay.MANNAL)
            {
                angle = curStageInfo.originKnifeAngle[i];
            }
            else
            {
                int index = UnityEngine.Random.Range(0, AngleBetween20.Count);
                angle = AngleBetween20[index];
                AngleBetween20.RemoveAt(index);
            }

            // A knife at angle a is rotated by a - 180 and placed 3.5 units from the centre,
            // against its rotated up direction. For example, angle 180 gives no rotation and
            // places the knife 3.5 units straight below, like a freshly thrown knife.
            var quat = Quaternion.Euler(0, 0, angle - 180);
            knife.position = target.transform.localPosition - quat * Vector3.up * 3.5f; ;
            knife.localRotation = quat;
            targetComp.knifeScripts.Add(knifeComp);
        }



        for (int i = 0; i < curStageInfo.originFruitInTarget; i++)
        {
            var fruit = fruitPool.Spawn("FruitNode", target);
            var fruitComp = fruit.GetComponent<Fruit>();
            fruitComp.wholeObjBody.isKinematic = true;
            fruitComp.leftBody.isKinematic = true;
            fruitComp.rightBody.isKinematic = true;

            int angle = 0;
            if (curStageInfo.eObjArrangementWay == StageInfo.ObjArrangementWay.MANNAL)
            {
                angle = curStageInfo.originFruitAngle[i];
            }
            else
            {
                int index = UnityEngine.Random.Range(0, AngleBetween20.Count);
                angle = AngleBetween20[index];
                AngleBetween20.RemoveAt(index);
            }

            // For fruits and monsters only the node's rotation about the target is set; the
            // position stays where Spawn put it.
            fruit.localRotation = Quaternion.Euler(0, 0, angle);
            targetComp.fruitScripts.Add(fruitComp);
            fruitComp.ReInit();
        }

        for (int i = 0; i < curStageInfo.monsterCount; i++)
        {
            var monster = monsterPool.Spawn("MonsterNode", target);
            var monsterComp = monster.GetComponent<Monster>();
            monsterComp.wholeObjBody.isKinematic = true;
            monsterComp.leftBody.isKinematic = true;
            monsterComp.rightBody.isKinematic = true;
            int angle = 0;
            if (curStageInfo.eObjArrangementWay == StageInfo.ObjArrangementWay.MANNAL)
            {
                angle = curStageInfo.monsterAngle[i];
            }
            else
            {
                int index = UnityEngine.Random.Range(0, AngleBetween20.Count);
                angle = AngleBetween20[index];
                AngleBetween20.RemoveAt(index);
            }

            monster.localRotation = Quaternion.Euler(0, 0, angle);
            // Monsters go into the same fruitScripts list as fruits.
            targetComp.fruitScripts.Add(monsterComp);
            monsterComp.ReInit();
        }

        // The target is re-initialised only after all its children are attached; then it is moved
        // to its fixed position and shown.
        targetComp.ReInit(curStageInfo);
        target.position = GameData.targetPos;

        targetComp.Appear();

    }


    public void SpawnKnife()
    {
        var knife = playerKnifePool.Spawn("Knife");
        knife.position = GameData.knifeAppearPos;
        var knifeComp = knife.GetComponent<Knife>();
        curKnife = knifeComp;
        knifeComp.eObjType = GameData.ObjType.PLAYER_KNIFE;
        // The knife starts fully transparent; the tweens in KnifeAppear fade it in and slide it to
        // the ready position.
        knifeComp.knifePic.color = Color.clear;
        knifeComp.knifePic.sprite = ResManager.instance.knifePic[playerData.usingKnifeIndex];
        knifeComp.knifeBody.isKinematic = true;
        knifeComp.KnifeAppear();
    }

    public void RecoverCurKnife()
    {
        // IsSpawned keeps a knife that is already despawned from being despawned again.
        if (curKnife && playerKnifePool.IsSpawned(curKnife.transform))
        {
            Debug.Log("Recover a knife");
            playerKnifePool.Despawn(curKnife.transform);
        }
    }

    public void RecoverAllObj()
    {
        targetPool.DespawnAll();
        fruitPool.DespawnAll();
        stageKnifePool.DespawnAll();
        playerKnifePool.DespawnAll();
        monsterPool.DespawnAll();
    }

    /// <summary>
    /// Maps an object type to its pool and despawns the object after delay seconds (1.5 by
    /// default), but only if that pool reports it as spawned.
    /// </summary>
    public void RecoverObj(Transform obj, GameData.ObjType type, float delay = 1.5f)
    {
        SpawnPool pool = null;
        switch (type)
        {
            case GameData.ObjType.TATGET:
                pool = targetPool;
                break;
            case GameData.ObjType.FRUIT:
                pool = fruitPool;
                break;
            case GameData.ObjType.ORIGIN_KNIFE:
                pool = stageKnifePool;
                break;
            case GameData.ObjType.PLAYER_KNIFE:
                pool = playerKnifePool;
                break;
            case GameData.ObjType.MONSTER:
                pool = monsterPool;
                break;
        }

        if (pool.IsSpawned(obj))
        {
            pool.Despawn(obj, delay);
        }
    }

    /// <summary>
    /// A normal stage goes straight on to the next one. A boss stage does the same only if its
    /// reward knife is already owned; otherwise it stops at the reward panel.
    /// </summary>
    public void StageWin()
    {
        curTarget.BeDestroy();
        PlayerDataOperator.SavePlayerData(playerData);
        FBOperator.instance.SendPassLevelEvent(curStageID.ToString());
        if (curStageInfo.eStageType != StageInfo.StageType.BOSS)
        {
            StartNextStage();
        }
        else if (curStageInfo.eStageType == StageInfo.StageType.BOSS && playerData.ownKnifeIndex.Contains(curStageInfo.rewardKnifeIndex))
        {
            StartNextStage();
        }
        else
        {
            UIManager.instance.rewardPanel.ShowRewardPanel();
        }
    }

    public void StartNextStage()
    {
        // If there is no next stage, it returns early; LoadStageInfo has already shown the result
        // panel.
        bool b = LoadStageInfo(curStageID + 1);
        if (!b)
        {
            return;
        }
        // StartStage waits 1 s, or 2.2 s on boss stages, so the banner (shown after 1 s, for 2 s)
        // plays first.
        float delay = 1f;
        if (curStageInfo.eStageType == StageInfo.StageType.BOSS)
        {
            //播放Boss关动画
            delay = 2.2f;
            bossFightAnimator.PlayBossFightAnimation();
        }
        Invoke("StartStage", delay);
    }

    /// <summary>
    /// Must be run with StartCoroutine; the dust is despawned 1.2 s after it spawns.
    /// </summary>
    public IEnumerator ShowDust()
    {
        Transform dust = dustPool.Spawn("Particle_dust");
        yield return new WaitForSeconds(1.2f);
        dustPool.Despawn(dust);
    }

    public void StagePassJudgement()
    {
        // Judgement waits 0.05 s instead of running inside the hit that called it, and runs once
        // when the knife that sticks also kills a monster.
        if (!IsInvoking("Judge"))
            Invoke("Judge", 0.05f);
    }

    private void Judge()
    {

        // A win needs both counters at zero or below. Knives used up with monsters left is a loss.
        // With knives still left, neither branch runs and play continues.
        if (leftKnifeCount <= 0 && leftMonsterCount <= 0)
        {
            Debug.Log("关卡胜利");
            StageWin();
        }
        else if (leftKnifeCount <= 0 && leftMonsterCount > 0)
        {
            Debug.Log("JudgeFail---------leftKnife:" + leftKnifeCount + "leftMonsterCount:" + leftMonsterCount);
            StageLose();
        }
    }

    public void StageLose()
    {
        // Each loss costs one life. The lose panel shows unless the video has already been shown
        // and no lives remain. In that case the result panel follows after 1.2 s and
        // videoHasShowed is reset.
        playerLife--;

        UIManager.instance.gamingPanel.RefreshLife();
        Debug.Log("关卡失败");
        soundPlayer.PlayOneShot(ResManager.instance.failSound);//播放游戏失败音效
        if (!instance.videoHasShowed || instance.playerLife > 0)
        {
            UIManager.instance.gamingPanel.HideGamingPanel();
            UIManager.instance.losePanel.ShowLosePanel();
        }
        else if (instance.videoHasShowed && instance.playerLife <= 0)
        {
            Invoke("DalayShowResult", 1.2f);
            instance.videoHasShowed = false;
        }

        //当怪物没有被完全消灭时，出现提示
        if (leftMonsterCount > 0)
        {
            UIManager.instance.tipPanel.TipMonsterAlive();
        }
    }



    void DalayShowResult()
    {
        instance.RecoverAllObj();//所有对象回收
        UIManager.instance.gamingPanel.HideGamingPanel();
        UIManager.instance.resultPanel.ShowResultPanel();
    }

    /// <summary>
    /// Runs after the revive video. With 0 knives and exactly 1 monster left, the last knife in the
    /// target's list is recovered after 0.1 s, one knife is given back and a new one is spawned.
    /// With 0 knives and 2 monsters, the stage restarts. With 2 knives and 1 monster, only a new
    /// knife is spawned.
    /// </summary>
    public void AdFinish()
    {
        if (instance.leftKnifeCount == 0 && instance.leftMonsterCount == 1)
        {
            var knife = instance.curTarget.knifeScripts[instance.curTarget.knifeScripts.Count - 1].transform;
            instance.RecoverObj(knife, GameData.ObjType.PLAYER_KNIFE, 0.1f);
            instance.leftKnifeCount++;
            instance.SpawnKnife();

            UIManager.instance.gamingPanel.RefreshKnifeBar();

        }
        else if (instance.leftMonsterCount > instance.leftKnifeCount)
        {
            instance.RecoverAllObj();
            instance.RestartGame(instance.curStageID);
        }
        else if (instance.leftMonsterCount <= instance.leftKnifeCount)
        {
            instance.SpawnKnife();
        }
    }

    void OnApplicationQuit()
    {
        // Progress is also saved when the app quits.
        PlayerDataOperator.SavePlayerData(playerData);
    }
}
