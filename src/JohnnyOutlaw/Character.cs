/*
 * Declares the game's shared enums: speaking characters and their emotions, enemy kinds, icon
 * kinds, screens, shop items, turret kinds and usable items. None sets explicit values, so each
 * member's number is its position in the list, starting at zero. Inserting or reordering members
 * therefore shifts every later value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace JohnnyOutlaw
{
    /// <summary>
    /// Eighteen members, numbered from Johnny as 0 to GreenAgent as 17.
    /// </summary>
    public enum Character { Johnny, Bandit, George, Pepe, Lucy, Unknown, Gunsmith, Macleane, Blood, Rocinante, RedBandit, Soldier, Samson, Nosepierre, Jack, Agent, Sassoon, GreenAgent };

    public enum Emotion { Normal, Happy, Angry, Worried, Thoughtful };

    public enum EnemyType { LongRange, Gunslinger, Thug, Bushwhacker, Hostage, Coyote, Puncher, AxeMan, BadCactus, Eagle, Bat, Pasqual, BombAgent, SittingDuck, TriggerHappy, KnifeAgent, KidVengeance, Samurai, Rifleman,
        PrancinRick, StoppinSal, KickNickle, BigTex, HorseCircleGunner, HorseWallGunner, SuperBanditoJoe, SuperDancinDick, Skeleton, ChubbyDuncan};

    public enum IconType { UseMark, HostageMark, PlungerMark, KickMark, DuckMark, StunMark, AlertMark, SoundAlertMark, TalkIcon, TargettedMark, FailTargettedMark, RedArrow, QuestAvailable,
        QuestAccepted, QuestCompleted, EnemyHostageMark, MoneyMark};

    /// <summary>
    /// Twenty-four members across both lines, from Start as 0 to TrainHeist as 23; Saloon, the
    /// first on the second line, is 14.
    /// </summary>
    public enum Screens { Start, Map, Death, Trickshot, Wanted, DesertShootout, GoingToTown, BankHeist, FortTalon, BoneOrchard, Pricky, TestArena, CoyoteCanyon,  TestTopDownShooter,  
        Saloon, TradingPost, Rustlers, Bountyhunt, Gunners, Jacksons, Town, IntroCine, DesertHideout, TrainHeist};

    public enum ShopItemType { SecondGun, NewBoots, Badge, Sarsaparilla };


    public enum TurretType { Turret };

    /// <summary>
    /// Separate from ShopItemType, although both have a sarsaparilla member.
    /// </summary>
    public enum UsableType{ beartrap, doublegun, sarsaparilla};
}
