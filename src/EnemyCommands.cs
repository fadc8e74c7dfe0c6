using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#if NETFX_CORE
using Windows.UI.Input;
#endif

namespace JohnnyOutlaw
{
    class EnemyCommands : Dialogue
    {

        private bool EnemyCreator;
        private bool LoopingDestinations;
        private bool SelfDestructor;
        private double unloadGun;
        private double stopJump;

        private Enemies Enemy;
        private List<Enemies> EnemyList;
        private List<Vector3> DestList;

        private MovementTrack moveTrack;

        private Civilian Civ;
        private bool iconStopStart;

        private IconType Icon;
        private MySprite newSpriteSheet;

        private bool DirectionChanger;
        private int Direction;

        public EnemyCommands(Enemies En, List<Enemies> EnList, Vector2 Dest, MovementTrack MovementTrack, ref EnemyCount EnemyCount)
        {
            EnemyCount.AdditionalEnemies++;
            Enemy = En;
            EnemyList = EnList;
            DestList = new List<Vector3>();
            DestList.Add(new Vector3(Dest.X, Dest.Y, 0));
            moveTrack = MovementTrack;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            this.TimeSet = false;
            Drawable = false;
            EnemyCreator = true;
        }

        public EnemyCommands(Enemies En, List<Enemies> EnList, List<Vector2> Dest, bool loop, MovementTrack MovementTrack, ref EnemyCount EnemyCount)
        {
            EnemyCount.AdditionalEnemies++;
            Enemy = En;
            EnemyList = EnList;
            moveTrack = MovementTrack;
            DestList = new List<Vector3>();
            foreach (Vector2 point in Dest)
            {
                DestList.Add(new Vector3(point.X, point.Y, 0));
            }
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            this.TimeSet = false;
            Drawable = false;
            EnemyCreator = true;
            LoopingDestinations = loop;
        }

        public EnemyCommands(Enemies En,List<Enemies>EnList)
        {
            Enemy = En;
            EnemyList = EnList;
            SelfDestructor = true;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            this.TimeSet = false;
            Drawable = false;
            EnemyCreator = false;
        }

        public EnemyCommands(Civilian En, MySprite newSprite)
        {
            newSpriteSheet = newSprite;
            Civ = En;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            this.TimeSet = false;
            Drawable = false;
            EnemyCreator = false;

        }

        public EnemyCommands(Enemies En, int direction)
        {
            Enemy = En;
            DirectionChanger = true;
            Direction = direction;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            this.TimeSet = false;
            Drawable = false;
            EnemyCreator = false;
        }

        public EnemyCommands(Enemies En, double gunTime, double jumpTime)
        {
            Enemy = En;
            unloadGun = gunTime;
            stopJump = jumpTime;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            this.TimeSet = false;
            Drawable = false;
            EnemyCreator = false;
        }

        public EnemyCommands(Enemies En, Vector2 Dest)
        {
            Enemy = En;
            DestList = new List<Vector3>();
            DestList.Add(new Vector3(Dest.X, Dest.Y, 0));
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            this.TimeSet = false;
            Drawable = false;
            EnemyCreator = false;
        }
        public EnemyCommands(Enemies En, List<Vector2> Dests, bool Loop)
        {
            Enemy = En;
            DestList = new List<Vector3>();
            foreach (Vector2 Dest in Dests)
            {
                DestList.Add(new Vector3(Dest.X, Dest.Y, 0));
            }
            LoopingDestinations = Loop;
            Duration = 0;
            isSkippable = false;
            isRunning = false;
            this.TimeSet = false;
            Drawable = false;
            EnemyCreator = false;
        }


        public EnemyCommands(ref Civilian theCiv, IconType theIcon, double Time)
        {
            Civ = theCiv;
            Icon = theIcon;
            unloadGun = Time;
        }
      
        public EnemyCommands(ref Civilian theCiv, IconType theIcon, bool StartOrStop)
        {
            Civ = theCiv;
            iconStopStart = StartOrStop;
            Icon = theIcon;
        }

