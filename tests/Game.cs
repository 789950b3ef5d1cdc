using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the host does, in this process, with frames run at once.
/// </summary>
public static class Game
{
    public static string DataPath;

    /// <summary>
    /// A first launch on empty save data, or a later launch on the data kept from the last boot.
    /// </summary>
    public static void Boot(bool keepData = false)
    {
        NewProcess(keepData);
        Engine.Boot(Assets.Scenes.Scenes.First);
        Run("wait 3");
    }

    /// <summary>
    /// What a new process has: no objects, no loaded data; the save folder kept or a new one.
    /// </summary>
    public static void NewProcess(bool keepData = false)
    {
        Engine.Reset();
        Engine.Initialize();
        ForgetStatics();
        if (!keepData || DataPath == null)
        {
            DataPath = Path.Combine(Path.GetTempPath(), "solitaire-test-" + Guid.NewGuid().ToString("N"));
        }
        Application.SetPersistentDataPath(DataPath);
        Program.RealTime = false;
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
    }

    /// <summary>
    /// Quits as the app does (OnApplicationQuit saves), then boots again on the same data.
    /// </summary>
    public static void Restart()
    {
        Engine.SendApplicationQuit();
        Boot(true);
    }

    /// <summary>
    /// Clears the singletons and lazily loaded data that a new process would not have, and runs
    /// the static initializers again.
    /// </summary>
    private static void ForgetStatics()
    {
        foreach (Type type in typeof(GameRoot).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.IsLiteral || field.IsInitOnly) continue;
                Type t = field.FieldType;
                if (t == type || t == typeof(bool) || typeof(UnityEngine.Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t))
                {
                    field.SetValue(null, t == typeof(bool) ? (object)false : null);
                }
            }
            if (type.TypeInitializer != null)
            {
                type.TypeInitializer.Invoke(null, null);
            }
        }
    }
}
