using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, with its save folder in a temporary folder, and plays it.
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();
    private readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());

    protected GameTest()
    {
        Application.persistentDataPath = dataPath;
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        if (Directory.Exists(dataPath))
            Directory.Delete(dataPath, true);
    }

    protected static GameManager Game => GameManager.instance;
    protected static UIManager UI => UIManager.instance;

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines)
            Commands.Execute(line);
    }

    // Loads LogoScene and waits out the logo, as `dotnet run --project example` with `wait 3`.
    protected static void Launch()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadSceneAsync("LogoScene");
        Run("wait 3");
    }

    // Starts a game on a target that does not spin, so that a throw lands where the test aims it.
    protected static void StartGame(int stage = 1)
    {
        Launch();
        for (int i = 1; i <= 10 && Game.LoadStageInfo(i); i++)
            Game.curStageInfo.maxRollSpeed = 0;
        Run("tap StartButton", "wait 1");
        if (stage > 1)
            Game.RestartGame(stage);
        Run("wait 2");
    }

    // Angle of a world point around the target's centre, counter-clockwise from up.
    protected static float AngleOf(Vector3 point)
    {
        var d = point - Game.curTarget.transform.position;
        return MathF.Atan2(-d.x, d.y) * 180 / MathF.PI;
    }

    // Turns the target so that the world angle comes to the bottom, where a thrown knife lands.
    protected static void Aim(float angle)
    {
        Game.curTarget.transform.Rotate(Vector3.forward, 180 - angle);
    }

    protected static void Throw()
    {
        Run("tap ShootButton", "wait 0.3");
    }

    protected static void ThrowAt(Attachment attachment)
    {
        Aim(AngleOf(attachment.wholeObj.transform.position));
        Throw();
    }

    protected static void ThrowClear()
    {
        AimClear();
        Throw();
    }

    // Aims at the spot farthest from every knife and monster on the target.
    protected static void AimClear()
    {
        var target = Game.curTarget;
        var taken = target.knifeScripts.Where(k => k.transform.parent == target.transform).Select(k => AngleOf(k.transform.position))
            .Concat(target.fruitScripts.Where(f => f.isInTarget && f is Monster).Select(f => AngleOf(f.wholeObj.transform.position))).ToList();
        Aim(Enumerable.Range(0, 36).Select(i => i * 10f).OrderByDescending(a => taken.Select(t => Gap(a, t)).DefaultIfEmpty(180).Min()).First());
    }

    // Kills every monster, then throws the other knives clear.
    protected static void WinStage()
    {
        int stage = Game.curStageID;
        foreach (var monster in Game.curTarget.fruitScripts.OfType<Monster>().ToList())
            ThrowAt(monster);
        for (int i = 0; i < 20 && Game.leftKnifeCount > 0 && Game.curStageID == stage; i++)
            ThrowClear();
    }

    protected static float Gap(float a, float b) => Math.Abs((a - b + 540) % 360 - 180);
}
