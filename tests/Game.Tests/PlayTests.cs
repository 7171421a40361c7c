/*
 * Tests the save file, stage set-up, throwing and stage judging against a temporary save folder.
 * PlayerDataTests round-trip the save file through PlayerDataOperator alone. StageTests start a
 * stage, then either throw or set the manager's counters by hand, advancing time with wait
 * commands. They then check counters, panel state and the text Commands.Screen reports. StartGame
 * zeroes each stage's spin speed, so a throw lands at the bottom angle that Aim sets.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerDataTests : GameTest
{
    [Fact]
    public void SavedDataLoadsBack()
    {
        var data = new PlayerData { reachedStage = 7, usingKnifeIndex = 9 };
        data.ownKnifeIndex.Add(9);
        PlayerDataOperator.SavePlayerData(data);

        var loaded = PlayerDataOperator.LoadPlayerData();
        Assert.Equal(7, loaded.reachedStage);
        Assert.Equal(9, loaded.usingKnifeIndex);
        // A new PlayerData already owns knives 0 to 7. Adding 9 extends that list rather than
        // replacing it, so 9 comes last.
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, 9 }, loaded.ownKnifeIndex);
    }

    [Fact]
    public void NoSaveGivesNewPlayer()
    {
        // The temp folder is fresh for each test, so there is no save. Loading gives stage 0,
        // knife 0 and the eight default knives.
        var loaded = PlayerDataOperator.LoadPlayerData();
        Assert.Equal(0, loaded.reachedStage);
        Assert.Equal(0, loaded.usingKnifeIndex);
        Assert.Equal(Enumerable.Range(0, 8), loaded.ownKnifeIndex);
    }
}

public class StageTests : GameTest
{
    /// <summary>
    /// Marks come back in hierarchy order. Their colour or scale shows each mark's state.
    /// </summary>
    static Image[] Marks(GameObject bar) => bar.GetComponentsInChildren<Image>();

    [Fact]
    public void StartButtonShowsStageOne()
    {
        Launch();
        Assert.Contains("Record text \"0\"", Commands.Screen());
        Run("tap StartButton", "wait 1");

        var screen = Commands.Screen();
        Assert.Contains("StageText text \"LEVEL 1\"", screen);
        // LifeText shows one fewer than playerLife: 3 lives read "X 2".
        Assert.Contains("LifeText text \"X 2\"", screen);
        Assert.Contains("skeleton skin target_0", screen);
        Assert.Equal(3, Game.playerLife);
        Assert.Equal(0, Game.fruitCount);
        Assert.Single(Game.curTarget.knifeScripts);
        Assert.Equal(2, Game.curTarget.fruitScripts.OfType<Fruit>().Count());
        Assert.Single(Game.curTarget.fruitScripts.OfType<Monster>());
        // One white mark per knife: six marks for the six knives of stage 1. The first stage-bar
        // mark takes the current-stage colour.
        Assert.Equal(6, Marks(UI.gamingPanel.knifeBar).Count(m => m.color.Equals(Color.white)));
        Assert.Equal(new Color(1, 0.15f, 0.25f, 1), Marks(UI.gamingPanel.stageBar)[0].color);
        Assert.Equal(GameData.targetPos, Game.curTarget.transform.position);
    }

    [Fact]
    public void KnifeSticksTurnsWithTargetAndNextAppears()
    {
        StartGame();
        var knife = Game.curKnife;
        AimClear();
        // The second tap comes while the first knife is still flying and must not throw again: the
        // count drops only from 6 to 5.
        Run("tap ShootButton", "tap ShootButton", "wait 0.3");
        Assert.Equal(5, Game.leftKnifeCount);
        Assert.Equal(Knife.KnifeState.IN_TARGET, knife.eKnifeState);
        Assert.Equal(Game.curTarget.transform, knife.transform.parent);
        // Mark 5, the last of six, turns black, so the bar empties from its end.
        Assert.Equal(Color.black, Marks(UI.gamingPanel.knifeBar)[5].color);
        Assert.NotEqual(knife, Game.curKnife);
        Assert.Equal(Knife.KnifeState.READY, Game.curKnife.eKnifeState);

        // Gap handles wrap-around. For example, Gap(170, -100) = |(270 + 540) % 360 - 180| = |90 -
        // 180| = 90. So a 90 degree turn of the target moves the stuck knife by 90, within two
        // decimal places.
        float angle = AngleOf(knife.transform.position);
        Game.curTarget.transform.Rotate(Vector3.forward, 90);
        Assert.Equal(90, Gap(AngleOf(knife.transform.position), angle), 2);
    }

    [Fact]
    public void KnifeIntoKnifeFallsAndLoses()
    {
        StartGame();
        var knife = Game.curKnife;
        // A fresh stage 1 target holds exactly one stuck knife, so index 0 is it.
        Aim(AngleOf(Game.curTarget.knifeScripts[0].transform.position));
        Throw();

        Assert.Equal(Knife.KnifeState.HIT_KNIFE, knife.eKnifeState);
        Assert.Equal(2, Game.playerLife);
        // Hitting a knife costs a life at once but no knife: the count stays at 6.
        Assert.Equal(6, Game.leftKnifeCount);
        Run("wait 1");
        // After 1 s the bounced knife has fallen below y = -8.5, and the lose panel is up.
        Assert.True(knife.transform.position.y < -8.5f);
        Assert.True(UI.losePanel.gameObject.activeSelf);
    }

    [Fact]
    public void KnifeCutsFruitAndEighthGivesLife()
    {
        StartGame();
        var fruits = Game.curTarget.fruitScripts.OfType<Fruit>().ToList();
        ThrowAt(fruits[0]);
        Assert.Equal(1, Game.fruitCount);
        Assert.False(fruits[0].wholeObj.activeSelf);
        Assert.True(fruits[0].leftBody.gameObject.activeSelf);
        Assert.Equal(2, Marks(UI.gamingPanel.fruitBar).Count(m => m.color.a == 1));

        // Setting the count to 7 makes the next cut the eighth, which adds a life. Lives go from 3
        // to 4, shown as "X 3".
        Game.fruitCount = 7;
        ThrowAt(fruits[1]);
        Assert.Equal(8, Game.fruitCount);
        Assert.Equal(4, Game.playerLife);
        Assert.Contains("LifeText text \"X 3\"", Commands.Screen());
    }

    [Fact]
    public void AttachmentActsOncePerSpawn()
    {
        StartGame();
        var fruit = Game.curTarget.fruitScripts.OfType<Fruit>().First();
        // A second hit and a fall after the first hit add nothing. Only ReInit lets the same fruit
        // count again.
        fruit.BeHit();
        fruit.BeHit();
        fruit.Fall();
        Assert.Equal(1, Game.fruitCount);
        fruit.ReInit();
        fruit.BeHit();
        Assert.Equal(2, Game.fruitCount);
    }

    [Fact]
    public void KnifeKillsMonster()
    {
        StartGame();
        var monster = Game.curTarget.fruitScripts.OfType<Monster>().Single();
        ThrowAt(monster);
        Assert.Equal(0, Game.leftMonsterCount);
        Assert.False(monster.isInTarget);
        // A killed monster leaves the target and goes back under the object pool.
        Assert.Equal(Game.objectPool, monster.transform.parent);
    }

    [Fact]
    public void LastKnifeWithMonsterAliveLoses()
    {
        StartGame();
        // ThrowClear aims away from monsters, so the knives run out with the monster still alive.
        while (Game.leftKnifeCount > 0)
            ThrowClear();
        Run("wait 1");
        Assert.Equal(2, Game.playerLife);
        Assert.True(UI.losePanel.gameObject.activeSelf);
        Assert.True(UI.tipPanel.monsterAlive.gameObject.activeSelf);
    }

    [Fact]
    public void WinningStartsNextStage()
    {
        StartGame();
        WinStage();
        // The win is recorded at once. The target is marked for destroy, the pass event is logged
        // and reachedStage 1 is saved before stage 2 loads.
        Assert.True(Game.curTarget.beDestroy);
        Assert.Contains("Facebook: app event pass_level [level, 1]", output.ToString());
        Assert.Equal(1, PlayerDataOperator.LoadPlayerData().reachedStage);

        Run("wait 1");
        Assert.Equal(2, Game.curStageID);
        Assert.False(Game.curTarget.beDestroy);
        // Stage 2 starts with two knives already stuck in its target.
        Assert.Equal(2, Game.curTarget.knifeScripts.Count(k => k.transform.parent == Game.curTarget.transform));
        Assert.Contains("StageText text \"LEVEL 2\"", Commands.Screen());
        Assert.Equal(2, PlayerDataOperator.LoadPlayerData().reachedStage);
    }

    [Fact]
    public void WinBeforeBossPlaysBossAnimation()
    {
        StartGame(5);
        WinStage();
        // The boss animation and tip show 1.1 s after the stage 5 win. By 2.3 s, stage 6 has
        // loaded with its own target skin.
        Run("wait 1.1");
        Assert.True(Game.bossFightAnimator.gameObject.activeSelf);
        Assert.True(UI.tipPanel.killMonster.gameObject.activeSelf);
        Run("wait 1.2");
        Assert.Equal(6, Game.curStageID);
        Assert.Contains("skeleton skin target_12", Commands.Screen());
    }

    [Fact]
    public void WinningLastStageShowsResult()
    {
        StartGame(10);
        WinStage();
        Run("wait 1");
        Assert.True(UI.resultPanel.gameObject.activeSelf);
        // The final-level tip shows on the result after stage 10 and is gone from the screen after
        // a restart.
        Assert.True(UI.tipPanel.finialLevelTip.activeSelf);
        Assert.Contains("LevelText text \"10\"", Commands.Screen());
        Run("tap RestartButton", "wait 1");
        Assert.DoesNotContain("FinalLevelTip", Commands.Screen());
    }

    [Fact]
    public void ReusedTargetHoldsOnlyItsOwnKnives()
    {
        StartGame();
        var first = Game.curTarget;
        // Wins stages until the manager hands back the first target object, stopping at stage 5.
        // It then checks that the target holds only knives parented to it.
        do
        {
            WinStage();
            Run("wait 1");
        }
        while (Game.curTarget != first && Game.curStageID < 5);
        Assert.Same(first, Game.curTarget);
        Assert.All(Game.curTarget.knifeScripts, k => Assert.Equal(Game.curTarget.transform, k.transform.parent));
        WinStage();
        Run("wait 2");
        foreach (var knife in Game.curTarget.knifeScripts)
        {
            // After the next win and 2 s, each stuck knife sits 3.5 units from the target centre
            // in the x-y plane.
            var d = knife.transform.position - Game.curTarget.transform.position;
            Assert.Equal(3.5f, System.MathF.Sqrt(d.x * d.x + d.y * d.y), 2);
        }
    }

    [Fact]
    public void LastKnifeKillingMonsterIsJudgedOnce()
    {
        // Stage 4 has two monsters, so a last knife that kills only one still loses. Lives fall by
        // one, from 3 to 2, so the stage is judged once.
        StartGame(4);
        for (int i = 0; i < 10 && Game.leftKnifeCount > 1; i++)
            ThrowClear();
        ThrowAt(Game.curTarget.fruitScripts.OfType<Monster>().First());
        Run("wait 1");
        Assert.Equal(2, Game.playerLife);

        // On stage 6 the last knife kills the last monster, so the stage is won once and Equip
        // leads to stage 7.
        StartGame(6);
        var monsters = Game.curTarget.fruitScripts.OfType<Monster>().ToList();
        foreach (var monster in monsters.Skip(1))
            ThrowAt(monster);
        for (int i = 0; i < 10 && Game.leftKnifeCount > 1; i++)
            ThrowClear();
        ThrowAt(monsters[0]);
        Run("wait 1.5", "tap EquipButton", "wait 1.5");
        Assert.Equal(7, Game.curStageID);
    }

    [Fact]
    public void JudgeWaitsWinsOrLoses()
    {
        StartGame();
        // With a knife left, judgement does nothing.
        Game.leftKnifeCount = 1;
        Game.StagePassJudgement();
        Run("wait 0.1");
        Assert.False(Game.curTarget.beDestroy);
        Assert.Equal(3, Game.playerLife);

        // With no knife left and a monster alive, judgement costs a life.
        Game.leftKnifeCount = 0;
        Game.StagePassJudgement();
        Run("wait 0.1");
        Assert.Equal(2, Game.playerLife);

        // With no monster left, judgement wins and marks the target for destroy.
        Game.leftMonsterCount = 0;
        Game.StagePassJudgement();
        Run("wait 0.1");
        Assert.True(Game.curTarget.beDestroy);
    }

    [Fact]
    public void LoadingPastLastStageShowsResult()
    {
        StartGame();
        // There are ten stages. Loading 11 fails, leaves stage 10 current and shows the result
        // panel instead of the game.
        Assert.False(Game.LoadStageInfo(11));
        Assert.Equal(10, Game.curStageID);
        Assert.True(UI.resultPanel.gameObject.activeSelf);
        Assert.False(UI.gamingPanel.gameObject.activeSelf);
    }

    [Fact]
    public void StageBarCyclesWithBossSlot()
    {
        StartGame(6);
        var marks = Marks(UI.gamingPanel.stageBar);
        // At stage 6 the first five marks are scaled to zero and the sixth, the boss slot, to full
        // size. At stage 7 the bar starts again with its first mark coloured.
        Assert.All(marks.Take(5), m => Assert.Equal(Vector3.zero, m.transform.localScale));
        Assert.Equal(Vector3.one, marks[5].transform.localScale);

        Game.RestartGame(7);
        Assert.Equal(new Color(1, 0.15f, 0.25f, 1), marks[0].color);
        Assert.All(marks.Skip(1), m => Assert.Equal(Color.white, m.color));
        Assert.Contains("StageText text \"LEVEL 7\"", Commands.Screen());
    }
}
