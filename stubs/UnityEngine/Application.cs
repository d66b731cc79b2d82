// Stand-in for UnityEngine.Application and UnityEngine.Debug (Unity engine): data folders beside the program, and log lines on the console.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // The folder named by GAME_SAVE_DIR, else <program folder>/save; created on first use.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(AppContext.BaseDirectory, "save");
                }
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    // Log goes to standard output; warnings and errors to standard error.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }
    }
}
