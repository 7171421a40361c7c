/*
 * Drives the lose flow through the shared GameTest helpers. Each test starts a game and forces a
 * loss by throwing onto a knife already stuck in the target. It then taps the lose, result or
 * reward panel buttons and checks panel state, screen text and the console log. Time moves only
 * through Run with "wait", so every asserted state is the one reached after those waits. Log
 * assertions read the StringWriter that the base class routes Console output into.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoseTests : GameTest
{
    // Throws into a knife on the target and waits for the lose panel to pop in.
    private static void Lose()
    {
        // Only knives parented to the target are stuck in it. First throws if there are none, so
        // this needs a stage that starts with a knife in its target.
        var target = Game.curTarget;
        Aim(AngleOf(target.knifeScripts.First(k => k.transform.parent == target.transform).transform.position));
        Throw();
        // The 1.5 s wait lets the lose panel finish popping in, so callers can check its final
        // scale right away.
        Run("wait 1.5");
    }

    /// <summary>
    /// activeSelf is the object's own flag, not whether it shows through its parents.
    /// </summary>
    private static bool Active(Component c) => c.gameObject.activeSelf;

    [Fact]
    public void LosePanelPopsInWithStageAndPicAd()
    {
        StartGame(2);
        Lose();
        Assert.True(Active(UI.losePanel));
        Assert.Equal(Vector3.one, UI.losePanel.objs.localScale);
        Assert.Contains("StageText text \"2\"", Commands.Screen());
        Assert.True(Active(UI.losePanel.ShowPicAdButton));
        Assert.False(Active(UI.losePanel.ShowVideoAdButton));
        // The cancel button is still hidden 1.7 s after Lose returns and shown by 1.9 s. With
        // Lose's own 1.5 s, that is 3.2 s and 3.4 s after the throw.
        Run("wait 1.7");
        Assert.False(Active(UI.losePanel.cancelButton));
        Run("wait 0.2");
        Assert.True(Active(UI.losePanel.cancelButton));
    }

    [Fact]
    public void AdsContinueTheStage()
    {
        StartGame();
        var target = Game.curTarget;
        Lose();
        Run("tap PicAdButton", "wait 0.6");
        Assert.Contains("Facebook: app event watch_pic_ad", output.ToString());
        Assert.Contains("IronSource: show interstitial, closed", output.ToString());
        Assert.False(Active(UI.losePanel));
        Assert.True(Active(UI.gamingPanel));
        Assert.Same(target, Game.curTarget);
        // Six is the knife count a stage 1 start shows, so the throw that hit a knife cost no
        // knife.
        Assert.Equal(6, Game.leftKnifeCount);
        Assert.Equal(Knife.KnifeState.READY, Game.curKnife.eKnifeState);

        // With one life, the loss leaves none, so the panel offers the video ad instead of the
        // picture ad.
        Game.playerLife = 1;
        Lose();
        Run("tap VideoAdButton", "wait 0.6");
        Assert.Contains("Facebook: app event watch_video_ad", output.ToString());
        Assert.Contains("IronSource: show rewarded video, rewarded", output.ToString());
        Assert.False(Active(UI.losePanel));
        Assert.True(Active(UI.gamingPanel));
        // The rewarded video sets lives to 2. LifeText shows one fewer than playerLife, so it
        // reads "X 1".
        Assert.Equal(2, Game.playerLife);
        Assert.True(Game.videoHasShowed);
        Assert.Contains("LifeText text \"X 1\"", Commands.Screen());
        Assert.Equal(Knife.KnifeState.READY, Game.curKnife.eKnifeState);
    }

    [Fact]
    public void CancelShowsResultThenRestartOrBack()
    {
        StartGame(2);
        ThrowAt(Game.curTarget.fruitScripts.OfType<Fruit>().First());
        Lose();
        // The 2 s wait passes the 1.9 s the cancel button stays hidden, so the tap finds it.
        Run("wait 2", "tap CancelButton", "wait 1.5");
        Assert.Contains("Facebook: app event unwatch_pic_ad", output.ToString());
        Assert.False(Active(UI.losePanel));
        Assert.False(Active(Game.curTarget));
        Assert.True(Active(UI.resultPanel));
        Assert.Contains("LevelText text \"2\"", Commands.Screen());
        Assert.True(UI.resultPanel.newRecor.gameObject.activeSelf);

        // Restart goes back to stage 1 with 3 lives and no fruit, not to the stage that was lost.
        Run("tap RestartButton", "wait 1");
        Assert.Equal(1, Game.curStageID);
        Assert.Equal(3, Game.playerLife);
        Assert.Equal(0, Game.fruitCount);
        Assert.False(Active(UI.resultPanel));
        Assert.Contains("StageText text \"LEVEL 1\"", Commands.Screen());

        // A second loss at stage 1 shows no new-record mark. Back then shows the start panel,
        // still holding record 2 from the earlier run.
        Lose();
        Run("wait 2", "tap CancelButton", "wait 1.5");
        Assert.Contains("LevelText text \"1\"", Commands.Screen());
        Assert.False(UI.resultPanel.newRecor.gameObject.activeSelf);
        Run("tap BackButton", "wait 1");
        Assert.False(Active(UI.resultPanel));
        Assert.True(Active(UI.startPanel));
        Assert.Contains("Record text \"2\"", Commands.Screen());
    }

    [Theory]
    [InlineData("EquipButton", 8)]
    [InlineData("PassButton", 0)]
    public void BossWinOffersRewardKnife(string button, int knife)
    {
        // Stage 6 is the boss stage: winning it offers knife 8. Equip switches to knife 8, while
        // Pass keeps knife 0. Both lead to stage 7.
        StartGame(6);
        WinStage();
        Run("wait 1.5");
        Assert.True(Active(UI.rewardPanel));
        Assert.Contains("RewardKnife image knife_8", Commands.Screen());
        // The reward knife's toggle is already selectable while the offer is shown, before either
        // button is tapped.
        Assert.True(UI.chooseKnifePanel.knifeToggles[8].toggle.interactable);

        Run("tap " + button, "wait 1.5");
        Assert.False(Active(UI.rewardPanel));
        Assert.Equal(7, Game.curStageID);
        Assert.Equal(knife, Game.playerData.usingKnifeIndex);
        Assert.True(UI.chooseKnifePanel.knifeToggles[knife].toggle.isOn);
        Assert.Equal("knife_" + knife, Game.curKnife.knifePic.sprite.name);
    }

    [Fact]
    public void LossAfterVideoShowsLosePanelOnlyWhileLivesLast()
    {
        StartGame();
        // With the video already shown, a loss still costs a life and shows the panel while lives
        // remain. The loss of the last life skips straight to the result and clears the flag.
        Game.videoHasShowed = true;
        Lose();
        Assert.Equal(2, Game.playerLife);
        Assert.True(Active(UI.losePanel));

        Run("tap PicAdButton", "wait 0.6");
        Game.playerLife = 1;
        Lose();
        Assert.Equal(0, Game.playerLife);
        Assert.False(Active(UI.losePanel));
        Assert.False(Active(UI.gamingPanel));
        Assert.False(Active(Game.curTarget));
        Assert.True(Active(UI.resultPanel));
        Assert.False(Game.videoHasShowed);
    }

    [Fact]
    public void NoLifeLeftOffersVideoAdAndSkipsIt()
    {
        StartGame();
        Game.playerLife = 1;
        Lose();
        Assert.False(Active(UI.losePanel.ShowPicAdButton));
        Assert.True(Active(UI.losePanel.ShowVideoAdButton));
        // Cancelling the video offer logs only the video unwatch event, never the picture one.
        Run("wait 2", "tap CancelButton");
        Assert.Contains("Facebook: app event unwatch_video_ad", output.ToString());
        Assert.DoesNotContain("unwatch_pic_ad", output.ToString());
    }

    [Fact]
    public void AdFinishRestartsStageOrGivesLastKnifeBack()
    {
        // Every knife on stage 4 is thrown clear, so both monsters survive. The picture ad then
        // restarts the stage: 8 knives, 2 monsters and 3 knives on the target.
        StartGame(4);
        for (int i = 0; i < 10 && Game.leftKnifeCount > 0; i++)
            ThrowClear();
        Run("wait 1.5", "tap PicAdButton", "wait 1");
        var target = Game.curTarget;
        Assert.Equal(8, Game.leftKnifeCount);
        Assert.Equal(2, Game.leftMonsterCount);
        Assert.Equal(3, target.GetComponentsInChildren<Knife>().Length);

        // Once a monster has been killed, the second run-out ends differently. The ad only gives
        // back the last knife, hiding it and turning the first knife-bar mark white again.
        ThrowAt(target.GetComponentsInChildren<Monster>()[0]);
        for (int i = 0; i < 10 && Game.leftKnifeCount > 0; i++)
            ThrowClear();
        // Taken before the ad, so the test can check that this knife is the one removed.
        var last = target.knifeScripts.Last();
        Run("wait 1.5", "tap PicAdButton", "wait 0.6");
        Assert.Equal(1, Game.leftKnifeCount);
        Assert.False(Active(last));
        Assert.Equal(Knife.KnifeState.READY, Game.curKnife.eKnifeState);
        Assert.Equal(Color.white, UI.gamingPanel.knifeBar.GetComponentsInChildren<Image>()[0].color);
    }

    [Fact]
    public void OwnedBossKnifeSkipsReward()
    {
        // The save already owns knife 8 before launch, so the boss win skips the reward panel and
        // goes straight to stage 7.
        var data = new PlayerData();
        data.ownKnifeIndex.Add(8);
        PlayerDataOperator.SavePlayerData(data);
        StartGame(6);
        WinStage();
        Run("wait 1.5");
        Assert.False(Active(UI.rewardPanel));
        Assert.Contains("StageText text \"LEVEL 7\"", Commands.Screen());
    }
}
