using System;
using System.Linq;
using Tarneeb.Player;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using StandInServer = GameSparks.StandIn.Server;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tarneeb.Tests
{
    /// <summary>
    /// Starts the game the way stubs/Player does and runs it on the simulated clock.
    /// </summary>
    public static class Game
    {
        /// <summary>Starts the first scene after a clean reset; setup may override stored replies first.</summary>
        public static void Boot(Action setup = null)
        {
            Engine.Reset();
            StandInServer.Reset();
            Scenes.Define();
            if (setup != null) { setup(); }
            Engine.Start(Scenes.Boot);
        }

        /// <summary>Logs in and waits until the main menu is up.</summary>
        public static void ToMainMenu(Action setup = null)
        {
            Boot(setup);
            Assert.True(RunUntil(() => Scene == Scenes.MainMenu), "the main menu did not open");
            Engine.Run(1);
        }

        public static string Scene { get { return SceneManager.GetActiveScene().name; } }

        /// <summary>Runs frames until the condition holds, at most seconds of simulated time.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds = 30)
        {
            for (float t = 0; t < seconds; t += Engine.FrameTime)
            {
                if (condition()) { return true; }
                Engine.Step();
            }
            return condition();
        }

        /// <summary>The requests sent since the mark, as "&lt;RequestType&gt; &lt;json&gt;".</summary>
        public static string[] SentSince(int mark)
        {
            return StandInServer.Sent.Skip(mark).ToArray();
        }

        /// <summary>The last request whose line contains the text, or null.</summary>
        public static string LastSent(string text)
        {
            return StandInServer.Sent.LastOrDefault(s => s.Contains(text));
        }

        /// <summary>Runs a typed command of the player; fails when the handler is not there.</summary>
        public static void Tap(string typeDotMethod, params string[] args)
        {
            Assert.True(Engine.Tap(typeDotMethod, args), "no active " + typeDotMethod);
            Engine.Step();
        }
    }
}
