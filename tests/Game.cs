using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh start of the game through the host, with its data in a new folder; what it printed is kept.</summary>
public sealed class Game : IDisposable
{
    /// <summary>
    /// Each game gets its own data folder, so saved files from one test never reach the next.
    /// </summary>
    private readonly string dir = Path.Combine(Path.GetTempPath(), "mathgame-" + Guid.NewGuid().ToString("N"));
    private readonly TextWriter console = Console.Out;
    public readonly StringWriter log = new StringWriter();

    public Game(SystemLanguage language = SystemLanguage.English, Action before = null)
    {
        // Output is captured before the engine resets and the game starts, so everything printed
        // during start-up lands in log. Console is process-wide, which is one reason tests must
        // not run in parallel.
        Console.SetOut(log);
        Engine.Reset(dir);
        foreach (Type type in typeof(GameData).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            // Every writable static field is cleared and its type initializer run again, so each
            // Game starts from the statics a fresh process would have. Constants and readonly
            // fields are left alone; open generic types are skipped.
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
            {
                f.SetValue(null, null);
            }
            type.TypeInitializer?.Invoke(null, null);
        }
        // Language and the before hook are set ahead of Player.Start, so start-up already sees
        // them.
        Application.systemLanguage = language;
        before?.Invoke();
        Player.Start();
    }

    public string Do(string command)
    {
        return Player.Do(command);
    }

    public string Screen
    {
        get { return Player.Show() + "\n"; }
    }

    public string Text(string path)
    {
        return Player.Lookup(path).GetComponent<Text>().text;
    }

    public int Number(string path)
    {
        return int.Parse(Text(path));
    }

    /// <summary>Clicks the choice that shows answer (or the first other one when wrong), then lets the round go on to the next question.</summary>
    public void Answer(int answer, bool right = true)
    {
        // Throws if no choice fits, e.g. when right is true and the answer is not among the four.
        string choice = Enumerable.Range(1, 4).Select(i => "game/ChooseUI/" + i).First(p => (Text(p + "/num") == answer.ToString()) == right);
        // A successful click returns an empty string; any other text fails the test.
        Assert.Equal("", Do("click " + choice));
        Do("wait 2.5");
    }

    /// <summary>The clips that are playing now.</summary>
    public string[] Playing
    {
        get { return Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).ToArray(); }
    }

    /// <summary>A grown-up's answer to the parental gate on the screen: the product it asks, or one more.</summary>
    public void AnswerGate(bool right)
    {
        int[] factors = Regex.Matches(Text("ParentalGate/txt_question"), "[0-9]+").Select(m => int.Parse(m.Value)).ToArray();
        // Takes the first two numbers as the factors: "3 × 4" gives 12, or 13 when right is false.
        Assert.Equal("", Do("type ParentalGate/InputField " + (factors[0] * factors[1] + (right ? 0 : 1))));
        Assert.Equal("", Do("tap ParentalGate/btn_confirm"));
    }

    /// <summary>What the native plug-in sends back, by name, to the game's receiver (PluginManager or PluginManagerAD).</summary>
    public void Native(string receiver, string method, string value = "")
    {
        GameObject.Find(receiver).SendMessage(method, value);
        Do("wait 0.1");
    }

    public void Dispose()
    {
        Console.SetOut(console);
        // The console is restored first, so a failure here prints normally.
        Assert.Empty(Engine.errors);
        if (Directory.Exists(dir))
        {
            Directory.Delete(dir, true);
        }
    }
}
