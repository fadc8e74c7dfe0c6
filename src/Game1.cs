/*
 * Sets up an 800 by 600 window, loads the audio banks and a ScreenManager, and each frame passes
 * update and draw to that manager. Losing focus pauses the screens, and regaining it unpauses them
 * once before updating again; the game exits when the manager raises makeMeExit.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    /// <summary>
    /// builds the screen manager and drives it every frame
    /// </summary>
    class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        AudioEngine audioEngine;
        WaveBank waveBank;
        SoundBank soundBank;
        Matrix GlobalTransform;
        public ScreenManager screen;
        bool wasActive = true;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 600;
            Content.RootDirectory = "Content";
            IsMouseVisible = false;
            MaxElapsedTime = TargetElapsedTime; //one Update for each Draw, which finishes the screen changes Update starts
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            audioEngine = new AudioEngine("Content/JohnnyOutlaw.xgs");
            waveBank = new WaveBank(audioEngine, "Content/Wave Bank.xwb");
            soundBank = new SoundBank(audioEngine, "Content/Sound Bank.xsb");

            GlobalTransform = Matrix.Identity;
            // The identity transform is handed to the manager and also used for every sprite
            // batch.
            screen = new ScreenManager(Content, graphics, audioEngine, soundBank, GlobalTransform);
        }

        protected override void Update(GameTime gameTime)
        {
            if (screen.makeMeExit)
                Exit();

            if (!IsActive)
            {
                // While the window is inactive the screens are paused and not updated.
                screen.Pause(gameTime);
            }
            else
            {
                // UnPause runs only on the first active frame after focus returns.
                if (!wasActive)
                    screen.UnPause();
                screen.Update(gameTime);
            }
            wasActive = IsActive;

            // The audio engine is updated every frame, paused or not.
            audioEngine.Update();
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            // BackToFront sorts sprites by layer depth, so overlap follows depth rather than draw
            // call order.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied, null, DepthStencilState.Default, null, null, GlobalTransform);
            screen.Draw(spriteBatch);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
