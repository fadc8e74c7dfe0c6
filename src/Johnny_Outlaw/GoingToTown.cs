/*
 * Defines a level that connects itself to the game's shared state. Its constructor stores the
 * caller's player, bullet, object and enemy lists, input, interface and manager objects in fields
 * inherited from Level. It then builds a movement tracker bound to the player and the interface
 * viewport, and sets the screen code to 6. Initialize is overridden with an empty body.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace JohnnyOutlaw
{
    class GoingToTown : Level
    {
        private Civilian Hostage1;
        private Civilian Hostage2;
        private Civilian Hostage3;
        private Civilian Hostage4;
        private Civilian Hostage5;
        private Civilian Hostage6;
        private Civilian Hostage7;
        private Civilian CorralHostage;
        private SightEnemies CinEnemy1;
        private SightEnemies CinEnemy2;
        private SightEnemies CinEnemy3;
        private Trigger CorralTrigger;
        private HitObjects MetalGate;
        private EnemySpawner enemySpawner;
        private EnemySpawner enemySpawner2;
        private EnemySpawner enemySpawner3;
        private EnemySpawner enemySpawner4;
        private EnemySpawner barrelSpawner;
        private BulletSpawner TopSpawner;
        private BulletSpawner LeftSpawner;
        private BulletSpawner RightSpawner;
        private BulletSpawner BottomSpawner;
        private BulletHellMel Eddie;
        public GoingToTown(ref Player thePlayer, ContentManager theContent, ref Controls controls, ref List<Bullet> bullets, ref List<HitObjects> objectlist, ref List<Enemies> enemylist, ref Interface Interface, ref TrickShot tshot, ref EventHolder events, ref SpriteHolder sprites, ref SoundManager sounds)
        {
            // The same list objects are kept, not copies, so bullets, objects and enemies added
            // through this level are visible to the caller and the reverse.
            this.FiredBullets = bullets;
            this.Objects = objectlist;
            this.theEnemies = enemylist;
            this.Johnny = thePlayer;
            // The tracker receives the Johnny field by ref, so this line must follow the Johnny
            // assignment to see the player.
            this.moveTrack = new MovementTrack(ref this.Johnny, ref Interface.ViewportRect);
            this.soundManager = sounds;
            this.Events = events;
            this.Sprites = sprites;
            this.TrickShot = tshot;
            this.controls = controls;
            this.Interface = Interface;
            this.ScreenCode = 6;
        }
        /// <summary>
        /// Empty override: the level's shown setup happens entirely in the constructor.
        /// </summary>
        public override void Initialize(GraphicsDeviceManager graphics, ref MyGameTime gameTime)
        {
        }
    }
}
