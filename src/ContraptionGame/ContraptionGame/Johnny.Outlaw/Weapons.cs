/*
 * Weapons holds one weapon slot of a WeaponTypes kind with its ammo, reload timing and helper
 * objects. Each constructor, and SetGeorge, sets the ammo and timing for its kind and creates only
 * the helper that kind uses: the laser for the rifle, the dynamite thrower for dynamite, and the
 * George tosser for prickleson. Revolver, fist, kick and trick shots are added as Bullet objects
 * to the bullet list the caller passed in, so they show up in the caller's list. Fire dispatches
 * on the kind, while the rifle goes through ChargeLaser, FireLaser and updateLaser, which need the
 * laser that only the rifle constructor creates. Reload is polled against the game clock until it
 * refills the ammo.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace JohnnyOutlaw
{
    class Weapons
    {
        // Enum for the different weapons

        public enum WeaponTypes
        {
          revolver,
          fist,
          prickleson,
          shotgun,
          rifle,
          dynamite,
          lasso
        };

        //Textures and sprites
        public Texture2D AmmoSprite;
        Texture2D TrickshotX;
        Texture2D TrickShotMark;
        Texture2D TrickShotMark2;
        /// <summary>
        /// Trick-shot marks placed by TrickFire, kept so that choosing the same target again
        /// toggles its mark instead of adding another.
        /// </summary>
        public List<Bullet> TshotTargets = new List<Bullet>();

        // Lists and weapon related variables
        List<Bullet> FiredBullets;
        BigFuckoffLaser RifleLaser;
        public DynamiteThrower DynaThrow;
        public GeorgeToss GeorgeTosser;
        Player Johnny;
        public Lasso lasso;

        // Main variables for weapon
        public WeaponTypes thisWeapon;
        public int Ammo;
        public int MaxAmmo;
        public bool isActive;
        public bool isSecondaryActive;
        double reloadTime;
        /// <summary>
        /// Delay before a reload completes, counted from the first Reload call.
        /// </summary>
        public double StartupLoadTime;
        /// <summary>
        /// Game time at which the pending reload completes; 0 means none has been scheduled yet.
        /// </summary>
        public double reloadTimeUp;
        public bool holster;

        //Constructor for standard weapons
        public Weapons(WeaponTypes weaponType, ref List<Bullet> Bullets, ref SpriteHolder sprites, ref Player thePlayer, ref Lasso theLasso)
        {
            Johnny = thePlayer;
            thisWeapon = weaponType;
            lasso = theLasso;
            // Only revolver, fist, prickleson and shotgun are handled; any other kind keeps
            // default values, with zero ammo and isActive false.
            switch (thisWeapon)
            {
                case WeaponTypes.revolver:

                    // Store ammo, pointer to List and ammo sprite
                    MaxAmmo = 6;
                    Ammo = MaxAmmo;
                    FiredBullets = Bullets;
                    AmmoSprite = sprites.AmmoSprite;
                    TrickshotX = sprites.TrickshotX;
                    TrickShotMark = sprites.TrickShotMark;
                    TrickShotMark2 = sprites.TrickShotMark2;
                    reloadTimeUp = 0;
                    reloadTime = 0.2;
                    StartupLoadTime = 1;

                    // Make weapon active
                    isActive = true;
                    break;

                case WeaponTypes.fist:

                    // Null ammo, point to List and cannonball sprite
                    FiredBullets = Bullets;
                    MaxAmmo = 0;
                    Ammo = MaxAmmo;
                    AmmoSprite = sprites.cannonball;
                    isActive = true;
                    break;

                case WeaponTypes.prickleson:

                    // Null ammo, point to List and ammo sprite. Make inactive.
                    FiredBullets = Bullets;
                    MaxAmmo = 0;
                    Ammo = MaxAmmo;
                    AmmoSprite = sprites.AmmoSprite;

                    // Stays inactive until SetGeorge turns it on and creates its tosser.
                    isActive = false;
                    break;

                case WeaponTypes.shotgun:

                    // Store ammo, pointer to List and ammo sprite
                    FiredBullets = Bullets;
                    MaxAmmo = 2;
                    Ammo = MaxAmmo;
                    AmmoSprite = sprites.AmmoSprite;
                    reloadTimeUp = 0;
                    StartupLoadTime = 0.8;
                    reloadTime = 0.4;

                    // Make weapon active
                    isActive = true;
                    break;
            }
        }

        // Lasso constructor
        public Weapons(WeaponTypes weaponType, ref List<Bullet> Bullets, ref SpriteHolder sprites, ref Player thePlayer, ref Controls theControls, ref List<Enemies> EnemyList, ref SpriteHolder Sprites, ref EventHolder Events, ref Lasso theLasso)
        {
            thisWeapon = WeaponTypes.lasso;
            Johnny = thePlayer;
            // The weaponType argument overwrites the lasso kind set just above, so it decides the
            // kind.
            thisWeapon = weaponType;

            FiredBullets = Bullets;
            MaxAmmo = 0;
            Ammo = MaxAmmo;
            AmmoSprite = sprites.AmmoSprite;

            // Make weapon active
            isActive = true;
            lasso = theLasso;
        }

        // Rifle Constructor
        public Weapons(WeaponTypes weaponType, ref List<Bullet> Bullets, ref SpriteHolder sprites, ref EventHolder Events, ref Lasso theLasso)
        {
            lasso = theLasso;
            // The kind is always rifle, whatever weaponType is passed.
            thisWeapon = WeaponTypes.rifle;
            FiredBullets = Bullets;
            MaxAmmo = 1;
            Ammo = MaxAmmo;
            reloadTimeUp = 0;
            StartupLoadTime = 2;
            reloadTime = 2;

            // Make weapon active
            isActive = true;

            RifleLaser = new BigFuckoffLaser(ref sprites, 30, 400, true, false, ref Events, true);
        }

        // Dynamite Constructor
        public Weapons(WeaponTypes weaponType, ref SpriteHolder sprites, ref Player Johnny, ref Controls controls, ref List<HitObjects> theObjects, ref MyGameTime gameTime, double FuseTimer, Lasso theLasso)
        {
            lasso = theLasso;
            thisWeapon = WeaponTypes.dynamite;

            // Make weapon active
            isActive = true;

            MaxAmmo = 3;
            Ammo = MaxAmmo;
            reloadTimeUp = 0;
            StartupLoadTime = 2;
            reloadTime = 0.5;

            // MaxAmmo above is only a starting value; Reload replaces it with the count the
            // thrower reports.
            DynaThrow = new DynamiteThrower(ref sprites, ref Johnny, ref controls, ref theObjects, ref gameTime, FuseTimer, 50, 500);
        }

        /// <summary>
        /// Turns this instance into the prickleson kind and activates it, creating the GeorgeToss
        /// that Fire and DrawWeapon use for that kind.
        /// </summary>
        public void SetGeorge(ref SpriteHolder sprites, ref Player thePlayer, ref Controls controls, ref List<HitObjects> theObjects, ref MyGameTime gameTime, Lasso theLasso)
        {

            Johnny = thePlayer;
            lasso = theLasso;
            thisWeapon = WeaponTypes.prickleson;

            // Make weapon active
            isActive = true;

            MaxAmmo = 0;
            Ammo = MaxAmmo;
            reloadTimeUp = 0;
            StartupLoadTime = 0;
            reloadTime = 0;

            GeorgeTosser = new GeorgeToss(ref sprites, ref Johnny, ref controls, ref theObjects, ref gameTime, 150, 400);
        }


        public void Fire(Vector2 start, Vector2 finish, bool isGood, Vector2 OMT, double gameTime)
        {
            // Shotgun and rifle have no case here and do nothing; the rifle fires through
            // FireLaser. Nothing here checks that Ammo is above zero.
            switch (thisWeapon)
            {
                // if revolver, reduce ammo count and add bullet(s) to Bullets list
                case WeaponTypes.revolver:
                    Ammo--;
                    if (Johnny.hasDoubleGun)
                    {
                        double fu = finish.X - start.X;
                        double fy = finish.Y - start.Y;
                        // The angle of the shot line plus 90 degrees rotates the ±15 px offsets to
                        // lie across the shot. Example: firing straight right gives fy = 0, so
                        // rotation is 90 degrees and (15,0) becomes (0,15), placing the two
                        // bullets 15 px below and above the line. Atan loses the shot's direction,
                        // but the offsets mirror each other, so the pair lands on the same two
                        // lines either way.
                        float rotation = (float)Math.Atan(fy / fu) + MathHelper.ToRadians(90);
                        Vector2 RightOffSet = new Vector2(15,0);
                        Vector2 LeftOffSet = new Vector2(-15,0);
                        RightOffSet = Vector2.Transform(RightOffSet, Matrix.CreateRotationZ(rotation));
                        LeftOffSet = Vector2.Transform(LeftOffSet, Matrix.CreateRotationZ(rotation));
                        // The twin bullets are always created with true as isGood and skip
                        // ChangeSpeed, unlike the single bullet.
                        FiredBullets.Add(new Bullet(AmmoSprite, start + RightOffSet, finish + RightOffSet, true, 1, OMT, gameTime));
                        FiredBullets.Add(new Bullet(AmmoSprite, start + LeftOffSet, finish + LeftOffSet, true, 1, OMT, gameTime));
                    }
                    else
                    {
                        FiredBullets.Add(new Bullet(AmmoSprite, start, finish, isGood, 1, OMT, gameTime));
                        FiredBullets[FiredBullets.Count - 1].ChangeSpeed(5);
                    }
                    break;

                    // If fist, add a fist bullet at the start point
                case WeaponTypes.fist:
                    FiredBullets.Add(new Bullet(AmmoSprite, start, isGood, 1, false));
                    break;

                case WeaponTypes.prickleson:
                    GeorgeTosser.ThrowGeorge();
                    break;
                case WeaponTypes.dynamite:
                    // Ammo drops only when the thrower reports a throw.
                    if (DynaThrow.ThrowDynamite())
                    {
                        Ammo--;
                    }
                    break;
                case WeaponTypes.lasso:
                    int d = Johnny.direction;
                    lasso.startSwing(d);
                    break;
            }       
        }

        public void ReleaseLasso()
        {
            lasso.stopSwing();
        }
        public void FireLaser(Vector2 start, Vector2 finish, ref List<Enemies> theEnemies, ref List<HitObjects> theObjects, ref Player Johnny, Vector2 movementTrack, double gameTime, ref Background theBackground)
        {
            // A shot while charging releases the charged laser; otherwise a plain shot is fired
            // and its expansion, end and fade are scheduled from gameTime.
            if (RifleLaser.isCharging)
            {
                RifleLaser.FireChargedLaser(start, movementTrack, ref theEnemies, ref theObjects, ref Johnny, gameTime, ref theBackground, ref FiredBullets);
            }
            else
            {
                RifleLaser.FireLaser(start, finish, ref theEnemies, ref theObjects, Johnny, movementTrack, gameTime, ref theBackground, ref FiredBullets);
                RifleLaser.ExpandLaser(0, 0.3, gameTime);
                RifleLaser.SetFinishTime(0.3, gameTime);
                RifleLaser.FadeLaser(0, 0.1, gameTime);
            }
        }

        public void ChargeLaser(Vector2 start, Vector2 finish, Vector2 movementTrack)
        {
            // Called a second time, this cancels the charge instead of restarting it.
            if (!RifleLaser.isCharging)
            {
                RifleLaser.ChargeLaser(start, finish, movementTrack);
            }
            else
            {
                RifleLaser.isCharging = false;
            }
        }
        public void LassoUpdate()
        {
            // Works without a lasso, unlike the other lasso calls here.
            if (lasso != null) lasso.Update();
        }

        public void updateLaser(Vector2 moveTrack, ref List<HitObjects> Objects, ref List<Enemies> enemies, ref Player Johnny, double gameTime, ref Background theBackground)
        {
            RifleLaser.Update(moveTrack, ref Objects, ref enemies, Johnny, gameTime, ref theBackground, ref FiredBullets);
        }

        public void FireKick(Vector2 start, bool isGood)
        {
            int d = Johnny.direction;
            // The kick bullet carries the lasso and the player's facing direction.
            FiredBullets.Add(new Bullet(AmmoSprite, start, isGood, 1, true, lasso, d));
        }

        public void TrickFire(Vector2 finish, Vector2 TargPos)
        {
            if (Ammo > 0)
            {
                // Vector2.Zero means no target, so a target exactly at the origin also places an X
                // at finish. Ammo is passed to the new bullet but not spent.
                if (TargPos != Vector2.Zero)
                {
                    foreach (Bullet trig in TshotTargets)
                    {
                        // Picking a position that already has a mark toggles between the two mark
                        // sprites and adds nothing.
                        if (trig.center == TargPos)
                        {
                            if (trig.sprite == TrickShotMark)
                            {
                                trig.sprite = TrickShotMark2;
                            }
                            else
                            {
                                trig.sprite = TrickShotMark;
                            }
                            return;
                        }
                    }
                    FiredBullets.Add(new Bullet(TrickShotMark, TargPos, Ammo));
                    TshotTargets.Add(FiredBullets[FiredBullets.Count - 1]);
                }
                else
                {
                    FiredBullets.Add(new Bullet(TrickshotX, finish, Ammo));
                }
            }
        }


        /// <summary>
        /// Returns true while the reload is still pending and false once it completes or no
        /// dynamite is left. Example: a revolver first polled at time 10 sets reloadTimeUp to 11;
        /// at 11, with 2 rounds of 6, Ammo becomes 6, the reload event is raised and the holster is
        /// cleared.
        /// </summary>
        public bool Reload(double gameTime, EventHolder events)
        {
            if (thisWeapon == WeaponTypes.dynamite)
            {
                // For dynamite, the refill equals the number the thrower reports as available at
                // each call.
                MaxAmmo = DynaThrow.DynaAvailable();
                if(MaxAmmo == 0)
                {
                    return false;
                }
            }
            if (reloadTimeUp == 0) { reloadTimeUp = StartupLoadTime + gameTime; }

            if (gameTime >= reloadTimeUp && Ammo < MaxAmmo)
            {
                Ammo = MaxAmmo;
                events.Reload = true;
                holster = false;

                return false;
            }
            else return true;
        }

        /// <summary>
        /// Stops an in-progress dynamite aim or lasso swing when switching away from this weapon.
        /// </summary>
        public void SwapOut()
        {
            if (thisWeapon == WeaponTypes.dynamite)
            {
                DynaThrow.isThrowing = false;
            }
            if (thisWeapon == WeaponTypes.lasso)
            {
                lasso.stopSwing();
            }
        }

        public void Holster()
        {
            // Toggled here; a completed Reload clears it.
            holster = !holster;
        }

        /// <summary>
        /// Draws weapon specific things
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="movementTrack"></param>
        public void DrawWeapon(SpriteBatch spriteBatch, Vector2 movementTrack, Color InterfaceColor)
        {
            // Only rifle, dynamite and prickleson have extras to draw.
            switch (thisWeapon)
            {
                case WeaponTypes.rifle:
                    RifleLaser.Draw(spriteBatch, movementTrack);
                    break;
                case WeaponTypes.dynamite:
                    DynaThrow.Draw(spriteBatch, Ammo, InterfaceColor);
                    break;
                case WeaponTypes.prickleson:
                    GeorgeTosser.Draw(spriteBatch, InterfaceColor);
                    break;
            }
        }

        public void LassoRightClick()
        {
            lasso.RightClick();
        }
    }
}
