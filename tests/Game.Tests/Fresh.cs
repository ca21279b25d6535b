using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh start of the game: the engine's objects, time, input and PlayerPrefs
/// cleared, and the game classes' static fields back at their declared initial values.
/// </summary>
public abstract class Fresh
{
    static readonly Dictionary<FieldInfo, object> initial = Snapshot();
    protected const float Frame = 1 / 30f;

    static Dictionary<FieldInfo, object> Snapshot()
    {
        var fields = new Dictionary<FieldInfo, object>();
        foreach (var type in typeof(Move).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
                fields[f] = Copy(f.GetValue(null));
        }
        return fields;
    }

    static object Copy(object value) => value is ICloneable c && !(value is string) ? c.Clone() : value;

    protected Fresh()
    {
        Engine.Reset();
        foreach (var kv in initial) kv.Key.SetValue(null, Copy(kv.Value));
        Application.SceneLoader = Scenes.Build;
    }

    /// <summary>Loads a scene as the game does and wakes it.</summary>
    protected static void Load(string scene, Action before = null)
    {
        Application.LoadLevel(scene);
        Engine.Step(0);
        before?.Invoke();
        Engine.Step(Frame);
    }

    protected static void Tap(string name) => Program.Tap(Program.ScreenPoint(GameObject.Find(name)));
    protected static void Run(float seconds) => Engine.Run(seconds);
    protected static T Script<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
}
