using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using StateMachine.Implementations;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the launcher as a user runs it: the example's scene on the player loop, against the launcher
/// server stand-in, with a home, config folder and temp folder of its own.
/// </summary>
public sealed class Launch : IDisposable
{
    private static readonly string ServerFolder = Directory.CreateTempSubdirectory("launcher-server").FullName;
    private static readonly Lazy<bool> ServerStarted =
        new Lazy<bool>(() => { LauncherServer.Build(ServerFolder).StartAsync().Wait(); return true; });

    private static readonly string BuildSettingsFile =
        Path.Combine(AppContext.BaseDirectory, "Resources", "Settings", "BuildTargetSettings.json");

    private readonly TextWriter _error = Console.Error;
    private string _buildSettings;
    private bool _quit;
    private readonly Dictionary<string, string> _environment = new Dictionary<string, string>();
    public readonly string Folder = Directory.CreateTempSubdirectory("launcher-test").FullName;
    public readonly StringWriter Log = new StringWriter();
    public readonly List<string> Screens = new List<string>();

    public Launch()
    {
        _ = ServerStarted.Value;
        foreach (string entry in Directory.GetFileSystemEntries(ServerFolder))
        {
            if (Directory.Exists(entry)) Directory.Delete(entry, true);
            else File.Delete(entry);
        }

        foreach (string variable in new[] { "HOME", "XDG_CONFIG_HOME", "TMPDIR" })
        {
            _environment[variable] = Environment.GetEnvironmentVariable(variable);
            Directory.CreateDirectory(Path.Combine(Folder, variable));
            Environment.SetEnvironmentVariable(variable, Path.Combine(Folder, variable));
        }

        Console.SetError(Log);
        WebRequest.DefaultWebProxy = new WebProxy(LauncherServer.Url);
    }

    public string Home => Path.Combine(Folder, "HOME");
    public string Temp => Path.Combine(Folder, "TMPDIR");

    /// <summary>
    /// A package on the server: a folder with the app's stand-in script, which writes its version to a file,
    /// since the launcher leaves it running with the launcher's own output.
    /// </summary>
    public string Package(string version, string variant = "b2c", string architecture = "Debian")
    {
        string app = variant == "b2b" ? "Allera" : "Jallevia";
        string folder = Path.Combine(ServerFolder, variant, architecture, version);
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, app.ToLower() + ".x86_64"), $"#!/bin/sh\necho \"{app} {version} started\" >> \"$HOME/started\"\n");
        return folder;
    }

    /// <summary>
    /// A package file larger than three times the free space: the space check must fail.
    /// </summary>
    public void HugePackage(string version)
    {
        string folder = Path.Combine(ServerFolder, "b2c", "Debian");
        Directory.CreateDirectory(folder);
        using FileStream file = File.Create(Path.Combine(folder, version + ".zip"));
        file.SetLength(new DriveInfo("/").AvailableFreeSpace + 1);
    }

    /// <summary>
    /// A package file that is no archive: unzipping it must fail.
    /// </summary>
    public void BrokenPackage(string version)
    {
        string folder = Path.Combine(ServerFolder, "b2c", "Debian");
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, version + ".zip"), "not an archive");
    }

    /// <summary>
    /// Replaces Settings/BuildTargetSettings for this run; Dispose puts the build's own back.
    /// </summary>
    public void BuildSettings(string json)
    {
        _buildSettings ??= File.ReadAllText(BuildSettingsFile);
        File.WriteAllText(BuildSettingsFile, json);
    }

    public void Compatible(params string[] versions)
    {
        File.WriteAllLines(Path.Combine(ServerFolder, "compatible_versions.txt"), versions);
    }

    /// <summary>
    /// A previous installation of that version, saved as the launcher saves it; its package is on the server too.
    /// </summary>
    public string Installed(string version)
    {
        string folder = Path.Combine(Home, "Jallevia");
        Directory.CreateDirectory(folder);
        foreach (string file in Directory.GetFiles(Package(version)))
            File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
        PlayerPrefs.SetString("Installation_Folder", folder);
        PlayerPrefs.SetString("Installed_version", version);
        return folder;
    }

    /// <summary>
    /// Loads the example's scene on a new player, with the launcher's singletons as a new process has them.
    /// </summary>
    public void Start()
    {
        Player.Begin();
        JalleviaLauncherStateMachine machine = JalleviaLauncherStateMachine.Instance;
        foreach (FieldInfo field in typeof(JalleviaLauncherStateMachine).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
        {
            if (field.FieldType == typeof(EventHandler)) field.SetValue(machine, null);
        }

        machine.CleanSpaceRetryCounter = 0;
        typeof(RequestsController).GetField("_currentRequestTries", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        var queue = typeof(RequestsController).GetField("_requestsQueue", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        queue.GetType().GetMethod("Clear").Invoke(queue, null);
        Screens.Clear();
        _quit = false;
        LauncherScene.Build().SetActive(true);
    }

    /// <summary>
    /// Runs frames until the screen shows the text; false if the launcher quit first or time ran out.
    /// </summary>
    public bool Shows(string text, int seconds = 20)
    {
        return Until(() => Player.Screen.Contains(text), seconds);
    }

    public bool Until(Func<bool> done, int seconds = 20)
    {
        var clock = Stopwatch.StartNew();
        while (!done())
        {
            if (clock.Elapsed.TotalSeconds > seconds) return false;
            if (!Player.Step())
            {
                _quit = true;
                return done();
            }

            if (Screens.LastOrDefault() != Player.Screen) Screens.Add(Player.Screen);
            Thread.Sleep(5);
        }

        return true;
    }

    /// <summary>
    /// Runs frames until Application.Quit.
    /// </summary>
    public bool Quits(int seconds = 30) => Until(() => _quit, seconds);

    public bool Showed(string text) => Screens.Any(screen => screen.Contains(text));

    /// <summary>
    /// Waits until the installed app has written that it started.
    /// </summary>
    public bool Started(string text, int seconds = 10)
    {
        string file = Path.Combine(Home, "started");
        var clock = Stopwatch.StartNew();
        while (!(File.Exists(file) && File.ReadAllText(file).Contains(text)))
        {
            if (clock.Elapsed.TotalSeconds > seconds) return false;
            Thread.Sleep(50);
        }

        return true;
    }

    public void Dispose()
    {
        if (_buildSettings != null) File.WriteAllText(BuildSettingsFile, _buildSettings);
        Console.SetError(_error);
        foreach (KeyValuePair<string, string> variable in _environment)
            Environment.SetEnvironmentVariable(variable.Key, variable.Value);
        Directory.Delete(Folder, true);
    }
}
