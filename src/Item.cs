/*
 * Represents a pickup lying in the level. It is placed by its foot box and cannot be collected
 * until TurnOn. It can drop in from an elevation while fading in, and it is collected when the
 * player's foot collision overlaps it. Each constructor picks a sprite, keeps shared game
 * references and splits the spawn point into a fixed position plus the current movement track.
 * Update runs the fall, fade and depth each frame, then applies the effect chosen by ItemType;
 * some types stay in place when the player has no room. Draw shows the sprite with a translucent
 * shadow while Exists holds.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace JohnnyOutlaw
{
    class Item : HitObjects
    {
        /// <summary>
        /// Set by TurnOn and cleared on pickup; Draw and the pickup logic act only while it is
        /// true.
        /// </summary>
        public bool Exists;
        public ItemType ThisItem;
        public Player Johnny;
        private SpriteHolder Sprites;
        /// <summary>
        /// Game time 0.1 s after the frame the player's feet first overlap the item, recorded when
        /// pickupTimerSet becomes true.
        /// </summary>
        private double pickupTimer;
        private bool pickupTimerSet;
        /// <summary>
        /// When true, Update leaves Depth as it is instead of recomputing it from position.
        /// </summary>
        public bool fixedDepth = false;
        private bool falling;
        /// <summary>
        /// Elevation removed on each Update while falling, set by MakeFall.
        /// </summary>
        private double fallPerFrame;
        public Mastery TheMastery;
        /// <summary>
        /// The first constructor sets none of these three fields; mastery and quest pickups read
        /// them, so those items need the constructor that supplies them.
        /// </summary>
        private DialogueQueue Dialogues;
        private Interface theInterface;
        private GlobalEvent Quest;

        public Item()
        {
        }

        /// <summary>
        /// Chooses the sprite in the first constructor and the effect applied on pickup in Update.
        /// </summary>
        public enum ItemType
        {
            None,
            HP,
            Sarsaparilla,
            SmallGold,
            MediumGold,
            BigGold,
            BiggestGold,
            SecondGun,
            YummyFruit,
            Key,
            MapPiece,
            QuestItem,
            MasteryPiece,
            OffenseMastery,
            DefenseMastery,
            UtilityMastery
        }

        /// <summary>
        /// Picks the sprite by type: None uses the key sprite, and QuestItem and MasteryPiece use
        /// the utility horseshoe. Collision, kicking and alive start off, so the item cannot be
        /// collected until TurnOn.
        /// </summary>
        public Item(ItemType Type, ref SpriteHolder sprites, Vector2 pos, ref Player thePlayer, ref MyGameTime GTime, ref EventHolder events, Vector2 movementTrack)
        {
            Sprites = sprites;
            ThisItem = Type;
            switch (ThisItem)
            {
                case ItemType.HP: 
                    SpriteSheet = new MySprite(Sprites.Badge);
                    break;
                case ItemType.Sarsaparilla:
                    SpriteSheet = new MySprite (Sprites.Sarsaparilla);
                    break;
                case ItemType.SmallGold:
                    SpriteSheet = new MySprite(Sprites.MoneyBag);
                    break;
                case ItemType.MediumGold:
                    SpriteSheet = new MySprite(Sprites.MoneyBag);
                    break;
                case ItemType.BigGold:
                    SpriteSheet = new MySprite(Sprites.GoldBar);
                    break;
                case ItemType.BiggestGold:
                    SpriteSheet = new MySprite(Sprites.ThreeBar);
                    break;
                case ItemType.SecondGun:
                    SpriteSheet = new MySprite(Sprites.SecondGun);
                    break;
                case ItemType.YummyFruit:
                    SpriteSheet = new MySprite(Sprites.YummyFruit);
                    break;
                case ItemType.Key:
                    SpriteSheet = new MySprite(Sprites.Key);
                    break;
                case ItemType.None:
                    SpriteSheet = new MySprite(Sprites.Key);
                    break;
                case ItemType.MapPiece:
                    SpriteSheet = new MySprite(Sprites.JackMap);
                    break;
                case ItemType.OffenseMastery:
                    SpriteSheet = new MySprite(Sprites.HorseshoeOffense);
                    break;
                case ItemType.DefenseMastery:
                    SpriteSheet = new MySprite(Sprites.HorseshoeDefense);
                    break;
                case ItemType.UtilityMastery:
                    SpriteSheet = new MySprite(Sprites.HorseshoeUtility);
                    break;
                case ItemType.QuestItem:
                    SpriteSheet = new MySprite(Sprites.HorseshoeUtility);
                    break;
                case ItemType.MasteryPiece:
                    SpriteSheet = new MySprite(Sprites.HorseshoeUtility);
                    break;
            }
            Events = events;
            Johnny = thePlayer;
            gameTime = GTime;
            collision = false;
            isKickable = false;
            holdsItems = false;
            reflective = false;
            alive = false;
            HP = 0;
            MaxHP = 0;
            position = pos;
            origin = Vector2.Zero;
            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            // Shifts Y by the gap between the position and the foot box top, then the next two
            // lines move left by half the foot box width and up by half its height.
            position.Y += position.Y - (SpriteSheet.FootBox(position).Y);
            position.X = position.X - (SpriteSheet.FootBox(position).Width / 2);
            position.Y = position.Y - (SpriteSheet.FootBox(position).Height / 2);
            // FixedPosition keeps the placement without scrolling; adding movementTrack gives the
            // current position, and objectRect, the foot box there, is the area the player must
            // overlap.
            FixedPosition = position;
            position = position + movementTrack;
            lastposition = position;
            objectRect = SpriteSheet.FootBox(position);
            // Depth is taken at the sprite's bottom edge, so items lower on screen get the depth
            // of that row.
            Depth = Events.FindDepth(position.Y + SpriteSheet.Height);
            originalMovementTrack = Vector2.Zero;
            center = new Vector2((SpriteSheet.Width / 2) + position.X, (SpriteSheet.Height / 2) + position.Y);
            fadeTime = 1;
        }

        /// <summary>
        /// Quest pickup: uses the supplies sprite whatever Type is, and keeps the quest, dialogue
        /// queue and interface that a QuestItem pickup reads.
        /// </summary>
        public Item(ItemType Type, ref SpriteHolder sprites, Vector2 pos, ref Player thePlayer, ref MyGameTime GTime, ref EventHolder events, Vector2 movementTrack, ref Interface TheInterface, GlobalEvent TheQuest, ref DialogueQueue theDialogues)
        {
            Dialogues = theDialogues;
            theInterface = TheInterface;
            Quest = TheQuest;
            Sprites = sprites;
            ThisItem = Type;
            SpriteSheet = new MySprite(Sprites.Supplies);
            Events = events;
            Johnny = thePlayer;
            gameTime = GTime;
            collision = false;
            isKickable = false;
            holdsItems = false;
            reflective = false;
            alive = false;
            HP = 0;
            MaxHP = 0;
            position = pos;
            origin = Vector2.Zero;
            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            position.Y += position.Y - (SpriteSheet.FootBox(position).Y);
            position.X = position.X - (SpriteSheet.FootBox(position).Width / 2);
            position.Y = position.Y - (SpriteSheet.FootBox(position).Height / 2);
            FixedPosition = position;
            position = position + movementTrack;
            lastposition = position;
            objectRect = SpriteSheet.FootBox(position);
            Depth = Events.FindDepth(position.Y + SpriteSheet.Height);
            originalMovementTrack = Vector2.Zero;
            center = new Vector2((SpriteSheet.Width / 2) + position.X, (SpriteSheet.Height / 2) + position.Y);
            fadeTime = 1;
        }

        /// <summary>
        /// Mastery pickup: ThisItem and the horseshoe sprite come from the mastery's type (Offense,
        /// Defense or Utility), and the mastery is kept so pickup can unlock it.
        /// </summary>
        public Item(ref Mastery theMastery, ref DialogueQueue theDialogues, ref Interface TheInterface, ref SpriteHolder sprites, Vector2 pos, ref Player thePlayer, ref MyGameTime GTime, ref EventHolder events, Vector2 movementTrack)
        {
            Sprites = sprites;
            Dialogues = theDialogues;
            theInterface = TheInterface;
            TheMastery = theMastery;
            switch (theMastery.ThisMastery)
            {
                case Mastery.MasteryType.Offense:
                    ThisItem = ItemType.OffenseMastery;
                    SpriteSheet = new MySprite(Sprites.HorseshoeOffense);
                    break;
                case Mastery.MasteryType.Defense:
                    SpriteSheet = new MySprite(Sprites.HorseshoeDefense);
                    ThisItem = ItemType.DefenseMastery;
                    break;
                case Mastery.MasteryType.Utility:
                    SpriteSheet = new MySprite(Sprites.HorseshoeUtility);
                    ThisItem = ItemType.UtilityMastery;
                    break;
            }
            Events = events;
            Johnny = thePlayer;
            gameTime = GTime;
            collision = false;
            isKickable = false;
            holdsItems = false;
            reflective = false;
            alive = false;
            HP = 0;
            MaxHP = 0;
            position = pos;
            origin = Vector2.Zero;
            BGheight = events.BGheight();
            BGwidth = events.BGwidth();
            spriteWidth = SpriteSheet.Width;
            spriteHeight = SpriteSheet.Height;
            position.Y += position.Y - (SpriteSheet.FootBox(position).Y);
            position.X = position.X - (SpriteSheet.FootBox(position).Width / 2);
            position.Y = position.Y - (SpriteSheet.FootBox(position).Height / 2);
            FixedPosition = position;
            position = position + movementTrack;
            lastposition = position;
            objectRect = SpriteSheet.FootBox(position);
            Depth = Events.FindDepth(position.Y + SpriteSheet.Height);
            originalMovementTrack = Vector2.Zero;
            center = new Vector2((SpriteSheet.Width / 2) + position.X, (SpriteSheet.Height / 2) + position.Y);
            fadeTime = 1;
        }

        /// <summary>
        /// Sets both flags, because collection needs alive and Exists together.
        /// </summary>
        public void TurnOn()
        {
            Exists = true;
            alive = true;
        }

        /// <summary>
        /// Empty override; a collected item is marked with RemoveThis and alive instead.
        /// </summary>
        public override void SetDeath()
        {
            
        }
        /// <summary>
        /// Splits the drop evenly over frames. alphaPerFrame is taken from the current alpha before
        /// it is zeroed, so the fade climbs back to the starting value. E.g. elevation 60 over 20
        /// frames falls 3 per frame, and alpha 255 rises 12.75 per frame.
        /// </summary>
        public void MakeFall(int elevation, int frames)
        {
            falling = true;
            Elevation = elevation;
            fallPerFrame = (double)elevation / (double)frames;
            alphaPerFrame = (float)alpha / (float)frames;
            alpha = 0;
            cumulativeAlpha = 0;
        }

        public override void Update(Vector2 movementTrack)
        {
            // cumulativeAlpha is copied into alpha only while it is at most 255, so the byte cast
            // stays in range. When Elevation reaches zero, alpha snaps to 255 and the fall ends,
            // even if the fade has not finished.
            if (falling)
            {
                Elevation -= fallPerFrame;
                cumulativeAlpha += alphaPerFrame;
                if (cumulativeAlpha <= 255)
                {
                    alpha = (byte)Math.Round(cumulativeAlpha);
                }
                if (Elevation <= 0)
                {
                    alpha = 255;
                    Elevation = 0;
                    falling = false;
                }
            }
            lastposition = position;
            if(alive && Exists)
            {
                FadeIn();
                if(!fixedDepth)
                {
                    Depth = Events.FindDepth(position.Y+spriteHeight) + depthMod;
                }
                // The first frame the player's feet overlap a visible, faded-in item records the
                // time; stepping off clears the flag, so the next overlap records it again.
                if (alpha > 0 && !fadingIn && !pickupTimerSet && Johnny.FootCollision.Intersects(objectRect))
                {
                    pickupTimer = .1 + gameTime.totalSeconds;
                    pickupTimerSet = true;
                }
                else if(!Johnny.FootCollision.Intersects(objectRect))
                {
                    pickupTimerSet = false;
                }
                // Collection runs once fading is over and the recorded time is still ahead of game
                // time.
                if (!fadingIn && pickupTimerSet && pickupTimer > gameTime.totalSeconds)
                {
                    // Exists is cleared before the effect. Types that can be refused set it back
                    // and clear pickupTimerSet, so the time is recorded again on the next
                    // overlapping frame and the pickup is retried.
                    Exists = false;
                    switch (ThisItem)
                    {
                        case ItemType.HP:
                            // Refused at BadgesMax: at 3 of 3 badges the item stays.
                            if (Johnny.Badges < Johnny.BadgesMax)
                            {
                                Johnny.Badges++;
                                RemoveThis = true;
                                alive = false;
                            }
                            else
                            {
                                Exists = true;
                                pickupTimerSet = false;
                            }
                            break;
                        case ItemType.Sarsaparilla:
                            // AddItem decides whether there is room; on success the count is also
                            // raised here and HPrecovery is flagged.
                            if (Johnny.Inventory.AddItem(Johnny.Inventory.Sarsaparilla, 1))
                            {
                                Events.HPrecovery = true;
                                Johnny.Inventory.Sarsaparilla.CurrentAmount++;
                                RemoveThis = true;
                                alive = false;
                            }
                            else
                            {
                                Exists = true;
                                pickupTimerSet = false;
                            }
                            break;
                        // Gold values are 1, 5, 10 and 30 for small, medium, big and biggest; gold
                        // is never refused.
                        case ItemType.SmallGold:
                            Johnny.Money += 1;
                            RemoveThis = true;
                            alive = false;
                            break;
                        case ItemType.MediumGold:
                            Johnny.Money += 5;
                            RemoveThis = true;
                            alive = false;
                            break;
                        case ItemType.BigGold:
                            Johnny.Money += 10;
                            RemoveThis = true;
                            alive = false;
                            break;
                        case ItemType.BiggestGold:
                            Johnny.Money += 30;
                            RemoveThis = true;
                            alive = false;
                            break;
                        case ItemType.SecondGun:
                            // Same pattern as Sarsaparilla: refused when AddItem fails, and it
                            // also sets HPrecovery on success.
                            if (Johnny.Inventory.AddItem(Johnny.Inventory.DoubleGun, 1))
                            {
                                Events.HPrecovery = true;
                                Johnny.Inventory.DoubleGun.CurrentAmount++;
                                RemoveThis = true;
                                alive = false;
                            }
                            else
                            {
                                Exists = true;
                                pickupTimerSet = false;
                            }
                            break;
                        // Removed with no other effect in this method.
                        case ItemType.YummyFruit:
                            RemoveThis = true;
                            alive = false;
                            break;
                        case ItemType.Key:
                            // Adds a key and triggers the key jingle event.
                            Johnny.Keys++;
                            Events.KeyJingle.Trigger(Vector2.Zero, EnemyType.AxeMan);
                            RemoveThis = true;
                            alive = false;
                            break;
                        // Raises Keys like a key does, without the jingle.
                        case ItemType.MapPiece:
                            RemoveThis = true;
                            alive = false;
                            Johnny.Keys++;
                            break;
                        case ItemType.OffenseMastery:
                        case ItemType.DefenseMastery:
                        case ItemType.UtilityMastery:
                            // Unlocks the mastery passed to the third constructor, queues a
                            // dialogue naming it and triggers the thunder clap.
                            TheMastery.Locked = false;
                            Dialogues.Add(new InterfaceCommands(ref theInterface, 6, "New Mastery: " + TheMastery.Name, false));
                            Events.ThunderClap.Trigger(Vector2.Zero, EnemyType.KickNickle);
                            RemoveThis = true;
                            alive = false;
                            break;
                        case ItemType.QuestItem:
                            // Advances the phase first, so the dialogue shows the description of
                            // the new phase.
                            Quest.AdvancePhase();
                            Dialogues.Add(new InterfaceCommands(ref theInterface, 6, Quest.DescriptionList[Quest.Phase], false));
                            Events.ThunderClap.Trigger(Vector2.Zero, EnemyType.KickNickle);
                            RemoveThis = true;
                            alive = false;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Empty override; nothing is written for an item here.
        /// </summary>
        public override void Save()
        {
            
        }

        /// <summary>
        /// Draws nothing after pickup or before TurnOn. The shadow fills the foot box at alpha 100,
        /// at a depth 0.0002 above the item's.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            if(Exists)
            {
                base.Draw(spriteBatch);
                spriteBatch.Draw(Sprites.dropshadow, objectRect, null, new Color(255, 255, 255, 100), 0f, Vector2.Zero, SpriteEffects.None, Depth + .0002f);
            }
        }
    }
}
