using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
namespace JohnnyOutlaw
{
    class Dialogue
    {
        public bool unsuperskippable = false;
        public bool CineDies=false;
        public bool isSkippable;
        public Texture2D DialogueBox; //The talk bubble or dialogue box
        public Texture2D DisplayImage; //The character's face we're showing
        public string Name; //The character's name
        public SpriteFont spriteFont;

        //Blend Values for Mask (set at construction)
        private byte Alpha;
        private byte originalAlpha;
        private float cumulativeAlpha = 0f;
        private float fadingPerFrame;

        public List<string> Strings; //The complete set of text we want to display

        //Boolean Values for character updating (set in update)
        public string Text; //Set by character enum; character's won't always say the same thing
        public string Text2;
        public string Text3;

        public bool isRunning;
        public double FinishTime;
        public bool TimeSet;
        public double Duration;
        public bool initialized = false;

        public bool FirstRunDone = false;

        //Masking
        public bool Mask;
        public bool FadeOut;
        public bool Drawable;
        public bool hasDialogueBoxes=false;
        Microsoft.Xna.Framework.Color maskColor;
        
        public float Depth = 0f;

        public Character thisCharacter;
        bool ImageBehindText = false;

        private int CharNum = 0;

        //Default Constructor
        public Dialogue()
        {
        }
        //Constructor for character talking
        public Dialogue(Character CharacterPic, string theText, double DurationSec, ref SpriteHolder sprites, bool Skippable = true)
        {
            Drawable = true;
            this.isSkippable = Skippable;
            this.DialogueBox = sprites.Talkbox;
            thisCharacter = CharacterPic;

            this.GetCharacter(ref sprites, Emotion.Normal);
            spriteFont = sprites.spriteFont;

            Text = theText;
            Strings = new List<string>() { Text, string.Empty, string.Empty };

            isRunning = false;
            TimeSet = false;
            Duration = DurationSec;

            this.hasDialogueBoxes = true;

            TextSplitter Splitter = new TextSplitter();
            Splitter.StringSplitter(ref Strings,spriteFont,370);
            Text = Strings[0];
            Text2 = Strings[1];
            Text3 = Strings[2];
        }
        //Constructor for character talking + emotion
        public Dialogue(Character CharacterPic, Emotion emotion, string theText, double DurationSec, ref SpriteHolder sprites, bool Skippable = true)
        {
            Drawable = true;
            this.isSkippable = Skippable;
            this.DialogueBox = sprites.Talkbox;
            thisCharacter = CharacterPic;

            this.GetCharacter(ref sprites, emotion);
            spriteFont = sprites.spriteFont;

            Text = theText;
            Strings = new List<string>() { Text, string.Empty, string.Empty };

            isRunning = false;
            TimeSet = false;
            Duration = DurationSec;

            this.hasDialogueBoxes = true;

            TextSplitter Splitter = new TextSplitter();
            Splitter.StringSplitter(ref Strings, spriteFont, 370);
            Text = Strings[0];
            Text2 = Strings[1];
            Text3 = Strings[2];
        }

