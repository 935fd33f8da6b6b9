// Stand-in for Unity's Time, Random, Screen, SystemInfo, Debug, Application and Resources.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime
        {
            get { return (float)Host.FrameTime; }
        }

        public static float time
        {
            get { return (float)Host.now; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (float)(Host.now - Host.levelStart); }
        }

        public static int frameCount
        {
            get { return Host.frameCount; }
        }
    }

    public static class Random
    {
        private static readonly System.Random rng = int.TryParse(Environment.GetEnvironmentVariable("RANDOM_SEED"), out int seed)
            ? new System.Random(seed) : new System.Random();

        public static float Range(float min, float max)
        {
            return min + (float)rng.NextDouble() * (max - min);
        }

        public static int Range(int min, int max)
        {
            return max > min ? rng.Next(min, max) : min;
        }
    }

    public static class Screen
    {
        public static int width
        {
            // The size is fixed at 640 by 960 here, while Unity reports the real screen or window
            // size.
            get { return 640; }
        }

        public static int height
        {
            get { return 960; }
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }

        public static int processorCount
        {
            get { return Environment.ProcessorCount; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("ERROR: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("EXCEPTION: " + exception);
        }
    }

    public static class Application
    {
        public static bool isPlaying
        {
            // Always true here, while Unity gives false in edit mode.
            get { return true; }
        }

        public static string persistentDataPath
        {
            get { return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Directory.GetCurrentDirectory(); }
        }

        public static void LoadLevel(string name)
        {
            Host.pendingLevel = name;
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Host.Assets.TryGetValue(path, out Object asset) ? asset : null;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }
}
