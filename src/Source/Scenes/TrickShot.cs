/*
 * Runs a trick-shot mode in which the player aims through the controls' aimer while energy drains,
 * the scene is darkened and the sound is turned down. Initialize must be called before Update or
 * Draw, because it supplies the backgrounds, movement track, dialogues, tasks and sound manager
 * they use. Update passes input to the controls and the aimer until the controls report endMode.
 * At that point it restores the level, darkening, energy flags and volume, and marks dummy bullets
 * for removal. Draw renders the scene and returns the level selection: 3 while the mode runs, and
 * the stored current level after it ends.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JohnnyOutlaw
{
    class TrickShot
    {
        Player Johnny;
        List<Enemies> Enemies;
        List<Bullet> FiredBullets;
        List<HitObjects> HitObjects;
        DialogueQueue theDialogues;
        Tasks theTasks;
        Controls controls;
        Vector2 movementTrack;
        Background background;
        Background foreground;
        Interface Interface;
        public bool initialized;
        double UpdateTime;
        SpriteHolder Sprites;
        int LevelSelect;
        int CurrentLevel;
        EventHolder events;
        MyGameTime GameTime;
        SoundManager theSounds;
        float previousVolume;
        public TrickShot(ref Player thePlayer, ref List<Enemies> theEnemies, ref List<Bullet> theBullets, ref List<HitObjects> theObjects, ref Controls theControls, ref Interface theInterface, ref SpriteHolder sprites, ref EventHolder events)
        {
            
            Sprites = sprites;
            Johnny = thePlayer;
            Enemies = theEnemies;
            FiredBullets = theBullets;
            HitObjects = theObjects;
            controls = theControls;
            Interface = theInterface;
            initialized = false;
            float angle = MathHelper.ToDegrees((float)Math.Atan2((double)(controls.mousePos.Y - Johnny.center.Y), (double)(controls.mousePos.X - Johnny.center.X))) + 180;
            this.events = events;
        }
        public void Initialize(int Current, Vector2 moveTrack, Background BG, Background FG, double gameTime, ref DialogueQueue dialogues, ref Tasks tasks, ref SoundManager Sounds)
        {
            // Puts the controls into mode 3 with level selection 3, matching the LevelSelect set
            // below.
            controls.SetMode(3, 3);
            if (Johnny.hasHostage)
            {
                Johnny.StopActions();
                // hasHostage is set back to true after StopActions, so a held hostage stays
                // flagged whatever StopActions does to it.
                Johnny.hasHostage = true;
            }
            else
            {
                Johnny.StopActions();
            }

            movementTrack = moveTrack;
            background = BG;
            foreground = FG;
            foreground.SetBlackShift(100);
            background.SetBlackShift(100);
            initialized = true;
            theTasks = tasks;
            theDialogues = dialogues;
            CurrentLevel = Current;
            LevelSelect = 3;
            UpdateTime = 0;
            Interface.keyDuration = 0;
            theSounds = Sounds;
            // The volume in force before the change is kept so that Update can restore it when the
            // mode ends.
            previousVolume = theSounds.ForceVolumePercent(60);
        }
        public void Update(MyGameTime gameTime)
        {
            // Energy drops by 0.007 at most once per Update, and only once elapsedTime has passed
            // the last drain time plus 0.01. For example, a drain at elapsedTime 5.0 means the
            // next needs more than 5.01.
            if (UpdateTime < gameTime.elapsedTime)
            {
                UpdateTime = gameTime.elapsedTime + 0.01;
                Johnny.deductEnergy(0.007);
            }
            GameTime = gameTime;
            controls.GetInput(gameTime.totalSeconds, theDialogues, theTasks, movementTrack, ref background, ref Interface, false);
            controls.aimer.Update(ref HitObjects, ref events, ref background, gameTime.totalSeconds, Enemies, ref FiredBullets);
            // On exit the game is unpaused, LevelSelect goes back to CurrentLevel so Draw reports
            // it, and the controls return to mode 1 for that level.
            if (controls.endMode)
            {
                gameTime.Unpause();
                this.LevelSelect = this.CurrentLevel;
                background.resetBlackShift();
                foreground.resetBlackShift();

                controls.SetMode(1, LevelSelect);
                Johnny.SurplusEnergy = 0;
                Johnny.InfiniteEnergyTrickshot = false;
                // Dummy bullets are only marked with RemoveThis here; the list itself is left
                // unchanged during the loop.
                foreach (Bullet i in FiredBullets)
                {
                    if (i.dummy)
                        i.RemoveThis = true;
                }
                theSounds.ForceVolume(previousVolume);
            }
        }
        public int Draw(SpriteBatch spriteBatch, double gameTime)
        {
            // Calls run in this order: background, enemies, hit objects, player, bullets,
            // foreground, interface, and finally the aimer.
            background.Draw(spriteBatch, movementTrack);
            foreach (Enemies i in Enemies)
            {
                // Enemy health bars are hidden once the mode has ended and shown while it runs.
                if(controls.endMode)
                {
                    if(i.healthBar != null)
                    {
                        i.healthBar.MakeInvisible();
                    }
                }
                else
                {
                    if (i.healthBar != null)
                    {
                        i.healthBar.MakeVisible();
                    }
                }
                i.Draw(spriteBatch, gameTime);
            }
            foreach (HitObjects i in HitObjects)
            {
                i.Draw(spriteBatch);
            }
            Johnny.Draw(spriteBatch, gameTime);
            foreach (Bullet i in FiredBullets)
            {
                i.Draw(spriteBatch, ref Sprites, ref Johnny.Events);
            }
            foreground.Draw(spriteBatch, movementTrack);
            Interface.Draw(spriteBatch, GameTime, ref theDialogues);
            controls.aimer.Draw(spriteBatch, ref Sprites, ref Johnny.Events);
            return LevelSelect;
        }
    }
}