        public void GetCharacter(ref SpriteHolder sprites, Emotion theEmotion)
        {
            ImageBehindText = false;
            switch (thisCharacter)
            {
                case Character.Johnny:
                    switch (theEmotion)
                    {
                        case Emotion.Normal:
                            this.DisplayImage = sprites.JohnnyTalkbox;
                            break;
                        case Emotion.Happy:
                            this.DisplayImage = sprites.JohnnyTalkboxHappy;
                            break;
                        case Emotion.Angry:
                            this.DisplayImage = sprites.JohnnyTalkboxAngry;
                            break;
                        case Emotion.Worried:
                            this.DisplayImage = sprites.JohnnyTalkboxWorried;
                            break;
                        case Emotion.Thoughtful:
                            this.DisplayImage = sprites.JohnnyTalkboxThoughtful;
                            break;
                    }
                    Name = "Johnny"; break;
                case Character.Bandit:
                    this.DisplayImage = sprites.BanditTalkbox;
                    Name = "Bandit"; break;
                case Character.George:
                    switch(theEmotion){
                        case Emotion.Normal:
                            this.DisplayImage = sprites.GeorgeTalkbox; break;
                        case Emotion.Angry:
                            this.DisplayImage = sprites.GeorgeTalkboxAngry; break;
                        case Emotion.Worried:
                            this.DisplayImage = sprites.GeorgeTalkboxWorried; break;
                        default:
                            this.DisplayImage = sprites.GeorgeTalkbox; break;
                    }
                    
                    Name = "George"; 
                    break;
                case Character.Pepe:
                    switch(theEmotion)
                    {
                        case Emotion.Normal:
                            this.DisplayImage = sprites.PepeTalkbox;
                            break;
                        case Emotion.Happy:
                            this.DisplayImage = sprites.PepeTalkboxHappy; break;
                        case Emotion.Worried:
                            this.DisplayImage = sprites.PepeTalkbox; break;
                        default:
                            this.DisplayImage = sprites.PepeTalkbox; break;
                    }
                    
                    Name = "Tio Pepe"; break;
                case Character.Lucy:
                    switch (theEmotion)
                    {
                        case Emotion.Normal:
                            this.DisplayImage = sprites.LucyTalkbox; break;
                        case Emotion.Angry:
                            this.DisplayImage = sprites.LucyTalkboxAngry; break;
                        case Emotion.Worried:
                            this.DisplayImage = sprites.LucyTalkbox; break;
                        default:
                            this.DisplayImage = sprites.LucyTalkbox; break;
                    }
                    Name = "Lucy"; break;
                case Character.Gunsmith:
                    this.DisplayImage = sprites.GunsmithTalkbox;
                    Name = "    Papa Pricklefist"; break;
                case Character.Macleane:
                    switch (theEmotion)
                    {
                        case Emotion.Normal:
                            this.DisplayImage = sprites.MacleaneTalkbox; break;
                        case Emotion.Happy:
                            this.DisplayImage = sprites.MacleaneTalkboxHappy; break;
                        case Emotion.Angry:
                            this.DisplayImage = sprites.MacleaneTalkboxAngry; break;
                        case Emotion.Worried:
                            this.DisplayImage = sprites.MacleaneTalkbox; break;
                        case Emotion.Thoughtful:
                            this.DisplayImage = sprites.MacleaneTalkbox; break;
                    }
                    Name = "Three-Piece Macleane";break;
                case Character.Blood:
                    this.DisplayImage = sprites.BloodTalkbox;
                    Name = "Major Blood";
                    ImageBehindText = true;break;
                case Character.Rocinante:
                    this.DisplayImage = sprites.RocinanteTalkbox;
                    Name = "Rocinante";break;
                case Character.RedBandit:
                    this.DisplayImage = sprites.RedBanditTalkbox;
                    Name = "Bandit";break;
                case Character.Soldier:
                    this.DisplayImage = sprites.SoldierTalkbox;
                    Name = "Soldier"; break;
                case Character.Samson:
                    this.DisplayImage = sprites.SamsonTalkbox;
                    Name = "Samson";break;
                case Character.Nosepierre:
                    this.DisplayImage = sprites.NosepierreTalkbox;
                    Name = "Maximilien Nosepierre"; break;
                case Character.Jack:
                    switch (theEmotion)
                    {
                        case Emotion.Normal:
                            this.DisplayImage = sprites.JackTalkbox;
                            break;
                        case Emotion.Happy:
                            this.DisplayImage = sprites.JackTalkboxHappy;
                            break;
                        
                        case Emotion.Angry:
                            this.DisplayImage = sprites.JackTalkbox; break;
                        case Emotion.Worried:
                            this.DisplayImage = sprites.JackTalkbox; break;
                        case Emotion.Thoughtful:
                            this.DisplayImage = sprites.JackTalkbox; break;
                    }
                    Name = "Tombstone Jack";
                    ImageBehindText = true;break;
                case Character.Agent:
                    this.DisplayImage = sprites.AgentTalkbox;
                    Name = "Agent";break;
                case Character.Sassoon:
                    this.DisplayImage = sprites.SassoonTalkbox;
                    Name = "Inspector Sassoon";break;
                case Character.GreenAgent:
                    this.DisplayImage = sprites.GreenAgentTalkbox;
                    Name = "Agent"; break;
                case Character.Unknown:
                    Name = " "; break;
                default:
                    break;

            }
        }
        
