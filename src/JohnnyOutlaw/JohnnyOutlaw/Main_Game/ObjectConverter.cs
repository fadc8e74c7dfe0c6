/*
 * Turns one level entry (a type name, a numeric subtype, an HP value, a free-form WildCard string
 * and a grid position) into a ready-made HitObjects or one of its subclasses. Synthesize first
 * converts the grid position to pixels. It then picks a constructor through a two-level switch on
 * ObjectType and SubType, passing the shared game state (sprites, events, enemies, objects,
 * player, controls, clock, background) by ref to whichever constructor needs it. Some branches
 * also write into the caller's collections: corner walls append extra collision pieces to
 * theObjects, spittoons are registered in CPList, and barrel spawners go into theObjects. So
 * calling Synthesize twice for one entry adds those extras twice.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
    /// <summary>
    /// Holds no fields, so every call to Synthesize depends only on its arguments and the state
    /// they point to. One instance can be reused for a whole level load.
    /// </summary>
    class ObjectConverter
    {
        /// <summary>
        /// Synthesize matches the Type string against these names with Enum.Parse, so the spelling
        /// and letter case in level data must match exactly. The members take the implicit values 0
        /// to 9 in declaration order, and Enum.Parse also accepts numeric strings. For example "3"
        /// maps to Switches, so reordering the members would change what numeric type strings mean.
        /// </summary>
        public enum ObjectType { Cover, Solid, Traps, Switches, Door, Exploding, Item, Reflective, Kickable, Transparent };

        /// <summary>
        /// Returns the object for one placed entry and never returns null, because iReturn starts
        /// as a blank HitObjects. The many ref parameters are forwarded unchanged into
        /// constructors. Only theObjects, CPList and AddedObjects are touched here, and only by
        /// specific subtypes. HP and WildCard mean different things per branch: a hit-point value,
        /// a mode flag, a timing or a loot name. Parsing failures in either propagate to the caller
        /// as exceptions.
        /// </summary>
        public HitObjects Synthesize(string Type, int SubType, int HP, string WildCard, Vector2 Pos, ref SpriteHolder sprites, int BGHeight, ref EventHolder Events, ref List<Enemies> theEnemies, ref List<HitObjects> theObjects, ref List<HitObjects> AddedObjects, ref Player Johnny, ref Controls theControls, ref MyGameTime gameTime, ref List<CheckPoint> CPList, ref Background theBackground)
        {
            HitObjects iReturn;
            Vector2 ObjPos;

            // Enum.Parse throws ArgumentNullException for a null Type and ArgumentException for a
            // name that is not declared. A numeric string that names no member, such as "42",
            // parses without error to an undefined value, which reaches the outer default branch.
            ObjectType TempType = (ObjectType)Enum.Parse(typeof(ObjectType), Type);
            // Grid cells are 80 pixels square and the level's Y axis counts upward from the bottom
            // of the background. For example, Pos (3, 2) with BGHeight 720 gives ObjPos (240,
            // 560). Fractional grid positions carry through, so 2.5 becomes 200 pixels.
            ObjPos = new Vector2(Pos.X * 80, BGHeight - Pos.Y * 80);
            // Any SubType that the inner switch for its type does not list leaves this blank
            // instance as the result. This applies to Reflective, Switches, Item, Exploding,
            // Kickable and Transparent, which have no inner default.
            iReturn = new HitObjects();

            // Assigned only in the Item branch, from WildCard or the SmallGold fallback, before
            // the chest or barrel is built.
            Item.ItemType LootDrop;

            // Used only by the Kickable branch, to hold the boulder that a CaveIn wraps when a
            // delay is given.
            HitObjects TempTrain;

            switch (TempType)
            {
                // Every Reflective piece is built with 0 HP, so the HP argument from the level is
                // ignored here. Only the boolean flags differ between entries. Subtypes above 21
                // have no case and return the blank object.
                case ObjectType.Reflective:
                    switch (SubType)
                    {
                        case 0:
                            iReturn = new HitObjects(sprites.NiceTable, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                        case 1:
                            iReturn = new HitObjects(sprites.NiceChair, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                        case 2:
                            iReturn = new HitObjects(sprites.Chest, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                        case 3:
                            iReturn = new HitObjects(sprites.Stove, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                        case 4:
                            iReturn = new HitObjects(sprites.GrayRocks, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 5:
                            iReturn = new HitObjects(sprites.GrayRocks2, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 6:
                            iReturn = new HitObjects(sprites.Gunrack, 0, ObjPos, false, false, false, false, ref Events, ref gameTime);
                            break;
                        case 7:
                            iReturn = new HitObjects(sprites.Gunrack2, 0, ObjPos, false, false, false, false, ref Events, ref gameTime);
                            break;
                        case 8:
                            iReturn = new HitObjects(sprites.Gunrack3, 0, ObjPos, false, false, false, false, ref Events, ref gameTime);
                            break;
                        case 9:
                            iReturn = new HitObjects(sprites.GunsmithCounter, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                        case 10:
                            iReturn = new HitObjects(sprites.GunsmithCounter2, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                        case 11:
                            iReturn = new HitObjects(sprites.GunsmithTable, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                        case 12:
                            iReturn = new HitObjects(sprites.Broom, 0, ObjPos, false, false, false, false, ref Events, ref gameTime);
                            break;
                        case 13:
                            iReturn = new HitObjects(sprites.Postoffice, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 14:
                            iReturn = new HitObjects(sprites.HorizoBed, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                        case 15:
                            iReturn = new HitObjects(sprites.CannonballStack, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 16:
                            iReturn = new HitObjects(sprites.WritingDesk, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                        case 17:
                            iReturn = new HitObjects(sprites.BarStool, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                        case 18:
                            iReturn = new HitObjects(sprites.HorizoBed, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            // Reuses the HorizoBed sprite from subtype 14 and marks its sheet as
                            // permanently flipped to get the mirrored bed, rather than loading a
                            // separate texture. Every other flipped variant in this method follows
                            // the same pattern.
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 19:
                            iReturn = new HitObjects(sprites.Gallows, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                        case 20:
                            iReturn = new HitObjects(sprites.GallowsPlatform, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            // Sets spriteHeight to 1 on this instance after construction. This is
                            // the one place in the method where a size field is changed on a built
                            // object.
                            iReturn.spriteHeight = 1;
                            break;
                        case 21:
                            iReturn = new HitObjects(sprites.Burners, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                    }
                    break;
                // Cover pieces mostly use 0 HP. The pale cactus variants (0, 1, 26) and the three
                // ItemHolder debris pieces (5, 6, 29) take the level's HP, and the default case
                // builds a pale cactus with that HP as well.
                case ObjectType.Cover:
                    switch (SubType)
                    {
                        case 0:
                            iReturn = new HitObjects(sprites.Palecactus, HP, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 1:
                            iReturn = new HitObjects(sprites.Palecactus, HP, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 2:
                            iReturn = new HitObjects(sprites.FlatRock, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 3:
                            iReturn = new HitObjects(sprites.BigCrate, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 4:
                            iReturn = new HitObjects(sprites.StoreGoods, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 5:
                            // Debris is an ItemHolder with ItemType.None, so it holds no loot.
                            // Compared with the Item branch's barrels, the two trailing booleans
                            // are false here instead of true.
                            iReturn = new ItemHolder(sprites.Debris, Item.ItemType.None, HP, ObjPos, ref Johnny, ref sprites, ref theObjects, ref Events, ref gameTime, Vector2.Zero, false, false, ref theBackground, ref theEnemies);
                            break;
                        case 6:
                            iReturn = new ItemHolder(sprites.DebrisCrate, Item.ItemType.None, HP, ObjPos, ref Johnny, ref sprites, ref theObjects, ref Events, ref gameTime, Vector2.Zero, false, false, ref theBackground, ref theEnemies);
                            break;
                        case 7:
                            iReturn = new HitObjects(sprites.Sack, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 8:
                            iReturn = new HitObjects(sprites.TriSack, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 9:
                            iReturn = new HitObjects(sprites.HitchingPost, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 10:
                            iReturn = new HitObjects(sprites.WaterTrough, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 11:
                            iReturn = new HitObjects(sprites.DeadHorizoLog, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 12:
                            iReturn = new HitObjects(sprites.DeadVertiLog, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 13:
                            iReturn = new HitObjects(sprites.HayBale, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 14:
                            iReturn = new HitObjects(sprites.Cart, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 15:
                            // Chairs are built with false in the second boolean slot, unlike most
                            // other Cover pieces, which pass true there. Subtype 16 is the same
                            // chair mirrored.
                            iReturn = new HitObjects(sprites.Chair, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                        case 16:
                            iReturn = new HitObjects(sprites.Chair, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 17:
                            iReturn = new HitObjects(sprites.StoreShelves, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 18:
                            iReturn = new HitObjects(sprites.StoreShelves2, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 19:
                            iReturn = new HitObjects(sprites.StoreCounter2, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 20:
                            iReturn = new HitObjects(sprites.Bed, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 21:
                            iReturn = new HitObjects(sprites.Grave, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 22:
                            iReturn = new HitObjects(sprites.Grave2, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 23:
                            iReturn = new HitObjects(sprites.Grave3, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 24:
                            iReturn = new HitObjects(sprites.DeadStump, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 25:
                            iReturn = new HitObjects(sprites.GrayRocks3, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 26:
                            iReturn = new HitObjects(sprites.PalecactusTarget, HP, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 27:
                            iReturn = new HitObjects(sprites.TrainSeat, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 28:
                            iReturn = new HitObjects(sprites.TrainSeat, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 29:
                            iReturn = new ItemHolder(sprites.CrateStack, Item.ItemType.None, HP, ObjPos, ref Johnny, ref sprites, ref theObjects, ref Events, ref gameTime, Vector2.Zero, false, false, ref theBackground, ref theEnemies);
                            break;
                        case 30:
                            iReturn = new HitObjects(sprites.Stack1, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 31:
                            iReturn = new HitObjects(sprites.Stack2, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 32:
                            iReturn = new HitObjects(sprites.Stack3, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 33:
                            iReturn = new HitObjects(sprites.TableCloth1, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                        case 34:
                            iReturn = new HitObjects(sprites.TableCloth2, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                        case 35:
                            iReturn = new HitObjects(sprites.TableCloth3, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                        case 36:
                            iReturn = new HitObjects(sprites.Cow, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 37:
                            iReturn = new HitObjects(sprites.Cow, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 38:
                            iReturn = new HitObjects(sprites.Bench, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 39:
                            iReturn = new HitObjects(sprites.Bench, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        // Unknown Cover subtypes fall back to a pale cactus carrying the given HP,
                        // so a bad subtype still yields a visible object rather than the blank
                        // one.
                        default:
                            iReturn = new HitObjects(sprites.Palecactus, HP, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                    }
                    break;
                // SubType 1 has no case and lands in the default pale cactus, as do any values
                // above 9.
                case ObjectType.Traps:
                    switch (SubType)
                    {
                        case 0:		//A beartrap!
                            iReturn = new BearTrap(sprites.Beartrap, ObjPos, ref Events, ref theEnemies, ref Johnny, ref gameTime);
                            break;

                        // Pricklepies ignore HP and WildCard and use the constructor overload
                        // without a trailing number.
                        case 2: //Pricklepies!
                            iReturn = new PricklyObject(sprites.PricklePies, 0, ObjPos, ref sprites,
                                    ref Events, ref theEnemies, ref Johnny, ref gameTime, false);
                            break;
                        // WildCard is parsed with Double.Parse under the current culture. It must
                        // hold a number here; null throws ArgumentNullException and text throws
                        // FormatException.
                        case 3: //Thornspire
                            iReturn = new PricklyObject(sprites.Thornspire, HP, ObjPos, ref sprites,
                                ref Events, ref theEnemies, ref Johnny, ref gameTime, true, Double.Parse(WildCard));
                            break;
                        case 4: //Firecamp
                            iReturn = new Fire(sprites.Campfire, ref sprites, ObjPos, ref Events, ref theEnemies,
                                ref Johnny, ref gameTime, true);
                            break;
                        // HP is scaled by 50 and WildCard divided by 10 before construction. For
                        // example, HP 3 and WildCard "15" pass 150 and 1.5. The literals 200 and 1
                        // are fixed for every watchtower.
                        case 5: //Watchtower
                            iReturn = new WatchTower(sprites.Watchtower, 200, HP * 50, float.Parse(WildCard) / 10, 1, ObjPos, ref sprites, ref Events, ref gameTime, ref theControls.FiredBullets, ref Johnny);
                            break;
                        // HP is cast to double before dividing, so HP 25 gives 2.5 here. The Door
                        // branch divides first and cast afterwards, which truncates. WildCard is
                        // read as a float and widened to double.
                        case 6: //RockPile
                            iReturn = new CaveIn(ObjPos, (double)float.Parse(WildCard), (double)HP / 10, 2, true, ref sprites, ref theControls.FiredBullets, ref Events, ref gameTime);
                            break;
                        // Snaps the position to the nearest multiple of 10 so that thorn tiles
                        // line up. The first Round removes the fraction and the second rounds the
                        // tens. Math.Round uses banker's rounding by default. For example, X 245.4
                        // becomes 245, then 24.5, which rounds to 24 because ties go to the even
                        // value, then 240. X 255 becomes 25.5, then 26, then 260.
                        case 7: //5-head ThornTile
                            ObjPos.X = (float)Math.Round(ObjPos.X);
                            ObjPos.Y = (float)Math.Round(ObjPos.Y);
                            ObjPos.X = ObjPos.X / 10;
                            ObjPos.X = (float)Math.Round(ObjPos.X);
                            ObjPos.X = ObjPos.X * 10;

                            ObjPos.Y = ObjPos.Y / 10;
                            ObjPos.Y = (float)Math.Round(ObjPos.Y);
                            ObjPos.Y = ObjPos.Y * 10;

                            iReturn = new PricklyObject(sprites.ThornTile, 0, ObjPos, ref sprites,
                                ref Events, ref theEnemies, ref Johnny, ref gameTime, false, 0);
                            break;
                        // Uses the same snapping to multiples of 10 as subtype 7, applied to the
                        // three-head sprite.
                        case 8: //3-head ThornTile
                            ObjPos.X = (float)Math.Round(ObjPos.X);
                            ObjPos.Y = (float)Math.Round(ObjPos.Y);
                            ObjPos.X = ObjPos.X / 10;
                            ObjPos.X = (float)Math.Round(ObjPos.X);
                            ObjPos.X = ObjPos.X * 10;

                            ObjPos.Y = ObjPos.Y / 10;
                            ObjPos.Y = (float)Math.Round(ObjPos.Y);
                            ObjPos.Y = ObjPos.Y * 10;

                            iReturn = new PricklyObject(sprites.ThornTileButt, 0, ObjPos, ref sprites,
                                ref Events, ref theEnemies, ref Johnny, ref gameTime, false, 0);
                            break;
                        case 9: //3-head ThornTile flipped
                            ObjPos.X = (float)Math.Round(ObjPos.X);
                            ObjPos.Y = (float)Math.Round(ObjPos.Y);
                            ObjPos.X = ObjPos.X / 10;
                            ObjPos.X = (float)Math.Round(ObjPos.X);
                            ObjPos.X = ObjPos.X * 10;

                            ObjPos.Y = ObjPos.Y / 10;
                            ObjPos.Y = (float)Math.Round(ObjPos.Y);
                            ObjPos.Y = ObjPos.Y * 10;

                            iReturn = new PricklyObject(sprites.ThornTileButt, 0, ObjPos, ref sprites,
                                ref Events, ref theEnemies, ref Johnny, ref gameTime, false, 0);
                            // Subtype 9 is subtype 8 with the sheet permanently flipped after
                            // construction. The snapped position is identical, so the flip does
                            // not shift the tile.
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        // Covers SubType 1 and anything above 9, building a pale cactus with the
                        // given HP.
                        default:
                            iReturn = new HitObjects(sprites.Palecactus, HP, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                    }
                    break;
                // Only subtypes 0 and 2 are handled. SubType 1 and any other value return the
                // blank object.
                case ObjectType.Switches:
                    switch (SubType)
                    {
                        case 0: //Spittoon
                            // HP is forwarded to the checkpoint and theControls.Difficulty is read
                            // at construction time. A later change of difficulty does not reach
                            // checkpoints that were already built.
                            iReturn = new CheckPoint(HP, sprites.Spittoon, true, ObjPos, ref Events, ref gameTime, theControls.Difficulty, ref Johnny);
                            // Registers the spittoon in the caller's checkpoint list as a side
                            // effect. The cast cannot fail because iReturn was assigned a
                            // CheckPoint on the line before.
                            CPList.Add((CheckPoint)iReturn);
                            break;
                        case 2: //Target Dummy
                            iReturn = new HitObjects(sprites.TargetDummy, HP, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                    }
                    break;
                case ObjectType.Item:
                    // An absent loot name defaults to SmallGold. Only null or an empty string
                    // triggers the default; a string of spaces goes to Enum.Parse and throws.
                    if (WildCard == null || WildCard.Length == 0)
                    {
                        LootDrop = Item.ItemType.SmallGold;
                    }
                    else
                    {
                        // The name must match an Item.ItemType member exactly, including case, or
                        // Enum.Parse throws ArgumentException. A numeric string is also accepted
                        // and cast to the enum. The loot is parsed before the subtype is checked,
                        // so an invalid name throws even when the subtype matches no case.
                        LootDrop = (Item.ItemType)Enum.Parse(typeof(Item.ItemType), WildCard);
                    }

                    // HP is passed to all three containers. Subtypes other than 0 to 2 return the
                    // blank object, and the parsed LootDrop is then unused.
                    switch (SubType)
                    {
                        case 0:		//Barrel O' Loot
                            iReturn = new ItemHolder(sprites.Barrel, LootDrop, HP, ObjPos, ref Johnny, ref sprites, ref theObjects,
                                ref Events, ref gameTime, Vector2.Zero, true, true, ref theBackground, ref theEnemies);
                            break;
                        case 1:		//Strong Box
                            iReturn = new ItemHolder(sprites.Crate, LootDrop, HP, ObjPos, ref Johnny, ref sprites, ref theObjects,
                                ref Events, ref gameTime, Vector2.Zero, true, true, ref theBackground, ref theEnemies);
                            break;
                        case 2: //Treasure Chest
                            // LockedChest takes a single boolean (false) where the ItemHolder
                            // containers above take two (true, true).
                            iReturn = new LockedChest(sprites.Lockedchest, LootDrop, HP, ObjPos, ref Johnny, ref sprites, ref theObjects, ref Events, ref gameTime, false, ref theBackground, ref theEnemies);
                            break;
                    }
                    break;
                // Most Solid pieces pass true in the first boolean slot and 0 HP. Corner pieces
                // whose sprite includes a vertical wall segment also append a bare collision block
                // (position, width and height only) to theObjects. That block is not returned, so
                // the caller receives only the decorated corner.
                case ObjectType.Solid:
                    switch (SubType)
                    {
                        case 0:
                            iReturn = new HitObjects(sprites.adobewall, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 1:
                            iReturn = new HitObjects(sprites.adobewallV, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 2:
                            iReturn = new HitObjects(sprites.adobeBotRight, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            // The extra block sits flush with the right edge of the corner sprite
                            // and takes the vertical wall's size. For example, a corner 100 pixels
                            // wide, a wall 20 pixels wide and X 400 put the block at X 480.
                            // Coordinates are truncated to int first.
                            theObjects.Add(new HitObjects(new Vector2((int)(ObjPos.X + sprites.adobeBotRight.Width - sprites.adobewallV.Width), (int)ObjPos.Y), sprites.adobewallV.Width, sprites.adobewallV.Height));
                            break;
                        case 3:
                            iReturn = new HitObjects(sprites.adobeBotLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            // The left-hand corner puts its block at the sprite's own origin, so
                            // no width offset is needed. Both coordinates are truncated to whole
                            // pixels.
                            theObjects.Add(new HitObjects(new Vector2((int)ObjPos.X, (int)ObjPos.Y), sprites.adobewallV.Width, sprites.adobewallV.Height));
                            break;
                        case 4:
                            iReturn = new HitObjects(sprites.adobeTopRight, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 5:
                            iReturn = new HitObjects(sprites.adobeTopLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 6:
                            iReturn = new HitObjects(sprites.tradepostwall, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 7:
                            iReturn = new HitObjects(sprites.tradepostwallV, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 8:
                            iReturn = new HitObjects(sprites.tradepostBotLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            // Follows the same left-edge rule as the adobe corner, sized by the
                            // trade post's vertical wall.
                            theObjects.Add(new HitObjects(new Vector2((int)ObjPos.X, (int)ObjPos.Y), sprites.tradepostwallV.Width, sprites.tradepostwallV.Height));
                            break;
                        case 9:
                            iReturn = new HitObjects(sprites.tradepostBotRight, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            // Follows the same right-edge rule as the adobe corner, using the
                            // trade post's corner and wall widths.
                            theObjects.Add(new HitObjects(new Vector2((int)(ObjPos.X + sprites.tradepostBotRight.Width - sprites.tradepostwallV.Width), (int)ObjPos.Y), sprites.tradepostwallV.Width, sprites.tradepostwallV.Height));
                            break;
                        case 10:
                            iReturn = new HitObjects(sprites.tradepostTopLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 11:
                            iReturn = new HitObjects(sprites.tradepostTopRight, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 12:
                            iReturn = new HitObjects(sprites.StoreCounter, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 13:
                            iReturn = new HitObjects(sprites.SaloonBar, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 14:
                            iReturn = new HitObjects(sprites.SaloonTable, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 15:
                            iReturn = new HitObjects(sprites.SaloonTable2, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 16:
                            iReturn = new HitObjects(sprites.SaloonPiano, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 17:
                            iReturn = new HitObjects(sprites.Fence, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 18:
                            iReturn = new HitObjects(sprites.FenceVert, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 19:
                            iReturn = new HitObjects(sprites.FenceBotLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            // Fence corners use the same pair of left and right rules with the
                            // FenceVert dimensions.
                            theObjects.Add(new HitObjects(new Vector2((int)ObjPos.X, (int)ObjPos.Y), sprites.FenceVert.Width, sprites.FenceVert.Height));
                            break;
                        case 20:
                            iReturn = new HitObjects(sprites.FenceBotRight, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            theObjects.Add(new HitObjects(new Vector2((int)(ObjPos.X + sprites.FenceBotRight.Width - sprites.FenceVert.Width), (int)ObjPos.Y), sprites.FenceVert.Width, sprites.FenceVert.Height));
                            break;
                        case 21:
                            iReturn = new HitObjects(sprites.FenceTopLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 22:
                            iReturn = new HitObjects(sprites.FenceTopRight, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 23:
                            iReturn = new HitObjects(sprites.CabinWall, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 24:
                            iReturn = new HitObjects(sprites.CabinWallVert, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 25:
                            iReturn = new HitObjects(sprites.CabinWallBotLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            // Cabin corners use the same pair of rules with the CabinWallVert
                            // dimensions.
                            theObjects.Add(new HitObjects(new Vector2((int)ObjPos.X, (int)ObjPos.Y), sprites.CabinWallVert.Width, sprites.CabinWallVert.Height));
                            break;
                        case 26:
                            iReturn = new HitObjects(sprites.CabinWallBotRight, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            theObjects.Add(new HitObjects(new Vector2((int)(ObjPos.X + sprites.CabinWallBotRight.Width - sprites.CabinWallVert.Width), (int)ObjPos.Y), sprites.CabinWallVert.Width, sprites.CabinWallVert.Height));
                            break;
                        case 27:
                            iReturn = new HitObjects(sprites.CabinWallTopLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 28:
                            iReturn = new HitObjects(sprites.CabinWallTopRight, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 29:
                            iReturn = new HitObjects(sprites.FieldGoal, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 30:
                            iReturn = new HitObjects(sprites.FenceVertButt, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 31:
                            iReturn = new HitObjects(sprites.FenceVert2, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            // The block is placed at the bottom of where a Fence sprite would end:
                            // Y + Fence.Height minus the Fence foot box height. Its width is the
                            // FenceVert foot box width and its height the Fence foot box height.
                            // FootBox is queried at ObjPos, so each call measures at this piece's
                            // position.
                            theObjects.Add(new HitObjects(new Vector2((int)ObjPos.X, (int)ObjPos.Y + sprites.Fence.Height - sprites.Fence.FootBox(ObjPos).Height), sprites.FenceVert.FootBox(ObjPos).Width, sprites.Fence.FootBox(ObjPos).Height));
                            break;
                        case 32:
                            // Reuses the cabin top-left sprite but adds a left-edge block sized
                            // like a vertical cabin wall, unlike subtype 27, which adds none.
                            iReturn = new HitObjects(sprites.CabinWallTopLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            theObjects.Add(new HitObjects(new Vector2((int)ObjPos.X, (int)ObjPos.Y), sprites.CabinWallVert.Width, sprites.CabinWallVert.Height));
                            break;
                        case 33:
                            // The right-edge offset is measured with CabinWallBotRight's width
                            // even though the drawn sprite is CabinWallTopRight. Both corner
                            // sprites must have the same width for the block to line up with the
                            // drawn edge.
                            iReturn = new HitObjects(sprites.CabinWallTopRight, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            theObjects.Add(new HitObjects(new Vector2((int)(ObjPos.X + sprites.CabinWallBotRight.Width - sprites.CabinWallVert.Width), (int)ObjPos.Y), sprites.CabinWallVert.Width, sprites.CabinWallVert.Height));
                            break;
                        case 34:
                            iReturn = new HitObjects(sprites.Salooncolumn, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 35:
                            iReturn = new HitObjects(sprites.CabinWallVShort, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 36:
                            iReturn = new HitObjects(sprites.tradepostBiCorner, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            // The X offset comes from the bi-corner and trade post wall widths,
                            // while the block's size comes from CabinWallVert. A change to either
                            // sprite set moves or resizes this block.
                            theObjects.Add(new HitObjects(new Vector2((int)(ObjPos.X + sprites.tradepostBiCorner.Width - sprites.tradepostwallV.Width), (int)ObjPos.Y), sprites.CabinWallVert.Width, sprites.CabinWallVert.Height));
                            break;
                        // The mirrored bi-corner puts its block at the left edge using trade post
                        // wall dimensions, then flips the sheet. The flip happens after the block
                        // is placed, so the block keeps the position it was given.
                        case 37:
                            iReturn = new HitObjects(sprites.tradepostBiCorner, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            theObjects.Add(new HitObjects(new Vector2((int)ObjPos.X, (int)ObjPos.Y), sprites.tradepostwallV.Width, sprites.tradepostwallV.Height));
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 38:
                            iReturn = new HitObjects(sprites.tradepostTriCorner, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            // The tri-corner computes its right-edge offset from
                            // tradepostBiCorner's width rather than its own. The block only meets
                            // the sprite's edge while both corner sprites have the same width.
                            theObjects.Add(new HitObjects(new Vector2((int)(ObjPos.X + sprites.tradepostBiCorner.Width - sprites.tradepostwallV.Width), (int)ObjPos.Y), sprites.CabinWallVert.Width, sprites.CabinWallVert.Height));
                            break;
                        case 39:
                            // Follows the same left-edge placement and flip order as subtype 37,
                            // applied to the tri-corner sprite.
                            iReturn = new HitObjects(sprites.tradepostTriCorner, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            theObjects.Add(new HitObjects(new Vector2((int)ObjPos.X, (int)ObjPos.Y), sprites.tradepostwallV.Width, sprites.tradepostwallV.Height));
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 40:
                            iReturn = new HitObjects(sprites.TrainWallVert, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 41:
                            iReturn = new HitObjects(sprites.TrainBotLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 42:
                            iReturn = new HitObjects(sprites.TrainBotLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 43:
                            iReturn = new HitObjects(sprites.TrainTopLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 44:
                            iReturn = new HitObjects(sprites.TrainTopLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 45:
                            iReturn = new HitObjects(sprites.RedTrainWallVert, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 46:
                            iReturn = new HitObjects(sprites.RedTrainBotLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 47:
                            iReturn = new HitObjects(sprites.RedTrainBotLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 48:
                            iReturn = new HitObjects(sprites.RedTrainTopLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 49:
                            iReturn = new HitObjects(sprites.RedTrainTopLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 50:
                            iReturn = new HitObjects(sprites.SaloonTableNice, 0, ObjPos, false, true, false, true, ref Events, ref gameTime);
                            break;
                        case 51:
                            iReturn = new HitObjects(sprites.TrainRailL, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                        case 52:
                            iReturn = new HitObjects(sprites.TrainRailL, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 53:
                            iReturn = new HitObjects(sprites.TrainRail, 0, ObjPos, false, false, false, true, ref Events, ref gameTime);
                            break;
                        case 54:
                            iReturn = new HitObjects(sprites.RedTrainVertTop, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 55:
                            iReturn = new HitObjects(sprites.RedTrainVertTop, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 56:
                            iReturn = new HitObjects(sprites.RedTrainVertBot, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 57:
                            iReturn = new HitObjects(sprites.RedTrainVertBot, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 58:
                            iReturn = new HitObjects(sprites.TrainVertTop, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 59:
                            iReturn = new HitObjects(sprites.TrainVertTop, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 60:
                            iReturn = new HitObjects(sprites.TrainVertBot, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 61:
                            iReturn = new HitObjects(sprites.TrainVertBot, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 62:
                            iReturn = new HitObjects(sprites.BlackTrainTopLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 63:
                            iReturn = new HitObjects(sprites.BlackTrainTopLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 64:
                            iReturn = new HitObjects(sprites.BlackTrainBotLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 65:
                            iReturn = new HitObjects(sprites.BlackTrainBotLeft, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 66:
                            // This train top piece is built as a Fire with true as the last
                            // argument, the same as the campfire trap, rather than as a plain
                            // solid HitObjects.
                            iReturn = new Fire(sprites.BlackTrainTopCenter, ref sprites, ObjPos, ref Events, ref theEnemies, ref Johnny, ref gameTime, true);
                            break;
                        case 67:
                            iReturn = new HitObjects(sprites.BlackTrainVertTop, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 68:
                            iReturn = new HitObjects(sprites.BlackTrainVertTop, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 69:
                            iReturn = new HitObjects(sprites.BlackTrainVertBot, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 70:
                            iReturn = new HitObjects(sprites.BlackTrainVertBot, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 71:
                            iReturn = new HitObjects(sprites.BlackTrainWallVert, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 72:
                            iReturn = new HitObjects(sprites.PrickleDojo, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        // Unknown Solid subtypes fall back to a plain adobe wall.
                        default:
                            iReturn = new HitObjects(sprites.adobewall, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                    }
                    break;
                // Subtypes 1 to 8 build ExplodableObject with no HP or extra state, and 9 builds a
                // NooseSwitch. Values above 9 return the blank object.
                case ObjectType.Exploding:
                    switch (SubType)
                    {
                        case 0:         //Tea Barrel
                            iReturn = new ExplodingObject(sprites.explodingbarrel, HP, ObjPos, ref sprites,
                                ref Events, ref theEnemies, ref theObjects, ref Johnny, ref gameTime, ref theControls,
                                ref theBackground);

                            // IsNullOrEmpty short-circuits, so Double.Parse runs only on a
                            // non-empty WildCard. "0" or an empty value produces a lone barrel,
                            // while text that is not a number throws FormatException.
                            if (!String.IsNullOrEmpty(WildCard) && Double.Parse(WildCard) != 0)
                            {
                                // The spawner receives the barrel through ref iReturn together
                                // with the AddedObjects list and the parsed interval. The spawner,
                                // not the barrel, is what gets appended to theObjects here; the
                                // barrel is still what Synthesize returns.
                                theObjects.Add((HitObjects)(new BarrelSpawner(ref iReturn, ref AddedObjects, Double.Parse(WildCard),
                                    ObjPos, ref Johnny, ref gameTime)));
                            }
                            break;
                        case 1: //The Rock
                            iReturn = new ExplodableObject(sprites.BoulderL, ObjPos, ref Events, ref gameTime);
                            break;
                        case 2: //Cactus
                            iReturn = new ExplodableObject(sprites.Stonespine, ObjPos, ref Events, ref gameTime);
                            break;
                        case 3: //Dead Tree
                            iReturn = new ExplodableObject(sprites.DeadTree, ObjPos, ref Events, ref gameTime);
                            break;
                        case 4: //Dead Tree 2
                            // Subtypes 4 and 8 reuse the sprites of 3 and 7 with a permanent flip.
                            iReturn = new ExplodableObject(sprites.DeadTree, ObjPos, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 5: //Live Tree 1
                            iReturn = new ExplodableObject(sprites.LiveTree, ObjPos, ref Events, ref gameTime);
                            break;
                        case 6: //Live Tree 2
                            iReturn = new ExplodableObject(sprites.LiveTree2, ObjPos, ref Events, ref gameTime);
                            break;
                        case 7: //Pine Tree
                            iReturn = new ExplodableObject(sprites.PineTree, ObjPos, ref Events, ref gameTime);
                            break;
                        case 8: //Pine Tree 2
                            iReturn = new ExplodableObject(sprites.PineTree, ObjPos, ref Events, ref gameTime);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 9: //Noose!
                            // Although it sits under Exploding, this builds a NooseSwitch and
                            // additionally takes the player and sprite holder.
                            iReturn = new NooseSwitch(sprites.DeadTree2, ObjPos, ref Events, ref gameTime, ref Johnny,
                                ref sprites);
                            break;
                    }
                    break;
                // Only subtype 0 exists; any other Kickable subtype returns the blank object.
                case ObjectType.Kickable:
                    switch (SubType)
                    {
                        case 0: //Rock!
                            // An empty WildCard or a value of 0 yields a plain kickable boulder. A
                            // non-numeric string throws during float.Parse.
                            if (String.IsNullOrEmpty(WildCard) || float.Parse(WildCard) == 0)
                            {
                                iReturn = new Kickable(sprites.BoulderKick, 160, ObjPos, ref Events, ref gameTime, ref Johnny,
                                    ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref sprites);
                            }
                            else
                            {
                                // With a non-zero WildCard the boulder is built first and handed
                                // by ref to a CaveIn, which receives it with AddedObjects.
                                // Synthesize then returns the CaveIn, not the boulder. The CaveIn
                                // here passes 0 and 1 where the RockPile trap passes HP/10 and 2.
                                TempTrain = new Kickable(sprites.BoulderKick, 160, ObjPos, ref Events, ref gameTime, ref Johnny,
                                    ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref sprites);
                                iReturn = new CaveIn(ObjPos, (double)float.Parse(WildCard), (double)0, 1, true, ref AddedObjects, ref TempTrain,
                                    ref sprites, ref theControls.FiredBullets, ref Events, ref gameTime);
                            }
                            break;
                    }
                    break;
                // For most door kinds, HP chooses the mode: 0 means a manually operated door, and
                // any other value a wired door whose timing is HP/10. Door positions are lifted by
                // 80 pixels, one grid cell, and pushed back down by the height of the door
                // sprite's box, so each door is placed relative to its own box height rather than
                // its top edge.
                case ObjectType.Door:
                    switch (SubType)
                    {
                        case 0:             //Adobe Door
                            if (HP == 0)    //Manually Operated
                            {
                                // Only the manual adobe door rounds its position to whole pixels
                                // first. The wired variant keeps fractional values and shifts by
                                // one pixel instead.
                                ObjPos.X = (float)Math.Round(ObjPos.X);
                                ObjPos.Y = (float)Math.Round(ObjPos.Y);
                                iReturn = new Door(sprites.AdobeDoor, ref Johnny, new Vector2(ObjPos.X, ObjPos.Y - 80 + sprites.AdobeDoor.HitBox(Vector2.Zero).Height),
                                    ref Events, ref gameTime, false, ref sprites);
                            }
                            else            //Wired
                            {
                                // HP / 10 is integer division done before the cast, so the
                                // fraction is dropped. For example, HP 25 gives 2 and then 2.0,
                                // and any HP from 1 to 9 gives 0.0. Position uses the foot box
                                // height minus one pixel, and X is moved left by one.
                                iReturn = new Door(sprites.AdobeDoor, (double)(HP / 10), new Vector2(ObjPos.X - 1, ObjPos.Y - 80 + sprites.AdobeDoor.FootBox(Vector2.Zero).Height - 1),
                                    ref Events, ref gameTime, false, ref theControls, ref sprites, ref Johnny);
                            }
                            break;
                        case 1:             //Gate
                            // For gates, HP 2 means manually operated and every other value,
                            // including 0, builds the electric gate. This differs from the other
                            // doors, which test for 0.
                            if (HP == 2)    //Manually Operated
                            {
                                // Gate placement is computed from the AdobeDoor hit box height
                                // rather than the Gate sprite's. The two sprites' boxes must match
                                // in height for gates to sit on the same baseline as adobe doors.
                                iReturn = new Door(sprites.Gate, ref Johnny, new Vector2(ObjPos.X, ObjPos.Y - 80 + sprites.AdobeDoor.HitBox(Vector2.Zero).Height),
                                    ref Events, ref gameTime, false, ref sprites);
                            }
                            else            //Electric!
                            {
                                iReturn = new Door(sprites.Gate, true, true, new Vector2(ObjPos.X, ObjPos.Y - 80 + sprites.AdobeDoor.HitBox(Vector2.Zero).Height),
                                    ref Events, ref gameTime, false, ref Johnny);
                            }
                            break;
                        case 2:             //Cabin Wall
                            // Cabin door walls are plain solid objects with no open or close
                            // behaviour. They use the same flags as the Solid walls.
                            iReturn = new HitObjects(sprites.CabinDoorVert, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 3:             //Cabin Wall 2
                            iReturn = new HitObjects(sprites.CabinDoorVertB, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 4:             //Cabin Door
                            if (HP == 0)    //Manually Operated
                            {
                                // Both cabin door modes shift X right by one pixel and Y up by two
                                // from the foot box baseline.
                                iReturn = new Door(sprites.CabinDoor, ref Johnny, new Vector2(ObjPos.X + 1, ObjPos.Y - 80 + sprites.CabinDoor.FootBox(Vector2.Zero).Height - 2),
                                    ref Events, ref gameTime, false, ref sprites);
                            }
                            else            //Wired
                            {
                                iReturn = new Door(sprites.CabinDoor, (double)(HP / 10), new Vector2(ObjPos.X + 1, ObjPos.Y - 80 + sprites.CabinDoor.FootBox(Vector2.Zero).Height - 2),
                                    ref Events, ref gameTime, false, ref theControls, ref sprites, ref Johnny);
                            }
                            break;
                        case 5:             //Wood Gate
                            if (HP == 0)    //Manually Operated
                            {
                                // The wood gate positions itself from its own foot box height,
                                // with no pixel nudges.
                                iReturn = new Door(sprites.WoodGate, ref Johnny, new Vector2(ObjPos.X, ObjPos.Y - 80 + sprites.WoodGate.FootBox(Vector2.Zero).Height),
                                    ref Events, ref gameTime, false, ref sprites);
                            }
                            else            //Wired
                            {
                                iReturn = new Door(sprites.WoodGate, (double)(HP / 10), new Vector2(ObjPos.X, ObjPos.Y - 80 + sprites.WoodGate.FootBox(Vector2.Zero).Height),
                                    ref Events, ref gameTime, false, ref theControls, ref sprites, ref Johnny);
                            }
                            break;
                        case 6:             //Blue Train Door
                            // Train doors snap X to the nearest multiple of 10 minus one, and move
                            // Y up by two. For example, X 243 becomes 24.3, then 24, then 240,
                            // then 239. Math.Round's banker's rounding sends 245 to 240 - 1 = 239.
                            ObjPos.X = (float)Math.Round(ObjPos.X / 10) * 10 - 1;
                            ObjPos.Y = ObjPos.Y - 2;

                            if (HP == 0)    //Manually Operated
                            {
                                // Both train doors take their vertical offset from the WoodGate
                                // foot box height rather than their own sprite's.
                                iReturn = new Door(sprites.BlueTrainDoor, ref Johnny, new Vector2(ObjPos.X, ObjPos.Y - 80 + sprites.WoodGate.FootBox(Vector2.Zero).Height),
                                    ref Events, ref gameTime, false, ref sprites);
                            }
                            else            //Wired
                            {
                                iReturn = new Door(sprites.BlueTrainDoor, (double)(HP / 10), new Vector2(ObjPos.X, ObjPos.Y - 80 + sprites.WoodGate.FootBox(Vector2.Zero).Height),
                                    ref Events, ref gameTime, false, ref theControls, ref sprites, ref Johnny);
                            }
                            break;
                        case 7:             //Red Train Door
                            ObjPos.X = (float)Math.Round(ObjPos.X / 10) * 10 - 1;
                            ObjPos.Y = ObjPos.Y - 2;

                            // Same snapping, modes and WoodGate-based offset as the blue train
                            // door, using the red door sprite.
                            if (HP == 0)    //Manually Operated
                            {
                                iReturn = new Door(sprites.RedTrainDoor, ref Johnny, new Vector2(ObjPos.X, ObjPos.Y - 80 + sprites.WoodGate.FootBox(Vector2.Zero).Height),
                                    ref Events, ref gameTime, false, ref sprites);
                            }
                            else            //Wired
                            {
                                iReturn = new Door(sprites.RedTrainDoor, (double)(HP / 10), new Vector2(ObjPos.X, ObjPos.Y - 80 + sprites.WoodGate.FootBox(Vector2.Zero).Height),
                                    ref Events, ref gameTime, false, ref theControls, ref sprites, ref Johnny);
                            }
                            break;
                        default:
                            // Unknown door subtypes build an electric gate.
                            iReturn = new Door(sprites.Gate, true, true, new Vector2(ObjPos.X, ObjPos.Y - 80 + sprites.AdobeDoor.HitBox(Vector2.Zero).Height),
                                ref Events, ref gameTime, false, ref Johnny);
                            break;
                    }
                    break;
                // Decorations mostly pass true in the first boolean slot and false in the last.
                // The wagon wheel passes true in the last slot instead. Subtypes above 20 return
                // the blank object.
                case ObjectType.Transparent:
                    switch (SubType)
                    {
                        case 0: //Flower cactus
                            iReturn = new HitObjects(sprites.flowercactus, 0, ObjPos, true, false, false, false, ref Events, ref gameTime);
                            break;
                        case 1: //Cow skull
                            iReturn = new HitObjects(sprites.cowskull, 0, ObjPos, true, false, false, false, ref Events, ref gameTime);
                            break;
                        case 2: //Dead Grass
                            iReturn = new HitObjects(sprites.drygrass, 0, ObjPos, true, false, false, false, ref Events, ref gameTime);
                            break;
                        case 3: //Dead Grass 2
                            iReturn = new HitObjects(sprites.drygrass2, 0, ObjPos, true, false, false, false, ref Events, ref gameTime);
                            break;
                        case 4: //Rib Cage
                            iReturn = new HitObjects(sprites.ribcage, 0, ObjPos, true, false, false, false, ref Events, ref gameTime);
                            break;
                        case 5: //Grass 1
                            iReturn = new HitObjects(sprites.greengrass, 0, ObjPos, true, false, false, false, ref Events, ref gameTime);
                            break;
                        case 6: //Grass 2
                            iReturn = new HitObjects(sprites.greengrass2, 0, ObjPos, true, false, false, false, ref Events, ref gameTime);
                            break;
                        case 7: //Grass 3
                            iReturn = new HitObjects(sprites.greengrass3, 0, ObjPos, true, false, false, false, ref Events, ref gameTime);
                            break;
                        case 8: //Grass 4
                            iReturn = new HitObjects(sprites.greengrass4, 0, ObjPos, true, false, false, false, ref Events, ref gameTime);
                            break;
                        case 9: //Grass 5
                            iReturn = new HitObjects(sprites.greengrass5, 0, ObjPos, true, false, false, false, ref Events, ref gameTime);
                            break;
                        case 10: //Grass 6
                            iReturn = new HitObjects(sprites.yellowgrass, 0, ObjPos, true, false, false, false, ref Events, ref gameTime);
                            break;
                        case 11: //Grass 7
                            iReturn = new HitObjects(sprites.yellowgrass2, 0, ObjPos, true, false, false, false, ref Events, ref gameTime);
                            break;
                        case 12: //Cloud
                            // Clouds and tumbleweeds take the same argument list as Kickable apart
                            // from the fixed 160. They receive the player, enemy list, object list
                            // and background.
                            iReturn = new Cloud(sprites.Cloud, ObjPos, ref Events, ref gameTime, ref Johnny,
                                ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref sprites);
                            break;
                        case 13: //Tumbleweed
                            iReturn = new Tumbleweed(sprites.Tumbleweed, ObjPos, ref Events, ref gameTime, ref Johnny,
                                ref theEnemies, ref theObjects, ref theBackground, Vector2.Zero, ref sprites);
                            break;
                        case 14: //Wagon wheel
                            iReturn = new HitObjects(sprites.WagonWheel, 0, ObjPos, true, false, false, true, ref Events, ref gameTime);
                            break;
                        case 15: //Grass 8
                            iReturn = new HitObjects(sprites.greengrass6, 0, ObjPos, true, false, false, false, ref Events, ref gameTime);
                            break;
                        case 16: //Grass 9
                            iReturn = new HitObjects(sprites.greengrass7, 0, ObjPos, true, false, false, false, ref Events, ref gameTime);
                            break;
                        case 17: //Train Wheel 1
                            // Train wheels are built as Fire with false as the final argument,
                            // where the campfire and train top piece pass true. Subtype 18 is the
                            // same wheel permanently flipped.
                            iReturn = new Fire(sprites.TrainWheel, ref sprites, ObjPos, ref Events, ref theEnemies,
                                ref Johnny, ref gameTime, false);
                            break;
                        case 18: //Train Wheel 2
                            iReturn = new Fire(sprites.TrainWheel, ref sprites, ObjPos, ref Events, ref theEnemies,
                                ref Johnny, ref gameTime, false);
                            iReturn.SpriteSheet.PermanentlyFlip = true;
                            break;
                        case 19: //Lantern
                            iReturn = new HitObjects(sprites.Lantern, 0, ObjPos, true, false, false, false, ref Events, ref gameTime);
                            break;
                        case 20: //Train Ladder
                            iReturn = new HitObjects(sprites.TrainLadder, 0, ObjPos, true, false, false, false, ref Events, ref gameTime);
                            break;
                    }
                    break;
                default:
                    // Reached only when Type parsed to a numeric value outside the declared
                    // members. It builds a pale cactus with the given HP, the same fallback used
                    // for unknown Cover and Traps subtypes.
                    iReturn = new HitObjects(sprites.Palecactus, HP, ObjPos, false, true, false, true, ref Events, ref gameTime);
                    break;
            }

            // May be the blank HitObjects from before the switch when a subtype went unmatched.
            // Callers receive an object either way, so an unknown subtype is not reported as an
            // error.
            return iReturn;
        }
    }
}
