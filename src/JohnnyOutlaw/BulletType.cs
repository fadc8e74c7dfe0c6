/*
 * Declares the projectile kinds Bullet, Tomawhawk and Dynamite as an enum.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace JohnnyOutlaw
{
    enum BulletType { Bullet, Tomawhawk, Dynamite };
}
