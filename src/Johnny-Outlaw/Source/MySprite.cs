using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace JohnnyOutlaw
{
    /// <summary>
    /// Sprite cut from a uniform grid sheet. Sbox trims each cell, Hbox and Fbox place the hit and
    /// foot rectangles, and all three are given in percent.
    /// </summary>
    class MySprite
    {
        public Texture2D SpriteSheet;
        Rectangle SheetReader;
        Rectangle DefaultSheetReader;
        int SpriteboxModX;
        int SpriteboxModY;
        public bool isAnimating;
        bool reverseAnimate;
        bool Flip;
        public bool PermanentlyFlip;
        bool Loop;
        float Scale;
        public float OriginalScale;
        public bool DrawThis = true;
        int animationNumber = 0;
        public int spriteSheetScaleX;
        public int spriteSheetScaleY;
        public int spriteWidth;
        public int spriteHeight;
        int FramesToAnimate;
        double FrameTime;
        double originalFrameTime;
        double animationTimer;
        int animationCode;
        public Color color = Color.White;
        public byte alpha = 255;

        Rectangle Hitbox;
        Rectangle Footbox;
        int FootboxModX;
        int FootboxModY;
        int HitboxModX;
        int HitboxModY;

        public SoundEvent.SoundSet SoundSet = SoundEvent.SoundSet.None;
        public bool LockTilFinished;

        public bool alphaShifting;
        byte startAlpha;
        byte endAlpha;
        double startTimeAlpha;
        double endTimeAlpha;

        /// <summary>
        /// This is the constructor for the class.  It sets up the sprite with a reference to the texture that will be used in the animation.  It's also got a lot of stuff in there that needs to be reworked, but it's working.
        /// 
        /// The sprite reference should be a simple 2D sprite sheet with sprites laid out in a simple grid. The columns and rows variables set how many cells are in the sprite sheet, and the width and height of each "frame", or cell, are calculated by dividing the sprite sheet dimensions by rows x columns.
        /// 
        /// The scale variable sounds blank, but it determines how the sprite is scaled on the screen without losing image quality or transparency.  Bigger scale equals larger sprite.
        /// 
        /// Lastly, the hitbox and footbox are made using rectangles - which have four parts, X and Y coordinates, and Width and Height.  The X value and Y value are set to 0 here, as they are determined by the sprite's actual location when the hitbox is read in.  The Width and Height are locked to the scale of the sprite and the size of the hitbox desired.
        /// </summary>
        /// <param name="theSprite"></param>
        /// <param name="Columns"></param>
        /// <param name="Rows"></param>
        /// <param name="scale"></param>
        /// <param name="Hbox"></param>
        /// <param name="Fbox"></param>
        public MySprite(Texture2D theSprite, int Columns, int Rows, float scale, Rectangle Hbox, Rectangle Fbox, Rectangle Sbox, double frameTime)
        {
            SpriteSheet = theSprite;
            spriteSheetScaleX = Columns;
            spriteSheetScaleY = Rows;
            Scale = scale;
            OriginalScale = Scale;
            // The cell size is truncated before scaling: a 250-wide sheet with 4 columns gives 62,
            // and at scale 1.5 that becomes 93.
            spriteWidth = (int)(theSprite.Width / spriteSheetScaleX * scale);
            spriteHeight = (int)(theSprite.Height / spriteSheetScaleY * scale);
            // The Sbox offsets are a percent of one unscaled cell. A 64-pixel cell with Sbox.X 25
            // gives a trim of 16.
            SpriteboxModX = theSprite.Width / spriteSheetScaleX * Sbox.X / 100;
            SpriteboxModY = theSprite.Height / spriteSheetScaleY * Sbox.Y / 100;
            // The reader covers Sbox.Width percent of a cell from the cell's corner; animation
            // later moves it by whole cells.
            SheetReader = new Rectangle(0, 0, (theSprite.Width / spriteSheetScaleX) * (Sbox.Width) / 100, (theSprite.Height / spriteSheetScaleY) * (Sbox.Height) / 100);
            DefaultSheetReader = SheetReader;
            // Box sizes are a percent of the trimmed, scaled cell. A 64 reader, 16 trim, scale 2
            // and Hbox.Width 50 give (64 - 16) * 2 * 0.5 = 48.
            Hitbox = new Rectangle(0, 0, (int)((SheetReader.Width - SpriteboxModX) * Scale * Hbox.Width / 100f), (int)((SheetReader.Height - SpriteboxModY) * Scale * Hbox.Height / 100f));
            HitboxModX = (int)((SheetReader.Width - SpriteboxModX) * Scale * Hbox.X / 100f);
            HitboxModY = (int)((SheetReader.Height - SpriteboxModY) * Scale * Hbox.Y / 100f);
            Footbox = new Rectangle(0, 0, (int)((SheetReader.Width - SpriteboxModX) * Scale * Fbox.Width / 100f), (int)((SheetReader.Height - SpriteboxModY) * Scale * Fbox.Height / 100f));
            FootboxModX = (int)((SheetReader.Width - SpriteboxModX) * Scale * Fbox.X / 100f);
            FootboxModY = (int)((SheetReader.Height - SpriteboxModY) * Scale * Fbox.Y / 100f);
            FrameTime = frameTime;
            originalFrameTime = frameTime;
            animationNumber = 0;

        }
        /// <summary>
        /// Same as the constructor above, plus the sound set.
        /// </summary>
        public MySprite(Texture2D theSprite, int Columns, int Rows, float scale, Rectangle Hbox, Rectangle Fbox, Rectangle Sbox, double frameTime, SoundEvent.SoundSet SSet)
        {
            SoundSet = SSet;
            SpriteSheet = theSprite;
            spriteSheetScaleX = Columns;
            spriteSheetScaleY = Rows;
            Scale = scale;
            OriginalScale = Scale;
            spriteWidth = (int)(theSprite.Width / spriteSheetScaleX * scale);
            spriteHeight = (int)(theSprite.Height / spriteSheetScaleY * scale);
            SpriteboxModX = theSprite.Width / spriteSheetScaleX * Sbox.X / 100;
            SpriteboxModY = theSprite.Height / spriteSheetScaleY * Sbox.Y / 100;
            SheetReader = new Rectangle(0, 0, (theSprite.Width / spriteSheetScaleX) * (Sbox.Width) / 100, (theSprite.Height / spriteSheetScaleY) * (Sbox.Height) / 100);
            DefaultSheetReader = SheetReader;
            Hitbox = new Rectangle(0, 0, (int)((SheetReader.Width - SpriteboxModX) * Scale * Hbox.Width / 100f), (int)((SheetReader.Height - SpriteboxModY) * Scale * Hbox.Height / 100f));
            HitboxModX = (int)((SheetReader.Width - SpriteboxModX) * Scale * Hbox.X / 100f);
            HitboxModY = (int)((SheetReader.Height - SpriteboxModY) * Scale * Hbox.Y / 100f);
            Footbox = new Rectangle(0, 0, (int)((SheetReader.Width - SpriteboxModX) * Scale * Fbox.Width / 100f), (int)((SheetReader.Height - SpriteboxModY) * Scale * Fbox.Height / 100f));
            FootboxModX = (int)((SheetReader.Width - SpriteboxModX) * Scale * Fbox.X / 100);
            FootboxModY = (int)((SheetReader.Height - SpriteboxModY) * Scale * Fbox.Y / 100);
            FrameTime = frameTime;
            originalFrameTime = frameTime;
            animationNumber = 0;

        }

        /// <summary>
        /// This is a little bit hacky, but is used for copying sprites so that I don't end up with the same object being referenced by multiple things.  This keeps the texture reference but otherwise creates a new object.
        /// 
        /// MySprite based constructor
        /// </summary>
        /// <param name="theSprite"></param>
        public MySprite(MySprite theSprite)
        {
            SpriteSheet = theSprite.SpriteSheet;
            spriteSheetScaleX = theSprite.spriteSheetScaleX;
            spriteSheetScaleY = theSprite.spriteSheetScaleY;
            Scale = theSprite.Scale;
            OriginalScale = theSprite.OriginalScale;
            spriteWidth = theSprite.spriteWidth;
            spriteHeight = theSprite.spriteHeight;
            SpriteboxModX = theSprite.SpriteboxModX;
            SpriteboxModY = theSprite.SpriteboxModY;
            SheetReader = theSprite.SheetReader;
            DefaultSheetReader = SheetReader;
            Hitbox = theSprite.Hitbox;
            HitboxModX = theSprite.HitboxModX;
            HitboxModY = theSprite.HitboxModY;
            Footbox = theSprite.Footbox;
            FootboxModX = theSprite.FootboxModX;
            FootboxModY = theSprite.FootboxModY;
            FrameTime = theSprite.FrameTime;
            originalFrameTime = theSprite.originalFrameTime;
            animationNumber = 0;
            PermanentlyFlip = theSprite.PermanentlyFlip;
            SoundSet = theSprite.SoundSet;
        }

        /// <summary>
        /// Just a little getter that makes sense when you're pulling it from other sources.
        /// </summary>
        public bool isLooping
        {
            get { return Loop; }
        }

        /// <summary>
        /// Scaled Width
        /// </summary>
        public int Width
        {
            // Excludes the trim offset and follows the current Scale, not OriginalScale.
            get { return (int)((SheetReader.Width - SpriteboxModX) * Scale); }
        }
        /// <summary>
        /// Scaled Height
        /// </summary>
        public int Height
        {
            get { return (int)((SheetReader.Height - SpriteboxModY) * Scale); }
        }

        /// <summary>
        /// Sets the current "row code" for animation purposes.  You can tell sprites to play a certain animation by row number instead of by name.
        /// </summary>
        public int RowCode
        {
            // This row is zero-based, whereas SetDefaultImage takes one-based rows.
            get { return animationCode; }
            set { animationCode = value; }
        }
        /// <summary>
        /// Sets the frame that the sprite is on.  You could use this to save a sprite from animating for some reason or another.
        /// </summary>
        public int FrameCode
        {
            // A zero-based column. While animating, the next frame step moves it on.
            set { animationNumber = value; }
        }

        /// <summary>
        /// Sets the length of time that each frame will play before the next plays.
        /// </summary>
        /// <param name="newtime"></param>
        public void SetFrameTime(double newtime)
        {
            FrameTime = newtime;
        }

        /// <summary>
        /// Resets the length of each frame to its original speed.
        /// </summary>
        public void ResetFrameTime()
        {
            FrameTime = originalFrameTime;
        }

        /// <summary>
        /// This creates a new Rectangle for the object's hitbox according to the current location.  This is how player interaction with the sprite is determined.
        /// 
        /// The rectangle has four parts - the X and Y location on the screen, and the Width & Height of the rectangle.  
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public Rectangle HitBox(Vector2 position)
        {
            return new Rectangle((int)position.X + HitboxModX, (int)position.Y + HitboxModY, Hitbox.Width, Hitbox.Height);
        }

        /// <summary>
        /// This creates a new Rectangle for the object's footbox according to the current location.  This for collisions between boundaries, such as walls or other solid objects.
        /// 
        /// The rectangle has four parts - the X and Y location on the screen, and the Width & Height of the rectangle.  
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public Rectangle FootBox(Vector2 position)
        {
            return new Rectangle((int)position.X + FootboxModX, (int)position.Y + FootboxModY, Footbox.Width, Footbox.Height);
        }

        /// <summary>
        /// This is the meat of the class - I wouldn't have written this thing if I hadn't found a way to streamline animation going forward.
        /// 
        /// It works by looping along the same row number of the sprite sheet, and going across all of the columns.  So, if you've got two rows of sprites, one of your of animations would be running across the first one.
        /// 
        /// It also supports reverse animation to save you the agony of drawing backwards frames.
        /// </summary>
        /// <param name="RowNumber"></param>
        public void Animate(int RowNumber, bool loop)
        {
            // A non-looping animation holding LockTilFinished ignores new requests until it ends
            // or StopAnimation is called.
            if (!LockTilFinished)
            {
                // Repeating a forward looping request for the row already playing is ignored, so
                // calling this every frame does not restart it. Non-looping requests always
                // restart.
                if ((loop && (RowNumber != animationCode || reverseAnimate || !isAnimating)) || !loop)
                {
                    FramesToAnimate = spriteSheetScaleX;
                    Loop = loop;
                    Flip = false;
                    isAnimating = true;
                    reverseAnimate = false;
                    // Starts at -1 because animationTimer is 0, so the first Animation call steps
                    // straight to frame 0.
                    animationNumber = -1;
                    animationTimer = 0;
                    animationCode = RowNumber;
                }
            }
        }
        public void Animate(int RowNumber, int framesToAnimate, bool loop)
        {
            if (!LockTilFinished)
            {
                if ((loop && (RowNumber != animationCode || reverseAnimate || !isAnimating)) || !loop)
                {
                    FramesToAnimate = framesToAnimate;
                    Loop = loop;
                    Flip = false;
                    isAnimating = true;
                    reverseAnimate = false;
                    animationNumber = -1;
                    animationTimer = 0;
                    animationCode = RowNumber;
                }
            }
        }

        /// <summary>
        /// This performs a reverse animation using the same method as Animate, but it counts backwards.
        /// </summary>
        /// <param name="RowNumber"></param>
        public void ReverseAnimate(int RowNumber, bool loop)
        {
            if (!LockTilFinished)
            {
                // Mirrors Animate: a repeated reverse looping request for the same row is ignored.
                if ((loop && (RowNumber != animationCode || !reverseAnimate || !isAnimating)) || !loop)
                {
                    FramesToAnimate = spriteSheetScaleX;
                    Loop = loop;
                    Flip = false;
                    reverseAnimate = true;
                    isAnimating = true;
                    // One past the last column, so the first step lands on the last frame.
                    animationNumber = spriteSheetScaleX;
                    animationTimer = 0;
                    animationCode = RowNumber;
                }
            }
        }
        public void ReverseAnimate(int RowNumber, int framesToAnimate, bool loop)
        {
            if (!LockTilFinished)
            {
                if ((loop && (RowNumber != animationCode || !reverseAnimate || !isAnimating)) || !loop)
                {
                    FramesToAnimate = framesToAnimate;
                    Loop = loop;
                    Flip = false;
                    reverseAnimate = true;
                    isAnimating = true;
                    // With 5 frames this starts at 5, and the first step shows frame 4.
                    animationNumber = FramesToAnimate;
                    animationTimer = 0;
                    animationCode = RowNumber;
                }
            }
        }
        /// <summary>
        /// This forces the sprite to stop animating and will either stop a looping animation, or drop a nonlooping animation at the next frame.
        /// </summary>
        public void StopAnimation()
        {
            // The default image returns on the next Animation call.
            isAnimating = false;
            Loop = false;
            animationNumber = 0;
            LockTilFinished = false;
        }

        /// <summary>
        /// This sets the default image that the sprite will display.  You can have use either animations or just absolute positions on the sprite sheet to show it
        /// </summary>
        /// <param name="Column"></param>
        /// <param name="Row"></param>
        public void SetDefaultImage(int Column, int Row)
        {
            Flip = false;
            // Columns and rows are one-based. Column 3 with 64-wide cells gives X 128, and 0 would
            // give a negative offset.
            DefaultSheetReader.X = (Column - 1) * (SpriteSheet.Width / spriteSheetScaleX);
            DefaultSheetReader.Y = (Row - 1) * (SpriteSheet.Height / spriteSheetScaleY);
        }
        public int checkDefaultRow()
        {
            // The inverse of the row calculation: Y 128 with 64-tall cells returns row 3.
            int tempY = (DefaultSheetReader.Y / (SpriteSheet.Height / spriteSheetScaleY)) + 1;
            return tempY;
        }
        public void SetDefaultImage(int Column, int Row, bool flip)
        {
            Flip = flip;
            DefaultSheetReader.X = (Column - 1) * (SpriteSheet.Width / spriteSheetScaleX);
            DefaultSheetReader.Y = (Row - 1) * (SpriteSheet.Height / spriteSheetScaleY);
        }

        /// <summary>
        /// This sets the scale of the sprite to something other than the original value.  This is useful for things where scale changes throughout the animation.
        /// </summary>
        /// <param name="scaleIncrement"></param>
        public void ChangeScale(float scaleIncrement)
        {
            // Adds to the current scale; it does not set it. Ten calls of 0.1 take 1.0 to about
            // 2.0.
            Scale += scaleIncrement;
        }
        /// <summary>
        /// This sets the scale back to what it was originally specified as in the constructor.
        /// </summary>
        public void ResetScale()
        {
            Scale = OriginalScale;
        }
        /// <summary>
        /// The fade starts from the current alpha and runs on absolute game time.
        /// </summary>
        public void changeAlpha(byte targetAlpha, double duration, double gameTime)
        {
            alphaShifting = true;
            startAlpha = alpha;
            endAlpha = targetAlpha;
            startTimeAlpha = gameTime;
            endTimeAlpha = gameTime + duration;
        }
        public void AlphaUpdate(double gameTime)
        {
            if (alphaShifting)
            {
                // Once past the end time, the alpha snaps exactly to the target, so truncation
                // never leaves it short.
                if (gameTime > endTimeAlpha)
                {
                    alphaShifting = false;
                    alpha = endAlpha;
                }
                else
                {
                    // Linear blend, truncated to a byte. From 255 to 0 over 2 seconds, 1 second in
                    // gives 127.
                    alpha = (byte)(startAlpha + ((endAlpha - startAlpha) * ((gameTime - startTimeAlpha) / (endTimeAlpha - startTimeAlpha))));
                }
            }
        }

        /// <summary>
        /// This simply contains all of the code that performs the animation for the sprite.
        /// </summary>
        /// <param name="gameTime"></param>
        public void Animation(double gameTime)
        {
            if (isAnimating)
            {
                // Advances at most one frame per call, however much time has passed.
                if (gameTime >= animationTimer)
                {
                    animationTimer = gameTime + FrameTime;
                    if (reverseAnimate)
                    {
                        animationNumber--;
                    }
                    else
                    {
                        animationNumber++;
                    }
                }

                // Checked after stepping. A forward run wraps to 0 and a reverse run wraps to the
                // last frame.
                if ((animationNumber > FramesToAnimate - 1 && !reverseAnimate)
                    || (animationNumber < 0 && reverseAnimate))
                {
                    animationNumber = reverseAnimate ? FramesToAnimate - 1 : 0;
                    // A finished non-looping animation also releases the lock, and this same call
                    // switches to the default image.
                    if (!Loop)
                    {
                        LockTilFinished = false;
                        isAnimating = false;
                    }
                }
                if (isAnimating)
                {
                    // Moves by whole cells even when Sbox narrows the reader, so the trim stays
                    // relative to each cell.
                    SheetReader.Y = animationCode * (SpriteSheet.Height / spriteSheetScaleY);
                    SheetReader.X = animationNumber * (SpriteSheet.Width / spriteSheetScaleX);
                }
            }
            if (!isAnimating)
            {
                SheetReader = DefaultSheetReader;
            }
        }
        public Rectangle DrawingRect()
        {
            // Scales the trim by OriginalScale, not by the current Scale.
            return new Rectangle((int)(SpriteboxModX * OriginalScale), (int)(SpriteboxModY * OriginalScale), SheetReader.Width, SheetReader.Height);
        }
        /// <summary>
        /// This is the "base" draw method for a sprite.  You should be able to use this in most situations.  It does some complicated math to determine how to position the sprite based on the sprite's origin point - rather than just listing the sprite's location based on its top-left corner, this lets you specify the location based upon the origin point, i.e. you can have it anchored in the center rather than the top left corner.
        /// </summary>
        /// <param name="position"></param>
        /// <param name="Depth"></param>
        /// <param name="Rotation"></param>
        /// <param name="origin"></param>
        /// <param name="spriteBatch"></param>
        /// <param name="gameTime"></param>
        public void Draw(Vector2 position, float Depth, float Rotation, Vector2 origin, SpriteBatch spriteBatch, double gameTime)
        {
            Animation(gameTime);
            AlphaUpdate(gameTime);
            if (DrawThis)
            {
                // Shifts by the scaled trim, so position refers to the trimmed content rather than
                // the raw cell.
                Vector2 drawPosition = new Vector2(position.X - SpriteboxModX * Scale, position.Y - SpriteboxModY * Scale);
                drawPosition.X = (float)Math.Round(drawPosition.X);
                drawPosition.Y = (float)Math.Round(drawPosition.Y);
              
                // Recenters when the scale has changed, using the footbox fixed at construction. A
                // 40-wide footbox grown by 0.5 moves 10 pixels left.
                drawPosition.X -= (int)(FootBox(Vector2.Zero).Width * (Scale - OriginalScale) /2f);  
                drawPosition.Y -= (int)(FootBox(Vector2.Zero).Height * (Scale - OriginalScale) / 2f);
                color.A = alpha;
                if (Flip || PermanentlyFlip)
                {
                    // When rotated, the pivot is half the sprite in texture pixels and the origin
                    // argument is ignored. The position moves by the same amount at the current
                    // scale, so the top-left corner stays put.
                    if (Rotation != 0)
                        spriteBatch.Draw(SpriteSheet, drawPosition + new Vector2(spriteWidth / 2, spriteHeight / 2) / OriginalScale * Scale, SheetReader, color, Rotation, new Vector2(spriteWidth / 2, spriteHeight / 2) / OriginalScale, Scale, SpriteEffects.FlipHorizontally, Depth);
                    else
                        spriteBatch.Draw(SpriteSheet, drawPosition, SheetReader, color, Rotation, origin, Scale, SpriteEffects.FlipHorizontally, Depth);
                }
                else
                {
                    if (Rotation != 0)
                        spriteBatch.Draw(SpriteSheet, drawPosition + new Vector2(spriteWidth / 2, spriteHeight / 2) / OriginalScale * Scale, SheetReader, color, Rotation, new Vector2(spriteWidth / 2, spriteHeight / 2) / OriginalScale, Scale, SpriteEffects.None, Depth);
                    else
                        spriteBatch.Draw(SpriteSheet, drawPosition, SheetReader, color, Rotation, origin, Scale, SpriteEffects.None, Depth);
                
                }
            }
            
            
        }
        /// <summary>
        /// Stretches to the rectangle. Flip, Scale and trim are not applied.
        /// </summary>
        public void Draw(Rectangle drawRect, float Depth, float Rotation, Vector2 origin, SpriteBatch spriteBatch, double gameTime)
        {
            Animation(gameTime);
            AlphaUpdate(gameTime);
            if (DrawThis)
            {
                color.A = alpha;
                spriteBatch.Draw(SpriteSheet,
                    drawRect,
                    SheetReader, 
                    color, 
                    Rotation,
                    origin,
                    SpriteEffects.None,
                    Depth);
            }
        }

        /// <summary>
        /// Tinted draw. The alpha fade and footbox recentering are skipped. The flipped branch
        /// truncates the trim offset, while the other branch rounds it first.
        /// </summary>
        public void Draw(Vector2 position, float Depth, float Rotation, Vector2 origin, SpriteBatch spriteBatch, double gameTime, Color inputcolor)
        {
            Animation(gameTime);
            if (DrawThis)
            {
                if (Flip || PermanentlyFlip)
                {
                    spriteBatch.Draw(SpriteSheet,
                    new Vector2((int)(position.X - SpriteboxModX * Scale),
                        (int)(position.Y - SpriteboxModY * Scale)),
                    SheetReader,
                        inputcolor,
                    Rotation,
                    origin,
                    Scale,
                    SpriteEffects.FlipHorizontally,
                    Depth);
                }
                else
                {
                    spriteBatch.Draw(SpriteSheet,
                    new Vector2((int)(position.X - Math.Round(SpriteboxModX * Scale)),
                        (int)(position.Y - Math.Round(SpriteboxModY * Scale))),
                    SheetReader,
                       inputcolor,
                    Rotation,
                    origin,
                    Scale,
                    SpriteEffects.None,
                    Depth);
                }
            }
        }
    }
} 
