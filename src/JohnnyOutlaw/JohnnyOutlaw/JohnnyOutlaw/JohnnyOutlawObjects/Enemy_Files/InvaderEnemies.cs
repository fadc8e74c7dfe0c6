/*
 * Builds slow enemies whose type chooses sprite and reload time. They always face direction 1 and
 * never look for the player. While an enemy is alive and cantAlert is off, Update runs SightUpdate
 * and then fires on a per-type reload timer. SittingDuck and LongRange shoot single bullets
 * straight up, Thug fires a three-bullet fan, and SittingDuck waits a random extra delay between
 * shots. Death checks come first and UniversalUpdate always runs last.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;


namespace JohnnyOutlaw
{
    class InvaderEnemies: SightEnemies
    {
        MyGameTime GameTime;

        public InvaderEnemies(int Enemytype, ref SpriteHolder sprites, int health, Vector2 pos, Vector2 OMT, ref EventHolder events, ref MyGameTime GTime)
        {
            eventHolder = events;

            sliding = false;

            GameTime = GTime;

            Sprites = sprites;
          
            player = player;
            sightDistance = 320;
            soundDistance = 300;
            ThisEnemy = (EnemyType)Enemytype;

            rotation = 0;
            spriteSheetScaleX = 4;
            spriteSheetScaleY = 5;
            position = pos+OMT;
            lastposition = pos+OMT;
            FixedPosition = pos+OMT;
            Loaded = true;
            rand = events.RandomGenerator;
            // Gives each enemy a random start in 0–59 rather than a shared sightcounter value.
            sightcounter = rand.Next(60);
            reloadtimeup = 0;
            DodgeTimer = 0;
            animationTimer = 0;
            originalMovementTrack = OMT;


            // noExclamation, CantSee and NotHostageable are the same for every type.
            // timeBeforeBlinking is .5 here, against 0 in GalleryEnemies.
            noExclamation = true;

            CantSee = true;
            NotHostageable = true;
            timeBeforeBlinking = .5;

            // Every type gets speed 1. The cases differ in sprite and in reloadtime, which is the
            // base gap in seconds between volleys.
            switch (ThisEnemy)
            {
                case EnemyType.SittingDuck:
                    SpriteSheet = new MySprite(sprites.Sittingduck);
                    bulletSprite = sprites.enemyBullet;
                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 1.5;
                    JumpSpeed = 3;
                    JumpTimeConst = 1;
                    DodgeTimerConst = 10;
                    aimerTimeConst = .5;

                    break;

                case EnemyType.Puncher:
                    SpriteSheet = new MySprite(sprites.Nicknuckle);
                    bulletSprite = sprites.enemyBullet;
                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 1.5;
                    JumpSpeed = 3;
                    JumpTimeConst = 1;
                    DodgeTimerConst = 10;
                    aimerTimeConst = .5;
                    break;

                case EnemyType.LongRange:
                    SpriteSheet = new MySprite(sprites.Longrange);
                    bulletSprite = sprites.enemyBullet;
                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = .7;
                    JumpSpeed = 3;
                    JumpTimeConst = 1;
                    DodgeTimerConst = 10;
                    aimerTimeConst = .5;
                    break;

                case EnemyType.Thug:
                    SpriteSheet = new MySprite(sprites.Thug);
                    bulletSprite = sprites.enemyBullet;
                    speedDefault = 1;
                    speed = speedDefault;
                    reloadtime = 2;
                    JumpSpeed = 3;
                    JumpTimeConst = 1;
                    DodgeTimerConst = 10;
                    aimerTimeConst = .5; ;
                    break;

                case EnemyType.Gunslinger:
                    break;

            }
            // Stores the per-type jump values as defaults. This must come after the switch has set
            // them.
            defaultJumpSpeed = JumpSpeed;
            DefaultJumpTimeConst = JumpTimeConst;
            objectRect = SpriteSheet.HitBox(position);

            CollisionRect = SpriteSheet.FootBox(position);
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            // Center and origin use half the sprite size. For a 40×60 sprite at (100, 200), center
            // is (120, 230) and origin is (20, 30).
            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;
            origin.X = spriteWidth / 2;
            origin.Y = spriteHeight / 2;


            healthBar = new HealthBar(health, spriteWidth, 10, sprites);
            HP = health;
            MaxHP = HP;
            BGheight = events.BGheight();
            Depth = eventHolder.FindDepth(position.Y + spriteHeight);
            objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight);
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);

            // The collision box is the bottom 30% of the sprite. For height 60 at y 200 it starts
            // at y 242 with height 18.
            CollisionRect = new Rectangle((int)position.X, (int)(position.Y + spriteHeight * .7), spriteWidth, (int)(spriteHeight * .3));
            YCollisionRect = CollisionRect;
            CouldCollideX = CollisionRect;
            // Both could-collide boxes extend to three times the object width, in width for X and
            // in height for Y.
            CouldCollideX.Width = objectRect.Width * 3;
            CouldCollideY = CollisionRect;
            CouldCollideY.Height = objectRect.Width * 3;
        }
        /// <summary>
        /// Always faces direction 1, with no activation switch as in GalleryEnemies.
        /// </summary>
        public override void setSight()
        {
            setDirection(1);
        }

        public override void Update(Vector2 movementTrack, 
            ref Player Johnny, ref List<Bullet> FiredBullets,
            ref List<HitObjects> HitObjects, double gameTime,
            ref EventHolder Events, ref Background theBackground, List<Enemies> EnemyList)
        {

            // checkAlive runs on every frame the HP is at or below zero. The rest of Update still
            // runs, and shooting is gated by HP > 0.
            if (HP <= 0)
            {
                checkAlive(ref Events);
            }

            // The player position is taken from the center of the player's foot collision box.
            JohnnyPos = new Vector2((float)Johnny.FootCollision.Center.X, (float)Johnny.FootCollision.Center.Y);

            if (!cantAlert)
            {
                // SightUpdate runs before the shooting switch, and only while HP is above zero.
                if (this.HP > 0)
                {
                    SightUpdate(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground);

                }
                switch (ThisEnemy)
                {
                    case EnemyType.SittingDuck:

                        if (this.HP > 0)
                        {
                            if (gameTime > reloadtimeup)
                            {
                                // SittingDuck adds a random whole number of seconds. With
                                // reloadtime 1.5, (int)(1.5 * 3) is 4 and rand.Next(4) gives 0 to
                                // 3, so the gap is 1.5 to 4.5 seconds. A reloadtime below 1/3
                                // gives Next(0), which adds nothing.
                                reloadtimeup = gameTime + reloadtime + rand.Next((int)(reloadtime * 3));

                                Events.EnemyShoots.Trigger(center, ThisEnemy); 
                                // The target is 10 pixels straight above the center, so the bullet
                                // goes up the screen. Count - 1 reaches the bullet just added to
                                // set speed 4 and its timing.
                                FiredBullets.Add(new Bullet(bulletSprite, center, new Vector2(center.X, center.Y - 10), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 100);
                            }
                        }
                        break;
                    case EnemyType.Puncher:
                        break;
                    case EnemyType.LongRange:
                        if (this.HP > 0)
                        {
                            if (gameTime > reloadtimeup)
                            {
                                // LongRange uses a fixed .7 second gap with no random part. The
                                // test is strictly greater-than, so a shot at 10.0 allows the next
                                // one only after 10.7.
                                reloadtimeup = gameTime + reloadtime;

                                Events.EnemyShoots.Trigger(center, ThisEnemy); 
                                FiredBullets.Add(new Bullet(bulletSprite, center, new Vector2(center.X, center.Y - 10), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(4);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 100);
                            }
                        }
                        break;
                    case EnemyType.Thug:
                        if (this.HP > 0)
                        {
                            if (gameTime > reloadtimeup)
                            {
                                reloadtimeup = gameTime + reloadtime;

                                // Fires three bullets at speed 2, aimed 10 pixels up and 5 pixels
                                // left, level and 5 pixels right of center. This gives a fan of
                                // about 27 degrees either side of vertical.
                                Events.EnemyShootsShotgun.Trigger(center, ThisEnemy); 
                                FiredBullets.Add(new Bullet(bulletSprite, center, new Vector2(center.X - 5, center.Y - 10), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(2);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 100);
                                FiredBullets.Add(new Bullet(bulletSprite, center, new Vector2(center.X, center.Y - 10), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(2);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 100);
                                FiredBullets.Add(new Bullet(bulletSprite, center, new Vector2(center.X + 5, center.Y - 10), false, 1, movementTrack, gameTime));
                                FiredBullets[FiredBullets.Count - 1].ChangeSpeed(2);
                                FiredBullets[FiredBullets.Count - 1].SetTime(gameTime, 100);
                            }
                        }
                        break;
                    case EnemyType.Gunslinger:
                        break;
                    default:
                        break;
                }
            }
            // UniversalUpdate runs for every type after any shots. CanDodge is left as it is,
            // unlike in GalleryEnemies.
            UniversalUpdate(movementTrack, ref Johnny, ref FiredBullets, ref HitObjects, gameTime, ref Events, ref theBackground, EnemyList);
        }
    }
}
