/*
 * Models a game-world object that has a position, collision boxes, health, optional movement and
 * fade or fall effects, with two subclasses: an alarm that summons enemies and a door target that
 * can revive. Each frame, MovementTrackUpdate moves the object with the world scroll offset and
 * rebuilds its boxes. VelocityUpdate then steps a moving object, deals damage on contact and ends
 * by calling Update. Update refreshes depth and center, fires the death trigger and runs FadeOut.
 * The shared EventHolder supplies depth and level bounds, and MyGameTime drives every timer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JohnnyOutlaw
{
/// <summary>
/// Sorting with CompareTo puts objects flagged RemoveThis ahead of the rest.
/// </summary>
class HitObjects : GameObject, IComparable<HitObjects> 
    {

/// <summary>
/// No constructor here assigns ID, so it stays -1 unless set from outside.
/// </summary>
public int ID = -1;
/// <summary>
/// FadeOut sets this once a fade has run its full time; CompareTo orders on it.
/// </summary>
public bool RemoveThis;
/// <summary>
/// Height above the ground in pixels: Draw subtracts it from Y, and FallUpdate lowers it to zero.
/// </summary>
public double Elevation = 0;
public EventHolder Events;

public MySprite SpriteSheet;
public Texture2D sprite;

public Vector2 position;
/// <summary>
/// Position without the scroll offset; a static object is placed each frame at FixedPosition plus
/// movementTrack.
/// </summary>
public Vector2 FixedPosition;
public Vector2 lastposition;
/// <summary>
/// Last scroll offset a moving object has seen; MovementTrackUpdate shifts position by how much the
/// offset changed since then.
/// </summary>
public Vector2 originalMovementTrack;
/// <summary>
/// Scroll change applied in the latest MovementTrackUpdate, on each axis.
/// </summary>
public float xDistance;
public float yDistance;

/// <summary>
/// Per-substep step: VelocityUpdate applies it speed times a frame, so (1,0) with speed 4 moves 4
/// pixels right.
/// </summary>
public Vector2 velocity;
public Vector2 BonusVelocity;
public Platform onPlatform;
public Vector2 origin;

public bool bulletDepthflag;
public bool ignoreBullets;
public bool ignoreEnemyBullets;

public Vector2 center;
public int speed;

/// <summary>
/// MaxHP is set only by the sprite-sheet constructor and the subclasses; Update plays a death
/// animation only when it is above zero.
/// </summary>
public int HP;
public int MaxHP;

public bool invincible;
public bool reflective;
public bool reflectChangeType;
public Vector2 ChangeinPos;

public bool isColliding;
/// <summary>
/// Indicating the that enemy can hid player
/// </summary>
public bool isCover;
/// <summary>
/// Update and SetDeath set this when a cover object dies.
/// </summary>
public bool Crouchable;
public bool UsedAsCover;

public bool alive;
public bool undrawable;

public bool holdsItems;
public bool dropItem;

/// <summary>
/// When false, boxes are not moved in MovementTrackUpdate and movement skips hit tests.
/// </summary>
public bool collision;
public bool isUsable;
public bool Used;

public bool isKickable;
public bool isKicked;
public Vector2 KickVelocity;

public int Damage;
public bool isMoving;
public bool hasHit;
/// <summary>
/// While true a moving object passes through the player; VelocityUpdate clears it once movement
/// stops.
/// </summary>
public bool JohnnyCantCollide;
/// <summary>
/// Recomputed on each MovementTrackUpdate: true while the foot box overlaps the player's foot
/// collision box.
/// </summary>
public bool CantCollideJohnny;
public bool explodable;
public bool hasVelocity;
/// <summary>
/// fixedDestination holds the target without scroll; Destination is rebuilt from it each frame by
/// adding movementTrack.
/// </summary>
public bool hasDestination;
public Vector2 Destination;
public Vector2 fixedDestination;

/// <summary>
/// Level-select data; UseObject passes levelSelect to controls when Levelselector is set.
/// </summary>
int levelSelect = 0;
bool Levelselector;
Controls controls;
public List<Dialogue> dialogues;
public bool hasDialogues = false;
public DialogueQueue Dqueue;
public Vector2 kickPos;
public bool AutoKicked;

/// <summary>
/// Hitbox position is offset by HboxModX/HboxModY only in the modded or undrawable placement rule.
/// </summary>
public Rectangle Hitbox;
public int HboxModX;
public int HboxModY;
/// <summary>
/// Set by ModHitBox, ModFootBox and FillBoxes so the default, sprite-height based box placement is
/// skipped.
/// </summary>
public bool modded;

/// <summary>
/// Foot box, used for collisions between objects and with the player's feet.
/// </summary>
public Rectangle objectRect;
public int FboxModX;
public int FboxModY;

/// <summary>
/// Source rectangle in the texture; on death X moves to spriteWidth + 1 to show the second frame of
/// a two-frame texture.
/// </summary>
public Rectangle spriteRect;
public int spriteSheetScaleX;
public int spriteSheetScaleY;
public int spriteWidth;
public int spriteHeight;
public bool flatDepth;

public int BGheight;
public int BGwidth;
public float rotation;
public float rotationSpeed;
/// <summary>
/// FadeOut blinks this between 20 and 200; FadeIn blinks it between 20 and 120.
/// </summary>
public byte alpha = 255;
public float depthMod = 0;
public MyGameTime gameTime;
/// <summary>
/// fadeTimer is an absolute end time in gameTime seconds; fadeTime is a duration.
/// </summary>
public double fadeTimer;
public double fadeTime;
public bool fading;
public bool fadingIn;
public float alphaPerFrame;
public byte targetAlpha;
public float cumulativeAlpha;

public double FadeInterval;

/// <summary>
/// Fall fields are per-frame steps computed by SetFall on the assumption of 60 frames a second.
/// </summary>
public double scale;
public bool falling;
public double shadowAlpha;
public double shadowAlphaPerFrame;
public float scalePerFrame;
public double dropDistPerFrame;
public double cumulativeShadowAlpha;
public int CompareTo(HitObjects other)
        {
            // Removed objects sort before live ones: live vs removed gives 1, removed vs live
            // gives -1, and two of the same state give 0.
            if (RemoveThis == false && other.RemoveThis == true)
            {
                return 1;
            }
            else if ((RemoveThis && other.RemoveThis) || (RemoveThis == false && other.RemoveThis == false))
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }

/// <summary>
/// Builds the object from a copy of a sprite sheet, whose FootBox and HitBox later place the boxes.
/// </summary>
public HitObjects(MySprite objectSprite, int health, Vector2 pos, bool isInvincible, bool Cover, bool hasItems, bool Collision, ref EventHolder events, ref MyGameTime GameTime)
{
    SpriteSheet = new MySprite(objectSprite);
    gameTime = GameTime;
    HP = health;
    MaxHP = HP;
    position = pos;
    lastposition = position;
    FixedPosition = pos;
    invincible = isInvincible;
    reflective = false;
    alive = true;
    isCover = Cover;
    
    holdsItems = hasItems;
    collision = Collision;
    // Only invincible objects with positive health are kickable, for example health 1 with
    // isInvincible true.
    if (isInvincible && HP > 0)
    {
        isKickable = true;
    }

    origin = Vector2.Zero;

    BGheight = events.BGheight();
    BGwidth = events.BGwidth();
    Events = events;
    spriteWidth = SpriteSheet.Width;
    spriteHeight = SpriteSheet.Height;
    // Depth comes from the bottom of the foot box through Events.FindDepth, so draw order follows
    // where the object stands.
    Depth = Events.FindDepth(SpriteSheet.FootBox(position).Bottom);
    originalMovementTrack = Vector2.Zero;
    // Sprite widths are halved with integer division, so an odd width of 33 gives an offset of 16.
    center = new Vector2(SpriteSheet.Width / 2 + position.X, SpriteSheet.Height / 2 + position.Y);

    
}

/// <summary>
/// Builds the object from a plain texture holding two frames side by side; MaxHP is left at 0.
/// </summary>
public HitObjects(Texture2D objectSprite, int health, Vector2 pos, bool isInvincible, bool Cover, bool hasItems, bool Collision, ref EventHolder events, ref MyGameTime GameTime)
{
    
    gameTime = GameTime;
    sprite = objectSprite;
    HP = health;

    position = pos;
    lastposition = position;
    FixedPosition = pos;

    
    invincible = isInvincible;
    reflective = false;
    alive = true;
    isCover = Cover;
    
    holdsItems = hasItems;
    collision = Collision;
    if (isInvincible && HP > 0)
    {
        isKickable = true;
    }

    // With two frames across, a 128x64 texture gives a 64x64 frame.
    spriteSheetScaleX = 2;
    spriteSheetScaleY = 1;
    spriteWidth = sprite.Width / spriteSheetScaleX;
    spriteHeight = sprite.Height / spriteSheetScaleY;

    origin = Vector2.Zero;

    BGheight = events.BGheight();
    BGwidth = events.BGwidth();
    Events = events;

    Depth = Events.FindDepth(position.Y + spriteHeight);
    // The foot box starts at the top and is half the sprite's height; the next non-modded movement
    // update moves it down by spriteHeight / 2.
    objectRect.X = (int)position.X;
    objectRect.Y = (int)position.Y;
    objectRect.Width = spriteWidth;
    objectRect.Height = spriteHeight / 2;

    originalMovementTrack = Vector2.Zero;

    Hitbox.X = (int)position.X;
    // Hitbox starts 10% down and covers 70% of the height: for a 64-pixel sprite, Y + 6 and height
    // 44.
    Hitbox.Y = (int)position.Y + (int)(spriteHeight * .1);
    Hitbox.Width = spriteWidth;
    Hitbox.Height = (int)(spriteHeight * .7);

    spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);

    center = new Vector2(spriteWidth / 2 + position.X, spriteHeight / 2 + position.Y);
    

}

/// <summary>
/// HP 0 with invincible true means Update's death trigger never fires for this object.
/// </summary>
public HitObjects(Texture2D objectSprite, Vector2 pos, ref EventHolder events)
//This is for making reflective objects
{
    sprite = objectSprite;
    HP = 0;
    Events = events;
    reflective = true;
    invincible = true;

    holdsItems = false;
    collision = true;
    position = pos; 
    FixedPosition = pos;

    spriteSheetScaleX = 1;
    spriteSheetScaleY = 1;
    spriteWidth = sprite.Width / spriteSheetScaleX;
    spriteHeight = sprite.Height / spriteSheetScaleY;

    BGheight = events.BGheight();
    BGwidth = events.BGwidth();
    Depth = Events.FindDepth(position.Y + spriteHeight);

    objectRect.X = (int)position.X;
    objectRect.Y = (int)position.Y;
    objectRect.Width = spriteWidth;
    objectRect.Height = spriteHeight / 2;

    originalMovementTrack = Vector2.Zero;

    Hitbox.X = (int)position.X;
    Hitbox.Y = (int)position.Y + (int)(spriteHeight * .1);
    Hitbox.Width = spriteWidth;
    Hitbox.Height = (int)(spriteHeight * .7);

    spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);
}

/// <summary>
/// Invisible reflective blocker: both boxes equal Rect and no sprite size is set, so Draw shows
/// nothing.
/// </summary>
public HitObjects(Rectangle Rect, ref EventHolder events)
{
    undrawable = true;
    HP = 0;
    Events = events;
    reflective = true;
    invincible = true;

    holdsItems = false;
    collision = true;
    position = new Vector2(Rect.X, Rect.Y);
    FixedPosition = position;
    objectRect = Rect;
    Hitbox = Rect;

    originalMovementTrack = Vector2.Zero;
}

/// <summary>
/// Invisible invincible collision box; the zero offsets make MovementTrackUpdate keep both boxes at
/// position.
/// </summary>
public HitObjects(Vector2 pos, int width, int height)
{
    alive = true;
    invincible = true;

    reflective = false;
    holdsItems = false;
    collision = true;
    HP = 1;
    objectRect = new Rectangle((int)pos.X, (int)pos.Y, width, height);
    Hitbox = objectRect;
    HboxModX = 0;
    HboxModY = 0;

    FboxModX = 0;
    FboxModY = 0;

    spriteHeight = height;
    spriteWidth = width;

    position = pos;
    FixedPosition = pos;

    undrawable = true;
}

/// <summary>
/// Visible texture whose boxes are given their own size; non-modded updates then place the boxes
/// with the default offsets but keep this width and height.
/// </summary>
public HitObjects(Vector2 pos, Texture2D objectSprite, int width, int height)
{
    sprite = objectSprite;
    spriteSheetScaleX = 1;
    spriteSheetScaleY = 1;
    spriteWidth = sprite.Width / spriteSheetScaleX;
    spriteHeight = sprite.Height / spriteSheetScaleY;

    alive = true;
    invincible = true;

    reflective = false;
    holdsItems = false;
    collision = true;
    HP = 1;
    objectRect = new Rectangle((int)pos.X, (int)pos.Y, width, height);
    Hitbox = objectRect;
    HboxModX = 0;
    HboxModY = 0;

    FboxModX = 0;
    FboxModY = 0;

    spriteRect = new Rectangle(0, 0, spriteWidth, spriteHeight);

    position = pos;
    FixedPosition = pos;

    undrawable = false;
}

/// <summary>
/// Used by the subclasses, whose constructors set every field they need.
/// </summary>
public HitObjects()
{
}

/// <summary>
/// Offsets are applied on the next movement update: ModHitBox(4, 8, 20, 30) at position (100, 50)
/// gives Hitbox (104, 58, 20, 30).
/// </summary>
public void ModHitBox(int X, int Y, int W, int H)
{
    HboxModX = X;
    HboxModY = Y;
    Hitbox.Width = W;
    Hitbox.Height = H;
    modded = true;
}

public void ModFootBox(int X, int Y, int W, int H)
{
    FboxModX = X;
    FboxModY = Y;
    objectRect.Width = W;
    objectRect.Height = H;
    modded = true;
}

/// <summary>
/// Both boxes cover the full sprite; the stored offsets are left unchanged and still apply on later
/// updates.
/// </summary>
public void FillBoxes()
{
    modded = true;
    Hitbox = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight);
    objectRect = new Rectangle((int)position.X, (int)position.Y, spriteWidth, spriteHeight);
}

/// <summary>
/// Turns the object into a level selector that calls controls.SetLevel when used.
/// </summary>
public void makeUsable(int Level, Controls Controls)
{
    Levelselector = true;
    controls = Controls;
    isUsable = true;
    levelSelect = Level;
}

public void makeUsable()
{
    isUsable = true;
}

/// <summary>
/// The passed list replaces the fresh one at once, and the queue reference is kept for UseObject.
/// </summary>
public void makeUsable(List<Dialogue> dial, ref DialogueQueue queue)
{
    dialogues = new List<Dialogue>();
    isUsable = true;
    hasDialogues = true;
    dialogues = dial;
    Dqueue = queue;
}

/// <summary>
/// Used stays true only until the next Update, which clears it first.
/// </summary>
public virtual void UseObject()
{
    if (hasDialogues)
    {
        Dqueue.Add(dialogues);
    }
    if (Levelselector)
    {
        controls.SetLevel(levelSelect);
    }
    
    Used = true;
}

/// <summary>
/// Stores pos without scroll and places position at pos plus the scroll offset OMT, keeping the
/// previous spot in lastposition.
/// </summary>
public void SetPos(Vector2 pos, Vector2 OMT)
{
    FixedPosition = pos;
    lastposition = position;
    position = pos + OMT;
}

/// <summary>
/// Direction true moves along X, false along Y; destination is compared after adding OMT, for
/// example X 300, OMT.X -100, destination 150 gives 50 &lt; 300, so the velocity is (-1,0).
/// </summary>
public void AddDestination(Boolean Direction, int destination, int Speed, int damage, Vector2 OMT)
{
    Damage = damage;

    hasDestination = true;
    speed = Speed;
    if (Direction == true)
    {
        Destination = new Vector2(destination, position.Y - OMT.Y);
        if (destination + OMT.X > position.X)
        {
            AddVelocity(speed, 1, 0, 0f, OMT);
        }
        else if (destination + OMT.X < position.X)
        {
            AddVelocity(speed, -1, 0, 0f, OMT);
        }
    }
    else if (Direction == false)
    {
        Destination = new Vector2(position.X - OMT.X, destination);
        if (destination + OMT.Y > position.Y)
        {
            AddVelocity(speed, 0, 1, 0f, OMT);
        }
        else if (destination + OMT.Y < position.Y)
        {
            AddVelocity(speed, 0, -1, 0f, OMT);
        }
    }
    // If the object already sits on the target, no velocity is set but hasDestination stays true.
    fixedDestination = Destination;
    
}

/// <summary>
/// Records where the kick came from; Update clears isKicked on its next run.
/// </summary>
public void AutoKick(Vector2 kickpos)
{
    kickPos = kickpos;
    AutoKicked = true;
    isKicked = true;
}

/// <summary>
/// Sets a unit step plus speed and rotation; a nonzero rotation moves the draw origin to the
/// sprite's middle so it spins about its center.
/// </summary>
public void AddVelocity(int Speed, int xVelocity, int yVelocity, float rotate, Vector2 OMT)
{
    speed = Speed;
    
    isMoving = true;
    hasVelocity = true;
    originalMovementTrack = OMT;

    if (rotate != 0)
    {
        origin.X = spriteWidth / 2;
        origin.Y = spriteHeight / 2;
    }
    rotationSpeed = rotate;
    velocity = new Vector2(xVelocity, yVelocity);
}


/// <summary>
/// Without velocity the object is pinned to FixedPosition plus movementTrack. With velocity it is
/// shifted by the change in scroll: a track going from (0,0) to (-5,0) gives xDistance 5 and moves
/// X left by 5.
/// </summary>
public void MovementTrackUpdate(Vector2 movementTrack, ref Player Johnny)
{
    if (hasVelocity == false)
    {
        position = (movementTrack + FixedPosition);
        
    }
    else
    {
        xDistance = originalMovementTrack.X - movementTrack.X;
        yDistance = originalMovementTrack.Y - movementTrack.Y;

        originalMovementTrack.X = movementTrack.X;
        originalMovementTrack.Y = movementTrack.Y;

        position.X = position.X - xDistance;
        position.Y = position.Y - yDistance;
        lastposition.X = lastposition.X - xDistance;
        lastposition.Y = lastposition.Y - yDistance;
    }

    // Texture objects pick one of three placements: boxes equal at position, the default offsets,
    // or the stored offsets; sprite-sheet objects take both boxes from MySprite.
    if (SpriteSheet == null)
    {
        if (reflectChangeType)
        {
            objectRect.X = (int)position.X;
            objectRect.Y = (int)position.Y;
            Hitbox = objectRect;
        }
        else if (undrawable == false && modded == false && collision == true)
        {
            objectRect.X = (int)position.X;
            objectRect.Y = (int)position.Y + spriteHeight / 2;
            Hitbox.X = (int)position.X;
            Hitbox.Y = (int)position.Y + (int)(spriteHeight * .1);
        }
        else if (collision == true)
        {
            objectRect.X = (int)position.X + FboxModX;
            objectRect.Y = (int)position.Y + FboxModY;
            Hitbox.X = (int)position.X + HboxModX;
            Hitbox.Y = (int)position.Y + HboxModY;
        }
    }
    else
    {
        objectRect = SpriteSheet.FootBox(position);
        Hitbox = SpriteSheet.HitBox(position);
    }
    if (collision == true)
    {
        if (objectRect.Intersects(Johnny.FootCollision))
        {
            CantCollideJohnny = true;
        }
        else
        {
            CantCollideJohnny = false;
        }
    }

}

/// <summary>
/// Runs the moving part of a frame: rotate, check arrival or wrap around the level, step with hit
/// tests, then call Update.
/// </summary>
public virtual void VelocityUpdate(Vector2 movementTrack, ref List<Enemies> Enemies, ref List<HitObjects> Hitobjects, ref Player Johnny)
{
    rotation += rotationSpeed;
    if (hasDestination == true)
    {
        // Arrival is tested once the remaining distance on both axes fits within one frame's
        // travel: with velocity (1,0), speed 4, X 100 and target X 102, 4 >= 2 stops the object
        // where it is.
        Destination = fixedDestination + movementTrack;
        if ((Math.Abs(velocity.X * speed) >= Math.Abs(Destination.X - position.X)) && (Math.Abs(velocity.Y * speed) >= Math.Abs(Destination.Y - position.Y)))
        {
            isMoving = false;
            velocity = Vector2.Zero;
            hasDestination = false;
        }
    }
    else
    {
        // Without a destination the object wraps around the level, only one axis per frame: with
        // BGwidth 800 and moving right, X 801 becomes -800.
        if (position.X > BGwidth && velocity.X > 0)
        {
            position.X = -BGwidth;
        }
        else if (position.X < 0 && velocity.X < 0)
        {
            position.X = BGwidth;
        }
        else if (position.Y > BGheight && velocity.Y > 0)
        {
            position.Y = -BGheight;
        }
        else if (position.Y < 0 && velocity.Y < 0)
        {
            position.Y = BGheight;
        }
    }
            
            
    if (collision == true && velocity != Vector2.Zero)
       {
                hasHit = false;
        

                // Steps one velocity unit at a time, up to speed times, rebuilding the boxes and
                // testing hits after each step.
                for (int i = 0; i < speed; i++)
                {
                    position.X = position.X + velocity.X;
                    position.Y = position.Y + velocity.Y;

                    // Uses the same placement as MovementTrackUpdate's texture rules, including
                    // for sprite-sheet objects.
                    if (undrawable == false && modded == false)
                    {
                        objectRect.X = (int)position.X;
                        objectRect.Y = (int)position.Y + spriteHeight / 2;
                        Hitbox.X = (int)position.X;
                        Hitbox.Y = (int)position.Y + (int)(spriteHeight * .1);
                    }
                    else
                    {
                        objectRect.X = (int)position.X + FboxModX;
                        objectRect.Y = (int)position.Y + FboxModY;
                        Hitbox.X = (int)position.X + HboxModX;
                        Hitbox.Y = (int)position.Y + HboxModY;
                    }


                    // Every enemy overlapped in a step takes Damage and is stopped, and this
                    // object loses 1 HP for each one.
                    foreach (Enemies p in Enemies)
                    {
                        if (isMoving == true && p.CantCollide == false && objectRect.Intersects(p.CollisionRect))
                        {
                            hasHit = true;
                            p.HP = p.HP - Damage;
                            p.velocity = Vector2.Zero;
                            HP--;
                        }
                        
                    }
                    foreach (HitObjects h in Hitobjects)
                    {
                        // Skips itself; each other colliding object it overlaps takes Damage and
                        // costs this object 1 HP.
                        if ((isMoving == true) && (h != this) && (h.collision == true) && (objectRect.Intersects(h.objectRect)))
                        {
                            hasHit = true;
                            HP--;
                            h.HP = h.HP - Damage;
                        }
                    }

                    if (isMoving == true && JohnnyCantCollide == false && objectRect.Intersects(Johnny.FootCollision))
                    {
                        hasHit = true;
                        HP--;
                        Johnny.HP = Johnny.HP - Damage;
                    }

                    // All three tests run before this check, so several hits in one step all
                    // apply; the last step is then undone and movement ends.
                    if (hasHit == true)
                    {
                        position.X = position.X - velocity.X;
                        position.Y = position.Y - velocity.Y;

                        velocity = Vector2.Zero;
                        isMoving = false;
                        hasDestination = false;
                        break;
                    }

                }
            }
            else if (velocity != Vector2.Zero)
            {
                // Without collision the whole frame's travel, velocity times speed, is applied at
                // once.
                position += velocity * speed;
            }
    if (isMoving == false && JohnnyCantCollide == true)
    {
        JohnnyCantCollide = false;
    }
        
    // Update runs last so depth, center and the death check use the position after moving.
    Update(movementTrack);
}

/// <summary>
/// Per-frame state refresh; subclasses that override it without calling base skip the fade and
/// death logic.
/// </summary>
public virtual void Update(Vector2 movementTrack)
{
    Used = false;
    
    if (undrawable == false)
    {
        // depthMod is subtracted from the computed depth, and flatDepth forces .99 instead.
        Depth = Events.FindDepth(position.Y + spriteHeight)-depthMod;
        if (flatDepth)
        {
            Depth = .99f;
        }
    }

            // Runs on every frame after death, keeping fading on; FadeOut reads fadeTime only when
            // the fade starts.
            if (holdsItems && alive == false)
            {
                
                fadeTime = 1.5;
                fading = true;
                Depth = .99f;
            }
                
            lastposition = position;
            center.X = position.X + spriteWidth / 2;
            center.Y = position.Y + spriteHeight / 2;
                        

            // Fires once, since alive becomes false; invincible objects never die here.
            if (alive == true && invincible == false && HP <= 0) //Death Trigger
            {
                alive = false;

                if (SpriteSheet != null && MaxHP > 0)
                {
                    SpriteSheet.Animate(1, false);
                    SpriteSheet.SetDefaultImage(SpriteSheet.spriteSheetScaleX, SpriteSheet.spriteSheetScaleY);

                }
                if (isCover == true)
                {
                    Crouchable = true;
                }
                // For a 64-pixel frame the source X becomes 65, just past the first frame.
                spriteRect.X = spriteWidth + 1;
                if (holdsItems == true)
                {
                    dropItem = true;
                    collision = false;
                }
            }

            if (isKicked)
            {
                isKicked = false;
            }
            
            FadeOut();
}

        public void FadeOut()
        {

            // Waits for any sprite-sheet animation to finish. Alpha 255 marks the first call: the
            // end time is set and alpha becomes 254 so this setup does not repeat. After that
            // alpha toggles every 0.1 s (254 to 20, then 200 and 20), so 1.5 s gives about 15
            // toggles before RemoveThis.
            if (fading && (SpriteSheet == null || !SpriteSheet.isAnimating))
            {
                if (alpha == 255)
                {
                    fadeTimer = fadeTime + gameTime.totalSeconds;
                    FadeInterval = gameTime.totalSeconds + .1;
                    alpha = 254;
                }

                if (FadeInterval <= gameTime.totalSeconds)
                {
                    if (alpha == 20)
                    {
                        alpha = 200;
                    }
                    else alpha = 20;
                    FadeInterval = gameTime.totalSeconds + .1;
                }
                if (fadeTimer <= gameTime.totalSeconds)
                {
                    RemoveThis = true;
                }
            }
        }

        public void FadeIn()
        {
            // Starts when alpha is 0, and needs fadingIn and fadeTime set from outside; it blinks
            // 20/120 every 0.1 s, then settles at 255.
            if (fadingIn)
            {
                if (alpha == 0)
                {
                    fadeTimer = fadeTime + gameTime.totalSeconds;
                    alpha = 20;
                }
                                
                if (FadeInterval <= gameTime.totalSeconds)
                {
                    if (alpha == 20)
                    {
                        alpha = 120;
                    }
                    else alpha = 20;
                    FadeInterval = gameTime.totalSeconds + .1;
                }
                
                if (fadeTimer <= gameTime.totalSeconds)
                {
                    fadingIn = false;
                    alpha = 255;
                }
            }
        }

        /// <summary>
        /// Linear fade at an assumed 60 frames a second: alpha 255 to target 0 over 2 s gives 255 /
        /// 2 / 60 = 2.125 per frame; the gameTime parameter hides the field.
        /// </summary>
        public void StartFade(byte TargetAlpha, double time, double gameTime)
        {
            fadeTimer = time + gameTime;
            alphaPerFrame = (float)((alpha - TargetAlpha) / time / 60); 
            targetAlpha = TargetAlpha;
            cumulativeAlpha = alpha;
        }

        /// <summary>
        /// Steps are subtracted from the float cumulativeAlpha so fractions add up; once the end
        /// time passes, alpha snaps to the target and the fade stops.
        /// </summary>
        public void Fade(double gameTime)
        {
            if (alphaPerFrame != 0)
            {
                if (gameTime < fadeTimer)
                {
                    cumulativeAlpha -= alphaPerFrame;
                    alpha = (byte)cumulativeAlpha;
                }
                else
                {
                    alpha = targetAlpha;
                    alphaPerFrame = 0;
                }

            }

        }


        /// <summary>
        /// Forces death without HP reaching zero and with no death animation; single-frame sheets
        /// get default image (1,1), others (4,2).
        /// </summary>
        public virtual void SetDeath()
        {
            alive = false;

            if (SpriteSheet != null && SpriteSheet.spriteSheetScaleX == 1 && SpriteSheet.spriteSheetScaleY == 1)
            {

                SpriteSheet.SetDefaultImage(1, 1);
            }
            else if (SpriteSheet != null)
            {
                SpriteSheet.SetDefaultImage(4, 2);
            }
            if (isCover == true)
            {
                Crouchable = true;
            }
            spriteRect.X = spriteWidth + 1;
            if (holdsItems == true)
            {
                dropItem = true;
                collision = false;
            }
        }
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            // DrawThis tests the object's rectangle from position to position plus sprite size
            // before any drawing.
            if (DrawThis(position, new Vector2(position.X + spriteWidth, position.Y + spriteHeight)))
            {
                if (SpriteSheet != null)
                {
                    SpriteSheet.alpha = alpha;
                    // Sprite sheets draw at a rounded position lifted by Elevation; plain textures
                    // draw at the raw position with spriteRect as the source.
                    SpriteSheet.Draw(new Vector2((float)Math.Round(position.X), (float)Math.Round(position.Y - Elevation)), Depth, rotation, origin, spriteBatch, gameTime.totalSeconds);
                }
                else if (undrawable == false)
                {
                    spriteBatch.Draw(sprite, position, spriteRect, new Color(255, 255, 255, (int)alpha), rotation, origin, 1, SpriteEffects.None, Depth);
                }
            }
        }
/// <summary>
/// Does nothing here; subclasses may override it.
/// </summary>
public virtual void Reset(Vector2 movementTrack)
{
   
}

/// <summary>
/// Plays animation 0 once, so it needs a sprite sheet.
/// </summary>
public virtual void HitAnimate()
{
    SpriteSheet.Animate(0, false);
}

public virtual void Save()
{
}

/// <summary>
/// Per-frame steps are the change divided by FallTime and by 60. The Alarm's call (300 to 0 over
/// 1.3 s, alpha 0 to 255, scale 2 to 1) gives about -3.85 elevation, +3.27 alpha and -0.0128 scale
/// a frame.
/// </summary>
public void SetFall(double StartingElevation, double EndingElevation, double FallTime, double startScale, double endScale, byte startAlpha, byte endAlpha, byte startShadowAlpha, byte endShadowAlpha)
{   
    falling = true;
    Elevation = StartingElevation;
    dropDistPerFrame = (EndingElevation - StartingElevation) / FallTime / 60;

    alpha = startAlpha;
    shadowAlpha = startShadowAlpha;
    cumulativeAlpha = startAlpha;
    cumulativeShadowAlpha = startShadowAlpha;
    alphaPerFrame = (float)((endAlpha - startAlpha) / FallTime / 60);
    shadowAlphaPerFrame = (endShadowAlpha - startShadowAlpha) / FallTime / 60;


    float scaleChange = (float)(endScale - startScale);
    scalePerFrame = (float)(scaleChange / FallTime / 60);

    // Passes the gap between startScale and the scale field, then stores startScale in that field.
    SpriteSheet.ChangeScale((float)(startScale - scale));
   
    scale = (float)startScale;    
}

public void FallUpdate()
{
    
    // Active while above ground; falling is never cleared, so Elevation reaching 0 is what ends
    // it.
    if (Elevation > 0 && falling)
    {
        Elevation = Elevation + dropDistPerFrame;
        // The scale field is advanced only while it is above 1.
        if (scale > 1)
        {
            scale += scalePerFrame;
        }
        // Alpha is clamped to 0..255 and shadowAlpha to 0..150; a clamped frame leaves the
        // cumulative value unchanged.
        if (alpha + alphaPerFrame > 255)
        {
            alpha = 255;
        }
        else if (alpha + alphaPerFrame < 0)
        {
            alpha =  0;
        }
        else
        {
            cumulativeAlpha += alphaPerFrame;
            alpha = (byte)cumulativeAlpha;
        }
        if (shadowAlpha + shadowAlphaPerFrame > 150)
        {
            shadowAlpha = 150;
        }
        else if (shadowAlpha + shadowAlphaPerFrame < 0)
        {
            shadowAlpha = 0;
        }
        else
        {
            cumulativeShadowAlpha += shadowAlphaPerFrame;
            shadowAlpha = (byte)cumulativeShadowAlpha;
        }


        // Landing snaps to alpha 255, shadow 150 and scale 1 whatever end values SetFall was
        // given.
        if (Elevation <= 0)
        {
            alpha = 255;
            shadowAlpha = 150;
            Elevation = 0;
            scale = 1;
        }
        // The scale step goes to the sprite sheet on every active frame, the landing frame
        // included.
        SpriteSheet.ChangeScale(scalePerFrame);
        SpriteSheet.alpha = alpha;
    }
}

}

/// <summary>
/// Triggered by use or by an alerted guard reaching it; after a delay it adds its enemies to the
/// level, dropping them from the sky.
/// </summary>
class Alarm : HitObjects
{
    /// <summary>
    /// AlarmedEnemies are held back until the summon, then appended to theEnemies, the level's
    /// enemy list.
    /// </summary>
    List<Enemies> AlarmedEnemies;
    List<Enemies> theEnemies;
    bool triggered = false;
    public bool alreadyTriggered = false;
    /// <summary>
    /// The guard that runs to the alarm once alerted.
    /// </summary>
    Enemies Enemy;
    /// <summary>
    /// A duration until the trigger, then rewritten as the absolute summon time.
    /// </summary>
    double SummonDelay;
    bool summonTimeSet = false;
    float CircleRotation;
    MySprite CircleSprite;
    bool DrawCircle = true;

    /// <summary>
    /// Built like the sprite-sheet constructor but with HP 1, invincible and usable; depth comes
    /// from the sprite's bottom edge.
    /// </summary>
    public Alarm(MySprite objectSprite, ref SpriteHolder Sprites, Vector2 pos, ref List<Enemies> TheEnemies, List<Enemies> AlarmEnemies, ref EventHolder events, ref MyGameTime GameTime, double summonDelay)
    {
        AlarmedEnemies = AlarmEnemies;
        theEnemies = TheEnemies;
        CircleSprite = Sprites.AlarmCircle;

        SpriteSheet = new MySprite(objectSprite);
        SummonDelay = summonDelay;
        gameTime = GameTime;
        HP = 1;
        MaxHP = HP;
        position = pos;
        lastposition = position;
        FixedPosition = pos;


        invincible = true;
        reflective = false;
        alive = true;
        isCover = false;

        holdsItems = false;
        collision = true;

        origin = Vector2.Zero;

        BGheight = events.BGheight();
        BGwidth = events.BGwidth();
        Events = events;
        spriteWidth = SpriteSheet.Width;
        spriteHeight = SpriteSheet.Height;
        Depth = Events.FindDepth(position.Y + SpriteSheet.Height);
        originalMovementTrack = Vector2.Zero;
        center = new Vector2(SpriteSheet.Width / 2 + position.X, SpriteSheet.Height / 2 + position.Y);

        isUsable = true;
    }
    /// <summary>
    /// Only arms the trigger and clears isUsable; the base dialogue, level and Used handling is not
    /// run.
    /// </summary>
    public override void UseObject()
    {
        if (!triggered)
        {
            triggered = true;
            isUsable = false;
        }
    }
    public void AddEnemy(ref Enemies theEnemy)
    {
        Enemy = theEnemy;
    }

    public override void Update(Vector2 movementTrack)
    {
        // Base logic first, then the guard run, trigger and summon steps, in that order.
        base.Update(movementTrack);
        if (!triggered && Enemy != null && Enemy.alerted == true && Enemy.HP > 0)
        {
            // Each frame the alerted, living guard is held off its normal path and sent to the
            // alarm's center, and it triggers the alarm within 80 pixels.
            Enemy.NormalMoveStop = true;
            Enemy.MoveStart(center);
            if (Vector2.Distance(Enemy.center, center) < 80)
            {
                triggered = true;
                
                Enemy.NormalMoveStop = false;
                Enemy.velocity = Vector2.Zero;
            }
        }
        // alreadyTriggered keeps this one-shot: the circle hides, the summon time is fixed and the
        // alarm animation loops.
        if (triggered && !alreadyTriggered)
        {
            
            DrawCircle = false;
            summonTimeSet = true;
            SummonDelay = gameTime.totalSeconds + SummonDelay;
            alreadyTriggered = true;
            SpriteSheet.Animate(0, true);
            SpriteSheet.SetDefaultImage(SpriteSheet.spriteSheetScaleX, 1);
            Events.Alarm = 3;
        }
        // summonTimeSet is cleared at once, so the enemies are added only once. Each one falls
        // from elevation 300 to 0 over 1.3 s, shrinking from scale 2 to 1 and fading in.
        if (summonTimeSet && gameTime.totalSeconds >= SummonDelay)
        {
            SpriteSheet.StopAnimation();
            summonTimeSet = false;
            theEnemies.AddRange(AlarmedEnemies);
            foreach (Enemies E in AlarmedEnemies)
            {
                E.SetFall(300, 0, 1.3, 2.0, 1.0, 0, 255, 0, E.shadowAlpha);
            }
        }
    }
    public override void Draw(SpriteBatch spriteBatch)
    {
        base.Draw(spriteBatch);
        if (DrawCircle)
        {
            // Rotation grows 0.05 each Draw call, so the spin rate follows the draw rate; the
            // circle is centered on the alarm.
            CircleRotation += .05f;
            CircleSprite.Draw(new Vector2(center.X - CircleSprite.Width / 2, center.Y - CircleSprite.Height/2), Depth, CircleRotation, new Vector2(CircleSprite.Width/2, CircleSprite.Height/2), spriteBatch, gameTime.totalSeconds);
        }
    }
}
/// <summary>
/// A target that dies on one hit and, unless revivetime is 0 or permanentDeath is set, comes back
/// after revivetime seconds.
/// </summary>
class DoorTarget : HitObjects
{
    /// <summary>
    /// reviveTimer is an absolute gameTime; revivetime is the delay in seconds.
    /// </summary>
    double reviveTimer;
    double revivetime;
    bool revivetimerset = false;
    public bool permanentDeath = false;
public DoorTarget(MySprite objectSprite, double deathTime, Vector2 pos, ref EventHolder events, ref MyGameTime GameTime)
{
    SpriteSheet = new MySprite(objectSprite);
    revivetime = deathTime;
    gameTime = GameTime;
    HP = 1;
    MaxHP = HP;
    position = pos;
    lastposition = position;
    FixedPosition = pos;

    
    invincible = false;
    reflective = false;
    alive = true;
    isCover = false;
    
    holdsItems = false;
    collision = true;
    // Enemy bullets pass this target; after death ignoreBullets is set as well.
    ignoreEnemyBullets = true;

    origin = Vector2.Zero;

    BGheight = events.BGheight();
    BGwidth = events.BGwidth();
    Events = events;
    spriteWidth = SpriteSheet.Width;
    spriteHeight = SpriteSheet.Height;
    Depth = Events.FindDepth(position.Y + SpriteSheet.Height);
    originalMovementTrack = Vector2.Zero;
    center = new Vector2(SpriteSheet.Width / 2 + position.X, SpriteSheet.Height / 2 + position.Y);
    SpriteSheet.Animate(0, true);
    // Random.Next(3) gives 0, 1 or 2, so the idle animation varies between doors.
    SpriteSheet.FrameCode = Events.RandomGenerator.Next(3);

    
}

public DoorTarget()
{
}

/// <summary>
/// Replaces the base Update without calling it, so no fading, no Used reset and no center refresh
/// happen here.
/// </summary>
public override void Update(Vector2 movementTrack)
{
    Depth = Events.FindDepth(position.Y + spriteHeight);
    lastposition = position;

    if (alive) 
    {
        // Death plays animation 1 once, switches the default image row to 2 and, when a delay is
        // set, starts the revive timer.
        if (HP <= 0) //Death Trigger
        {
            SpriteSheet.Animate(1, false);
            SpriteSheet.SetDefaultImage(SpriteSheet.spriteSheetScaleX, 2);
            if (revivetime != 0)
            {
                revivetimerset = true;
                reviveTimer = gameTime.totalSeconds + revivetime;
            }
            alive = false;
            ignoreBullets = true;
        }
        else
        {
            // Restarts the idle loop whenever it has stopped.
            if (!SpriteSheet.isAnimating)
            {
                SpriteSheet.Animate(0, true);
            }
        }
    }
    else
    {
        // Revival restores full HP and collision and plays the death animation backwards.
        if (!permanentDeath && revivetimerset && reviveTimer <= gameTime.totalSeconds)
        {
            ignoreBullets = false;
            revivetimerset = false;
            alive = true;
            collision = true;
            HP = MaxHP;
            SpriteSheet.ReverseAnimate(1, false);
            SpriteSheet.SetDefaultImage(1, 1);
        }
    }
}

/// <summary>
/// Adds nothing to the base Draw.
/// </summary>
public override void Draw(SpriteBatch spriteBatch)
{
    base.Draw(spriteBatch);
}
}
}
