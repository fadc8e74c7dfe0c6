/*
 * Keeps a reflective, invincible block at a fixed offset from an anchor and pushes any bullets it
 * sweeps through. The anchor is either a PongBoss or the top-right corner of the player's foot
 * collision box. The constructors place the block at anchor plus offset and size its rectangles
 * from the whole texture. Each VelocityUpdate works out the new target from the anchor and walks
 * toward it along X and then along Y, one pixel at a time. At every step it shifts and re-aims
 * each overlapping bullet from the shared list, then stores a sign-only velocity and calls the
 * base Update.
 */
namespace JohnnyOutlaw
{
    #region Using Statements
    // For input
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using System.Collections.Generic;
    using System;
	#endregion
    class ReflectiveShield : HitObjects
    {
        /// <summary>
        /// Offset from the anchor point, added to the anchor again on every update so the shield
        /// keeps following it.
        /// </summary>
        Vector2 offsetPos;
        /// <summary>
        /// Null when the Player constructor is used; VelocityUpdate relies on that null to pick the
        /// player's foot box as the anchor instead.
        /// </summary>
        PongBoss pongBoss;
        /// <summary>
        /// Target position for the current update: the anchor plus offsetPos.
        /// </summary>
        Vector2 tempPos;
        /// <summary>
        /// Position before the current step; the difference between it and the new position is how
        /// far an overlapping bullet is shifted.
        /// </summary>
        Vector2 lastloopPos;
        /// <summary>
        /// Refers to the caller's list object, so bullets later added to or removed from that list
        /// are the ones tested on each update.
        /// </summary>
        List<Bullet> firedBullets;

        /// <summary>
        /// Boss-anchored shield: it starts at Pongboss.position + pos and keeps the boss reference
        /// so later updates can follow it.
        /// </summary>
        public ReflectiveShield(Texture2D objectSprite, ref PongBoss Pongboss, Vector2 pos, ref EventHolder events, ref List<Bullet> bullets)
        {
            pongBoss = Pongboss;
            this.sprite = objectSprite;
            this.firedBullets = bullets;
            this.HP = 0;
            this.Events = events;
            this.reflective = true;
            this.invincible = true;
            this.holdsItems = false;
            this.collision = true;
            this.position = Pongboss.position + pos;
            this.FixedPosition = Pongboss.position + pos;
            offsetPos = pos;
            // A scale of 1 on both axes makes the whole texture a single frame, so the sprite
            // rectangle, objectRect and Hitbox all take the texture's full size.
            this.spriteSheetScaleX = 1;
            this.spriteSheetScaleY = 1;
            this.spriteWidth = this.sprite.Width / spriteSheetScaleX;
            this.spriteHeight = this.sprite.Height / spriteSheetScaleY;
            this.BGheight = events.BGheight();
            this.BGwidth = events.BGwidth();

            // Depth is taken at the lower edge (top plus sprite height), so draw layering is
            // decided by where the shield's bottom is.
            this.Depth = Events.FindDepth(this.position.Y + (float)spriteHeight);

            this.objectRect.X = (int)this.position.X;
            this.objectRect.Y = (int)this.position.Y;
            this.objectRect.Width = this.spriteWidth;
            this.objectRect.Height = this.spriteHeight;
            this.originalMovementTrack = Vector2.Zero;

            this.Hitbox.X = (int)this.position.X;
            this.Hitbox.Y = (int)this.position.Y;
            this.Hitbox.Width = spriteWidth;
            this.Hitbox.Height = spriteHeight;

            reflectChangeType = true;

            this.hasVelocity = true;

            FillBoxes();
            this.spriteRect = new Rectangle(0, 0, this.spriteWidth, this.spriteHeight);
        }

        /// <summary>
        /// Player-anchored shield: the anchor is the top-right corner of Johnny.FootCollision. For
        /// example, a foot box at X 100, Y 200 and width 20 with pos (5, -30) starts the shield at
        /// (125, 170); pongBoss stays null.
        /// </summary>
        public ReflectiveShield(Texture2D objectSprite, Player Johnny, Vector2 pos, ref EventHolder events, ref List<Bullet> bullets)
        {
            this.sprite = objectSprite;
            this.HP = 0;
            this.Events = events;
            this.firedBullets = bullets;
            this.reflective = true;
            this.invincible = true;
            this.holdsItems = false;
            this.collision = true;
            this.position = new Vector2(Johnny.FootCollision.X + Johnny.FootCollision.Width, Johnny.FootCollision.Y) + pos;
            this.FixedPosition = position;
            offsetPos = pos;
            this.spriteSheetScaleX = 1;
            this.spriteSheetScaleY = 1;
            this.spriteWidth = this.sprite.Width / spriteSheetScaleX;
            this.spriteHeight = this.sprite.Height / spriteSheetScaleY;
            this.BGheight = events.BGheight();
            this.BGwidth = events.BGwidth();

            this.Depth = Events.FindDepth(this.position.Y + (float)spriteHeight);

            this.objectRect.X = (int)this.position.X;
            this.objectRect.Y = (int)this.position.Y;
            this.objectRect.Width = this.spriteWidth;
            this.objectRect.Height = this.spriteHeight;
            this.originalMovementTrack = Vector2.Zero;

            this.Hitbox.X = (int)this.position.X;
            this.Hitbox.Y = (int)this.position.Y;
            this.Hitbox.Width = spriteWidth;
            this.Hitbox.Height = spriteHeight;

            reflectChangeType = true;

            this.hasVelocity = true;

            FillBoxes();
            this.spriteRect = new Rectangle(0, 0, this.spriteWidth, this.spriteHeight);
        }