        //Constructor for Mask
        public Dialogue(double DurationSec, ref SpriteHolder sprites, bool FadeO, Microsoft.Xna.Framework.Color color)
        {
            this.maskColor = color;
            Drawable = true;
            this.DisplayImage = sprites.pixel;
            Mask = true;
            this.FadeOut = FadeO;
            this.Alpha = 1;
            originalAlpha = 1;
            isRunning = false;
            TimeSet = false;
            Duration = DurationSec;

            if (FadeO)
            {
                fadingPerFrame = (float)((255 - this.Alpha) / Duration / 60);
            }
            else
            {
                originalAlpha = 255;
                this.Alpha = 255;
                fadingPerFrame = (float)(-(255) / Duration / 60);
            }
        }
        //Constructor for Picture fade
        public Dialogue(double DurationSec, ref SpriteHolder sprites,Microsoft.Xna.Framework.Color color)
        {
            originalAlpha = 255;
            Drawable = true;
            this.DisplayImage = sprites.pixel;
            Mask = true;
            this.Alpha = 255;
            isRunning = false;
            TimeSet = false;
            Duration = DurationSec;
            fadingPerFrame = (float)(-(255) / Duration / 60);
            FadeOut = true;
            this.maskColor = color;
        }
        //Constructor for Picture display
        public Dialogue(double DurationSec, Texture2D sprite)
        {
            Drawable = true;
            this.isSkippable = true;
            this.DisplayImage = sprite;
            Mask = true;
            this.Alpha = 1;
            isRunning = false;
            TimeSet = false;
            Duration = DurationSec;
        }
        //Constructor Wait
        public Dialogue(double Timer)
        {
            Drawable = false;
            this.isSkippable = false;
            isRunning = false;
            TimeSet = false;
            Duration = Timer;
        }

        public void Run()
        {
            if (!initialized)
            {
                this.isRunning = true;
                initialized = true;
            }
        }

        public virtual void Update(double gameTime)
        {
            Run();
            if (this.isRunning == true)
            {
                if (this.TimeSet == false)
                {
                    this.FinishTime = (double)gameTime + Duration;
                    this.TimeSet = true;
                }

                if (gameTime >= this.FinishTime)
                {
                    this.isRunning = false;
                    TimeSet = false;
                    Alpha = 1;
                }
            }
        }
        public void Deinitialize()
        {
            this.initialized = false;
        }
        public virtual void End()
        {
            FirstRunDone = false;
            this.isRunning = false;
            TimeSet = false;
            Alpha = 1;
        }
        
        public virtual void CycleUp()
        {
        }

        public virtual void CycleDown()
        {

        }

        public virtual void SuperSkip(double gametime)
        {

        }

        public virtual void SavedSuperSkip()
        {
        }

        public virtual void Draw(SpriteBatch spriteBatch, double gameTime, ref Controls controls)
        {

        }
 
        public virtual void Draw(SpriteBatch spriteBatch, Vector2 Position,Vector2 TextPos,Vector2 TextPos2,Vector2 TextPos3, Matrix GlobalTransform)
        {
            this.Depth = 0.007f;
            Position.X = 200;

            //Draw the Dialogue Box
            //If we're drawing their image behind their text, draw it first
            if (DisplayImage != null && ImageBehindText == true)
            {
                spriteBatch.Draw(DisplayImage, new Vector2(0, (Position.Y + DialogueBox.Height) - DisplayImage.Height), null,
                    Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, Depth+0.0001f);
            }
            spriteBatch.Draw(DialogueBox, new Vector2(Position.X,Position.Y), null,
            Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, Depth);

            //Textpos is hte base position, need to make it in the
            //back of the dialogue box. Dialogue box is 400 px wide
            TextPos.X = Position.X + 100;
            TextPos2.X = Position.X + 100;
            TextPos3.X = Position.X + 100;

            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied, null, DepthStencilState.Default, null, null, GlobalTransform);

