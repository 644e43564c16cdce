using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

/// <summary>
/// One run of the game as a test plays it: a fresh server stand-in on a free loopback port, a fresh save
/// folder, the game's statics as a new play would have them, and the player on the named scene.
/// </summary>
public sealed class GameRun : IDisposable
{
    public static readonly string Root = Environment.GetEnvironmentVariable("GAME_ROOT") ?? FindRoot();
    public readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public Player Player;
    Process server;
    public int Port;
    readonly string updateFile;

    public GameRun(bool withServer = true, string updateFile = null)
    {
        this.updateFile = updateFile;
        Directory.CreateDirectory(SaveDir);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", SaveDir);
        Environment.SetEnvironmentVariable("GAME_STREAMING_PATH", Path.Combine(SaveDir, "streaming"));
        Environment.SetEnvironmentVariable("GAME_PROXY", null);
        if (withServer) StartServer();
    }

    public void StartServer()
    {
        Port = FreePort();
        var dir = Path.Combine(Root, "stubs", "GameServer");
        var dll = Directory.GetFiles(Path.Combine(dir, "bin"), "GameServer.dll", SearchOption.AllDirectories).First();
        var info = new ProcessStartInfo("dotnet", $"\"{dll}\" --urls http://127.0.0.1:{Port}")
        {
            WorkingDirectory = dir,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        info.Environment["GAME_SERVER_SEED"] = "7";
        if (updateFile != null)
        {
            info.Environment["GAME_UPDATE_FILE"] = Path.Combine(SaveDir, "update.txt");
            File.WriteAllText(info.Environment["GAME_UPDATE_FILE"], updateFile);
        }
        server = Process.Start(info);
        server.OutputDataReceived += (s, e) => { };
        server.ErrorDataReceived += (s, e) => { };
        server.BeginOutputReadLine();
        server.BeginErrorReadLine();
        for (int i = 0; i < 100; i++)
        {
            try
            {
                using (var client = new TcpClient("127.0.0.1", Port)) break;
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
            }
        }
        Environment.SetEnvironmentVariable("GAME_PROXY", "http://127.0.0.1:" + Port);
    }

    public void StopServer()
    {
        if (server == null) return;
        try { server.Kill(true); } catch (InvalidOperationException) { }
        server.WaitForExit();
        server = null;
        Environment.SetEnvironmentVariable("GAME_PROXY", null);
    }

    /// <summary>Starts the game on a scene (the first scene when null), as pressing play would.</summary>
    public Player Start(string scene = null, int seed = 1)
    {
        Player?.Close();
        ResetStatics(typeof(GameInfo).Assembly);
        UnityEngine.Random.InitState(seed);
        Player = new Player(scene, echo: false);
        return Player;
    }

    public bool Printed(string part) => Player.Lines.ToArray().Any(l => l.Contains(part));

    /// <summary>A new play starts with the scripts' static fields as they are declared (Unity reloads the domain).
    /// The first play leaves each static initializer to the runtime, which runs it when the game first touches the
    /// type; the runtime does that once per process, so a later play clears every static field, then runs each type's
    /// static initializer again up front, those that read another type's statics after it. Up front gives no job a
    /// start the game lacks: AchievementMng's (the board's listeners) runs at the game's start (GameStart); ConfigMng's
    /// (the save) and the table managers' load what they load when first touched.</summary>
    static bool initialized;

    static unsafe void ResetStatics(Assembly game)
    {
        var types = game.GetTypes().Where(t => !t.ContainsGenericParameters).ToList();
        if (!initialized)
        {
            initialized = true;
            return;
        }
        // each type once as the runtime does it, before any is cleared, so none runs again when first touched
        foreach (var type in types)
            try { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle); }
            catch (TypeInitializationException) { }
        foreach (var type in types)
            foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        var pending = types.Where(t => t.TypeInitializer != null).ToList();
        for (int pass = 0; pass < 4 && pending.Count > 0; pass++)
            pending = pending.Where(type =>
            {
                try
                {
                    ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
                    return false;
                }
                catch (Exception)
                {
                    return true;
                }
            }).ToList();
    }

    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    static string FindRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "GameServer"))) dir = dir.Parent;
        return dir.FullName;
    }

    public void Dispose()
    {
        Player?.Close();
        StopServer();
        try { Directory.Delete(SaveDir, true); } catch (IOException) { }
    }
}
