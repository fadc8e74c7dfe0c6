using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;

namespace JohnnyOutlaw.Tests
{
    /// <summary>
    /// Runs the real game on its own thread in the Xvfb display the tests run under, and plays it as a player
    /// does: xdotool moves and clicks the mouse and presses keys; the game's own state is then read back.
    /// </summary>
    sealed class GameDriver : IDisposable
    {
        public Game1 Game;
        ManualResetEventSlim done;
        Exception failure;
        public bool Exited;
        Point origin;

        // MonoGame keeps to the thread that made its first game, so every game of the run is made and run on this one
        static System.Collections.Concurrent.BlockingCollection<Action> gameThreadWork = new System.Collections.Concurrent.BlockingCollection<Action>();
        static GameDriver()
        {
            new Thread(() => { foreach (Action work in gameThreadWork.GetConsumingEnumerable()) work(); }) { IsBackground = true }.Start();
        }

        public GameDriver()
        {
            Game1 game = null;
            done = new ManualResetEventSlim();
            gameThreadWork.Add(() =>
            {
                try
                {
                    game = new Game1();
                    Game = game;
                    game.Run();
                    Exited = true;
                }
                catch (Exception e)
                {
                    failure = e;
                }
                finally
                {
                    done.Set();
                }
            });
            WaitFor(() => Game != null && Game.screen != null && Seconds > 0.5, 60);
            origin = Game.Window.ClientBounds.Location;
            Move(400, 300);
        }

        public ScreenManager Screen { get { return Game.screen; } }
        public Controls Controls { get { return Game.screen.controls; } }
        public double Seconds { get { return Get<MyGameTime>(Game.screen, "myGameTime").totalSeconds; } }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public void WaitFor(Func<bool> condition, double seconds = 10)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (true)
            {
                if (failure != null)
                    throw new Exception("the game stopped", failure);
                if (condition())
                    return;
                if (watch.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException("the game never got there");
                Thread.Sleep(20);
            }
        }

        /// <summary>lets the game run for a while</summary>
        public void Wait(double seconds)
        {
            Thread.Sleep(TimeSpan.FromSeconds(seconds));
            if (failure != null)
                throw new Exception("the game stopped", failure);
        }

        static void Xdotool(string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
            }
        }

        /// <summary>moves the pointer to (x, y) in the 800x600 game; the last pixel is a relative move, which SDL reports</summary>
        public void Move(int x, int y)
        {
            Xdotool("mousemove " + (origin.X + x - 1) + " " + (origin.Y + y) + " mousemove_relative 1 0");
            Wait(0.15);
        }

        public void Click(int x, int y, int button = 1)
        {
            Move(x, y);
            Xdotool("mousedown " + button);
            Wait(0.15);
            Xdotool("mouseup " + button);
            Wait(0.15);
        }

        /// <summary>presses each key long enough for a frame to see it (xdotool names: e, space, Escape, ...)</summary>
        public void Press(params string[] keys)
        {
            foreach (string key in keys)
            {
                Hold(key, 0.15);
                Wait(0.1);
            }
        }

        public void Hold(string key, double seconds)
        {
            Xdotool("keydown " + key);
            Wait(seconds);
            Xdotool("keyup " + key);
        }

        public int LevelSelect { get { return Get<int>(Game.screen, "LevelSelect"); } }
        public Player Johnny { get { return Get<Player>(Game.screen, "Johnny"); } }
        public Level Level { get { return Get<Level>(Game.screen, "currentLevel"); } }

        /// <summary>title, an emptied save slot, Boy Mode, the intro skipped: the map of a new game</summary>
        public void NewGame(int slot = 1, bool testerMode = false)
        {
            StartScreen title = Get<StartScreen>(Game.screen, "StartScreen");
            WaitFor(() => title.initialized);
            if (testerMode)
                Click(350, 100);
            else
                Click(150, 280);
            Click(150 + 250 * (slot - 1), 220);
            Click(400, 480);
            Click(150, 480);
            Click(185, 290);
            WaitFor(() => LevelSelect == (int)Screens.IntroCine && Level.initialized);
            Wait(0.5);
            Press("Escape");
            WaitFor(() => LevelSelect == (int)Screens.Map);
            Wait(0.3);
        }

        /// <summary>from the map: the marker on the level's location, then the enter key</summary>
        public void EnterLevel(Screens level)
        {
            MapScreen map = Get<MapScreen>(Game.screen, "mapScreen");
            System.Collections.Generic.List<MapLocation> locations = Get<System.Collections.Generic.List<MapLocation>>(map, "Locations");
            MapLocation location = locations.Find(l => l.selectedLevel == level && l.available);
            Rectangle target = Get<Rectangle>(location, "selectionRect");
            Rectangle marker = Get<Rectangle>(map, "selectorRect");
            // a spot where the marker touches this location and no other that is open
            for (marker.Y = target.Top - marker.Height + 1; marker.Y < target.Bottom; marker.Y++)
                for (marker.X = target.Left - marker.Width + 1; marker.X < target.Right; marker.X++)
                    if (locations.TrueForAll(l => l == location || !l.available || !Get<Rectangle>(l, "selectionRect").Intersects(marker)))
                    {
                        map.GetType().GetField("selectorPos", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(map, new Vector2(marker.X, marker.Y));
                        marker.Y = target.Bottom;
                        break;
                    }
            Wait(0.2);
            Press("e");
            WaitFor(() => LevelSelect == (int)level && Level.initialized && Level.ScreenCode == (int)level);
            Wait(0.5);
        }

        /// <summary>skips the level's opening scene, if there is one</summary>
        public void SkipScene()
        {
            if (Controls.Mode == 5)
                Press("Escape");
            WaitFor(() => Controls.Mode == 1);
        }

        public void Dispose()
        {
            if (Game != null && Game.screen != null)
                Game.screen.makeMeExit = true;
            done.Wait(TimeSpan.FromSeconds(20));
        }
    }
}