            //If the image is in front of the text, draw it now
            if(DisplayImage != null && ImageBehindText == false)
            {
                spriteBatch.Draw(DisplayImage, 
                new Vector2(0, (Position.Y + DialogueBox.Height) - DisplayImage.Height), Color.White);
            }

            //Character Name Text
            spriteBatch.DrawString(spriteFont, Name, new Vector2(TextPos.X - 50, TextPos.Y - 25), Color.Black);

            //Speaking Text
            CharNum++;

            string Show1 = "";
            string Show2 = "";
            string Show3 = "";

            if (this.CharNum > Text.Length)
            {
                Show1 = this.Text;
                if (!string.IsNullOrEmpty(Text2) && CharNum < Text.Length + Text2.Length)
                {
                    if (Text2[this.CharNum - Show1.Length - 1] == ' ')
                    {
                        this.CharNum++;
                    }
                    Show2 = this.Text2.Substring(0, this.CharNum - Show1.Length);

                }
                else if (CharNum >= Text.Length + Text2.Length && !string.IsNullOrEmpty(Text2))
                {
                    if (this.CharNum == Text.Length + Text2.Length)
                    {
                        Show2 = this.Text2;
                    }
                    else
                    {
                        Show2 = this.Text2;
                        if (!string.IsNullOrEmpty(Text3) && this.CharNum < Text.Length + Text2.Length + Text3.Length)
                        {
                            if (Text3[this.CharNum - Show1.Length - Show2.Length - 1] == ' ')
                            {
                                this.CharNum++;
                            }
                            Show3 = this.Text3.Substring(0, this.CharNum - Show1.Length - Show2.Length);
                        }
                        else if (CharNum > Text.Length + Text2.Length + Text3.Length && !string.IsNullOrEmpty(Text3))
                        {
                            Show3 = this.Text3;
                        }
                    }
                }
            }
            else
            {
                if (this.Text[this.CharNum - 1] == ' ' && this.CharNum < this.Text.Length)
                {
                    this.CharNum++;
                }
                Show1 = this.Text.Substring(0, this.CharNum);
            }

            spriteBatch.DrawString(spriteFont, Show1, TextPos, Color.Black);

            if (this.Text2 != null)
                spriteBatch.DrawString(spriteFont, Show2, TextPos2, Color.Black);

            if (this.Text3 != null)
                spriteBatch.DrawString(spriteFont, Show3, TextPos3, Color.Black);
        }
        
        public virtual void DrawMask(SpriteBatch spriteBatch, double gameTime, Rectangle viewportRect)
        {
            Depth = 0.003f;

            this.cumulativeAlpha += this.fadingPerFrame;
            if (this.fadingPerFrame + this.Alpha > 255)
            {
                this.Alpha = 255;
            }
            else if (this.fadingPerFrame + this.Alpha < 0)
            {
                this.Alpha = 0;
            }
            else
            {
                this.Alpha = (byte)((int)this.cumulativeAlpha + this.originalAlpha);
            }
            if (DisplayImage.Height > 1)
            {
                spriteBatch.Draw(DisplayImage, new Rectangle(viewportRect.Width / 4, viewportRect.Height / 8, viewportRect.Width / 2, viewportRect.Height*3/4),
                    null, new Color(255,255,255,(int)Alpha),0f,Vector2.Zero,SpriteEffects.None,Depth);
            }
            else if (FadeOut)
            {
                maskColor.A = Alpha;
                spriteBatch.Draw(DisplayImage, viewportRect, null, maskColor,
                        0f, Vector2.Zero,  SpriteEffects.None, Depth);
            }
        }
    }
}
