// Stand-in for LitFramework's logging (Log, LDebug, LogColor): writes to the console.
using System;

public enum LogColor
{
    white,
    green,
    red,
    orange,
}

public static class Log
{
    public static void Info(string s, LogColor c = LogColor.white)
    {
        Console.WriteLine("[Log] " + s);
    }

    public static void Error(string s, LogColor c = LogColor.red)
    {
        Console.WriteLine("[Error] " + s);
    }
}

public static class LDebug
{
    public static void Log(string s, LogColor c = LogColor.white)
    {
        global::Log.Info(s, c);
    }

    public static void LogError(string s, LogColor c = LogColor.red)
    {
        global::Log.Error(s, c);
    }
}
