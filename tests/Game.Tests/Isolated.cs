using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;
using UnityEngine.SceneManagement;

// Each game test runs in a fresh copy of the game, the engine stand-in and the host (their statics are the
// game's state), as a new app start on the device would; the body is a static method of this assembly.
public static class Isolated
{
    static readonly string[] Own = { "Game", "Stubs", "Host", "Game.Tests" };

    class Fresh : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return Array.IndexOf(Own, name.Name) >= 0 ? LoadFromAssemblyPath(path) : null;
        }
    }

    public static void Run(Action body)
    {
        MethodInfo m = body.Method;
        Assembly copy = new Fresh().LoadFromAssemblyName(typeof(Isolated).Assembly.GetName());
        MethodInfo fresh = copy.GetType(m.DeclaringType.FullName).GetMethod(m.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        try { fresh.Invoke(null, null); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
    }

    // A new save folder (or the given one) and the main scene loaded as the player does; frames run until
    // the title shows.
    public static string Boot(string dataDir = null)
    {
        dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        Environment.SetEnvironmentVariable("GAME_RANDOM_SEED", "7");
        Scenes.RegisterAll();
        SceneManager.LoadScene("main");
        RunUntil(() => gameGlobal.gameState == GameState.TitleScreen, 20);
        return dataDir;
    }

    // Runs frames until the condition holds; fails after the given seconds of game time.
    public static void RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            if (done()) return;
            Program.Frames(1);
        }
        if (!done()) throw new Xunit.Sdk.XunitException("not reached in " + seconds + " s");
    }

    // Plays as a player would: the paddle goes under the ball, off-centre so it bounces towards the first
    // live block, and a lost main ball resting on the paddle is relaunched by lifting the finger; until done.
    public static void Play(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60 && !done(); i++)
        {
            MainBall ball = UnityEngine.Object.FindObjectOfType<MainBall>();
            System.Collections.Generic.List<B2_Block> live = gameGlobal.blockManager.GetCurrentLiveBlocks();
            if (((B2_30Mod_Main)gameGlobal.gameMod).m_isDeadAndMainballReShoot && ball != null && !ball.GSBallInfo.m_isLive)
            {
                Input.TouchUp();
                Program.Frames(3);
                Input.TouchDown(Screen.width / 2, 900);
            }
            if (ball != null && ball.GSBallInfo.m_isLive && live != null)
            {
                float x = ball.transform.position.x;
                float aim = Mathf.Clamp((live[0].transform.position.x - x) * 0.3f, -0.8f, 0.8f);
                Input.TouchMove((x - aim) * gameConfig.gen.pixelsPerUnit + Screen.width / 2, 900);
            }
            Program.Frames(1);
        }
        if (!done()) throw new Xunit.Sdk.XunitException("not reached in " + seconds + " s");
    }
}
