/*
 * Turns the per-update flags and SoundEvent triggers in a shared EventHolder into XACT sound cues,
 * and handles background music through MediaPlayer. Update first advances any music fade, then
 * checks each event in a fixed order and plays its cue, picking creature-specific cues from the
 * event's SoundSet where one exists. The setBGMusic overloads change songs either at once or, when
 * music is already playing, through FadeMusic; UpdateMusic then lowers the volume over later
 * updates before starting the queued song. staticVolume holds the user setting, and volume is the
 * working value lowered during a fade.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;


namespace JohnnyOutlaw
{
    class SoundManager
    {

        public SoundBank soundBank;
        private static AudioEngine audioEngine;
        /// <summary>
        /// Static, so building another SoundManager replaces the event holder for every instance.
        /// </summary>
        private static EventHolder Events;
        /// <summary>
        /// Widens the gap between LostSight cues; it is reset when the event's Counter restarts at
        /// 1.
        /// </summary>
        int LostSightCount = 0;
        private float volume;
        /// <summary>
        /// Volume setting in the range 0 to 1. It starts at 0.6 and changes only through VolumeUp
        /// and VolumeDown.
        /// </summary>
        private float staticVolume;
        //BGM
        public Song JOTheme;
        public Song Ragtime;
        public Song BoyVictory;
        public Song BoyDefeat;
        public Song ManVictory;
        public Song ManDefeat;
        public Song AWellTravelledMan;
        public Song ManMountain;
        public Song TalkIsCheap;
        public Song TheDark;
        public Song ThunderAndRain;

        /// <summary>
        /// Song to start when the current fade ends; null when none is queued.
        /// </summary>
        private Song NewSong;
        private Song CurrentSong;
        private bool Fading;
        /// <summary>
        /// Amount of volume removed on each UpdateMusic call during a fade.
        /// </summary>
        private double fadePerUpdate;
        private double fadeTime;
    

        public SoundManager(ref SoundBank Sounds, ref AudioEngine Engine, ref EventHolder Holder, ContentManager content)
        {
            soundBank = Sounds;
            audioEngine = Engine;
            Events = Holder;
            // Load throws if an asset is missing, so the constructor fails.
            JOTheme = content.Load<Song>("OutlawSounds\\GoodBadUgly");
            Ragtime = content.Load<Song>("OutlawSounds\\EntertainerRag");
            BoyVictory = content.Load<Song>("OutlawSounds\\Victory (Boy Mode)");
            BoyDefeat = content.Load<Song>("OutlawSounds\\Defeat (Boy Mode)");
            ManVictory = content.Load<Song>("OutlawSounds\\Victory (Man Mode)");
            ManDefeat = content.Load<Song>("OutlawSounds\\Defeat (Man Mode)");
            AWellTravelledMan = content.Load<Song>("OutlawSounds\\A Well Travelled Man (Map Theme)");
            ManMountain = content.Load<Song>("OutlawSounds\\Man Mountain");
            TheDark = content.Load<Song>("OutlawSounds\\Shooting In The Dark");
            TalkIsCheap = content.Load<Song>("OutlawSounds\\Talkischeap");
            ThunderAndRain = content.Load<Song>("OutlawSounds\\ThunderAndRain");
            staticVolume = 0.6f;
            volume = staticVolume;
            MediaPlayer.Volume = volume;
        }
        public void Update(double gameTime)  //Update the sound here (by the numerous checks.)
        {
            UpdateMusic(gameTime);
            if (Events.Cycle)
            {
                soundBank.PlayCue("Cycle");
            }
            if (Events.Wrong)
            {
                soundBank.PlayCue("Wrong");
            }
            if (Events.JohnnyShootsRevolver.isTriggered)
            {
                soundBank.PlayCue("Gunshot");
            }
            if (Events.JohnnyisShot)
            {
                soundBank.PlayCue("Hit");
            }
            if (Events.TrickShotStart)
            {
                soundBank.PlayCue("TrickShot");
            }
            if (Events.QuickDraw)
            {
                soundBank.PlayCue("QD");
            }
            if (Events.GeorgeTossed)
            {
                soundBank.PlayCue("George");
            }
            if (Events.WeaponSwap)
            {
                soundBank.PlayCue("WeaponSwap");
            
            }
            if (Events.Reload)
            {
                soundBank.PlayCue("StartReload");
            }
            if (Events.MetalHit)
            {
                soundBank.PlayCue("ricochet");
            }
            if (Events.SpawnerShot)
            {
                soundBank.PlayCue("SpawnShot");
            }
            if (Events.EnemyShoots.isTriggered)
            {
                soundBank.PlayCue("EnemyGunshot");
            }
            if (Events.EnemyThrows.isTriggered)
            {
                soundBank.PlayCue("KnifeThrow");
            }
            if (Events.EnemyFalls.isTriggered)
            {
                // Fall deaths play creature cues for the cactus, coyote and bat sets, and a
                // generic fall cue otherwise.
                switch (Events.EnemyFalls.ThisSet)
                {
                    case SoundEvent.SoundSet.Cactus:
                        soundBank.PlayCue("CactusDeath");
                        break;
                    case SoundEvent.SoundSet.Coyote:
                        soundBank.PlayCue("CoyoteHit");
                        break;
                    case SoundEvent.SoundSet.Bat:
                        soundBank.PlayCue("BatDeath");
                        break;
                    default:
                        soundBank.PlayCue("FallDeath");
                        break;
                }
            }
            // A shot that also kills plays only the death cue, chosen by EnemyisDead's set. A shot
            // that does not kill plays the hit cue for EnemyisShot's set.
            if (Events.EnemyisShot.isTriggered)
            {
                if (Events.EnemyisDead.isTriggered)
                {
                    switch (Events.EnemyisDead.ThisSet)
                    {
                        case SoundEvent.SoundSet.Cactus:
                            soundBank.PlayCue("CactusDeath");
                            break;
                        case SoundEvent.SoundSet.Coyote:
                            soundBank.PlayCue("CoyoteHit");
                            break;
                        case SoundEvent.SoundSet.Bat:
                            soundBank.PlayCue("BatDeath");
                            break;
                        default:
                            soundBank.PlayCue("DieGrunt");
                            break;
                    }
                }
                else
                {
                  switch (Events.EnemyisShot.ThisSet){
                        case SoundEvent.SoundSet.Cactus:
                        soundBank.PlayCue("CactusSounds");
                        break;
                    case SoundEvent.SoundSet.Coyote:
                        soundBank.PlayCue("CoyoteHit");
                        break;
                    case SoundEvent.SoundSet.Bat:
                        soundBank.PlayCue("BatDeath");
                        break;
                        default:
                        soundBank.PlayCue("Hit");
                        break;

                  }         
                }   
            }
            // A melee hit plays two cues: the creature or punch impact, then Pow for a kick or
            // PunchPow otherwise.
            if (Events.EnemyisHit.isTriggered)
            {
                switch (Events.EnemyisHit.ThisSet)
                {
                    case SoundEvent.SoundSet.Cactus:
                        soundBank.PlayCue("CactusSounds");
                        break;
                    case SoundEvent.SoundSet.Coyote:
                        soundBank.PlayCue("CoyoteHit");
                        break;
                    case SoundEvent.SoundSet.Bat:
                        soundBank.PlayCue("BatDeath");
                        break;
                    default:
                        soundBank.PlayCue("PunchHit");
                        break;
                }
                if (Events.EnemyisKicked.isTriggered)
                {
                    soundBank.PlayCue("Pow");
                }
                else { soundBank.PlayCue("PunchPow"); }
            }
            if (Events.EnemySoundDetect.isTriggered)
            {
                switch (Events.EnemySoundDetect.ThisSet)
                {
                    case SoundEvent.SoundSet.Cactus:
                        soundBank.PlayCue("CactusSounds");
                        break;
                    case SoundEvent.SoundSet.Coyote:
                        soundBank.PlayCue("CoyoteAlert");
                        break;
                    case SoundEvent.SoundSet.Bat:
                        soundBank.PlayCue("BatAlert");
                        break;
                    default:
                        soundBank.PlayCue("SoundAlert");
                        break;
                }
            }
            if (Events.EnemyAlert.isTriggered)
            {
                switch (Events.EnemyAlert.ThisSet)
                {
                    case SoundEvent.SoundSet.Cactus:
                        soundBank.PlayCue("CactusSounds");
                        break;
                    case SoundEvent.SoundSet.Coyote:
                        soundBank.PlayCue("CoyoteAlert");
                        break;
                    case SoundEvent.SoundSet.Bat:
                        soundBank.PlayCue("BatAlert");
                        break;
                    default:
                        soundBank.PlayCue("Alert");
                        break;

                }
            }
            // Aiming has no bat cue, so bats get the default Alert.
            if (Events.EnemyAiming.isTriggered)
            {
                switch (Events.EnemyAiming.ThisSet)
                {
                    case SoundEvent.SoundSet.Cactus:
                        soundBank.PlayCue("CactusSounds");
                        break;
                    case SoundEvent.SoundSet.Coyote:
                        soundBank.PlayCue("CoyoteGrowl");
                        break;
                    default:
                        soundBank.PlayCue("Alert");
                        break;

                }
            }
            // Example: Counter 1 resets the count, plays the cue and sets the count to 2, which
            // makes the divisor 20. The next cue comes at Counter 21 (count 6, divisor 40), then
            // at 41 (count 14, divisor 80), then at 81, so the cue is heard less and less often.
            if (Events.EnemyLosesSight.isTriggered)
            {
                if (Events.EnemyLosesSight.Counter == 1) { LostSightCount = 0; }
                if (Events.EnemyLosesSight.Counter % (10 + 5 * LostSightCount) == 1)
                {
                    LostSightCount = (LostSightCount+1) * 2;
                    // The set read here is EnemyAiming's; Cactus and Coyote play nothing.
                    switch (Events.EnemyAiming.ThisSet)
                    {
                        case SoundEvent.SoundSet.Cactus:
                            break;
                        case SoundEvent.SoundSet.Coyote:
                            break;
                        default:
                            soundBank.PlayCue("LostSight");
                            break;
                    }
                   
                }
            }
            if (Events.EnemyShootsShotgun.isTriggered)
            {
                soundBank.PlayCue("ShotgunBlast");
            }
            if (Events.JohnnyPunch)
            {
                soundBank.PlayCue("PunchGrunt");
            }
            if (Events.JohnnyKick)
            {
                soundBank.PlayCue("KickGrunt");
            }
            if (Events.TakesHostage.isTriggered)
            {
                soundBank.PlayCue("TakeHostage");
            }
            if (Events.SpikeDamage)
            {
                soundBank.PlayCue("Yow");
            }
            // A gold pickup reuses the KeyJingle cue.
            if (Events.GoldGoldGold)
            {
                soundBank.PlayCue("KeyJingle");
            }
            if (Events.EnergyRecovery.isTriggered)
            {
                soundBank.PlayCue("Gulp");
            }
            if (Events.HPrecovery)
            {
                soundBank.PlayCue("Yehaw");
            }
            if (Events.KeyJingle.isTriggered)
            {
                soundBank.PlayCue("KeyJingle");
            }
            if (Events.BarrelExplode)
            {
                soundBank.PlayCue("Boom");
            }
            if (Events.DoorOpen)
            {
                soundBank.PlayCue("DoorOpen");
            }
            if (Events.ChestOpen)
            {
                soundBank.PlayCue("ChestOpen");
            }
            // Alarm is a count: one AlarmBell cue plays per pending alarm, then the count is
            // cleared so each alarm sounds once.
            for (int x = 0; x < Events.Alarm; x++)
            {
                soundBank.PlayCue("AlarmBell");
            }
            if (Events.Alarm > 0) { Events.Alarm = 0; }
            if (Events.FlameBurst)
            {
                soundBank.PlayCue("FlameBurst");
            }
            if (Events.FlameStoke)
            {
                soundBank.PlayCue("FlameStoke");
            }
            // Only the Wood and Soft sets have a cue; other object hits make no sound.
            if (Events.ObjectHit.isTriggered)
            {
                switch (Events.ObjectHit.ThisSet)
                {
                    case SoundEvent.SoundSet.Wood:
                        soundBank.PlayCue("WoodHit");
                        break;
                    case SoundEvent.SoundSet.Soft:
                        soundBank.PlayCue("CactusHit");
                        break;

                }
            }
            if (Events.Impact.isTriggered)
            {
                soundBank.PlayCue("Impact");
            }
            if (Events.ThunderClap.isTriggered)
            {
                soundBank.PlayCue("ThunderClap");
            }
            if (Events.CrowdTalk.isTriggered)
            {
                soundBank.PlayCue("CrowdTalk");
            }
        }
        /// <summary>
        /// Switches at once with no fade: it stops any fade, loops the song and restores
        /// staticVolume. Passing the song already current does nothing, so the call is harmless on
        /// every update.
        /// </summary>
        public void setBGMusic(Song newSong)
        {
            if (CurrentSong != newSong)
            {
                CurrentSong = newSong;
                Fading = false;
                MediaPlayer.Play(newSong);
                MediaPlayer.IsRepeating = true;
                MediaPlayer.Volume = staticVolume;
            }
        }
         /// <summary>
         /// If nothing is playing, the new song starts at once; otherwise it is queued behind a
         /// one-second fade. CurrentSong changes immediately, so repeating the call during the fade
         /// does not restart it.
         /// </summary>
         public void setBGMusic(Song newSong, double gameTime)
        {
            if (CurrentSong != newSong)
            {
                
                    if(MediaPlayer.State != MediaState.Playing)
                  { 
                MediaPlayer.Play(newSong);
                  }
                     else
                   {
                          NewSong = newSong;
                          FadeMusic(gameTime, 1d);
                   }
                     CurrentSong = newSong;
                      MediaPlayer.IsRepeating = true;
            }
         }
        /// <summary>
        /// Like the two-argument form, but it calls Stop before playing when the player is paused
        /// or stopped, and the caller chooses whether the song loops.
        /// </summary>
        public void setBGMusic(Song newSong, bool Repeating, double gameTime)
        {
            if (CurrentSong != newSong)
            {
                
                if (MediaPlayer.State != MediaState.Playing)
                {
                    MediaPlayer.Stop();
                    MediaPlayer.Play(newSong);
                }
                else
                {
                    NewSong = newSong;
                    FadeMusic(gameTime, 1d);
                }
                CurrentSong = newSong;
                MediaPlayer.IsRepeating = Repeating;
            }
        }
        /// <summary>
        /// Steps the setting by 0.05 and clamps it at 1: 0.6 becomes 0.65, and 0.98 becomes 1. The
        /// working volume is overwritten too.
        /// </summary>
        public void VolumeUp()
        {
            if (staticVolume < 1f)
            {
                if (staticVolume + 0.05f > 1f)
                {
                    staticVolume = 1f;
                }
                else { staticVolume += 0.05f; }
                volume = staticVolume;
                MediaPlayer.Volume = staticVolume;
            }
        }
        /// <summary>
        /// Works like VolumeUp in the other direction, clamping at 0.
        /// </summary>
        public void VolumeDown()
        {
            if (staticVolume > 0f)
            {
                if (staticVolume - 0.05f < 0)
                {
                    staticVolume = 0f;
                }
                else { staticVolume -= 0.05f; }
                volume = staticVolume;
                MediaPlayer.Volume = staticVolume;
            }
        }
        /// <summary>
        /// Changes only the player's volume and leaves staticVolume and volume as they are.
        /// VolumeUp, VolumeDown, the one-argument setBGMusic or the end of a fade can bring the
        /// setting back.
        /// </summary>
        public void ForceVolume(float Vol)
        {
            MediaPlayer.Volume = Vol;
        }
        /// <summary>
        /// Returns the old volume so ForceVolume can restore it: at 0.6, a percent of 50 sets 0.3
        /// and returns 0.6. The float cast keeps 50/100 from becoming 0.
        /// </summary>
        public float ForceVolumePercent(int percent)
        {
            float OldVolume = MediaPlayer.Volume;
            MediaPlayer.Volume = OldVolume * ((float)percent / 100);
            return OldVolume;
        }
        public string GetVolume()
        {
            // Reports the setting, not the live player volume: 0.65 gives 65%.
            string Percent = Math.Round(staticVolume*100).ToString() + "%";
            return Percent;
        }
        public void StopMusic()
        {
            MediaPlayer.Stop();
        }
        /// <summary>
        /// The step is the working volume times duration/60. With a duration of 1 and a volume of
        /// 0.6, the volume drops by 0.01 per UpdateMusic call and reaches zero after 60 calls.
        /// </summary>
        public void FadeMusic(double gameTime, double duration)
        {
            Fading = true;
            fadeTime = gameTime + duration;
            fadePerUpdate = volume * (duration / 60);
        }
        public void UpdateMusic(double gameTime)
        {
            if (Fading)
            {
                // A step that would go below zero is skipped, so the volume holds at its last
                // non-negative value until the end time.
                if (volume - (float)fadePerUpdate >= 0)
                {
                    volume -= (float)fadePerUpdate;
                    MediaPlayer.Volume = volume;
                }
                // When the fade ends, the music stops and both volumes return to the setting. The
                // queued song then starts; if none is queued, the fade ends in silence.
                if (gameTime > fadeTime)
                {
                    Fading = false;
                    MediaPlayer.Stop();
                    MediaPlayer.Volume = staticVolume;
                    volume = staticVolume;
                    if (NewSong != null)
                    {
                        MediaPlayer.Play(NewSong);
                    }
                    NewSong = null;

                }
            }
        }
    }
}
