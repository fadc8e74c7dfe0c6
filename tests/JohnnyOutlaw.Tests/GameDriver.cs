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
        // One game serves the whole run: MonoGame keeps to the thread that made its first game, and a second GL
        // window in the same process trips an X error once the first is gone. Each driver takes the game back to
        // the title first.
        static Game1 game;
        /// <summary>
        /// Set on the game's thread; Wait and WaitFor rethrow it on the test's thread.
        /// </summary>
        static Exception failure;
        static bool exited;
        public Game1 Game { get { return game; } }
        public bool Exited { get { return exited; } }
        Point origin;

        public GameDriver()
        {
            if (game == null)
            {
                // Started once per run; later drivers reuse the game.
                new Thread(() =>
                {
                    try
                    {
                        game = new Game1();
                        game.Run();
                        exited = true;
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                }) { IsBackground = true }.Start();
                // Ready once a screen exists and the game clock is past 0.5 s; the first load may
                // take up to 60 s.
                WaitFor(() => game != null && game.screen != null && Seconds > 0.5, 60);
            }
            // The client area's corner on the X screen; every Move is offset by it.
            origin = Game.Window.ClientBounds.Location;
            // the keyboard's focus back on this window (another window may have had it), and the pointer over it
            Xdotool("search --pid " + Process.GetCurrentProcess().Id + " --name JohnnyOutlaw windowfocus --sync %1");
            Move(400, 300);
            WaitFor(() => game.IsActive);
            ToTitle();
        }

        /// <summary>back to the title's first page, the way a player leaves levels, the map and the save slots</summary>
        void ToTitle()
        {
            // A trick shot is left by a right click.
            if (LevelSelect == (int)Screens.Trickshot)
            {
                Click(400, 300, 3);
                WaitFor(() => LevelSelect != (int)Screens.Trickshot);
            }
            // Screens numbered above Trickshot are left through exitlevel, back to the map.
            if (LevelSelect > (int)Screens.Trickshot)
            {
                Controls.exitlevel = true;
                WaitFor(() => LevelSelect == (int)Screens.Map);
                Wait(0.2);
            }
            // At most 10 tries: space moves a running talk on the map, Escape goes back toward the
            // title.
            for (int tries = 0; LevelSelect == (int)Screens.Map && tries < 10; tries++)
            {
                Press(Get<DialogueQueue>(Get<MapScreen>(Game.screen, "mapScreen"), "Dialogues").isRunning() ? "space" : "Escape");
                Wait(0.5);
            }
            StartScreen title = Get<StartScreen>(Game.screen, "StartScreen");
            WaitFor(() => title.initialized);
            if (Get<StartScreen.ScreenPage>(title, "currentPage") == StartScreen.ScreenPage.Load)
                Press("Escape");
            if (Get<StartScreen.ScreenPage>(title, "currentPage") == StartScreen.ScreenPage.Controls)
                Click(140, 530);
            WaitFor(() => title.initialized && Get<StartScreen.ScreenPage>(title, "currentPage") == StartScreen.ScreenPage.Start);
        }

        public ScreenManager Screen { get { return Game.screen; } }
        public Controls Controls { get { return Game.screen.controls; } }
        public double Seconds { get { return Get<MyGameTime>(Game.screen, "myGameTime").totalSeconds; } }

        public static T Get<T>(object owner, string field)
        {
            // Reads instance fields only, public or not; a name that is not found fails with a
            // NullReferenceException.
            return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public void WaitFor(Func<bool> condition, double seconds = 10)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (true)
            {
                // A stopped game is reported as such, not as a timeout.
                if (failure != null)
                    throw new Exception("the game stopped", failure);
                if (condition())
                    return;
                if (watch.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException("the game never got there: screen " + (Screens)LevelSelect + ", mode " + Controls.Mode + ", title page "
                        + Get<StartScreen.ScreenPage>(Get<StartScreen>(Game.screen, "StartScreen"), "currentPage"));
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
            // The pointer goes one pixel short, then moves one pixel right, ending on (x, y).
            Xdotool("mousemove " + (origin.X + x - 1) + " " + (origin.Y + y) + " mousemove_relative 1 0");
            Wait(0.15);
        }

        public void Click(int x, int y, int button = 1)
        {
            Move(x, y);
            Xdotool("mousedown " + button);
            // The button is held 0.15 s so that a frame sees it down.
            Wait(0.15);
            Xdotool("mouseup " + button);
            Wait(0.15);
        }

        /// <summary>the game's name for an xdotool key name</summary>
        static Microsoft.Xna.Framework.Input.Keys KeyOf(string key)
        {
            switch (key)
            {
                case "space": return Microsoft.Xna.Framework.Input.Keys.Space;
                case "shift": return Microsoft.Xna.Framework.Input.Keys.LeftShift;
                // Digits take the enum's D prefix ("1" is D1); other names match ignoring case
                // ("e" is E).
                default: return (Microsoft.Xna.Framework.Input.Keys)Enum.Parse(typeof(Microsoft.Xna.Framework.Input.Keys), char.IsDigit(key[0]) ? "D" + key : key, true);
            }
        }

        /// <summary>presses each key (xdotool names: e, space, Escape, shift, ...) until a frame of the game has seen it down</summary>
        public void Press(params string[] keys)
        {
            foreach (string key in keys)
            {
                // Waits for a frame to see the key down, then one to see it up, so the next press
                // is a new one.
                HoldUntil(key, () => Controls.keyboardState.IsKeyDown(KeyOf(key)), 5);
                WaitFor(() => Controls.keyboardState.IsKeyUp(KeyOf(key)), 5);
                Wait(0.05);
            }
        }

        /// <summary>the revolver in hand by its number key: the weapon in hand stays from the last level</summary>
        public void TakeRevolver()
        {
            Press("1");
            WaitFor(() => Controls.currentWeapon.thisWeapon == Weapons.WeaponTypes.revolver);
        }

        /// <summary>holds the key until the condition holds</summary>
        public void HoldUntil(string key, Func<bool> condition, double seconds = 10)
        {
            Xdotool("keydown " + key);
            // The key is released even on a timeout; otherwise it would stay down for the tests
            // after.
            try
            {
                WaitFor(condition, seconds);
            }
            finally
            {
                Xdotool("keyup " + key);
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
            // Slots are 250 px apart: slot 1 at x 150, slot 3 at x 650.
            Click(150 + 250 * (slot - 1), 220);
            Click(400, 480);
            Click(150, 480);
            Click(185, 290);
            WaitFor(() => LevelSelect == (int)Screens.IntroCine && Level.initialized);
            Wait(0.5);
            // Escape skips the intro cinematic.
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
                        // The marker takes its place from selectorPos.
                        map.GetType().GetField("selectorPos", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(map, new Vector2(marker.X, marker.Y));
                        // Ends the outer loop too.
                        marker.Y = target.Bottom;
                        break;
                    }
            Wait(0.2);
            Press("e");
            WaitFor(() => LevelSelect == (int)level && Level.initialized && Level.ScreenCode == (int)level);
            Wait(0.5);
        }

        /// <summary>the world point at the middle of a rectangle on the screen</summary>
        public Vector2 World(Rectangle onScreen)
        {
            return new Vector2(onScreen.Center.X, onScreen.Center.Y) - Level.movementTrack;
        }

        /// <summary>a shortcut for walking there: Johnny's feet on this world point, the camera on him</summary>
        public void Stand(Vector2 feet)
        {
            // At most 5 tries, until his feet are within 3 px of the point.
            for (int i = 0; i < 5 && Vector2.Distance(World(Johnny.FootCollision), feet) > 3; i++)
            {
                Player johnny = Johnny;
                Vector2 offset = new Vector2(johnny.FootCollision.Center.X, johnny.FootCollision.Center.Y) - johnny.position;
                // The camera puts the point at the screen's middle: feet (960, 1140) give the
                // track (-560, -840).
                Level.moveTrack.Track = new Vector2(400, 300) - feet;
                // His position is set so his feet, not his position, land on the middle.
                johnny.position = new Vector2(400, 300) - offset;
                Wait(0.3);
            }
        }

        /// <summary>Johnny just left of someone or something</summary>
        public void StandLeftOf(Rectangle onScreen)
        {
            // Half the width plus 20 px, so he stands clear of it.
            Stand(World(onScreen) - new Vector2(onScreen.Width / 2 + 20, 0));
        }

        /// <summary>after Level.Complete: the Victory art, the Stats screen, then the map</summary>
        public void VictoryAndStats()
        {
            WaitFor(() => Level.theTasks.currentScreen == Tasks.PauseScreen.Victory, 30);
            Wait(0.5);
            Press("space");
            WaitFor(() => Level.theTasks.currentScreen == Tasks.PauseScreen.Stats);
            Wait(0.5);
            Press("space");
            WaitFor(() => LevelSelect == (int)Screens.Map);
            Wait(0.3);
        }

        /// <summary>skips the level's opening scene, if there is one</summary>
        public void SkipScene()
        {
            // a scene may begin a little after the level (after a fade, on a slow machine)
            Stopwatch watch = Stopwatch.StartNew();
            // Waits at least 1.5 s even when the mode is already 1, and gives up after 10 s.
            while (Controls.Mode != 1 || watch.Elapsed.TotalSeconds < 1.5)
            {
                // Mode 5 while a scene runs; Escape skips it.
                if (Controls.Mode == 5)
                    Press("Escape");
                if (watch.Elapsed.TotalSeconds > 10)
                    throw new TimeoutException("the scene never ended: mode " + Controls.Mode);
                Wait(0.1);
            }
        }

        /// <summary>the game goes on for the next test</summary>
        public void Dispose()
        {
        }
    }
}
