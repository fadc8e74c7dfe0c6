/*
 * A ground hazard that hurts enemies standing on it and launches force bullets at enemies and at
 * the player. The constructor wires in the shared lists and game state. With a positive delay, the
 * pit starts hidden at alpha 0. Each Update refreshes depth and collision rectangles, marks the
 * pit dead when HP runs out, and hits overlapping enemies on a one-second cooldown. It also times
 * how long the player has stood on the pit and feeds the health bar. Draw renders either the
 * sprite sheet or the current frame of a two-frame texture.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class SnakePit : PricklyObject
    {
        private List<Bullet> FiredBullets;
        private Controls theControls;
        private bool Hidden;
        private double delayTimer;
        private double delayTime;

        public SnakePit(ref SpriteHolder theSprites, int health, Vector2 pos, ref SpriteHolder sprites, 
            ref EventHolder events, ref List<Enemies> enemies, ref List<Bullet> bullets, ref Controls controls, 
            ref Player thePlayer, ref MyGameTime GTime, Boolean hasCollision, double Delay)
        {
            gameTime = GTime;

            // A delay of zero or less leaves Hidden at its default of false, so the pit is visible
            // from the start.
            if (Delay > 0)
            {
                Hidden = true;
                delayTime = Delay;
                // delayTimer holds an absolute time, and Update keeps pushing it forward while the
                // player is off the pit.
                delayTimer = gameTime.totalSeconds + Delay;
            }

            if (Hidden)
            {
                alpha = 0;
            }
            else
            {
                alpha = 255;
            }
            Sprites = theSprites;
            FiredBullets = bullets;
            theControls = controls;
            Events = events;
            Johnny = thePlayer;
            // Sprites is assigned twice, and the sprites argument is the one that stays.
            Sprites = sprites;
            theEnemies = enemies;
            collision = hasCollision;
            isKickable = false;
            HP = health;
            holdsItems = false;
            sprite = Sprites.SnakePit;
            position = pos;
            lastposition = position;
            FixedPosition = pos;
            reflective = false;

            alive = true;

            // The texture holds two frames side by side. The first shows the living pit and the
            // second is selected after death.
            spriteSheetScaleX = 2;
            spriteSheetScaleY = 1;
            spriteWidth = sprite.Width / spriteSheetScaleX;
            spriteHeight = sprite.Height / spriteSheetScaleY;

            // Only a pit created with positive health gets a health bar, which is why Update
            // checks it for null.
            if (HP > 0)
            {
                healthBar = new HealthBar(health, spriteWidth, 15, Sprites);
            }

            origin = new Vector2(0, 0);
            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            Depth = Events.FindDepth(position.Y + spriteHeight);

            objectRect.X = (int)position.X;
            objectRect.Y = (int)position.Y;
            objectRect.Width = spriteWidth;
            // The collision rectangle covers only half the sprite height.
            objectRect.Height = spriteHeight / 2;
            originalMovementTrack = new Vector2(0, 0);

            Hitbox.X = (int)position.X;
            Hitbox.Y = (int)position.Y + (int)(spriteHeight * .1);
            Hitbox.Width = (int)(spriteWidth * .8);
            Hitbox.Height = (int)(spriteHeight * .7);

            ModHitBox((int)(.2 * spriteWidth), (int)(.3 * spriteHeight), (int)(spriteWidth * .6), (int)(.7 * spriteHeight));

            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            center = new Vector2(spriteWidth / 2 + position.X, spriteHeight / 2 + position.Y);
        }

        public override void Update(Vector2 movementTrack)
        {
            if (alive)
            {
                Depth = Events.FindDepth(position.Y + spriteHeight) - depthMod;
            }
            else
            {
                Depth = 0.99f;
            }
            lastposition = position;

            // Without mod offsets, the rectangles follow the default layout, with the collision
            // rectangle on the lower half of the sprite. Otherwise the stored per-box offsets from
            // position are used.
            if (undrawable == false && modded == false)
            {
                objectRect.X = (int)position.X;
                objectRect.Y = (int)position.Y + spriteHeight / 2;

                Hitbox.X = (int)position.X;
                Hitbox.Y = (int)position.Y + (int)(spriteHeight * .1);

            }
            else
            {
                objectRect.X = (int)position.X + FboxModX;
                objectRect.Y = (int)position.Y + FboxModY;

                Hitbox.X = (int)position.X + HboxModX;
                Hitbox.Y = (int)position.Y + HboxModY;
            }

            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;

            if (alive)
            {
                // This runs once. Switching spriteRect to the second frame, turning off collision
                // and clearing alive means later updates skip it.
                if (!(HP > 0))
                {
                    spriteRect.X = spriteWidth + 1;
                    collision = false;
                    alive = false;
                }
            }

            // The cooldown is checked once, before the loop. Every non-jumping enemy overlapping
            // the hitbox in that update is hit and gets a bullet before the timer moves one second
            // ahead.
            if (PrickleTimer <= gameTime.totalSeconds)
            {
                foreach (Enemies e in theEnemies)
                {
                    if (!(e.isJumping))
                    {
                        if (e.CollisionRect.Intersects(Hitbox))
                        {
                            // Pricking an enemy also reveals a hidden pit.
                            Hidden = false;
                            e.HP -= prickleDamage;
                            PrickleTimer = gameTime.totalSeconds + 1;
                            e.prickled = true;
                            this.FiredBullets.Add(new ForceBullet(Sprites.cannonball, this.center,
                                e.center, true, ref theEnemies, ref Johnny, ref theControls, 0, movementTrack, gameTime.totalSeconds));
                        }
                    }
                }
            }

            // While the pit is hidden, any update where the player is jumping or off the hitbox
            // restarts the countdown, so the player must stand on it without a break. With
            // delayTime 2 and standing from second 10, the pit appears at second 12.
            if (Hidden)
            {
                if (Johnny.isJumping || !(Johnny.FootCollision.Intersects(Hitbox)))
                {
                    delayTimer = gameTime.totalSeconds + delayTime;
                }  
            }
            if (!(Johnny.isJumping))
            {
                if (Johnny.FootCollision.Intersects(Hitbox))
                {
                    if(Hidden)
                    {
                        if (gameTime.totalSeconds >= delayTimer)
                        {
                            Hidden = false;
                        }
                    }
                    // Once visible, the pit adds a bullet aimed at the player on every update the
                    // player stands on it, with no cooldown.
                    if (!Hidden)
                    {
                        this.FiredBullets.Add(new ForceBullet(Sprites.cannonball, this.center,
                            Johnny.center, false, ref theEnemies, ref Johnny, ref theControls, 1, movementTrack, gameTime.totalSeconds));
                    }
                }
            }

            if (healthBar != null)
            {
                healthBar.Update(position, gameTime.totalSeconds, Depth, HP);
            }

            // The pit returns to full opacity once revealed. A hidden pit keeps alpha 0 when
            // drawn.
            if (!Hidden)
            {
                this.alpha = 255;
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // An assigned sprite sheet takes priority. Otherwise the frame chosen by spriteRect is
            // drawn with the current alpha, unless the pit is undrawable.
            if (SpriteSheet != null)
            {
                SpriteSheet.Draw(position, Depth, rotation, origin, spriteBatch, gameTime.totalSeconds);
            }
            else if (!undrawable)
            {
                spriteBatch.Draw(sprite, position, spriteRect, new Color(255, 255, 255, (int)alpha), rotation, origin, 1, 0, Depth);
            }
        }
    }
}
