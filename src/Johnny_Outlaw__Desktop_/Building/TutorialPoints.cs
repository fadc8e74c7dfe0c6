/*
 * Places a tutorial marker in the level: a usable, invincible, non-colliding object that carries
 * dialogues and a shared dialogue queue. The constructor takes its depth and background size from
 * the event holder. UseObject records the first use, after which Draw keeps drawing the base
 * sprite but stops drawing the floating mark.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    class TutorialPoint:HitObjects
    {
        /// <summary>
        /// Fixed layer depth for the base sprite, so it always draws at 0.98 rather than at the
        /// Y-based Depth used for the mark.
        /// </summary>
        float bottomDepth;
        MySprite PointMark;
        bool usedOnce;
        public TutorialPoint(Vector2 pos, List<Dialogue> theDialogues, ref DialogueQueue queue, 
            ref EventHolder events, ref MyGameTime GameTime, ref SpriteHolder sprites)
        {
            dialogues= new List<Dialogue>();

            isUsable = true;
            hasDialogues = true;
            dialogues =theDialogues;
            Dqueue = queue;
            SpriteSheet = new MySprite(sprites.TutorialPoint);
            PointMark = new MySprite(sprites.TutorialPointMark);

            gameTime = GameTime;
            HP = 0;
            MaxHP = HP;

            position = pos;
            lastposition = position;
            FixedPosition = pos;
            invincible = true;
            reflective = false;
            alive = true;
            isCover = false;
            holdsItems = false;
            collision = false;

            origin = Vector2.Zero;

            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            Events = events;


            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            Depth = Events.FindDepth(position.Y + SpriteSheet.Height / 2);
            originalMovementTrack = new Vector2(0, 0);

            //set centre
            center = new Vector2(SpriteSheet.Width / 2 + position.X, SpriteSheet.Height / 2 + position.Y);

            bottomDepth = 0.98f;

            ID = -1;

            SpriteSheet.SetDefaultImage(5, 1);
            
        }

      

        public override void UseObject()
        {
            base.UseObject();
            // Once set, this flag is never cleared, so the mark hidden in Draw does not come back.
            usedOnce = true;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            SpriteSheet.Animate(0, true);
            // Depth is recomputed on every draw from the sprite's vertical middle, so the mark
            // sorts correctly against other objects if the position changes.
            Depth = Events.FindDepth(position.Y + SpriteSheet.Height / 2);
            SpriteSheet.alpha=155;
            PointMark.alpha = alpha;
            SpriteSheet.Draw(position, bottomDepth, rotation, origin, spriteBatch, gameTime.totalSeconds);
            // The mark is centred on objectRect and sits on its bottom edge; for example, a width
            // of 64 and a mark width of 16 place it at position.X + 24.
            if(!usedOnce)
                PointMark.Draw(new Vector2(position.X+objectRect.Width/2-PointMark.Width/2, position.Y+objectRect.Height-PointMark.Height), Depth, rotation, origin, spriteBatch, gameTime.totalSeconds);

        }
    }
}
