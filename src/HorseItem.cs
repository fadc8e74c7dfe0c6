/*
 * Holds public position, velocity, speed, collision box and sprite sheet fields for a horse item;
 * its constructor, Update and Draw have empty bodies.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JohnnyOutlaw
{
    class HorseItem : Item
    {
        public Vector2 position, velocity;
        public int speed;
        public Rectangle CollisionRect;
        public MySprite SpriteSheet;
        public HorseItem()
        {

        }
        public virtual void Update()
        {

        }
        public virtual void Draw()
        {

        }
    }
}
