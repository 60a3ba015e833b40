using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh player: its own persistentDataPath, the engine cleared, the game's statics reset,
// and the log captured.
public abstract class GameTest : IDisposable
{
    readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable(Application.dataFolderVariable, folder);
        Console.SetOut(log);
        UnityEngine.Random.generator = new System.Random();
        Restart();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(folder, true);
    }

    // As a new run of the program: what was saved stays, everything else starts again.
    protected static void Restart()
    {
        Player.Reset();
        if (statics == null)
        {
            statics = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(MapScene).Assembly.GetTypes())
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly && !type.ContainsGenericParameters) statics[f] = f.GetValue(null);
        }
        foreach (KeyValuePair<FieldInfo, object> s in statics) s.Key.SetValue(null, s.Value);
    }

    static Dictionary<FieldInfo, object> statics;

    // Runs the start's commands (click, key, wait, show, call), each followed by a frame.
    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) Host.Execute(command);
    }

    protected static int Coins
    {
        get { return PlayerPrefs.GetInt("playerCoin"); }
        set { PlayerPrefs.SetInt("playerCoin", value); }
    }

    // Test-only billing: every purchase is paid, answered with the success method and the sku.
    protected static void BillingPays()
    {
        Android.billing = p => Android.UnitySendMessage(p[2], p[3], p[0]);
    }

    // Random.Range(int, int) gives this value from now on.
    protected static void RandomGives(int value) { UnityEngine.Random.generator = new Fixed(value); }

    class Fixed : System.Random
    {
        readonly int value;
        public Fixed(int value) { this.value = value; }
        public override int Next(int min, int max) { return value; }
    }

    protected string Log { get { return log.ToString(); } }
    protected static string Today { get { return DateTime.Now.ToString("yyyy-MM-dd"); } }
    protected static string DaysAgo(int days) { return DateTime.Now.AddDays(-days).ToString("yyyy-MM-dd"); }
    protected static string DataFile(string name) { return Path.Combine(Application.persistentDataPath, name); }
    protected static GameObject Find(string path) { return GameObject.Find("/" + path); }
    protected static bool Shown(string path) { return Find(path) != null; }
    protected static string TextAt(string path) { return Find(path).GetComponent<Text>().text; }
}
