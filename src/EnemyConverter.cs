/*
 * Turns level data into game objects: a type, hit points, facing, an optional drop item and a list
 * of points become an Enemies subclass, a Platform or a SpikeTrain. Points whose Z is zero are
 * grid coordinates and are converted to pixels on an 80-pixel grid. The first point is the spawn,
 * and the remaining points become a route or an ambush area. The methods edit the caller's
 * Positions list in place, overwriting converted entries and removing the spawn entry, so the
 * caller sees the altered list afterwards. An enemy given a drop item also registers that item in
 * the shared object list.
 */
using System;
using System.Collections.Generic;

namespace JohnnyOutlaw
{
    class EnemyConverter
    {
        /// <summary>
        /// Names are matched by Enum.Parse in the string overload of Synthesize, so renaming a
        /// member breaks any Type string that spells the old name. Members up to StoppinSal take
        /// implicit values 0 to 19, leaving 20 to 22 unused. The numbers passed to the enemy
        /// constructors in Synthesize are set per case and do not follow these values; for example
        /// NickKnuckle is 5 here but passes 21.
        /// </summary>
        public enum enemyType
        {
            BanditoJoe, 
            DancinDick,
            BigTex,
            DeathsHeadEd,
            Coyote,
            NickKnuckle,
            MaxAxwell,
            BadCactus,
            Eagle,
            Bat,
            ChubbyDuncan,
            SuperDancinDick,
            Pasqual,
            BombAgent,
            SittingDuck,
            TriggerHappy,
            KnifeAgent,
            KidVengeance,
            HawkEye,
            StoppinSal,
            /// <summary>
            /// These four pinned members have no case in Synthesize, so passing their names there
            /// yields a plain Enemies object.
            /// </summary>
            HorseCircleGunner = 23,
            HorseWallGunner = 24,
            Platform = 25,
            SpikePlatform = 26
        }

