/*
 * Keeps a fixed set of enemies coming back by rebuilding them from template enemies. The
 * constructor makes one live enemy per template through EnemyConverter.Synthesize and adds them to
 * the shared enemy list only if started on. TurnOn pushes those enemies into the list and restarts
 * the timer; TurnOff sets their HP to zero. While on and synchronised, each time the timer
 * elapses, every slot whose enemy is no longer alive gets a fresh copy of its template, which
 * starts with a fall and keeps the slot's ID. SpawnedEnemies stays index-aligned with
 * RespawnerEnemies, and the respawn loop relies on that.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;

namespace JohnnyOutlaw
{
    internal class Respawner
    {
        private List<Enemies> RespawnerEnemies;
        private List<Enemies> SpawnedEnemies;
        private List<Enemies> TheEnemies;
        private bool On;
        private bool SynchSpawn;
        private EnemyConverter Converter = new EnemyConverter();
        private double RespawnTime;
        private double RespawnTimer;
        private SpriteHolder Sprites;
        private List<HitObjects> Objects;
        private EventHolder Events;
        private Player Johnny;
        private MyGameTime GameTime;
        private Controls controls;
        private Background theBackground;

        public Respawner(List<Enemies> RespawnEnemies, double respawnTime, bool synched, MyGameTime gameTime, ref List<Enemies> theEnemies, ref SpriteHolder sprites, ref List<HitObjects> objects, EventHolder events, ref Player theplayer, ref Controls thecontrols, ref Background thebackground, Vector2 movementTrack, bool on = false)
        {
            SynchSpawn = synched;
            Johnny = theplayer;
            // This stores the caller's list object itself, so later Adds land in the game's live
            // enemy list.
            TheEnemies = theEnemies;
            Sprites = sprites;
            Objects = objects;
            Events = events;
            GameTime = gameTime;
            controls = thecontrols;
            theBackground = thebackground;
            On = on;
            RespawnTime = respawnTime;
            // The timer holds the absolute game time of the next respawn check: with respawnTime 5
            // at time 12, the first check is at 17.
            RespawnTimer = RespawnTime + gameTime.totalSeconds;
            RespawnerEnemies = RespawnEnemies;
            SpawnedEnemies = new List<Enemies>();
            foreach (Enemies o in RespawnerEnemies)
            {
                List<Vector3> theList = new List<Vector3>();
                // The first path entry is the template's own position divided by 80, with Z 0; its
                // destinations follow.
                theList.Add(new Vector3(o.position.X / 80, o.position.Y / 80, 0));
                if (o.DestinationList != null && o.DestinationList.Count > 0)
                {
                    foreach (Vector3 p in o.DestinationList)
                    {
                        // Only Z == 0 entries are scaled, so (160, 240, 0) becomes (2, 3, 0) while
                        // (160, 240, 1) passes unchanged.
                        if (p.Z == 0)
                        {
                            theList.Add(new Vector3(p.X / 80, p.Y / 80, p.Z));
                        }
                        else
                            theList.Add(new Vector3(p.X, p.Y, p.Z));
                    }
                }
                Enemies temp;
                SpawnedEnemies.Add(temp = Converter.Synthesize(o.ThisEnemy, o.HP, o.direction, null, false, theList,
                    ref Sprites, ref Objects, ref Events, ref Johnny, movementTrack,
                    ref gameTime, ref theEnemies, ref controls, ref theBackground));
                // When constructed off, the enemies exist but stay out of the live list until
                // TurnOn.
                if (On)
                {
                    theEnemies.Add(temp);
                }
                if (o.HostageSpecial)
                {
                    temp.AddHostageDialogues(o.HostageDialogues, o.SelfDestruct);
                }
                // Copying the ID keeps each spawned enemy matched to its template; respawns later
                // reuse it.
                temp.ID = o.ID;
            }
        }

        public void TurnOn(Vector2 movementTrack)
        {
            // A repeated TurnOn while already on adds nothing a second time.
            if (!On)
            {
                RespawnTimer = RespawnTime + GameTime.totalSeconds;
                On = true;
                foreach (Enemies o in SpawnedEnemies)
                {
                    // The stored enemies were built with the movementTrack from construction, so
                    // each one is brought up to the current offset before it goes live.
                    o.UpdateMovementTrack(movementTrack, GameTime.totalSeconds, ref Johnny);
                    TheEnemies.Add(o);
                }
            }
        }

        public void TurnOff()
        {
            if (On)
            {
                On = false;
                foreach (Enemies o in SpawnedEnemies)
                {
                    // Enemies are marked with zero HP rather than removed from either list.
                    o.HP = 0;
                }
            }
        }

        public void Update(Vector2 movementTrack)
        {
            if (On)
            {
                // With SynchSpawn false, Update never respawns anything.
                if (SynchSpawn)
                {
                    if (RespawnTimer <= GameTime.totalSeconds)
                    {
                        // The next deadline counts from now, not from the missed one, so a late
                        // check does not trigger several respawns in a row.
                        RespawnTimer = GameTime.totalSeconds + RespawnTime;
                        List<Enemies> NewSpawnedEnemies = new List<Enemies>();
                        // Index i addresses both SpawnedEnemies and RespawnerEnemies. The rebuilt
                        // list gets exactly one entry per slot, in order, which keeps the two
                        // lists aligned.
                        for (int i = 0; i < SpawnedEnemies.Count; i++)
                        {
                            if (SpawnedEnemies[i].alive)
                            {
                                NewSpawnedEnemies.Add(SpawnedEnemies[i]);
                            }
                            else
                            {
                                List<Vector3> theList = new List<Vector3>();
                                theList.Add(new Vector3(RespawnerEnemies[i].position.X / 80, RespawnerEnemies[i].position.Y / 80, 0));
                                if (RespawnerEnemies[i].DestinationList != null && RespawnerEnemies[i].DestinationList.Count > 0)
                                {
                                    foreach (Vector3 p in RespawnerEnemies[i].DestinationList)
                                    {
                                        if (p.Z == 0)
                                        {
                                            theList.Add(new Vector3(p.X / 80, p.Y / 80, p.Z));
                                        }
                                        else
                                            theList.Add(new Vector3(p.X, p.Y, p.Z));
                                    }
                                }
                                Enemies temp;
                                NewSpawnedEnemies.Add(temp = Converter.Synthesize(RespawnerEnemies[i].ThisEnemy, RespawnerEnemies[i].HP, RespawnerEnemies[i].direction, null, false, theList,
                                    ref Sprites, ref Objects, ref Events, ref Johnny, movementTrack,
                                    ref GameTime, ref TheEnemies, ref controls, ref theBackground));
                                // Only the replacement is added to the shared list; the dead enemy
                                // is not removed here.
                                TheEnemies.Add(temp);
                                temp.SetFall(300, 0, 1.3, 2, 1, 0,255,0, temp.shadowAlpha);
                                // The ID comes from the slot's previous enemy, which carries the
                                // template's ID set in the constructor.
                                temp.ID = SpawnedEnemies[i].ID;
                                if (RespawnerEnemies[i].HostageSpecial)
                                {
                                    temp.AddHostageDialogues(RespawnerEnemies[i].HostageDialogues, RespawnerEnemies[i].SelfDestruct);
                                }
                            }
                        }
                        SpawnedEnemies.Clear();
                        SpawnedEnemies = NewSpawnedEnemies;
                    }
                }
            }
        }
    }
}
