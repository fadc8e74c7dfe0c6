/*
 * Releases a fixed number of enemies over time from a list of spawn points. The caller runs Update
 * every frame with the current enemy count. A true result means one enemy is due, described by
 * SpawnPos, JumpDirection and enemyType. AddSpawnedEnemy records spawned enemies so that
 * EnemiesRemaining can count deaths among them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace JohnnyOutlaw
{
    class EnemySpawner
    {
        public List<Spawner> SpawnPoints;
        Spawner CurrentSpawner;
        public int JumpDirection;
        public int spawnMax;
        int enemyMax;
        public int spawnCount;
        int lastEnemyCount;
        public int OriginalEnemyCount;
        int spawnInterval;
        double spawnTime;
        Random rand;
        public int enemyType;
        public Vector2 SpawnPos;
        public bool Active;
        public bool Initialized;
        public bool Finished;
        public bool alreadyUsed;
        List<Enemies> SpawnedEnemies;

        public EnemySpawner(List<Spawner> SpawnPositions, int EnemyMax, int SpawnMax, int SpawnInterval, ref EnemyCount theEnemyCounter)
        {
            // The shared counter is told up front how many extra enemies this spawner will add.
            // SpawnPositions must hold at least one point, because index 0 is read here.
            theEnemyCounter.AdditionalEnemies += SpawnMax;
            SpawnPoints = SpawnPositions;
            CurrentSpawner = SpawnPoints[0];
            SpawnPos = SpawnPoints[0].Position;
            spawnMax = SpawnMax;
            enemyMax = EnemyMax;
            rand = new Random();
            spawnCount = 0;
            spawnTime = 0;
            spawnInterval = SpawnInterval;
            Active = false;
        }

        public void AddSpawnedEnemy(Enemies enemy)
        {
            if (SpawnedEnemies == null)
                SpawnedEnemies = new List<Enemies>();
            SpawnedEnemies.Add(enemy);
        }

        public int EnemiesRemaining()
        {
            // The result is spawnMax minus the recorded enemies that are dead: spawnMax 5 with
            // three recorded and one dead gives 4.
            int x = spawnMax;
            if (SpawnedEnemies != null)
                foreach (Enemies enemy in SpawnedEnemies)
                {
                    if (!enemy.alive)
                        x--;
                }
            return x;
        }

        public Boolean Update(double gameTime, Vector2 movementTrack, Vector2 JohnnyPos, int totalenemies)
        {
            if (!Initialized)
            {
                // On the first Update, the cap becomes EnemyMax above the count at that moment.
                // EnemyMax 3 with 4 enemies present allows up to 7, and with an interval of 5 at
                // time 10 the first spawn is due at 15.
                enemyMax += totalenemies;
                spawnTime = gameTime + spawnInterval;
                OriginalEnemyCount = totalenemies;
                Initialized = true;
                alreadyUsed = true;
            }

            foreach (Spawner spawner in SpawnPoints)
                spawner.Update(movementTrack);

            if (spawnCount < spawnMax)
            {
                // If the enemy count dropped since the last call, the wait restarts, so each kill
                // delays the next spawn by a full interval.
                if (lastEnemyCount > totalenemies)
                    spawnTime = gameTime + spawnInterval;
                if (gameTime >= spawnTime && totalenemies < enemyMax)
                {
                    // enemyType is 0 or 1.
                    enemyType = rand.Next(2);
                    // Spawn points are drawn at random, with repeats allowed, until one's GoAhead
                    // accepts Johnny's position.
                    do
                    {
                        CurrentSpawner = SpawnPoints[rand.Next(SpawnPoints.Count)];
                    }
                    while (!CurrentSpawner.GoAhead(JohnnyPos));
                    SpawnPos = CurrentSpawner.Position;
                    JumpDirection = CurrentSpawner.JumpDirection;
                    spawnTime = gameTime + spawnInterval;
                    spawnCount++;
                    // Returning here skips the lastEnemyCount update below, so the next call
                    // compares against the count from before this spawn.
                    return true;
                }
            }
            else
            {
                // Finished is set on the first Update after the last spawn, not on the call that
                // made it.
                Finished = true;
                Active = false;
            }
            lastEnemyCount = totalenemies;
            return false;
        }
    }
}