        /// <summary>
        /// Builds one enemy from a type name, HP, facing, an optional drop item and a list of
        /// points. Positions[0] is the spawn, and any further points become either a patrol route
        /// or an ambush box.
        /// </summary>
        public Enemies Synthesize(string Type, int HP, int Direction, string itemtype, bool hasAmbush, List<Microsoft.Xna.Framework.Vector3> Positions, ref SpriteHolder Sprites,
            ref List<HitObjects> theObjects, ref EventHolder Events, ref Player Johnny, Microsoft.Xna.Framework.Vector2 MovementTrack, int BGHeight, ref MyGameTime gameTime,
            ref List<Enemies> theEnemies, ref Controls theControls, ref Background theBackground)
        {
            // Enum.Parse is case-sensitive here and throws ArgumentException for a name not in
            // enemyType, so a misspelled type stops the call before anything is built.
            enemyType eType = (enemyType)Enum.Parse(typeof(enemyType), Type);

            for (int i = 0; i < Positions.Count; i++)
            {
                // Points with Z equal to zero are tile coordinates and become pixels on an
                // 80-pixel grid, with Y flipped against the background height; points with any
                // other Z are kept as given. Example: tile (3, 2) with BGHeight 800 becomes (240,
                // 640).
                if (Positions[i].Z == 0)
                {
                    Positions[i] = new Microsoft.Xna.Framework.Vector3((Positions[i].X * 80), (BGHeight - Positions[i].Y * 80), 0);
                }
            }

            // The spawn is read after conversion, and an empty Positions list throws here.
            Microsoft.Xna.Framework.Vector2 position = new Microsoft.Xna.Framework.Vector2(Positions[0].X, Positions[0].Y);
            // This is the fallback object kept when the switch below matches no case.
            Enemies ourEnemy = new Enemies();

            // Each case picks one of five Enemies subclasses and a fixed numeric code. The
            // subclasses take different shared references: DetectEnemies and MoreEnemies receive
            // theEnemies, and FootballGoon also receives the controls, object list, game time and
            // background.
            switch (eType)
            {
                case enemyType.BanditoJoe:
                    ourEnemy = new SightEnemies(0, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case enemyType.DancinDick:
                    ourEnemy = new SightEnemies(1, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case enemyType.BigTex:
                    ourEnemy = new SightEnemies(2, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case enemyType.DeathsHeadEd:
                    ourEnemy = new SightEnemies(3, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case enemyType.Coyote:
                    ourEnemy = new SightEnemies(5, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case enemyType.NickKnuckle:
                    ourEnemy = new MeleeEnemy(21, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case enemyType.MaxAxwell:
                    ourEnemy = new MeleeEnemy(7, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case enemyType.BadCactus:
                    ourEnemy = new MeleeEnemy(8, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case enemyType.Eagle:
                    ourEnemy = new MeleeEnemy(9, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case enemyType.Bat:
                    ourEnemy = new MeleeEnemy(10, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case enemyType.Pasqual:
                    ourEnemy = new MeleeEnemy(11, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case enemyType.ChubbyDuncan:
                    ourEnemy = new MeleeEnemy(28, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case enemyType.SuperDancinDick:
                    ourEnemy = new DetectEnemies(26, ref Sprites, HP, position, MovementTrack, ref theEnemies, ref Events, ref Johnny);
                    break;

                case enemyType.BombAgent:
                    ourEnemy = new MoreEnemies(12, ref Sprites, HP, position, MovementTrack, ref Events, ref theEnemies, ref gameTime);
                    // Only BombAgent gets a shield, and it is added right after construction.
                    ourEnemy.AddShield(Sprites.ThornShield);
                    break;

                case enemyType.SittingDuck:
                    ourEnemy = new MoreEnemies(13, ref Sprites, HP, position, MovementTrack, ref Events, ref theEnemies, ref gameTime);
                    break;

                case enemyType.TriggerHappy:
                    ourEnemy = new MoreEnemies(14, ref Sprites, HP, position, MovementTrack, ref Events, ref theEnemies, ref gameTime);
                    break;

                case enemyType.KnifeAgent:
                    ourEnemy = new MeleeEnemy(15, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case enemyType.KidVengeance:
                    ourEnemy = new MoreEnemies(16, ref Sprites, HP, position, MovementTrack, ref Events, ref theEnemies, ref gameTime);
                    break;

                case enemyType.HawkEye:
                    ourEnemy = new DetectEnemies(18, ref Sprites, HP, position, MovementTrack, ref theEnemies, ref Events, ref Johnny);
                    break;

                case enemyType.StoppinSal:
                    ourEnemy = new FootballGoon(20, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny, ref theControls, ref theObjects, ref theEnemies, ref gameTime, ref theBackground);
                    break;
            }

            // A null itemtype means no drop. A non-null string must name an Item.ItemType member
            // or Enum.Parse throws, and the name None also means no drop.
            if (itemtype != null)
            {
                if ((Item.ItemType)Enum.Parse(typeof(Item.ItemType), itemtype) != Item.ItemType.None)
                {
                    Item droppedItem;
                    // The item starts at the enemy's position as set by its constructor. It is
                    // attached to the enemy and also added to theObjects, so it takes part in
                    // object processing.
                    ourEnemy.AddItem(droppedItem = new Item((Item.ItemType)Enum.Parse(typeof(Item.ItemType), itemtype), ref Sprites, ourEnemy.position, ref Johnny, ref gameTime, ref Events, MovementTrack));
                    theObjects.Add(droppedItem);
                    // ID records the item's index at the moment it is added: with 12 objects
                    // already present, the item lands at index 12, and Count - 1 gives 12.
                    droppedItem.ID = theObjects.Count - 1;
                }
            }            

            // Direction is applied before any route or ambush is set.
            ourEnemy.setDirection(Direction);
            // A single point means the enemy stays at its spawn, and neither a route nor an ambush
            // is set.
            if (Positions.Count > 1)
            {
                // Dropping the spawn leaves only the targets, so the first destination or the
                // ambush corner is the original second point.
                Positions.RemoveAt(0);

                // Without an ambush, the remaining points are handed over as destinations together
                // with MovementTrack and a true flag.
                if (!hasAmbush)
                    ourEnemy.AddDestinations(Positions, MovementTrack, true);
                else
                {
                    // The ambush box spans from the first remaining point to the second, with the
                    // differences as width and height. For example, (400, 300) and (560, 460) give
                    // a box at (400, 300) of size 160 by 160. This needs at least two points after
                    // the spawn, three in all, or reading Positions[1] throws.
                    Microsoft.Xna.Framework.Rectangle AmbushArea = new Microsoft.Xna.Framework.Rectangle((int)Positions[0].X, (int)Positions[0].Y,
                        (int)(Positions[1].X - Positions[0].X), (int)(Positions[1].Y - Positions[0].Y));
                    ourEnemy.SetAmbush(AmbushArea.X, AmbushArea.Y, AmbushArea.Width, AmbushArea.Height, Direction);
                }
            }

            return ourEnemy;
        }

        /// <summary>
        /// Follows the same flow as the string overload but takes an EnemyType value, so no parsing
        /// step can fail. It has no BGHeight, so tile points are scaled by 80 on both axes without
        /// flipping Y: tile (3, 2) becomes (240, 160). Each case maps to the same constructor and
        /// code as its counterpart above; for example Rifleman matches HawkEye and AxeMan matches
        /// MaxAxwell.
        /// </summary>
        public Enemies Synthesize(EnemyType Type, int HP, int Direction, string itemtype, bool hasAmbush, List<Microsoft.Xna.Framework.Vector3> Positions, ref SpriteHolder Sprites,
            ref List<HitObjects> theObjects, ref EventHolder Events, ref Player Johnny, Microsoft.Xna.Framework.Vector2 MovementTrack, ref MyGameTime gameTime,
            ref List<Enemies> theEnemies, ref Controls theControls, ref Background theBackground)
        {
            for (int i = 0; i < Positions.Count; i++)
            {
                if (Positions[i].Z == 0)
                {
                    Positions[i] = new Microsoft.Xna.Framework.Vector3((Positions[i].X * 80), (Positions[i].Y * 80), 0);
                }
            }

            Microsoft.Xna.Framework.Vector2 position = new Microsoft.Xna.Framework.Vector2(Positions[0].X, Positions[0].Y);
            // EnemyType values without a case in the switch fall back to this plain Enemies
            // object.
            Enemies ourEnemy = new Enemies();

            switch (Type)
            {
                case EnemyType.LongRange:
                    ourEnemy = new SightEnemies(0, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case EnemyType.Gunslinger:
                    ourEnemy = new SightEnemies(1, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case EnemyType.Thug:
                    ourEnemy = new SightEnemies(2, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case EnemyType.Bushwhacker:
                    ourEnemy = new SightEnemies(3, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case EnemyType.Coyote:
                    ourEnemy = new SightEnemies(5, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case EnemyType.KickNickle:
                    ourEnemy = new MeleeEnemy(21, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case EnemyType.AxeMan:
                    ourEnemy = new MeleeEnemy(7, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case EnemyType.BadCactus:
                    ourEnemy = new MeleeEnemy(8, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case EnemyType.Eagle:
                    ourEnemy = new MeleeEnemy(9, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case EnemyType.Bat:
                    ourEnemy = new MeleeEnemy(10, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case EnemyType.Pasqual:
                    ourEnemy = new MeleeEnemy(11, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case EnemyType.ChubbyDuncan:
                    ourEnemy = new MeleeEnemy(28, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case EnemyType.SuperDancinDick:
                    ourEnemy = new DetectEnemies(26, ref Sprites, HP, position, MovementTrack, ref theEnemies, ref Events, ref Johnny);
                    break;

                case EnemyType.BombAgent:
                    ourEnemy = new MoreEnemies(12, ref Sprites, HP, position, MovementTrack, ref Events, ref theEnemies, ref gameTime);
                    ourEnemy.AddShield(Sprites.ThornShield);
                    break;

                case EnemyType.SittingDuck:
                    ourEnemy = new MoreEnemies(13, ref Sprites, HP, position, MovementTrack, ref Events, ref theEnemies, ref gameTime);
                    break;

                case EnemyType.TriggerHappy:
                    ourEnemy = new MoreEnemies(14, ref Sprites, HP, position, MovementTrack, ref Events, ref theEnemies, ref gameTime);
                    break;

                case EnemyType.KnifeAgent:
                    ourEnemy = new MeleeEnemy(15, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny);
                    break;

                case EnemyType.KidVengeance:
                    ourEnemy = new MoreEnemies(16, ref Sprites, HP, position, MovementTrack, ref Events, ref theEnemies, ref gameTime);
                    break;

                case EnemyType.Rifleman:
                    ourEnemy = new DetectEnemies(18, ref Sprites, HP, position, MovementTrack, ref theEnemies, ref Events, ref Johnny);
                    break;

                case EnemyType.StoppinSal:
                    ourEnemy = new FootballGoon(20, ref Sprites, HP, position, MovementTrack, ref Events, ref Johnny, ref theControls, ref theObjects, ref theEnemies, ref gameTime, ref theBackground);
                    break;
            }

            // Drop, route and ambush handling match the string overload, including the three-point
            // minimum for an ambush.
            if (itemtype != null)
            {
                if ((Item.ItemType)Enum.Parse(typeof(Item.ItemType), itemtype) != Item.ItemType.None)
                {
                    Item droppedItem;
                    ourEnemy.AddItem(droppedItem = new Item((Item.ItemType)Enum.Parse(typeof(Item.ItemType), itemtype), ref Sprites, ourEnemy.position, ref Johnny, ref gameTime, ref Events, MovementTrack));
                    theObjects.Add(droppedItem);
                    droppedItem.ID = theObjects.Count - 1;
                }
            }

            ourEnemy.setDirection(Direction);
            if (Positions.Count > 1)
            {
                Positions.RemoveAt(0);                

                if (!hasAmbush)
                    ourEnemy.AddDestinations(Positions, MovementTrack, true);
                else
                {
                    Microsoft.Xna.Framework.Rectangle AmbushArea = new Microsoft.Xna.Framework.Rectangle((int)Positions[0].X, (int)Positions[0].Y,
                        (int)(Positions[1].X - Positions[0].X), (int)(Positions[1].Y - Positions[0].Y));
                    ourEnemy.SetAmbush(AmbushArea.X, AmbushArea.Y, AmbushArea.Width, AmbushArea.Height, Direction);
                }
            }

            return ourEnemy;
        }

        /// <summary>
        /// Builds a moving platform whose spawn is Positions[0] and whose route is the following
        /// points, each pushed 39 pixels further in its direction of approach. HP is not used as
        /// hit points here; it becomes PFormID.
        /// </summary>
        public Platform SynthesizePlatform(int HP, int Direction, List<Microsoft.Xna.Framework.Vector3> Positions, bool hasAmbush, ref SpriteHolder Sprites, ref List<HitObjects> theObjects, ref EventHolder Events, ref Player Johnny, 
            Microsoft.Xna.Framework.Vector2 MovementTrack, int BGHeight, ref MyGameTime gameTime, ref List<Enemies> theEnemies, ref Controls theControls, ref Background theBackground,
            EnemyConverter.enemyType Type)
        {
            List<Microsoft.Xna.Framework.Vector3> RemainingList = new List<Microsoft.Xna.Framework.Vector3>();
            int i = 0;
            for (; i < Positions.Count; i++)
            {
                // Tile points are truncated to whole tiles and their Y is raised by one before the
                // flip. Example: tile (3, 2) with BGHeight 800 becomes (3, 3) and then (240, 560).
                if (Positions[i].Z == 0)
                {
                    Positions[i] = new Microsoft.Xna.Framework.Vector3((int)Positions[i].X, (int)Positions[i].Y + 1, 0);
                    Positions[i] = new Microsoft.Xna.Framework.Vector3((Positions[i].X * 80), (BGHeight - Positions[i].Y * 80), 0);
                    // Every point after the spawn also moves half a tile on both axes, so a
                    // waypoint at tile (3, 2) ends at (280, 600), while a spawn there stays at
                    // (240, 560).
                    if (i > 0) Positions[i] = new Microsoft.Xna.Framework.Vector3(Positions[i].X + 40, Positions[i].Y + 40, 0);
                }
            }
            // Shifted points go into a separate list so every comparison below reads unshifted
            // neighbours. Writing back inside the loop would make later points compare against
            // already moved ones.
            List<Microsoft.Xna.Framework.Vector3> tempList = new List<Microsoft.Xna.Framework.Vector3>();
            i = 0;
            for (; i < Positions.Count; i++)
            {
                if (i > 0)
                {
                    Microsoft.Xna.Framework.Vector3 temp = new Microsoft.Xna.Framework.Vector3(Positions[i].X, Positions[i].Y, 0);
                    // From the third point on, each axis moves 39 pixels away from the previous
                    // point along that axis, and an unchanged axis stays put. For example,
                    // previous (280, 600) and current (440, 600) give (479, 600).
                    if (i > 1)
                    {
                        if (Positions[i].X > Positions[i - 1].X)
                            temp.X = Positions[i].X + 39;
                        else if (Positions[i].X < Positions[i - 1].X)
                            temp.X = Positions[i].X - 39;
                        if (Positions[i].Y > Positions[i - 1].Y)
                            temp.Y = Positions[i].Y + 39;
                        else if (Positions[i].Y < Positions[i - 1].Y)
                            temp.Y = Positions[i].Y - 39;
                    }
                    // The first waypoint is compared with the last point, treating it as its
                    // predecessor. Each branch here rebuilds temp from the unshifted point, so
                    // when both X and Y differ only the Y shift survives.
                    if (i == 1)
                    {
                        if (Positions[i].X > Positions[Positions.Count - 1].X)
                            temp = new Microsoft.Xna.Framework.Vector3(Positions[i].X + 39, Positions[i].Y, 0);
                        else if (Positions[i].X < Positions[Positions.Count - 1].X)
                            temp = new Microsoft.Xna.Framework.Vector3(Positions[i].X - 39, Positions[i].Y, 0);
                        if (Positions[i].Y > Positions[Positions.Count - 1].Y)
                            temp = new Microsoft.Xna.Framework.Vector3(Positions[i].X, Positions[i].Y + 39, 0);
                        else if (Positions[i].Y < Positions[Positions.Count - 1].Y)
                            temp = new Microsoft.Xna.Framework.Vector3(Positions[i].X, Positions[i].Y - 39, 0);
                    }
                    // Shifts are applied to every point after the spawn, including points with a
                    // nonzero Z.
                    tempList.Add(temp);
                }
            }
            i = 0;
            for (; i < tempList.Count; i++)
            {
                // The write-back keeps each point's original Z, because the next loop reads the Z
                // markers; temp itself always has Z 0.
                Positions[i + 1] = new Microsoft.Xna.Framework.Vector3(tempList[i].X, tempList[i].Y, Positions[i + 1].Z);
            }
            // Index 0 is never shifted, so the start position is the converted spawn.
            Microsoft.Xna.Framework.Vector2 position = new Microsoft.Xna.Framework.Vector2(Positions[0].X, Positions[0].Y);
            i = 0;
            for (; i < Positions.Count; i++)
            {
                // The first point with a nonzero Z cuts the list. The marker itself is removed,
                // and every point after it is moved into RemainingList and removed from Positions,
                // so only the points before the marker form the route. After the cut, Count equals
                // i and the loop ends.
                if (Positions[i].Z != 0)
                {
                    Positions.Remove(Positions[i]);
                    RemainingList.AddRange(Positions.GetRange(i, Positions.Count - i));
                    Positions.RemoveRange(i, Positions.Count - i);
                }
            }

            // As in Synthesize, the spawn is dropped only when a route follows; a lone spawn stays
            // and is passed as the platform's only point.
            if (Positions.Count > 1)
                Positions.RemoveAt(0);

            // The platform receives Direction + 1 rather than Direction as given, along with the
            // truncated route and the spawn as its start position.
            Platform converted = new Platform(Sprites.Platform, Positions, true, Direction + 1, position, ref Events, ref gameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, MovementTrack, ref Sprites);
            converted.PFormID = HP;
            // With hasAmbush set, pauseDestination is cleared; otherwise the value the Platform
            // constructor set is kept.
            if (hasAmbush)
                converted.pauseDestination = false;

            return converted;
        }

        /// <summary>
        /// Applies the same conversion, shifting and cutting as SynthesizePlatform, then builds a
        /// SpikeTrain that also receives the fired-bullet list and the controls. The result is
        /// returned typed as HitObjects, and there is no ambush option.
        /// </summary>
        public HitObjects SynthesizeSpikePlatform(int HP, int Direction, List<Microsoft.Xna.Framework.Vector3> Positions, ref SpriteHolder Sprites, ref List<HitObjects> theObjects, ref EventHolder Events, ref Player Johnny,
            Microsoft.Xna.Framework.Vector2 MovementTrack, int BGHeight, ref MyGameTime gameTime, ref List<Enemies> theEnemies, ref Controls theControls, ref Background theBackground, ref List<Bullet> FiredBullets,
            EnemyConverter.enemyType Type)
        {
            List<Microsoft.Xna.Framework.Vector3> RemainingList = new List<Microsoft.Xna.Framework.Vector3>();
            int i = 0;
            for (; i < Positions.Count; i++)
            {
                if (Positions[i].Z == 0)
                {
                    Positions[i] = new Microsoft.Xna.Framework.Vector3((int)Positions[i].X, (int)Positions[i].Y + 1, 0);
                    Positions[i] = new Microsoft.Xna.Framework.Vector3((Positions[i].X * 80), (BGHeight - Positions[i].Y * 80), 0);
                    if (i > 0) Positions[i] = new Microsoft.Xna.Framework.Vector3(Positions[i].X + 40, Positions[i].Y + 40, 0);
                }
            }
            List<Microsoft.Xna.Framework.Vector3> tempList = new List<Microsoft.Xna.Framework.Vector3>();
            i = 0;
            for (; i < Positions.Count; i++)
            {
                if (i > 0)
                {
                    Microsoft.Xna.Framework.Vector3 temp = new Microsoft.Xna.Framework.Vector3(Positions[i].X, Positions[i].Y, 0);
                    if (i > 1)
                    {
                        if (Positions[i].X > Positions[i - 1].X)
                            temp.X = Positions[i].X + 39;
                        else if (Positions[i].X < Positions[i - 1].X)
                            temp.X = Positions[i].X - 39;
                        if (Positions[i].Y > Positions[i - 1].Y)
                            temp.Y = Positions[i].Y + 39;
                        else if (Positions[i].Y < Positions[i - 1].Y)
                            temp.Y = Positions[i].Y - 39;
                    }
                    if (i == 1)
                    {
                        if (Positions[i].X > Positions[Positions.Count - 1].X)
                            temp = new Microsoft.Xna.Framework.Vector3(Positions[i].X + 39, Positions[i].Y, 0);
                        else if (Positions[i].X < Positions[Positions.Count - 1].X)
                            temp = new Microsoft.Xna.Framework.Vector3(Positions[i].X - 39, Positions[i].Y, 0);
                        if (Positions[i].Y > Positions[Positions.Count - 1].Y)
                            temp = new Microsoft.Xna.Framework.Vector3(Positions[i].X, Positions[i].Y + 39, 0);
                        else if (Positions[i].Y < Positions[Positions.Count - 1].Y)
                            temp = new Microsoft.Xna.Framework.Vector3(Positions[i].X, Positions[i].Y - 39, 0);
                    }
                    tempList.Add(temp);
                }
            }
            i = 0;
            for (; i < tempList.Count; i++)
            {
                Positions[i + 1] = new Microsoft.Xna.Framework.Vector3(tempList[i].X, tempList[i].Y, Positions[i + 1].Z);
            }
            Microsoft.Xna.Framework.Vector2 position = new Microsoft.Xna.Framework.Vector2(Positions[0].X, Positions[0].Y);
            i = 0;
            for (; i < Positions.Count; i++)
            {
                if (Positions[i].Z != 0)
                {
                    Positions.Remove(Positions[i]);
                    RemainingList.AddRange(Positions.GetRange(i, Positions.Count - i));
                    Positions.RemoveRange(i, Positions.Count - i);
                }
            }

            if (Positions.Count > 1)
                Positions.RemoveAt(0);

            // The spike train also receives Direction + 1.
            SpikeTrain converted = new SpikeTrain(Sprites.SpikePlatform, Positions, true, Direction + 1, position, ref Events, ref gameTime, ref Johnny, ref theEnemies, ref theObjects, ref theBackground, MovementTrack, ref FiredBullets, ref theControls, ref Sprites);
            return (HitObjects)converted;
        }
    }
}
