/*
 * Runs a timed cave-in: a boulder, or a copy of another object's sprite sheet, drops, spins and
 * fades in above the spot while a drop shadow widens beneath it. When the fall ends, two bullets
 * with the shadow's rectangle as their hit area are added to the shared fired list. If an object
 * was given, it is placed at the spot and added to the spawn list. Update drives everything from
 * two deadlines on the shared game clock: RefreshTimer starts a fall and FallTimer ends it.
 * Infinite cave-ins rearm after each landing, while finite ones mark themselves for removal.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class CaveIn:HitObjects
    {

        private Texture2D ShadowSprite;
        /// <summary>
        /// Shared list owned by the caller; landing hazards are appended here, not drawn by this
        /// object.
        /// </summary>
        private List<Bullet> firedBullets;
        private Vector2 RockPos;
        private double RockYOffset;
        private double shadowOffset;
        /// <summary>
        /// Per-frame steps all divide by FallTime and then by 60, so each animation completes in
        /// FallTime seconds at 60 updates per second.
        /// </summary>
        private double shadowOffsetPerFrame;
        private bool infinite;
        private bool active;
        private double RefreshTimer;
        private double RefreshTime;
        /// <summary>
        /// Guards RefreshTimer so it is armed once per cycle instead of being pushed forward every
        /// frame.
        /// </summary>
        private bool refreshTimerSet;
        private double FallTime;
        private double FallTimer;
        private float scalePerFrame;
        private byte alphaPerFrame;
        private byte shadowAlphaPerFrame;
        private float scale;
        private double dropDistPerFrame;
        private byte shadowAlpha;
        private byte objectAlpha;
        private float minScale = 0.7f;
        private int maxScale = 2;
        /// <summary>
        /// Height in pixels above the landing spot at which the falling object starts.
        /// </summary>
        private int dropDistance = 250;
        private List<HitObjects> SpawnedObjects;
        private HitObjects SpawnedObject;

        /// <summary>
        /// Boulder variant: it stays inactive until StartDelay seconds have passed, because
        /// refreshTimerSet is true and the first refresh in Update starts the fall.
        /// </summary>
        public CaveIn(Vector2 pos, double refreshTime, double StartDelay, double fallTime,bool isInfinite,
            ref SpriteHolder Sprites, ref List<Bullet> FiredBullets, ref EventHolder events, ref MyGameTime GameTime)
        {
            sprite = Sprites.BoulderM;
            ShadowSprite = Sprites.dropshadow;
            this.firedBullets = FiredBullets;
            this.infinite = isInfinite;
            this.RefreshTime = refreshTime;
            this.RefreshTimer = GameTime.totalSeconds + StartDelay;
            this.refreshTimerSet = true;
            this.FallTime = fallTime;
            this.gameTime = GameTime;
            position = pos;
            lastposition = position;
            FixedPosition = pos;
            alive = true;
            invincible = true;
            reflective = false;
            isCover = false;
            collision = false;
            spriteSheetScaleX = 1;
            spriteSheetScaleY = 1;
            spriteWidth = sprite.Width/ spriteSheetScaleX;
            spriteHeight = sprite.Height / spriteSheetScaleY;
            origin = Vector2.Zero;
            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            this.Events = events;
            Depth = Events.FindDepth(position.Y + spriteHeight);
            objectRect.X = (int)position.X;
            objectRect.Y = (int)position.Y;
            objectRect.Width = spriteWidth;
            // Only the lower half of the sprite is used as the shadow and hit area.
            objectRect.Height = spriteHeight / 2;
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            center = new Vector2((spriteWidth / 2) + position.X, (spriteHeight / 2) + position.Y);
            origin = new Vector2(spriteWidth / 2, spriteHeight / 2);
            // Worked example with FallTime 2: alpha step (byte)(255/2/60) = 2, shadow step
            // (byte)1.29 = 1, scale step about 0.0083 and drop step about 2.08 pixels per frame.
            alphaPerFrame = (byte)(255 / this.FallTime / 60);
            shadowAlphaPerFrame = (byte)(155 / this.FallTime / 60);
            scalePerFrame = (float)(1 / this.FallTime / 60);
            dropDistPerFrame = this.dropDistance / this.FallTime / 60;
            RockYOffset = this.dropDistance;
            // Width/4 is integer division before the double divisions, so a 64-pixel width gives
            // 16/2/60, about 0.133 pixels per frame.
            shadowOffsetPerFrame = this.objectRect.Width / 4 / this.FallTime / 60;
            RockPos = new Vector2(this.position.X + (this.spriteWidth / 2), this.position.Y);
        }

        /// <summary>
        /// Spawning variant: it starts active with FallTimer already running, so its first fall
        /// begins at once. The given object is held by reference and delivered into SpawnList on
        /// landing.
        /// </summary>
        public CaveIn(Vector2 pos, double refreshTime, double StartDelay, double fallTime, bool isInfinite,
             ref List<HitObjects> SpawnList, ref HitObjects theObject, ref SpriteHolder Sprites, ref List<Bullet> FiredBullets, ref EventHolder events, ref MyGameTime GameTime)
        {
            this.active = true;
            this.SpawnedObject = theObject;
            this.SpawnedObjects = SpawnList;
            this.SpriteSheet = new MySprite(this.SpawnedObject.SpriteSheet);
            this.SpriteSheet.SetDefaultImage(2, 1);
            ShadowSprite = Sprites.dropshadow;
            this.firedBullets = FiredBullets;
            this.infinite = isInfinite;
            this.gameTime = GameTime;
            this.RefreshTime = refreshTime;
            this.RefreshTimer = GameTime.totalSeconds + StartDelay;
            
            this.FallTime = fallTime;
            this.FallTimer = gameTime.totalSeconds + FallTime;
            position = pos;
            lastposition = position;
            FixedPosition = pos;
            alive = true;
            invincible = true;
            reflective = false;
            isCover = false;
            collision = false;
            spriteSheetScaleX = SpriteSheet.spriteSheetScaleX;
            spriteSheetScaleY = SpriteSheet.spriteSheetScaleY;
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            origin = Vector2.Zero;
            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            this.Events = events;
            Depth = Events.FindDepth(position.Y + spriteHeight);
            // The hit and shadow area comes from the sprite sheet's foot box instead of the lower
            // half of the sprite.
            this.objectRect = this.SpriteSheet.FootBox(position);
            spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
            center = new Vector2((spriteWidth / 2) + position.X, (spriteHeight / 2) + position.Y);
            origin = new Vector2(spriteWidth / 2, spriteHeight / 2);
            alphaPerFrame = (byte)(255 / FallTime / 60);
            shadowAlphaPerFrame = (byte)(155 / FallTime / 60);
            scalePerFrame = (float)(1 / FallTime / 60);
            dropDistPerFrame = dropDistance / FallTime / 60;
            RockYOffset = dropDistance;
            this.shadowOffsetPerFrame = this.objectRect.Width / 4 / this.FallTime / 60;
            RockPos = new Vector2(this.position.X + (this.spriteWidth / 2), this.position.Y);
        }

        public override void Update(Vector2 movementTrack)
        {
            // The rectangle is rebuilt from the position each frame before the shadow offset is
            // applied below, so the offsets do not accumulate.
            this.objectRect.X = (int)this.position.X;
            this.objectRect.Y = (int)this.position.Y + this.spriteHeight / 2;
            this.objectRect.Width = this.spriteWidth;
            RockPos = new Vector2(this.position.X + (this.spriteWidth / 2),this.position.Y + this.spriteHeight/4);
            // An infinite cave-in waits until it is idle and its spawned object, if any, is gone
            // before scheduling the next fall RefreshTime seconds later.
            if(this.infinite && !this.active && (this.SpawnedObject == null || !this.SpawnedObject.alive) && !this.refreshTimerSet)
            {
                this.RefreshTimer = this.gameTime.totalSeconds + this.RefreshTime;
                this.refreshTimerSet = true;
            }
            // Starting a fall resets every animated value: the rock is dropDistance above the
            // spot, invisible and at maxScale, and the shadow is narrowed by a quarter of the
            // width.
            if(this.refreshTimerSet && this.gameTime.totalSeconds >= this.RefreshTimer)
            {
                this.refreshTimerSet = false;
                this.active = true;
                this.FallTimer = this.gameTime.totalSeconds + this.FallTime;
                this.shadowAlpha = 0;
                this.objectAlpha = 0;
                this.RockYOffset = this.dropDistance;
                this.shadowOffset = this.spriteWidth/4;
                this.objectRect.Width = this.spriteWidth;
                this.scale = maxScale;
                if (this.SpawnedObject != null)
                    this.SpawnedObject.Reset(movementTrack);
            }
            // Landing: the fall ends and the shadow rectangle at this moment becomes the hit area
            // for both bullets.
            if (this.active && this.gameTime.totalSeconds >= this.FallTimer)
            {
                this.active = false;
                firedBullets.Add(new Bullet(ShadowSprite, position, false, 1, false));
                firedBullets[firedBullets.Count - 1].bulletRect = this.objectRect;
                // The two bullets differ only in the third constructor argument.
                firedBullets.Add(new Bullet(ShadowSprite, position, true, 1, false));
                firedBullets[firedBullets.Count - 1].bulletRect = this.objectRect;
                if (this.SpawnedObject != null)
                {
                    // The spawned object is moved to this spot and reset with the current movement
                    // track, which it also keeps as its original track.
                    this.SpawnedObjects.Add(this.SpawnedObject);
                    this.SpawnedObject.position = this.position;
                    this.SpawnedObject.lastposition = this.position;
                    this.SpawnedObject.FixedPosition = this.position;
                    this.SpawnedObject.originalMovementTrack = movementTrack;
                    this.SpawnedObject.Reset(movementTrack);
                }
                // A finite cave-in lands once and is then flagged for removal.
                if(!this.infinite)
                {
                    this.alive = false;
                    this.RemoveThis = true;
                }
            }
            if(this.active)
            {
                // The shadow's left edge starts shadowOffset pixels in and moves left as the
                // offset shrinks, while its right edge stays put, so it widens to full width by
                // landing.
                this.objectRect.X = (int)(this.objectRect.X + shadowOffset);
                this.objectRect.Width = (int)(this.objectRect.Width - shadowOffset);
                this.shadowOffset -= this.shadowOffsetPerFrame;
                RockYOffset -= dropDistPerFrame;
                // RockYOffset falls from dropDistance toward 0, so the rock descends to the spot,
                // for example 250, then about 248, and so on at FallTime 2.
                RockPos.Y = (int)(RockPos.Y - RockYOffset);
                rotation += 0.2f;
                // The scale shrinks from maxScale but is not stepped below minScale.
                if (scale > minScale)
                {
                    scale -= scalePerFrame;
                }
                if (objectAlpha < 255)
                {
                    objectAlpha += alphaPerFrame;
                    shadowAlpha += shadowAlphaPerFrame;
                    if (objectAlpha > 255)
                    {
                        objectAlpha = 255;
                    }
                }
            }


        }

        /// <summary>
        /// Nothing is drawn between falls.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (this.active)
            {
                // The shadow and the rock are offset 0.02 either side of the object's depth, so
                // they sort on opposite sides of it.
                spriteBatch.Draw(this.ShadowSprite, this.objectRect, null, new Color(255, 255, 255, (int)this.shadowAlpha), 0f, Vector2.Zero, SpriteEffects.None, Depth + 0.02f);
                if (this.SpriteSheet != null)
                {
                    // RockPos.X is the horizontal center, so half the width is subtracted. The
                    // sheet path does not use objectAlpha or scale.
                    this.SpriteSheet.Draw(new Vector2(this.RockPos.X-this.spriteWidth/2, this.RockPos.Y), Depth - 0.02f, rotation, origin,spriteBatch, this.gameTime.totalSeconds);
                }
                else
                {
                    spriteBatch.Draw(this.sprite, RockPos, null, new Color(255, 255, 255, (int)this.objectAlpha), rotation, origin, scale, SpriteEffects.None, Depth - 0.02f);
                }
            }
        }

        /// <summary>
        /// Leaves every field at its default value.
        /// </summary>
        public CaveIn() { }
    }
}
