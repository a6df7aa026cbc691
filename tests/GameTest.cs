using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, with the game's static state as a new process has it,
/// and drives the game through the example host.
/// </summary>
public abstract class GameTest : IDisposable
{
    private static Dictionary<FieldInfo, object> initialStatics;

    protected readonly List<string> Log = new List<string>();
    private readonly StringWriter screen = new StringWriter();
    private readonly Host host;

    protected GameTest()
    {
        Engine.Reset();
        RestoreStatics();
        Application.printLog = false;
        Application.logMessageReceived += Record;
        host = new Host(screen);
    }

    public void Dispose() => Application.logMessageReceived -= Record;

    private void Record(string text, string stackTrace, LogType type) =>
        Log.Add(type == LogType.Log ? text : $"{type}: {text}");

    private static void RestoreStatics()
    {
        IEnumerable<FieldInfo> fields = typeof(CombatEvents).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);
        if (initialStatics == null)
        {
            initialStatics = fields.ToDictionary(f => f, f => f.GetValue(null));
            return;
        }

        foreach (KeyValuePair<FieldInfo, object> pair in initialStatics)
        {
            pair.Key.SetValue(null, pair.Value is ICollection ? Activator.CreateInstance(pair.Value.GetType()) : pair.Value);
        }
    }

    protected static GameAssets Assets => GameAssets.Current;

    protected void Boot(string scene) => Host.Boot(scene, 1);

    /// <summary>A scene with the player's deck set to these cards.</summary>
    protected void Boot(string scene, params string[] deck) => Host.Boot(scene, 1, assets =>
    {
        assets.Inventory.cardInventoryList.Clear();
        foreach (string card in deck) assets.Inventory.cardInventoryList.Add(assets.CardObjects[card]);
    });

    /// <summary>Host commands, one a line, as typed into the example.</summary>
    protected void Run(params string[] commands)
    {
        foreach (string command in commands) host.Execute(command);
    }

    protected string Screen()
    {
        screen.GetStringBuilder().Clear();
        host.Show();
        return screen.ToString();
    }

    /// <summary>As ApplyStatusEffect adds one: a copy of the prefab under the status grid.</summary>
    protected static T AddEffect<T>(CombatEntity target, string prefab, int stacks) where T : CombatStatusEffect
    {
        var effect = Object.Instantiate(Assets.Effects[prefab], target.statusGrid).GetComponent<T>();
        effect.TryAddStatusEffect(target, target, target, stacks, null);
        return effect;
    }

    protected static GameObject Player => GameObject.FindWithTag("Player");

    /// <summary>Puts the player at a spot, as walking there would, and lets the range checks run.</summary>
    protected void StandAt(float x, float z)
    {
        Player.transform.position = new Vector3(x, 0, z);
        Run("wait 0.2");
    }

    protected static GameObject Find(string name) => Host.Find(name);

    protected static T Find<T>(string name) => Host.Find(name).GetComponent<T>();

    protected bool Logged(string text) => Log.Any(line => line.Contains(text));

    protected void NoExceptions() => Assert.DoesNotContain(Log, line => line.StartsWith("Exception"));
}
