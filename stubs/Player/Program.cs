// Stand-in for the Unity player: builds the game's scenes (Scenes.cs), starts the first one and
// runs the frame loop on the engine stand-in, taking one typed command a line from standard input:
//   wait <seconds> | tap <Type>[#n].<Method> [args] | press <object> | swipe <up|down|left|right>
//   push <MessageType> <file.json or inline json> | show | quit
using System;
using System.Linq;
using StandInServer = GameSparks.StandIn.Server;
using UnityEngine.StandIn;

namespace Tarneeb.Player
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Scenes.Define();
            Engine.Start(Scenes.Boot);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!Run(line)) { break; }
            }
        }

        /// <summary>Runs one typed command; false on quit.</summary>
        public static bool Run(string line)
        {
            var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) { return true; }
            Console.WriteLine("> " + line);
            string[] rest = words.Skip(1).ToArray();
            switch (words[0])
            {
                case "wait":
                    Engine.Run(float.Parse(rest[0], System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "tap":
                    if (!Engine.Tap(rest[0], rest.Skip(1).ToArray())) { Console.WriteLine("no active " + rest[0]); }
                    Engine.Step();
                    break;
                case "press":
                    if (!Engine.Press(rest[0])) { Console.WriteLine("no active button " + rest[0]); }
                    Engine.Step();
                    break;
                case "swipe":
                    Engine.Swipe(rest[0]);
                    Engine.Run(0.5f);
                    break;
                case "push":
                    StandInServer.Push(rest[0], string.Join(" ", rest.Skip(1)));
                    Engine.Step();
                    break;
                case "show":
                    Console.Write(Engine.Show());
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
            return true;
        }
    }
}
