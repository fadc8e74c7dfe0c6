/*
 * Implements a breakable or usable container that holds one Item. The constructor places a hidden
 * Item at the center of the container's foot box and adds it to the shared hit-object list. Update
 * moves the container through the base movement code. When the container is used or its HP reaches
 * zero, it plays its opening animation and makes the Item appear, fading it in from transparent,
 * or removes the Item if its type is None. Once the container itself is marked for removal, a
 * still-live Item is forced fully visible.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;



namespace JohnnyOutlaw
{
 class ItemHolder :MovingObjects
    {
     public Player Johnny;
     public HealthBar healthBar;
     SpriteHolder Sprites;
     bool Flattens;
     /// <summary>
     /// The Item created in the constructor. It lives in theObjects alongside other hit objects and
     /// is hidden through Exists until the container opens.
     /// </summary>
     Item theItem;
     public ItemHolder(MySprite Sprite, Item.ItemType Type, int health , Vector2 pos, ref Player thePlayer, ref SpriteHolder sprites, ref List<HitObjects> TheObjects, ref EventHolder events, ref MyGameTime GTime, Vector2 movementTrack,bool Usable,bool flattens, ref Background BG, ref List<Enemies> TheEnemies)
     {
         speed = 1;
         hasVelocity = true;
         theBackground = BG;
         theEnemies = TheEnemies;
         theObjects = TheObjects;
         SpriteSheet = new MySprite(Sprite);
         isUsable = Usable;
         Flattens = flattens;
         Events = events;
         Johnny = thePlayer;
         gameTime = GTime;
         collision = true;
         isKickable = false;
         HP = health;
         MaxHP = health;
         holdsItems = true;
         position = pos;
         lastposition = position;
         FixedPosition = pos;
   
         reflective = false;
         alive = true;
         origin = Vector2.Zero;
         BGheight = events.BGheight();
         BGwidth = events.BGwidth();
         spriteWidth = SpriteSheet.Width ;
         spriteHeight = SpriteSheet.Height ;
         Depth = Events.FindDepth(position.Y + SpriteSheet.Height);
         originalMovementTrack = Vector2.Zero;
         center = new Vector2(SpriteSheet.Width / 2 + position.X, SpriteSheet.Height / 2 + position.Y);

         // A health bar is created only when health is above 1, so Update and Draw check healthBar
         // for null.
         if (HP > 1)
         {
             healthBar = new HealthBar(health, spriteWidth, 10, sprites);
         }
         Sprites = sprites;
         fadeTime = 1;
         objectRect = SpriteSheet.FootBox(position);
        
         // Right after Add, the last index is the new Item's index in the list, and that index
         // becomes its ID.
         theObjects.Add(theItem = new Item(Type,ref sprites,new Vector2(objectRect.Center.X, objectRect.Center.Y),ref Johnny,ref GTime,ref events, movementTrack));
         theObjects[theObjects.Count - 1].ID = theObjects.Count - 1;
         theItem.Exists = false;
     }


     /// <summary>
     /// Zeroing HP makes the next Update, once no animation or fade is running, take the opening
     /// path.
     /// </summary>
     public void Open()
     {
         HP = 0;
         isUsable = false;
     }

     public override void Update(Vector2 movementTrack)
     {
         DestinationUpdate(movementTrack, gameTime.totalSeconds);


         MovementUpdate(ref Johnny, ref theEnemies, ref theObjects, ref theBackground,movementTrack);
         // While the container is being removed, a live Item is revealed; one of type None is
         // instead marked for removal, so an empty container leaves nothing behind.
         if (RemoveThis)
         {
             if (theItem.alive)
             {
                 theItem.Exists = true;
                 if (theItem.ThisItem == Item.ItemType.None)
                 {
                     theItem.Exists = false;
                     theItem.alive = false;
                     theItem.RemoveThis = true;
                 }
             }
         }
         // Depth follows the bottom edge of objectRect, minus depthMod.
         Depth = Events.FindDepth(objectRect.Y + objectRect.Height )- depthMod;

         // Opening waits until no animation is playing and no fade has started. Setting fading
         // below keeps this block from running a second time.
         if (!SpriteSheet.isAnimating && !fading )
         {
             if ((isUsable && Used) || HP <= 0)
             {
                 isUsable = false;
                 fading = true;

                 
                 SpriteSheet.StopAnimation();
                 SpriteSheet.Animate(1, false);
                 SpriteSheet.SetDefaultImage(4, 1);

                 theItem.Exists = true;
                 theItem.alive = true;
                 // The Item appears at alpha 0 with fadingIn set, so it fades in rather than
                 // popping into view.
                 theItem.alpha = 0;
                 theItem.fadingIn = true; 
               
                 if (theItem.ThisItem == Item.ItemType.None)
                 {
                     theItem.Exists = false;
                     theItem.alive = false;
                     theItem.RemoveThis = true;
                 }
                 // A flattening container stops colliding once opened.
                 if (Flattens)
                 {
                     collision = false;
                 }

             }

         }
         FadeOut();
         if (theItem != null)
         {
             if (theItem.Exists && theItem.alive)
             {
                 // If the container is being removed while its Item is still showing, the Item is
                 // made fully opaque and its fade and fixed depth are turned off.
                 if (RemoveThis)
                 {
                     theItem.alpha = 255;
                     theItem.fixedDepth = false;
                     theItem.fadingIn = false;
                 }
             }
         }
         if (healthBar!= null)
         healthBar.Update(position, gameTime.totalSeconds, Depth, HP);



    }
     public override void Draw(SpriteBatch spriteBatch)
     {
         base.Draw(spriteBatch);
         if (healthBar != null)
         healthBar.Draw(spriteBatch);
         // The drop shadow is drawn over Hitbox at alpha 100 and 0.0002 above the container's
         // depth.
         spriteBatch.Draw(Sprites.dropshadow, Hitbox, null, new Color(255, 255, 255, 100), 0, Vector2.Zero, SpriteEffects.None, Depth + 0.0002f);

     }


     public override void HitAnimate()
     {

     }
    }
}
