using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine, with its own PlayerPrefs folder and the game's statics as at launch
/// (the engine is one per process, as the game is one per phone).
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string m_dataPath;
    readonly StringWriter m_log = new StringWriter();
    readonly TextWriter m_console = Console.Out;

    protected GameTest()
    {
        Host.Reset();
        Host.Platform = RuntimePlatform.Android;
        m_dataPath = Directory.CreateTempSubdirectory("game-test").FullName;
        Host.PersistentDataPath = m_dataPath;
        ResetStatics();
        Console.SetOut(m_log);
    }

    /// <summary>
    /// What the game and the stand-ins have logged so far.
    /// </summary>
    protected string Log { get { return m_log.ToString(); } }

    public void Dispose()
    {
        Console.SetOut(m_console);
        Host.Reset();
        Directory.Delete(m_dataPath, true);
    }

    /// <summary>
    /// Runs the static initializers of the game's classes again and drops the singletons' instances.
    /// </summary>
    static void ResetStatics()
    {
        foreach (Type type in typeof(UIController).Assembly.GetTypes())
        {
            Type t = type;
            if (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
            {
                t.BaseType.GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            }
            if (t.IsGenericTypeDefinition)
            {
                continue;
            }
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsLiteral)
                {
                    continue;
                }
                if (f.IsInitOnly)
                {
                    IDictionary map = f.GetValue(null) as IDictionary;
                    if (map != null)
                    {
                        map.Clear();
                    }
                }
                else
                {
                    f.SetValue(null, null);
                }
            }
            if (t.TypeInitializer != null)
            {
                // Reflection's Invoke does not run a type initializer a second time; a call from emitted code does.
                DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, t.Module, true);
                ILGenerator il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, t.TypeInitializer);
                il.Emit(OpCodes.Ret);
                rerun.Invoke(null, null);
            }
        }
    }
}
