/*
 * Keeps one enemy coming back. The respawner watches the enemy it was given, and some seconds
 * after that enemy's HP reaches zero it builds a fresh enemy at its own spot, reuses the last
 * known destination list and adds the newcomer to the shared enemy list. respawnTimeSet guards the
 * countdown so it is set once per death. The new enemy replaces the tracked one, so its death
 * starts the next cycle.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace JohnnyOutlaw
{
    class EnemyRespawner: HitObjects
    {
        Enemies theEnemy;
        double respawnTime;
        double respawnTimer;
        bool respawnTimeSet;
        SpriteHolder Sprites;
        List<Enemies> theEnemies;
        List<Vector3> DestList = new List<Vector3>();
        public EnemyRespawner(MySprite objectSprite, bool Alive, Vector2 pos, ref EventHolder events, ref MyGameTime GameTime, Enemies theenemy,
             double RespawnTime, ref SpriteHolder sprites, ref List<Enemies> TheEnemies)
        {
            theEnemies = TheEnemies;
            SpriteSheet = new MySprite(objectSprite);
            respawnTime = RespawnTime;
            theEnemy = theenemy;
            // Forcing HP to zero makes the first Update start the countdown, so the first spawn
            // comes respawnTime seconds after the respawner starts updating.
            theEnemy.HP = 0;
            Sprites = sprites;
            gameTime = GameTime;
            position = pos;
            lastposition = position;
            FixedPosition = position;
            invincible = true;
            reflective = false;
            alive = Alive;
            isCover = false;

            holdsItems = false;

            collision = true;
            origin = new Vector2(0, 0);
            BGheight = events.BGheight();

            BGwidth = events.BGwidth();

            Events = events;

            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            Depth = Events.FindDepth(position.Y + SpriteSheet.Height);

            originalMovementTrack = new Vector2(0, 0);
            center = new Vector2(SpriteSheet.Width / 2 + position.X, SpriteSheet.Height / 2 + position.Y);
        }

        public override void Update(Vector2 movementTrack)
        {
            Depth = Events.FindDepth(objectRect.Bottom);
            
            // The timer is set only when no countdown is pending, so it does not move forward
            // every frame while HP stays 0. Example: with respawnTime 5 and HP reaching 0 at
            // totalSeconds 30, respawnTimer is 35, and the spawn runs on the first frame after 35.
            if (theEnemy.HP == 0 && !respawnTimeSet)
            {
                respawnTimer = gameTime.totalSeconds + respawnTime;
                respawnTimeSet = true;
            }

            if (respawnTimeSet && respawnTimer < gameTime.totalSeconds)
            {
                respawnTimeSet = false;
                SpriteSheet.Animate(0, false);
                // DestList keeps the last non-null list, so each new enemy is given the same
                // destinations.
                if (theEnemy.DestinationList != null)
                {
                    DestList = theEnemy.DestinationList;
                }
                switch (theEnemy.ThisEnemy)
                {
                    case EnemyType.SittingDuck:
                        // Only a SittingDuck is rebuilt here. It is placed at the respawner's
                        // rectangle position minus movementTrack and keeps the old enemy's MaxHP.
                        theEnemy = new MoreEnemies((int)EnemyType.SittingDuck, ref Sprites, theEnemy.MaxHP, new Vector2(objectRect.X, objectRect.Y) - movementTrack, movementTrack, ref Events, ref theEnemies, ref gameTime);
                        break;
                    default:
                        break;
                }

                theEnemy.AddDestinations(DestList, movementTrack, true);
                theEnemy.JumpStart(0, true);
                theEnemies.Add(theEnemy);

            }



        }
    }
}
