// Stand-in for the Bugly crash-report SDK's BuglyAgent: prints what it is told.
using System;

public enum LogSeverity
{
    LogInfo
}

public static class BuglyAgent
{
    public static void ConfigDebugMode(bool enable)
    {
        Console.WriteLine("Bugly: debug mode " + enable);
    }

    public static void InitWithAppId(string appId)
    {
        Console.WriteLine("Bugly: init with app id " + appId);
    }

    public static void EnableExceptionHandler()
    {
        Console.WriteLine("Bugly: exception handler enabled");
    }

    public static void PrintLog(LogSeverity level, string message)
    {
        Console.WriteLine("Bugly: " + level + " " + message);
    }
}
