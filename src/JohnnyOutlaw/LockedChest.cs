using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JohnnyOutlaw
{
    class LockedChest : MovingObjects // Entity that can be interacted with, but added seperately.  Ex: Chest
    {
        public Player Johnny; //Must be added/chosen
        public HealthBar healthBar;  // Controlled on it's own
        public Item theItem; // Item the LockedChest drops, if any
        private SpriteHolder Sprites; //The big draw manager
        private bool Flattens;  //Should it scale against Johnny?
        /// <summary>
        /// The item is created now but hidden (Exists false) and revealed when the chest opens. Its
        /// ID is its index in theObjects at the moment it is added.
        /// </summary>
        public LockedChest(MySprite Sprite, Item.ItemType Type, int health, Vector2 pos, ref Player thePlayer, ref SpriteHolder sprites, ref List<HitObjects> TheObjects, ref EventHolder events, ref MyGameTime GTime, bool flattens, ref Background BG, ref List<Enemies> TheEnemies)
        {
            hasVelocity = true;
            speed = 1;
            theObjects = TheObjects;
            theEnemies = TheEnemies;
            theBackground = BG;
            SpriteSheet = new MySprite(Sprite); // your basic sprite sheet
            isUsable = true;
            Flattens = flattens;
            Events = events;
            Johnny = thePlayer;
            gameTime = GTime;
            collision = true; // if true, no movement in the rectangle
            isKickable = false; // if true, it can be hit
            HP = health;
            MaxHP = health;
            holdsItems = true; // if true, it will drop an item
            position = pos;
            lastposition = position;
            FixedPosition = pos;
            reflective = false; // if it can be hit by bullets
            alive = true;
            origin = Vector2.Zero;
            BGheight = events.BGheight();  // Used to keep objects within the level.
            BGwidth = events.BGwidth();     // Used to keep objects within the level.
            spriteWidth = SpriteSheet.Width;//Sprite Width
            spriteHeight = SpriteSheet.Height;//sprite height
            Depth = Events.FindDepth(position.Y + SpriteSheet.Height); //should the stuff be behind or in Johnny?
            originalMovementTrack = Vector2.Zero;
            center = new Vector2(SpriteSheet.Width / 2 + position.X, SpriteSheet.Height / 2 + position.Y); //Center of the object.
            // Only chests with more than 1 HP get a health bar.
            if (HP > 1)
            {
                healthBar = new HealthBar(health, spriteWidth, 10, sprites);
            }
            Sprites = sprites;
            fadeTime = 1;
            reflective = true;
            invincible = true;
            objectRect = SpriteSheet.FootBox(position);
            theObjects.Add(theItem=new Item(Type, ref sprites, new Vector2(objectRect.Center.X, objectRect.Center.Y), ref Johnny, ref GTime, ref events, Vector2.Zero));
            theObjects[theObjects.Count - 1].ID = theObjects.Count - 1;
            theItem.Exists = false;
        }
        public void Open()
        {
            // Opening costs one key and works only while the chest is still closed. HP 0 marks it
            // as open.
            if (HP > 0 && Johnny.Keys > 0)
            {
                Johnny.Keys--;
                HP = 0;
                Events.ChestOpen = true;
            }
        }
        public void ForceOpen()
        {
            // Opens without spending a key, but only while still closed.
            if(HP>0)
            {
                HP = 0;
                Events.ChestOpen = true;
            }
        }
        public override void Update(Vector2 movementTrack)
        {
            DestinationUpdate(movementTrack, gameTime.totalSeconds);
            MovementUpdate(ref Johnny, ref theEnemies, ref theObjects, ref theBackground, movementTrack);
            // Once the chest is being removed, a still-alive item is made visible so it outlives
            // the chest.
            if (RemoveThis)
            {
                if(theItem.alive)
                {
                    theItem.Exists = true;
                }
            }
            Depth = Events.FindDepth(position.Y + spriteHeight)-depthMod;
            if (Flattens && fading)
            {
                Depth = 0.99f;
            }
            lastposition = position;
            // Used is cleared before Open, so one use triggers at most one opening attempt.
            if (Used)
            {
                Used = false;
                Open();
            }
            // One-time switch to the open state: show frame (2,1) and fade the item in from alpha
            // 0. Flattening chests stop blocking movement and are drawn at depth 0.99 while
            // fading.
            if (!fading && HP <= 0)
            {
                SpriteSheet.SetDefaultImage(2, 1);
                fading = true;
                theItem.Exists = true;
                theItem.alive = true;
                theItem.alpha = 0;
                theItem.fadingIn = true;
                if (Flattens)
                {
                    collision = false;
                }
            }
            FadeOut();
        }
    }
}