        public override void VelocityUpdate(Vector2 movementTrack, ref List<Enemies> Enemies, ref List<HitObjects> Hitobjects, ref Player Johnny)
        {
            // lastposition keeps the position from before the move; the sweep loops and the
            // velocity signs at the end both compare against it.
            this.lastposition = this.position;
            this.rotation += this.rotationSpeed;

            if (pongBoss == null)
            {
                tempPos = new Vector2(Johnny.FootCollision.X + Johnny.FootCollision.Width, Johnny.FootCollision.Y) + offsetPos;
            }
            else
            {
                tempPos = pongBoss.position + offsetPos;
            }

            ChangeinPos = tempPos - lastposition;
            // Reflects Bullets in the way
            for (int i = 0;i <= Math.Abs(tempPos.X - lastposition.X); i++)
            {
                // With dx = tempPos.X - lastposition.X, the loop runs floor(|dx|)+1 times. The
                // first pass adds only the fractional part and each later pass adds one pixel in
                // dx's direction: dx = 3.5 gives steps 0.5, 1, 1, 1 and dx = -2.5 gives -0.5, -1,
                // -1.
                lastloopPos = this.position;
                if (i == 0)
                {
                    position.X = position.X + (tempPos.X - lastposition.X) - (int)(tempPos.X - lastposition.X);
                }
                else
                {
                    // This branch only runs when |dx| is at least 1, so the division never has a
                    // zero divisor.
                    position.X = position.X + (tempPos.X - lastposition.X) / Math.Abs(tempPos.X - lastposition.X);
                }
                // The rectangle moves with every step, so bullets are tested along the whole path
                // rather than only at the end point, and a large move cannot jump over a bullet.
                objectRect.X = (int)position.X;
                foreach(Bullet bullet in firedBullets)
                {
                    if(objectRect.Intersects(bullet.bulletRect))
                    {
                        // The bullet is shifted by the truncated size of this step, which is zero
                        // for a fractional first step under one pixel. Its position is then
                        // re-centred on its rectangle before ChangeXVelocity receives this shield.
                        bullet.bulletRect.X = bullet.bulletRect.X + (int)(position.X - lastloopPos.X);
                        bullet.position.X = bullet.bulletRect.X + bullet.bulletRect.Width / 2;
                        bullet.ChangeXVelocity(this);
                    }
                }
            }
            // Y is swept only after X has finished, using the same fractional-first stepping, so a
            // diagonal move is handled as a horizontal pass followed by a vertical pass.
            for (int i = 0; i <= Math.Abs(tempPos.Y - lastposition.Y); i++)
            {
                lastloopPos = this.position;
                if (i == 0)
                {
                    position.Y = position.Y + (tempPos.Y - lastposition.Y) - (int)(tempPos.Y - lastposition.Y);
                }
                else
                {
                    position.Y = position.Y + (tempPos.Y - lastposition.Y) / Math.Abs(tempPos.Y - lastposition.Y);
                }
                objectRect.Y = (int)position.Y;
                foreach(Bullet bullet in firedBullets)
                {
                    if (objectRect.Intersects(bullet.bulletRect))
                    {
                        // Same shift as on X, using the vertical step, the rectangle's vertical
                        // centre and ChangeYVelocity.
                        bullet.bulletRect.Y = bullet.bulletRect.Y + (int)(position.Y - lastloopPos.Y);
                        bullet.position.Y = bullet.bulletRect.Y + bullet.bulletRect.Height / 2;
                        bullet.ChangeYVelocity(this);
                        if (objectRect.Intersects(bullet.bulletRect))
                        {
                            Console.WriteLine("Oh Shit");
                        }
                    }
                }
            }
            objectRect.X = (int)position.X;
            objectRect.Y = (int)position.Y;
            // Hitbox copies objectRect only after both sweeps, so the collision box matches the
            // final position.
            Hitbox = objectRect;

            // velocity keeps just the direction of this update's movement on each axis (-1, 0 or
            // 1), not its size; a move of (3.5, -0.2) gives (1, -1).
            if (this.position.Y> this.lastposition.Y)
            {
                velocity.Y = 1;
            }
            else if (this.position.Y < this.lastposition.Y)
            {
                velocity.Y = -1;
            }
            else
            {
                velocity.Y = 0;
            }
            if (this.position.X > this.lastposition.X)
            {
                velocity.X = 1;
            }
            else if (this.position.X < this.lastposition.X)
            {
                velocity.X = -1;
            }
            else
            {
                velocity.X = 0;
            }

            // Update the definitive collision boxes
            this.Update(movementTrack);
        }
    }
}
