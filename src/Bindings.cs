/*
 * Holds one named key binding: the key it currently uses and the key it started with. CheckRemap
 * moves the binding to CheckersKey only when it currently uses NewKey. Reset restores the starting
 * key, and AddKeyButton attaches a KeyButton built around this binding.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    public class KeyBinding
    {
        public String KeyName;
        public Keys Key;
        public Keys OriginalKey;

        public KeyButton button;

        public KeyBinding(String keyName, Keys originalKey)
        {
            KeyName = keyName;
            this.Key = originalKey;
            this.OriginalKey = originalKey;
        }

        /// <summary>
        /// Returns true and takes CheckersKey only when this binding currently holds NewKey.
        /// Otherwise Key is left unchanged and the result is false.
        /// </summary>
        public Boolean CheckRemap(Keys NewKey, Keys CheckersKey)
        {
            if (this.Key == NewKey)
            {
                this.Key = CheckersKey;
                return true;
            }
            else
                return false;
        }

        public void Reset()
        {
            this.Key = this.OriginalKey;
        }

        public void AddKeyButton(Texture2D Sprite, SpriteFont font, Vector2 pos, int width, int height)
        {
            button = new KeyButton(this, Sprite, font, pos, width, height, Color.White);
        }
    }
}