        public override void Update(double gameTime)
        {
            Run();
            if (isRunning)
            {
                
                if (newSpriteSheet != null)
                {
                    Civ.SpriteSheet = newSpriteSheet;
                    Civ.animationOverride = true;
                    Civ.SpriteSheet.Animate(4, false);
                    Civ.SpriteSheet.SetDefaultImage(4, 5);
                }
                else if (Civ != null)
                {
                    Civ.ForcedIcon = Icon;
                    if (unloadGun > 0)
                    {
                        Civ.ForcedIconTime = unloadGun + gameTime;
                    }
                    else
                    {
                        Civ.ForcedIconBool = iconStopStart;
                    }
                }
                else if (DirectionChanger)
                {
                    Enemy.setDirection(Direction);
                }
                else if (EnemyCreator)
                {
                    Enemy.position -= (Enemy.originalMovementTrack - moveTrack.Track);
                    Enemy.originalMovementTrack.X = moveTrack.Track.X;
                    Enemy.originalMovementTrack.Y = moveTrack.Track.Y;
					Enemy.CollisionRect.X = (int)Enemy.position.X;
					Enemy.CollisionRect.Y = (int)(Enemy.position.Y + Enemy.spriteHeight * 0.7);
                    EnemyList.Add(Enemy);
                } 
                else if (SelfDestructor)
                {
                    Enemy.HP = 0;
                    Enemy.hasDialogues = false;
                    Enemy.timeBeforeBlinking = 0;
                }
                else if (unloadGun != 0 || stopJump != 0)
                {
                    if (Civ == null)
                    {
                        Enemy.UnloadGun(gameTime + unloadGun);
                        Enemy.DodgeTimer = gameTime + stopJump;
                        Enemy.CanDodge = false;
                    }             
                }
                if (DestList != null && DestList.Count == 1)
                {
                    Enemy.AddDestination(DestList[0], Enemy.originalMovementTrack);
                }
                else if (DestList != null)
                {
                    List<Vector3> Copy = new List<Vector3>();
                    Copy.AddRange(DestList);
                    Enemy.AddDestinations(Copy, Enemy.originalMovementTrack, LoopingDestinations);
                }
                if (!TimeSet)
                {
                    FinishTime = gameTime + Duration;
                    TimeSet = true;
                }
                if (gameTime >= FinishTime)
                {
                    isRunning = false;
                    TimeSet = false;
                }
            }
        }

        public override void SuperSkip(double gameTime)
        {
            if (Civ != null)
            {
            }
            else if (EnemyCreator)
            {
                Enemy.position -= (Enemy.originalMovementTrack - moveTrack.Track);
                Enemy.originalMovementTrack.X = moveTrack.Track.X;
                Enemy.originalMovementTrack.Y = moveTrack.Track.Y;
                Enemy.CollisionRect = Enemy.SpriteSheet.FootBox(Enemy.position);
                EnemyList.Add(Enemy);
            }
            else if (!EnemyCreator && EnemyList != null)
            {
                EnemyList.Remove(Enemy);
            }
            if (DestList != null && !LoopingDestinations)
            {
                Enemy.CollisionRect = Enemy.SpriteSheet.FootBox(Enemy.position);
                Vector2 footfrompos = new Vector2(Enemy.CollisionRect.Center.X, Enemy.CollisionRect.Center.Y) - Enemy.position;
                Vector2 previousPos = Enemy.position;
                Enemy.position = new Vector2(DestList[DestList.Count - 1].X + Enemy.originalMovementTrack.X - footfrompos.X, DestList[DestList.Count - 1].Y + Enemy.originalMovementTrack.Y - footfrompos.Y);
                if (previousPos.X > Enemy.position.X)
                {
                    Enemy.direction = 2;
                }
                else
                {
                    Enemy.direction = 3;
                }
            }
            else if (DestList != null && LoopingDestinations)
            {
                Enemy.AddDestinations(DestList, Enemy.originalMovementTrack, LoopingDestinations);
            }
            else if (unloadGun != 0 || stopJump != 0)
            {
                if (Civ == null)
                {
                    Enemy.UnloadGun(gameTime + unloadGun);
                    Enemy.DodgeTimer = gameTime + stopJump;
                    Enemy.CanDodge = false;
                }
            }
            if (CineDies || SelfDestructor && Enemy != null)
            {
                EnemyList.Remove(Enemy);
            }
        }

        public override void SavedSuperSkip()
        {
            if (DestList != null && !LoopingDestinations && DestList.Count>0)
            {
                Enemy.CollisionRect = Enemy.SpriteSheet.FootBox(Enemy.position);
                Vector2 footfrompos = new Vector2(Enemy.CollisionRect.Center.X, Enemy.CollisionRect.Center.Y) - Enemy.position;
                Enemy.position = new Vector2(DestList[DestList.Count - 1].X + Enemy.originalMovementTrack.X - footfrompos.X, DestList[DestList.Count - 1].Y + Enemy.originalMovementTrack.Y - footfrompos.Y);
                Enemy.hasDestination = false;
                Enemy.velocity = Vector2.Zero;
                if (Enemy.DestinationList != null)
                    Enemy.DestinationList.Clear();
            }
            if (CineDies || SelfDestructor && Enemy != null)
                EnemyList.Remove(Enemy);
        }
   }
}
