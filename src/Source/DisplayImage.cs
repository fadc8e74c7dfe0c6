/*
 * A texture drawn at a point or stretched into a rectangle, with an optional timed horizontal
 * slide and a timed alpha fade. A timer can also start a fade to transparent when it runs out. The
 * setup calls store end times measured against the caller's game time. Draw is called once per
 * frame; it advances the slide and fade and then draws.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace JohnnyOutlaw
{
    class DisplayImage
    {
        Texture2D theImage;
        Vector2 Position;
        Vector2 DrawPos;
        Color Color;
        float Depth;
        Rectangle imageRect;
        double fadingInterval;
        double fadingPerFrame;
        double cumulativeFading;
        byte alpha;
        byte originalAlpha;
        double Duration;
        bool DurationSet;
        double moveInterval;
        double XPosShiftPerFrame;

        public DisplayImage(Texture2D image, Vector2 position, Color theColor, float depth)
        {
            theImage = image;
            Position = position;
            Color = theColor;
            // alpha holds the current opacity and is copied into Color.A while a fade runs.
            alpha = Color.A;
            Depth = depth;
        }

        public DisplayImage(Texture2D image, Rectangle imagerect, Color theColor, float depth)
        {
            theImage = image;
            Position = new Vector2(imagerect.X, imagerect.Y);
            // A nonzero imageRect width makes Draw stretch the image into this rectangle and
            // ignore Position, so MoveX has no visible effect on these images.
            imageRect = imagerect;
            Color = theColor;
            alpha = Color.A;
            Depth = depth;
        }

        public void AddTimer(double duration, double gameTime)
        {
            Duration = gameTime + duration;
            DurationSet = true;
        }

        public void MoveX(int XDestination,double duration,double gameTime)
        {
            moveInterval = duration + gameTime;
            // The step is divided by 60, one step per Draw call. Moving from X 100 to 400 over 2
            // time units gives 300 / 2 / 60 = 2.5 pixels per call.
            XPosShiftPerFrame = (XDestination - Position.X) / duration / 60;
        }

        public void Fade(byte targetAlpha, double duration, double gameTime)
        {
            cumulativeFading = 0;
            fadingInterval = duration + gameTime;
            // A fade from 255 to 0 over 1 unit gives -255 / 1 / 60 = -4.25 per call. After 60
            // calls cumulativeFading reaches -255 and alpha reaches 0.
            fadingPerFrame = (targetAlpha - alpha) / duration / 60;
            originalAlpha = alpha;
        }

        public void Draw(double gameTime, SpriteBatch spriteBatch)
        {
            if(moveInterval >= gameTime)
                Position.X += (float)XPosShiftPerFrame;

            if (DurationSet)
            {
                if(gameTime>=Duration)
                {
                    DurationSet = false;
                    // An expired timer turns into a fade to 0 over one time unit; DurationSet is
                    // cleared first, so this happens once.
                    Fade(0, 1, gameTime);
                }
            }
            if (fadingInterval >= gameTime)
            {
                cumulativeFading += fadingPerFrame;
                if ((int)fadingPerFrame + alpha > 255)
                    alpha = 255;
                else if ((int)fadingPerFrame + alpha < 0)
                    alpha = 0;
                else
                    alpha = (byte)((int)cumulativeFading + originalAlpha);
                Color.A = alpha;
            }
            DrawPos = new Vector2((int)Position.X, (int)Position.Y);
            if (imageRect.Width == 0)
                spriteBatch.Draw(theImage, DrawPos, null, Color, 0, Vector2.Zero, 1.0f, SpriteEffects.None, Depth);
            else
                spriteBatch.Draw(theImage, imageRect, null, Color, 0, Vector2.Zero, SpriteEffects.None, Depth);
        }
    }
}
