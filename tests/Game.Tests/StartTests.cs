/*
 * Tests the launch sequence and start panel, driven by tap, wait and key commands through
 * Commands. They check logo and scene-load timing, the knife chooser, and share and rate events.
 * They also check escape-to-quit and that progress saved in the temporary folder carries over to a
 * later Launch. Log lines are read from the redirected console.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    /// <summary>
    /// Returns the indices of the knife toggles that are on. The tests expect exactly one.
    /// </summary>
    static int[] KnivesOn() => UI.chooseKnifePanel.knifeToggles.Where(k => k.Value.toggle.isOn).Select(k => k.Key).ToArray();

    [Fact]
    public void LaunchFadesLogoThenShowsStartPanel()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadSceneAsync("LogoScene");
        Run("wait 1");
        // At 1 s the logo alpha matches 0.5 to one decimal place and the game scene is not loaded.
        // The interstitial loads only after the game scene is up, by 2.1 s.
        Assert.Equal(0.5f, GameObject.Find("Logo").GetComponent<Image>().color.a, 1);
        Assert.Null(GameObject.Find("GameManager"));
        Assert.Contains("Bugly: init with app id ", output.ToString());
        Assert.Contains("Facebook: init", output.ToString());
        Assert.DoesNotContain("IronSource: load interstitial", output.ToString());

        Run("wait 1.1");
        Assert.NotNull(GameObject.Find("GameManager"));
        Assert.True(UI.startPanel.gameObject.activeSelf);
        Assert.Contains("IronSource: load interstitial", output.ToString());
        // By 3.8 s the start panel's parts have moved to y = 0 and the record has scaled to full
        // size.
        Run("wait 1.7");
        Assert.Equal(0, UI.startPanel.upPart.localPosition.y);
        Assert.Equal(0, UI.startPanel.downPart.localPosition.y);
        Assert.Equal(Vector3.one, UI.startPanel.bestRecord.localScale);
        Assert.Contains("Record text \"0\"", Commands.Screen());
    }

    [Fact]
    public void ChosenKnifeIsUsedInGame()
    {
        Launch();
        Run("tap ChangeKnifeButton", "wait 0.5");
        Assert.True(UI.chooseKnifePanel.isChooseKnifePanelIn);
        Assert.Equal(0, UI.chooseKnifePanel.objs.localPosition.x);
        Assert.Equal(new[] { 0 }, KnivesOn());
        Assert.Contains("UsingKnife image knife_0", Commands.Screen());

        // No tappable Knife12 exists, so that tap is only logged and knife 3 stays the one
        // selected.
        Run("tap Knife3", "tap Knife12");
        Assert.Contains("nothing to tap named Knife12", output.ToString());
        Assert.Equal(3, Game.playerData.usingKnifeIndex);
        Assert.Equal(new[] { 3 }, KnivesOn());
        Assert.Contains("UsingKnife image knife_3", Commands.Screen());

        Run("tap ChooseBackButton", "wait 0.5");
        Assert.False(UI.chooseKnifePanel.isChooseKnifePanelIn);
        Assert.False(UI.chooseKnifePanel.gameObject.activeSelf);
        Run("tap StartButton", "wait 1");
        Assert.Equal("knife_3", Game.curKnife.knifePic.sprite.name);
    }

    [Fact]
    public void ShareAndRateSendEventsAndOpenLinks()
    {
        Launch();
        Run("tap ShareButton", "tap RateButton");
        var log = output.ToString();
        Assert.Contains("Facebook: app event share", log);
        Assert.Contains("Facebook: share link " + GameData.androidUrl, log);
        Assert.Contains("Facebook: app event rate", log);
        Assert.Contains("Open URL: " + GameData.androidUrl, log);
    }

    [Fact]
    public void NewLaunchShowsKeptProgress()
    {
        StartGame(6);
        // Reads the reward index from the stage info rather than assuming one.
        int reward = Game.curStageInfo.rewardKnifeIndex;
        WinStage();
        Run("wait 1.5", "tap EquipButton", "wait 1.5");
        Assert.Equal(7, Game.curStageID);

        // The second Launch reloads the save: record 7 and the equipped reward knife.
        Launch();
        Assert.Equal("7", UI.startPanel.record.text);
        Assert.Equal(reward, Game.playerData.usingKnifeIndex);
        Assert.Equal(new[] { reward }, KnivesOn());
        Assert.True(UI.chooseKnifePanel.knifeToggles[reward].toggle.interactable);
        Run("tap StartButton", "wait 1");
        Assert.Equal("knife_" + reward, Game.curKnife.knifePic.sprite.name);
    }

    [Fact]
    public void LowerStageKeepsRecordAndWinSaves()
    {
        // The saved stage 5 stays while playing stage 1, so this is no new record. A win still
        // saves the knife chosen in memory.
        PlayerDataOperator.SavePlayerData(new PlayerData { reachedStage = 5 });
        StartGame();
        Assert.Equal(5, PlayerDataOperator.LoadPlayerData().reachedStage);
        Assert.False(Game.isNewRecord);

        Game.playerData.usingKnifeIndex = 3;
        WinStage();
        Assert.Equal(3, PlayerDataOperator.LoadPlayerData().usingKnifeIndex);
    }

    [Fact]
    public void EscapeQuitsAndSavesUnlessChoosingKnife()
    {
        Launch();
        // Escape is ignored while the knife chooser is open. Once it is closed, escape quits and
        // saves the chosen knife.
        Run("tap ChangeKnifeButton", "wait 0.5", "tap Knife3", "key escape");
        Assert.False(Application.hasQuit);

        Run("tap ChooseBackButton", "wait 0.5", "key escape");
        Assert.True(Application.hasQuit);
        Assert.Equal(3, PlayerDataOperator.LoadPlayerData().usingKnifeIndex);
    }

    [Fact]
    public void EscapeAfterLeavingStartPanelDoesNotQuit()
    {
        Launch();
        // Once the start panel has been left for play, escape does not quit.
        Run("tap StartButton", "key escape");
        Assert.False(Application.hasQuit);
    }
}
