using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace JohnnyOutlaw
{
    //Will spawn a barrel along a spawn point after a certain amount of time
    class BarrelSpawner : HitObjects
    {
        Player Johnny;
        HitObjects theBarrel;
        //stops the spawning
        public bool StopSpawning;
        //time in seconds to spawn
        double spawnDelay, spawnTimer;
        //was the barrel alive the last time
        bool barrelWasAlive;
        Vector2 respawnPoint;
        List<HitObjects> hitObjects;

        //creates new barrel spawner thing
        public BarrelSpawner(ref HitObjects barrel, ref List<HitObjects> SpawnObjects, double SpawnDelay, Vector2 RespawnPoint, ref Player thePlayer,
            ref MyGameTime GTime)
        {
            theBarrel = barrel;
            spawnDelay = SpawnDelay;
            respawnPoint = RespawnPoint;
            hitObjects = SpawnObjects;

            Johnny = thePlayer;

            gameTime = GTime;
        }

        /// <summary>
        /// Respawn needs two things: the delay has passed and Johnny's feet do not overlap the
        /// spawn rectangle. While he stands on the spot it retries every frame.
        /// </summary>
        public override void Update(Vector2 movementTrack)
        {
            if (!StopSpawning)
            {
                //if the barrel is dead after being alive before, start timer
                if (!theBarrel.alive && barrelWasAlive)
                {
                    // This is set only on the frame the barrel goes from alive to dead. Example:
                    // it dies at 10 s with a 3 s delay, so it returns at 13 s or later.
                    spawnTimer = gameTime.totalSeconds + spawnDelay;
                }

                // spawnTimer starts at 0, so a barrel that is already dead on the first update
                // respawns at once.
                if (!theBarrel.alive && spawnTimer <= gameTime.totalSeconds)
                {
                    if (!Johnny.FootCollision.Intersects(
                        new Rectangle((int)(respawnPoint.X + movementTrack.X),
                            (int)(respawnPoint.Y + movementTrack.Y), theBarrel.spriteWidth, theBarrel.spriteHeight)))
                    {
                        // respawnPoint is unscrolled; adding movementTrack places the barrel where
                        // that spot currently is on screen.
                        theBarrel.position = respawnPoint + movementTrack;
                        // Matching lastposition keeps the jump to the spawn point from reading as
                        // movement.
                        theBarrel.lastposition = theBarrel.position;
                        theBarrel.scale = 1.0f;
                        if (theBarrel.SpriteSheet != null)
                            theBarrel.SpriteSheet.ResetScale();
                        if(theBarrel.SpriteSheet == null)
                            theBarrel.spriteRect.X = 0;
                        theBarrel.Reset(movementTrack);
                        theBarrel.SetFall(200f, 0, 0.5, 2, 1, 0, 255, 0, 155);
                        // The barrel is re-added only if it had been flagged for removal, so it is
                        // not added a second time while still in the list.
                        if (theBarrel.RemoveThis)
                        {
                            theBarrel.RemoveThis = false;
                            hitObjects.Add(theBarrel);
                        }
                    }
                }

                //if the barrel is alive, keep the timer alive as well
                barrelWasAlive = theBarrel.alive;
            }
        }

        /// <summary>
        /// The spawner itself draws nothing.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
        }


    }
}
