/*
 * Builds the game's two scenes in code and registers each builder with SceneManager under its
 * scene name. The logo scene holds the logo panel and the BuglySDKObj, FBOperator and
 * IronAdManager objects. The main scene holds the game manager, the UI manager with its panels,
 * the resource manager, the boss animator and six spawn pools. Small helpers create named objects
 * and components, so each builder only wires the fields the game scripts read; sprites and clips
 * carry just a name. Pool objects such as targets and knives are not built here: their builder
 * functions are handed to the pools, which call them when they spawn.
 */
using System.Collections.Generic;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Maps each scene name to its builder. The names must match those passed to
    /// SceneManager.LoadSceneAsync, such as "LogoScene" in Program.Main.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register("LogoScene", BuildLogoScene);
        SceneManager.Register("MainScene", BuildMainScene);
    }

    /// <summary>
    /// With a parent, the new object is reparented and placed at local position zero, at the
    /// parent's origin; a null parent leaves a root object. Passing active as false creates it
    /// inactive.
    /// </summary>
    static GameObject Node(Transform parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
            go.transform.localPosition = Vector3.zero;
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each component gets its own new object, named name and placed under parent, and the
    /// component is returned rather than the object.
    /// </summary>
    static T Add<T>(Transform parent, string name, bool active = true) where T : Component, new()
    {
        return Node(parent, name, active).AddComponent<T>();
    }

    static Text Txt(Transform parent, string name, string text, bool active = true)
    {
        var t = Add<Text>(parent, name, active);
        t.text = text;
        return t;
    }

    /// <summary>
    /// Every button object also carries an Image, which callers can reach through
    /// GetComponent&lt;Image&gt;(), as ShootButton does to clear its color.
    /// </summary>
    static Button Btn(Transform parent, string name, System.Action click)
    {
        var go = Node(parent, name);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    /// <summary>
    /// Children are named mark plus index, so Bar(t, "KnifeBar", "KnifeMark", 10) gives Images
    /// KnifeMark0 through KnifeMark9.
    /// </summary>
    static GameObject Bar(Transform parent, string name, string mark, int count)
    {
        var bar = Node(parent, name);
        for (int i = 0; i < count; i++)
        {
            Add<Image>(bar.transform, mark + i);
        }
        return bar;
    }

    /// <summary>
    /// A clip that has only a name, with no audio data.
    /// </summary>
    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// LogoPanel, FBOperator and IronAdManager get a DontDestroy component; BuglySDKObj does not.
    /// The mask starts fully transparent through Color.clear.
    /// </summary>
    static void BuildLogoScene()
    {
        var logo = Add<LogoPanel>(null, "LogoPanel");
        logo.gameObject.AddComponent<DontDestroy>();
        logo.background = Add<Image>(logo.transform, "Background");
        logo.logo = Add<Image>(logo.transform, "Logo");
        logo.mask = Add<Image>(logo.transform, "Mask");
        logo.mask.color = Color.clear;
        Add<BuglySDKObj>(null, "BuglySDKObj");
        Add<FBOperator>(null, "FBOperator").gameObject.AddComponent<DontDestroy>();
        Add<IronAdManager>(null, "IronAdManager").gameObject.AddComponent<DontDestroy>();
    }

    /// <summary>
    /// StartPanel, ResultPanel and the boss animator start inactive; the other panels start active.
    /// Order matters where one part uses another: the knife toggles reuse playerUsingKnifePic, and
    /// the final-level tip is placed under the result panel, so both must exist first.
    /// </summary>
    static void BuildMainScene()
    {
        var gm = Add<GameManager>(null, "GameManager");
        gm.soundPlayer = gm.gameObject.AddComponent<AudioSource>();
        gm.objectPool = Node(null, "ObjectPool").transform;

        var ui = Add<UIManager>(null, "UIManager");
        var u = ui.transform;

        var start = ui.startPanel = Add<StartPanel>(u, "StartPanel", false);
        start.upPart = Node(start.transform, "UpPart").transform;
        // UpPart starts 800 units above the panel's origin and DownPart 800 below it.
        start.upPart.localPosition = new Vector3(0, 800, 0);
        start.downPart = Node(start.transform, "DownPart").transform;
        start.downPart.localPosition = new Vector3(0, -800, 0);
        start.bestRecord = Add<Image>(start.upPart, "BestRecord").transform;
        start.record = Txt(start.bestRecord, "Record", "0");
        start.startButton = Btn(start.downPart, "StartButton", start.StartButtonClick);
        Btn(start.downPart, "ChangeKnifeButton", start.ChangeKnifeBtnClick);
        Btn(start.downPart, "ShareButton", start.ShareBtnClick);
        Btn(start.downPart, "RateButton", start.RateBtnClick);

        var gaming = ui.gamingPanel = Add<GamingPanel>(u, "GamingPanel");
        var t = gaming.transform;
        gaming.knifeBar = Bar(t, "KnifeBar", "KnifeMark", 10);
        gaming.stageBar = Bar(t, "StageBar", "StageMark", 5);
        // BossMark is added after the five StageMark children, making it the sixth child of
        // StageBar.
        Add<Image>(gaming.stageBar.transform, "BossMark");
        gaming.stageText = Txt(t, "StageText", "");
        gaming.heart = Add<Image>(t, "Heart").transform;
        gaming.lifeText = Txt(t, "LifeText", "");
        gaming.fruitBar = Bar(t, "FruitBar", "FruitMark", 8);
        gaming.shootButton = Btn(t, "ShootButton", gaming.ShootButtonClick);
        // Only the shoot button's Image is made transparent; its Button and listener stay as
        // built.
        gaming.shootButton.GetComponent<Image>().color = Color.clear;

        var lose = ui.losePanel = Add<LosePanel>(u, "LosePanel");
        lose.objs = Node(lose.transform, "Objs").transform;
        lose.stageText = Txt(lose.objs, "StageText", "");
        lose.ShowPicAdButton = Btn(lose.objs, "PicAdButton", lose.ShowPicAd);
        lose.ShowVideoAdButton = Btn(lose.objs, "VideoAdButton", lose.ShowVideoAd);
        lose.cancelButton = Btn(lose.objs, "CancelButton", lose.CancelBtnClick);

        var reward = ui.rewardPanel = Add<RewardPanel>(u, "RewardPanel");
        reward.objs = Node(reward.transform, "Objs").transform;
        reward.knifeImage = Add<Image>(reward.objs, "RewardKnife");
        Btn(reward.objs, "EquipButton", reward.EquipBtnClick);
        Btn(reward.objs, "PassButton", reward.PassBtnClick);

        var result = ui.resultPanel = Add<ResultPanel>(u, "ResultPanel", false);
        result.objs = Node(result.transform, "Objs").transform;
        result.levelObj = Node(result.objs, "LevelObj").transform;
        result.levelText = Txt(result.levelObj, "LevelText", "");
        result.buttons = Node(result.objs, "Buttons").transform;
        Btn(result.buttons, "RestartButton", result.RestartBtnClick);
        Btn(result.buttons, "BackButton", result.BackBtnClick);
        result.newRecor = Add<Image>(result.objs, "NewRecord").transform;

        var choose = ui.chooseKnifePanel = Add<ChooseKnifePanel>(u, "ChooseKnifePanel");
        choose.objs = Node(choose.transform, "Objs").transform;
        // The chooser's contents start 1000 units to the right of its origin.
        choose.objs.localPosition = new Vector3(1000, 0, 0);
        choose.backButton = Btn(choose.objs, "ChooseBackButton", choose.BackBtnClick).transform;
        choose.playerUsingKnifePic = Add<Image>(choose.objs, "UsingKnife");
        choose.toggleRoot = Node(choose.objs, "Toggles").transform;
        var group = choose.toggleRoot.gameObject.AddComponent<ToggleGroup>();
        // One toggle per knife, named Knife0 upward, so "tap Knife3" can reach one. All toggles
        // share one ToggleGroup on the Toggles object. Each toggle's Image and Toggle sit on the
        // same object as its KnifeToggleInScroll.
        for (int i = 0; i < GameData.totalKnifeCount; i++)
        {
            var k = Add<KnifeToggleInScroll>(choose.toggleRoot, "Knife" + i);
            k.usingKnifePic = choose.playerUsingKnifePic;
            k.knifePic = k.gameObject.AddComponent<Image>();
            k.toggle = k.gameObject.AddComponent<Toggle>();
            k.toggle.group = group;
            k.toggle.onValueChanged.AddListener(k.ValueChanged);
            k.lockedNode = Node(k.transform, "Locked");
            k.unlockedNode = Node(k.transform, "Unlocked");
        }

        var tip = ui.tipPanel = Add<TipPanel>(u, "TipPanel");
        tip.killMonster = Txt(tip.transform, "KillMonster", "KILL THE MONSTERS!", false);
        tip.killMonster.color = Color.clear;
        tip.monsterAlive = Txt(tip.transform, "MonsterAlive", "MONSTERS STILL ALIVE!", false);
        tip.monsterAlive.color = Color.clear;
        // This tip is parented to the result panel, not the tip panel, and only its GameObject is
        // stored.
        tip.finialLevelTip = Txt(result.transform, "FinalLevelTip", "ALL LEVELS CLEARED!", false).gameObject;

        var res = Add<ResManager>(null, "ResManager");
        res.knifePic = new List<Sprite>();
        // One sprite per knife, named knife_0 to knife_(totalKnifeCount - 1) in index order, the
        // same count as the toggles above.
        for (int i = 0; i < GameData.totalKnifeCount; i++)
        {
            res.knifePic.Add(new Sprite { name = "knife_" + i });
        }
        res.targetHitSound = new List<AudioClip>();
        // One hit sound per TargetType value, named by the value's integer, in the order
        // Enum.GetValues gives, which is sorted by value.
        foreach (var type in System.Enum.GetValues<GameData.TargetType>())
        {
            res.targetHitSound.Add(Clip("target_hit_" + (int)type));
        }
        res.normalDestroySound = Clip("normal_destroy");
        res.specialDestroySound = Clip("special_destroy");
        res.failSound = Clip("fail");
        res.gameOverSound = Clip("game_over");

        // The boss animator's own object starts inactive, and the game manager reaches it only
        // through gm.bossFightAnimator.
        var boss = Add<BossFightAnimator>(null, "BossFightAnimator", false);
        boss.soundPlayer = boss.gameObject.AddComponent<AudioSource>();
        boss.animationName = "animation";
        boss.skeletonAnimation = boss.gameObject.AddComponent<SkeletonAnimation>();
        boss.bossFightAudio = Clip("boss_fight");
        gm.bossFightAnimator = boss;

        // StageKnife and PlayerKnife share the prefab name Knife and the same builder, so their
        // knives are built alike but kept in separate pools. The lambdas delay BuildNode until a
        // pool needs a new instance.
        Pool("Target", "Target", BuildTarget);
        Pool("StageKnife", "Knife", BuildKnife);
        Pool("Fruit", "FruitNode", () => BuildNode<Fruit>("FruitNode", "fruit", GameData.ObjType.FRUIT));
        Pool("Monster", "MonsterNode", () => BuildNode<Monster>("MonsterNode", "monster", GameData.ObjType.MONSTER));
        Pool("PlayerKnife", "Knife", BuildKnife);
        Pool("Dust", "Particle_dust", BuildDust);
    }

    /// <summary>
    /// Creates a root object named name + "Pool", such as TargetPool, holding a SpawnPool with
    /// poolName set to name. It stores build under the prefab name as the function that makes a new
    /// instance.
    /// </summary>
    static void Pool(string name, string prefab, System.Func<Transform> build)
    {
        var pool = Add<SpawnPool>(null, name + "Pool");
        pool.poolName = name;
        pool.prefabs[prefab] = build;
    }

    /// <summary>
    /// The target goes on layer 8 with a kinematic body and a circle collider of radius 3.5. Its
    /// skeleton sits under SpinePartMain, whose own body has gravity scale zero. The knife and
    /// fruit lists start empty.
    /// </summary>
    static Transform BuildTarget()
    {
        var target = Add<Target>(null, "Target");
        var go = target.gameObject;
        go.layer = 8;
        target.body = go.AddComponent<Rigidbody2D>();
        target.body.isKinematic = true;
        go.AddComponent<CircleCollider2D>().radius = 3.5f;
        target.soundPlayer = go.AddComponent<AudioSource>();
        target.spinePartMain = Node(go.transform, "SpinePartMain").transform;
        target.spinePartMainRigidbody = target.spinePartMain.gameObject.AddComponent<Rigidbody2D>();
        target.spinePartMainRigidbody.gravityScale = 0;
        target.skeletonAnimation = Add<SkeletonAnimation>(target.spinePartMain, "TargetSkeleton");
        target.flashPic = Add<SpriteRenderer>(go.transform, "FlashPic");
        target.flashPic.color = Color.clear;
        target.appearAudio = Clip("target_appear");
        target.idelAnimationName = "idle";
        target.destroyAnimationName = "";
        target.knifeScripts = new List<Knife>();
        target.fruitScripts = new List<Attachment>();
        return go.transform;
    }

    /// <summary>
    /// Knives go on layer 9, targets on 8 and fruit and monster nodes on 10. The knife's box
    /// collider is 0.8 by 2, and its sprite starts as knife_0, the first name in res.knifePic.
    /// </summary>
    static Transform BuildKnife()
    {
        var knife = Add<Knife>(null, "Knife");
        var go = knife.gameObject;
        go.layer = 9;
        knife.knifeBody = go.AddComponent<Rigidbody2D>();
        knife.knifeBody.isKinematic = true;
        knife.knifeCollider = go.AddComponent<BoxCollider2D>();
        knife.knifeCollider.size = new Vector2(0.8f, 2);
        knife.soundPlayer = go.AddComponent<AudioSource>();
        knife.knifePic = Add<SpriteRenderer>(go.transform, "KnifePic");
        knife.knifePic.sprite = new Sprite { name = "knife_0" };
        knife.factor = 90;
        knife.hitKnifeAudio = Clip("hit_knife");
        knife.flyAudio = Clip("knife_fly");
        return go.transform;
    }

    /// <summary>
    /// Makes a child with a named sprite and a Rigidbody2D and returns the body; WholeObj, LeftBody
    /// and RightBody all come from here.
    /// </summary>
    static Rigidbody2D Piece(Transform parent, string name, string sprite, bool active)
    {
        var go = Node(parent, name, active);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
        return go.AddComponent<Rigidbody2D>();
    }

    /// <summary>
    /// The trigger box is 1 by 1 at offset (0, 4.2), centred where WholeObj sits at local (0, 4.2).
    /// The left and right pieces start inactive with sprites named sprite plus "_left" or "_right",
    /// for example fruit_left.
    /// </summary>
    static Transform BuildNode<T>(string name, string sprite, GameData.ObjType type) where T : Attachment, new()
    {
        var node = Add<T>(null, name);
        var t = node.transform;
        node.gameObject.layer = 10;
        var box = node.gameObject.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        box.size = new Vector2(1, 1);
        box.offset = new Vector2(0, 4.2f);
        node.wholeObjBody = Piece(t, "WholeObj", sprite, true);
        node.wholeObj = node.wholeObjBody.gameObject;
        node.wholeObj.transform.localPosition = new Vector3(0, 4.2f, 0);
        node.leftBody = Piece(t, "LeftBody", sprite + "_left", false);
        node.rightBody = Piece(t, "RightBody", sprite + "_right", false);
        node.soundPlayer = node.gameObject.AddComponent<AudioSource>();
        node.eObjType = type;
        node.beHitAudio = Clip(sprite + "_hit");
        return t;
    }

    /// <summary>
    /// Dust gets only a sprite renderer, with no body or collider.
    /// </summary>
    static Transform BuildDust()
    {
        var dust = Add<SpriteRenderer>(null, "Particle_dust");
        dust.sprite = new Sprite { name = "dust" };
        return dust.transform;
    }
}
