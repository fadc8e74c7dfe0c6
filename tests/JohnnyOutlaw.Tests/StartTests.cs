/*
 * Checks how the game starts and ends. The title must come up with 20 saved key bindings and the
 * crosshair following the mouse. The title's exit button must end a separately launched process
 * with code 0. Every cue name listed in Cues must play from the sound bank. The exit test finds,
 * moves and clicks the real window with the xdotool command, so it needs xdotool and a display.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace JohnnyOutlaw.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameOpensOnTheTitleWithTheCrosshairOnTheMouse()
        {
            using (GameDriver game = new GameDriver())
            {
                Assert.Equal((int)Screens.Start, game.LevelSelect);
                // The first start writes Settings.lst, with 20 Keys entries, into the test save
                // folder.
                Assert.Equal(20, XDocument.Load(Path.Combine(TestEnvironment.SaveFolder, "Settings.lst")).Descendants("Keys").Count());
                game.Move(150, 280);
                game.WaitFor(() => game.Controls.mousePos == new Vector2(150, 280));
            }
        }

        static string Xdotool(string arguments)
        {
            // Runs xdotool with its output captured and returns that output trimmed, blocking
            // until xdotool exits.
            using (Process process = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output.Trim();
            }
        }

        [Fact]
        public void TheTitlesExitButtonEndsTheProgramWithExitCodeZero()
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "JohnnyOutlaw.dll") { WorkingDirectory = AppContext.BaseDirectory, UseShellExecute = false };
            using (Process johnny = Process.Start(start))
            {
                string window = "";
                // Polls up to 300 times at 100 ms, about 30 s, for a window of this process id;
                // the first line of the search output is its window id.
                for (int i = 0; i < 300 && window == ""; i++)
                {
                    Thread.Sleep(100);
                    window = Xdotool("search --sync --pid " + johnny.Id + " --name JohnnyOutlaw").Split('\n')[0];
                }
                // Moving the window to a fixed place makes the later screen-coordinate mouse moves
                // land on the same game point each run; the 3 s wait lets the title finish
                // appearing.
                Xdotool("windowmove " + window + " 200 150");
                Thread.Sleep(3000);
                Xdotool("mousemove 349 480 mousemove_relative 1 0");
                Thread.Sleep(300);
                Xdotool("mousedown 1");
                Thread.Sleep(300);
                Xdotool("mouseup 1");
                // The process must exit within 20 s, and with code 0.
                Assert.True(johnny.WaitForExit(20000));
                Assert.Equal(0, johnny.ExitCode);
            }
        }

        /// <summary>every cue the code plays, as the code spells it</summary>
        const string Cues =
            "AlarmBell Alert BatAlert BatDeath Boom BoyMode CactusDeath CactusHit CactusSounds ChestOpen " +
            "CoyoteAlert CoyoteGrowl CoyoteHit CrowdTalk Cycle DieGrunt DoorOpen EndoftheLine EnemyGunshot " +
            "FallDeath FlameBurst FlameStoke George Gulp Gunshot Hit Impact KeyJingle KickGrunt KnifeThrow " +
            "LostSight ManMode Pow PunchGrunt PunchHit PunchPow QD ShotgunBlast SoundAlert SpawnShot " +
            "StartReload TakeHostage ThunderClap TrickShot WeaponSwap WoodHit Wrong Yehaw Yow ricochet";

        [Fact]
        public void EveryCueTheCodePlaysIsInTheSoundBank()
        {
            using (GameDriver game = new GameDriver())
            {
                // The test has no asserts: it fails only if one of the PlayCue calls throws.
                foreach (string cue in Cues.Split(' '))
                    game.Controls.Sounds.soundBank.PlayCue(cue);
            }
        }
    }
}
