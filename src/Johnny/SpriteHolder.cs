/*
 * Loads every font, texture and sprite object the game draws with, in one pass over a single
 * ContentManager, and keeps them in public fields that other code reads directly. Plain images are
 * stored as Texture2D. Objects that need more are wrapped in MySprite, built from a loaded
 * texture, two integers, a float, three Rectangles, a trailing double or float and, for a few
 * props, a SoundEvent.SoundSet. A TileLoader sharing the same ContentManager is created first. All
 * loading happens in the constructor, so the holder must be fully built before any field is read.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace JohnnyOutlaw
{
    /// <summary>
    /// Has no methods besides its constructor. Each field is assigned during construction and
    /// nothing in this class assigns it afterwards, so after construction the object works as a
    /// read-only registry of loaded assets.
    /// </summary>
    class SpriteHolder
    {
        /// <summary>
        /// Raw textures with no MySprite wrapper. They are loaded from the Sprite folder in the
        /// constructor, next to the mastery icons rather than next to the Bomb sprite.
        /// </summary>
        public Texture2D BombIcon, BombOutline;
        /// <summary>
        /// BarSkull holds the image loaded from the asset Sprite\CowSkull2, not from an asset named
        /// after the field. MyBarSkull on the next declaration is constructed from this same field,
        /// so BarSkull must be loaded before MyBarSkull is built.
        /// </summary>
        public Texture2D BarSkull;
        public MySprite MyBarSkull;
        /// <summary>
        /// Receives the same ContentManager as every Load call below. It is constructed before any
        /// asset is loaded here.
        /// </summary>
        public TileLoader TileLoader;
        /// <summary>
        /// These are the only two SpriteFont loads in the class. MyFont and LevelNameFont sit at
        /// the content root with no folder prefix.
        /// </summary>
        public SpriteFont spriteFont, spriteFontLevelName;
        /// <summary>
        /// Full-screen backgrounds and small screen icons, all loaded from the Backgrounds folder.
        /// Map comes from its Map subfolder.
        /// </summary>
        public Texture2D SaveFile, NewSave, Map, DeathScreen, VictoryScreen, BoyDeathScreen, BoyVictoryScreen,
            StatScreenBG, RatingStar, UnlockIcon, LockIcon;
        /// <summary>
        /// Map-screen images, all from Backgrounds\Map. Several asset names differ from the field
        /// names, so search the content folder by asset string. LonesomeCactusJunction loads
        /// LonesomeCactus, CPIcon loads CPicon, OptionalIcon loads OptionalLevel and
        /// StonespineGulch loads stonespine.
        /// </summary>
        public Texture2D MapJohnny, LonesomeCactusJunction, CoyoteCanyon, TwentyMile,
            CactusPatch, StonespineGulch,
            CPIcon, TownIcon, OptionalIcon, BountyIcon, LocationName;
        /// <summary>
        /// These load from Backgrounds. The related border, locked and new mastery images in the
        /// next group load from Sprite\Interface instead.
        /// </summary>
        public Texture2D MasteryIcon, MasteryCheck, FistMastery, GunMastery, SpeedMastery;
        /// <summary>
        /// Interface textures, mostly from Sprite\Interface. StoreGunsmith and ShopInterface come
        /// from the Dialogues folder.
        /// </summary>
        public Texture2D Button, SmallButton, BackButton, UpButton, DownButton,
            ShopInterface, StoreGunsmith, 
            MissionBoard, MissionSubBoard,
            ControlBox, OffenseBorder, DefenseBorder, UtilityBorder, LockedMastery, NewMastery;
        /// <summary>
        /// Dialogue portraits, all from the Dialogues folder. Some assets carry other names than
        /// their fields. JohnnyTalkboxWorried loads JohnnyTalkIconSurprise, JohnnyTalkboxThoughtful
        /// loads JohnnyTalkIconThink, GeorgeTalkboxWorried loads GeorgeTalkIconWorry,
        /// SoldierTalkbox loads ArmyTalkbox, AgentTalkbox loads InspectorIcon and GreenAgentTalkbox
        /// loads GreenInspectorIcon.
        /// </summary>
        public Texture2D Talkbox, Tipbox, JohnnyTalkbox, JohnnyTalkboxHappy, JohnnyTalkboxAngry, JohnnyTalkboxThoughtful, JohnnyTalkboxWorried, 
            LucyTalkbox, LucyTalkboxAngry, BanditTalkbox, GeorgeTalkbox, GeorgeTalkboxAngry, GeorgeTalkboxWorried, GunsmithTalkbox,
            PepeTalkbox, PepeTalkboxHappy, JackTalkbox, JackTalkboxHappy, 
            MacleaneTalkbox, MacleaneTalkboxHappy, MacleaneTalkboxAngry,
            BloodTalkbox, RocinanteTalkbox, RedBanditTalkbox, SoldierTalkbox, SamsonTalkbox, NosepierreTalkbox,
            AgentTalkbox, GreenAgentTalkbox, SassoonTalkbox;
        /// <summary>
        /// Selection icons loaded from Dialogues, not from Sprite\Interface.
        /// </summary>
        public Texture2D JohnnySelectIcon, LucySelectIcon, GeorgeSelectIcon;
        /// <summary>
        /// Built from Sprite\Civillians\Gunsmith. The townsfolk sprites and all ring textures also
        /// come from the Civillians folder, and their paths must use that folder name exactly as
        /// written.
        /// </summary>
        public MySprite Gunsmith;
        /// <summary>
        /// Declared together but loaded at separate points in the constructor. WantedJohnny comes
        /// from Dialogues\WantedPosterJohnny and pixel comes from Tiles\pixel.
        /// </summary>
        public Texture2D WantedJohnny, pixel;
        public Texture2D DynamiteIcon, DynamiteFuseIcon, EnergyBar;
        /// <summary>
        /// One plain texture per pose, each loaded from a Sprite\JohnOutlaw asset. None of them is
        /// wrapped in a MySprite, unlike the hat held in JohnnysHat.
        /// </summary>
        public Texture2D JohnnySprite, JohnnyPunch, JohnnySecondPunch, JohnnyKick, JohnnyCrouch, JohnnyJump,
            JohnnyGeorge, JohnnyGeorgePunch, JohnnyCounter;
        public MySprite JohnnysHat;
        /// <summary>
        /// Raw texture that George wraps. George is constructed from this field, so GeorgeSprite
        /// has to be loaded first; if the order were swapped, George would receive null.
        /// </summary>
        public Texture2D GeorgeSprite;
        /// <summary>
        /// Companion and townsfolk sprites. Each one is built from its own inline Load, except
        /// George, which reuses the GeorgeSprite field.
        /// </summary>
        public MySprite George, FootballGeorge, Lucy, LiveJack, ArmyMan, MajorBlood,
            BaldMan, Rocinante, Samson,
            RegGirl, RegGirl2, RegMan,
            Chef;
        /// <summary>
        /// The first of many lowercase and uppercase pairs. The lowercase Texture2D holds the raw
        /// image, and the uppercase MySprite is constructed from that same field, so both refer to
        /// one loaded texture.
        /// </summary>
        public Texture2D gunslinger;
        public MySprite Gunslinger;
        /// <summary>
        /// longrange is loaded from the asset Sprite\Bandito, so the field name does not match the
        /// file in the content folder.
        /// </summary>
        public Texture2D longrange;
        public MySprite Longrange;
        public Texture2D thug;
        public MySprite Thug;
        public Texture2D bushwhacker;
        /// <summary>
        /// Only Bushwhacker has a raw texture partner here. Agent, Sassoon, the stagecoach and
        /// train sprites load their textures inline and keep no separate Texture2D field.
        /// </summary>
        public MySprite Bushwhacker, Agent, Sassoon,
            RaginStageman, StagecoachLeftGun, StagecoachMidGun, StagecoachRightGun, DoomTrain, DoomTrainCar;
        public Texture2D rifleman;
        public MySprite Rifleman;
        public Texture2D coyote;
        public MySprite Coyote;
        public Texture2D kingcoyote;
        public MySprite Kingcoyote;
        public Texture2D hostagebandito;
        public MySprite Hostagebandito;
        public Texture2D prancinrick;
        public MySprite Prancinrick;
        public Texture2D badcactus;
        /// <summary>
        /// badcactus loads Sprite\Duncan. chubbyduncan shares this declaration but is built from
        /// its own asset, Sprite\chubbyduncan, with no raw texture field.
        /// </summary>
        public MySprite Badcactus, chubbyduncan;
        public Texture2D bigbadcactus;
        /// <summary>
        /// bigbadcactus loads Sprite\KingDuncan and is wrapped by Bigbadcactus.
        /// </summary>
        public MySprite Bigbadcactus;
        public Texture2D bigfoot;
        public MySprite Bigfoot;
        public Texture2D horse;
        public MySprite Horse;
        public Texture2D eagle;
        /// <summary>
        /// Sespe shares the declaration with Eagle but not its texture. It loads Sprite\Enemy
        /// Sprites\Sespe inline.
        /// </summary>
        public MySprite Eagle, Sespe;
        public Texture2D bat; 
        public MySprite Bat;
        /// <summary>
        /// pasquale loads the asset Sprite\pasqual, spelled without the final e.
        /// </summary>
        public Texture2D pasquale;
        public MySprite Pasquale;
        public Texture2D nickknuckle;
        /// <summary>
        /// Nicknuckle is built from the nickknuckle field, whose spelling differs. KnifeAgent and
        /// BombAgent load the assets agentknife and agentbomb.
        /// </summary>
        public MySprite Nicknuckle, KickNickel, KnifeAgent, BombAgent;
        public Texture2D sittingduck;
        /// <summary>
        /// Sittingduck wraps sittingduck, which is loaded from the asset Sprite\sittingduckchuck.
        /// </summary>
        public MySprite Sittingduck;
        public MySprite ThreePieceMacleane;
        public Texture2D petrifiedduncan;
        /// <summary>
        /// Hawkeye loads Sprite\Enemy Sprites\rifleman. That is a separate asset from
        /// Sprite\StagecoachRifleman, which backs Rifleman.
        /// </summary>
        public MySprite PetrifiedDuncan, Hawkeye;
        public Texture2D duncanwall;
        public MySprite DuncanWall;
        public Texture2D panchodrunko;
        public MySprite PanchoDrunko, StoppinSal, WildHog, Skeleton;
        public Texture2D tiopepe;
        public MySprite TioPepe;
        public Texture2D thirstyHostage;
        public MySprite ThirstyHostage;
        /// <summary>
        /// Small marker textures. plungericon and moneymark come from Sprite\Interface. The others
        /// in this declaration come from the top of the Sprite folder.
        /// </summary>
        public Texture2D hostageicon, plungericon, kickicon, usemark, alertmark, questionmark, georgemark, moneymark;
        /// <summary>
        /// The only MySprite among the marker icons declared here.
        /// </summary>
        public MySprite talkicon;
        public Texture2D stunmark, lassoicon;

        public Texture2D SkullIcon;
        public Texture2D CivIcon;
        public Texture2D dialoguearrow;
        public Texture2D DuckIcon;
        public Texture2D RedArrow;
        public Texture2D TargettedIcon, FailTargettedIcon;
        public Texture2D QuestAccepted, QuestAvailable, QuestCompleted;
        public Texture2D HelpIcon;
        public Texture2D EnemyHostageIcon;
        public Texture2D CivRing;
        /// <summary>
        /// EnemyRing is a MySprite. CivRing and the four directional ring textures that follow stay
        /// plain textures, and all six come from Sprite\Civillians.
        /// </summary>
        public MySprite EnemyRing;
        public Texture2D EnemyRingUp, EnemyRingDown, EnemyRingLeft, EnemyRingRight;
        /// <summary>
        /// bullet loads Sprite\bullet and enemyBullet loads Sprite\EnemyBullet. AmmoSprite is
        /// loaded separately from Sprite\Bullet.
        /// </summary>
        public Texture2D bullet, enemyBullet;
        public MySprite BulletPop, BulletPopSmall, BulletPopLarge;
        public Texture2D cannonball;
        public Texture2D rifleCrosshair;
        public Texture2D AmmoSprite, TrickshotX, TrickShotMark, TrickShotMark2;
        public Texture2D Explosion;
        /// <summary>
        /// Loaded from the asset Sprite\LaserTest.
        /// </summary>
        public Texture2D Laser;
        public Texture2D thawk, dagger, Thorn;
        /// <summary>
        /// BoulderS and BoulderM stay plain textures. BoulderL and BoulderKick are MySprite objects
        /// with their own rectangles.
        /// </summary>
        public Texture2D BoulderS, BoulderM;
        public MySprite BoulderL;
        public MySprite BoulderKick;
        public Texture2D dynamite;
        public MySprite Dynamite;
        public MySprite DynaTarget;
        public MySprite Bomb;
        public MySprite ThornShield;
        public Texture2D dynamiteTimer;
        public Texture2D dynamiteRing;
        public Texture2D dropshadow;
        public Texture2D RockSpike;
        public MySprite RockSpikeDirt;
        public MySprite Watchtower;
        public MySprite Turret;
        public MySprite Cannon;
        public MySprite CannonDown, Starburst;

        /// <summary>
        /// Pickup items. Each lowercase texture is loaded first and then wrapped by the MySprite
        /// with the matching capitalized name.
        /// </summary>
        public Texture2D badge;
        public MySprite Badge;
        public Texture2D sarsaparilla;
        public MySprite Sarsaparilla;
        public Texture2D moneybag;
        public MySprite MoneyBag;
        public Texture2D goldbar;
        public MySprite GoldBar;
        public Texture2D threebar;
        public MySprite ThreeBar;
        public Texture2D secondgun;
        public MySprite SecondGun;
        public Texture2D yummyfruit;
        public MySprite YummyFruit;
        public Texture2D key;
        public MySprite Key;
        /// <summary>
        /// newboots is loaded but has no MySprite partner. JackMap, the three horseshoes and
        /// Supplies are MySprite objects with no raw texture field.
        /// </summary>
        public Texture2D newboots;
        public MySprite JackMap;
        public MySprite HorseshoeOffense, HorseshoeDefense, HorseshoeUtility;
        public MySprite Supplies;

        /// <summary>
        /// cactus loads Sprite\CactusTarget, and fatcactus loads Sprite\FatCactus.
        /// </summary>
        public Texture2D cactus, fatcactus;
        public Texture2D barrel;
        /// <summary>
        /// Barrel loads the same asset name as barrel. ContentManager returns its cached object for
        /// a repeated name, so both fields refer to one texture.
        /// </summary>
        public MySprite Barrel;
        public MySprite explodingbarrel;
        public Texture2D crate;
        public Texture2D lockedchest;
        public MySprite Crate, Lockedchest, WoodChest;
        public Texture2D SquareCrate, bigCrate;
        public MySprite BigCrate;
        public Texture2D BigRock, FlatRock;
        public Texture2D tumbleweed;
        public MySprite Tumbleweed, Platform, SpikePlatform;
        public Texture2D flowercactus, palecactus;
        public MySprite Palecactus, PalecactusTarget, TrainSeat;
        public Texture2D fragilerock;
        public MySprite Fragilerock;
        public Texture2D stonespine;
        /// <summary>
        /// Scenery sprites loaded inline from Sprite\Objects. Stonespine is the exception: it wraps
        /// the stonespine texture from Sprite\StoneSpine.
        /// </summary>
        public MySprite Stonespine, DeadTree, DeadTree2, PrickleBlossom, PineTree, DeadHorizoLog, DeadVertiLog, DeadStump, GrayRocks, GrayRocks2, GrayRocks3, Grave, Grave2, Grave3;
        public Texture2D spittoon;
        public MySprite Spittoon, TutorialPoint, TutorialPointMark;
        public Texture2D campfire;
        /// <summary>
        /// campingtent is a lowercase MySprite with no raw texture partner. The rest of the group
        /// load inline as well, except Campfire, which wraps campfire.
        /// </summary>
        public MySprite Campfire, campingtent, SwordBlow, TargetDummy, FieldGoal, Debris, DebrisCrate, CrateStack, Stack1, Stack2, Stack3,
            TableCloth1, TableCloth2, TableCloth3;
        public MySprite Chasm;
        public MySprite CoyoteSign, Sign, SkullSign;
        public Texture2D skullswitch;
        /// <summary>
        /// Skullswitch wraps skullswitch from Sprite\SkullSwitch. TrainLatch comes from
        /// Sprite\Objects, and the remaining switches and alarm sprites come from
        /// Sprite\Objects\Switches.
        /// </summary>
        public MySprite Skullswitch, TNTSwitch, TrainSwitch, TrainSwitch2, TrainLatch, AlarmBell, AlarmCircle;
        /// <summary>
        /// Loaded from the asset Sprite\clearfootswitch.
        /// </summary>
        public Texture2D footswitch;
        public MySprite Footswitch;
        public Texture2D beartrap;
        public MySprite Beartrap;
        public Texture2D thornspire;
        public MySprite Thornspire;
        public Texture2D cowskull, ribcage;
        /// <summary>
        /// Eleven grass textures, all plain Texture2D loaded from Sprite\Objects. None of them is
        /// wrapped in a MySprite.
        /// </summary>
        public Texture2D drygrass, drygrass2, greengrass, greengrass2, greengrass3, greengrass4, greengrass5, yellowgrass, yellowgrass2, greengrass6, greengrass7;
        /// <summary>
        /// store loads Sprite\GeneralStore and safe loads Sprite\ReflectiveSafe. In this group only
        /// gate and adobedoor get MySprite partners, Gate and AdobeDoor. adobedoor comes from the
        /// Tiles folder.
        /// </summary>
        public Texture2D store, safe, stagecoach, gate, gateV, metalgate, adobedoor;
        public MySprite Gate, AdobeDoor, CabinDoor, BlueTrainDoor, RedTrainDoor, TrainBridge, CactusBridge, SaloonOpening, PasswordDoor;
        public Texture2D doorchains, doorlock;
        public MySprite CactusFlower, CactusFlowerGround;
        public MySprite CactusWall, PrickleDojo, DojoDirt;
        /// <summary>
        /// Wall-piece sprites. Each is constructed with integer arguments 1, 1, while most doors
        /// pass 4, 2.
        /// </summary>
        public MySprite adobewall, adobewallV, adobeTopLeft, adobeTopRight, adobeBotLeft, adobeBotRight;
        public MySprite tradepostwall, tradepostwallV, tradepostTopLeft, tradepostTopRight, tradepostBotLeft, tradepostBotRight, tradepostBiCorner, tradepostTriCorner;
        public MySprite TrainWallVert, TrainTopLeft, TrainBotLeft, TrainVertTop, TrainVertBot;
        public MySprite RedTrainWallVert, RedTrainTopLeft, RedTrainBotLeft, RedTrainVertTop, RedTrainVertBot;
        public MySprite BlackTrainWallVert, BlackTrainTopLeft, BlackTrainBotLeft, BlackTrainVertTop, BlackTrainVertBot, BlackTrainTopCenter;
        public MySprite TrainLadder, Bench, Lantern, Fence, FenceVert, FenceVert2, FenceVertButt, FenceBotLeft, FenceBotRight, FenceTopLeft, FenceTopRight;
        public MySprite CabinWall, CabinWallVert, CabinWallVShort, CabinWallBotLeft, CabinWallBotRight, CabinWallTopLeft, CabinWallTopRight;
        public MySprite CabinDoorVert, CabinDoorVertB, CabinDoorVertM;
        public MySprite TalonFlag;
        public MySprite Outhouse;
        public MySprite LiveTree, LiveTree2;
        public MySprite Sack, TriSack, HayBale, Cow, Cart, WagonWheel, HitchingPost, WaterTrough, Salooncolumn, Chair, StoreShelves, StoreShelves2, StoreGoods,
            StoreCounter, StoreCounter2, HotelCounter, HotelCounter2, HotelStairs, PotCactus, PotCactus2, NiceChair, NiceTable, Chest, Stove, Burners, BurnBox, BurnBoxFlip,
            TrainRailL, TrainRail, TrainWheel;
        public MySprite GunsmithCounter, GunsmithCounter2, GunsmithTable, Gunrack, Gunrack2, Gunrack3, Broom, Postoffice, Bed, HorizoBed, WritingDesk, CannonballStack, BarStool;
        public MySprite Gallows, GallowsPlatform;
        public Texture2D wantedposter;
        public Texture2D PricklePies;
        /// <summary>
        /// ThornTile and ThornTileButt load from the Tiles folder, not from Sprite.
        /// </summary>
        public MySprite ThornTile, ThornTileButt;
        public Texture2D SnakePit;
        public MySprite TalonLeft, TalonRight, WoodGate;
        public Texture2D saloondoor;
        public MySprite SaloonDoor, SaloonPiano, SaloonBar, SaloonTable, SaloonTable2, SaloonTableNice;
        /// <summary>
        /// Lowercase MySprite fields with no raw texture partner. They are separate from the
        /// thirstyHostage and ThirstyHostage pair.
        /// </summary>
        public MySprite thirstyman, armyhostage;
        /// <summary>
        /// samurai loads Sprite\jamurai and is wrapped by Samurai. deadman remains a plain texture.
        /// </summary>
        public Texture2D deadman, samurai;
        public MySprite Samurai;
        /// <summary>
        /// onHorseSprite loads the asset Sprite\horze, which is separate from the horse and Horse
        /// pair.
        /// </summary>
        public Texture2D ropesegment, lasso, onHorseSprite;
        public Texture2D TrickSegment, TrickEnd, TrickStar, CineTarget, CineTarget2;
        /// <summary>
        /// BarBorder loads Sprite\Border and BarEnd loads Sprite\EndBar.
        /// </summary>
        public Texture2D BarBorder, BarEnd;
        public Texture2D Mist;
        public MySprite Cloud;
        public MySprite GunSmoke, TrainSteam1, TrainSteam2, TrainSteam3;
        /// <summary>
        /// runcan loads Sprite\Run-can, a name containing a hyphen. powerupbullet loads
        /// Sprite\powerbullet.
        /// </summary>
        public Texture2D runcan, powerupbullet;

        /// <summary>
        /// Fills the fields in one sequential pass. ContentManager.Load resolves each name relative
        /// to the manager's RootDirectory and caches the result, so a repeated name returns the
        /// same object. If a name does not resolve, Load throws ContentLoadException, which leaves
        /// the constructor before later fields are set. Order matters wherever a MySprite is built
        /// from a field loaded earlier, such as GeorgeSprite, gunslinger or BarSkull; moving such a
        /// construction above its Load would pass null.
        /// </summary>
        public SpriteHolder(ContentManager theContent)
        {
            // Created before any Load call here, from the same manager.
            TileLoader = new TileLoader(theContent);

            // The doubled backslashes in later asset strings are C# escapes for one backslash. For
            // example, "Backgrounds\\SaveFile" names the asset Backgrounds\SaveFile.
            spriteFont = theContent.Load<SpriteFont>("MyFont");
            spriteFontLevelName = theContent.Load<SpriteFont>("LevelNameFont");

            SaveFile = theContent.Load<Texture2D>("Backgrounds\\SaveFile");
            NewSave = theContent.Load<Texture2D>("Backgrounds\\NewSave");

            MasteryIcon = theContent.Load<Texture2D>("Backgrounds\\MasteryIcon");
            MasteryCheck = theContent.Load<Texture2D>("Backgrounds\\MasteryCheck");
            FistMastery = theContent.Load<Texture2D>("Backgrounds\\FistMastery");
            GunMastery = theContent.Load<Texture2D>("Backgrounds\\GunMastery");
            SpeedMastery = theContent.Load<Texture2D>("Backgrounds\\SpeedMastery");
            // These come from the Sprite folder even though they are loaded among the Backgrounds
            // assets.
            BombIcon = theContent.Load<Texture2D>("Sprite\\bomb");
            BombOutline = theContent.Load<Texture2D>("Sprite\\bomboutline");

            // Map comes from Backgrounds\Map\Map, inside the same subfolder as the location images
            // loaded after the end screens.
            Map = theContent.Load<Texture2D>("Backgrounds\\Map\\Map");
            DeathScreen = theContent.Load<Texture2D>("Backgrounds\\DeathBG");
            VictoryScreen = theContent.Load<Texture2D>("Backgrounds\\VictoryBG");
            BoyDeathScreen = theContent.Load<Texture2D>("Backgrounds\\BoyDeathBG");
            BoyVictoryScreen = theContent.Load<Texture2D>("Backgrounds\\BoyVictoryBG");
            StatScreenBG = theContent.Load<Texture2D>("Backgrounds\\StatScreenBG");
            UnlockIcon = theContent.Load<Texture2D>("Backgrounds\\UnlockIcon");
            LockIcon = theContent.Load<Texture2D>("Backgrounds\\LockIcon");
            RatingStar = theContent.Load<Texture2D>("Backgrounds\\RatingStar");

            MapJohnny = theContent.Load<Texture2D>("Backgrounds\\Map\\MapJohnny");
            LonesomeCactusJunction = theContent.Load<Texture2D>("Backgrounds\\Map\\LonesomeCactus");
            TwentyMile = theContent.Load<Texture2D>("Backgrounds\\Map\\TwentyMile");
            StonespineGulch = theContent.Load<Texture2D>("Backgrounds\\Map\\stonespine");
            CactusPatch = theContent.Load<Texture2D>("Backgrounds\\Map\\cactuspatch");
            CPIcon = theContent.Load<Texture2D>("Backgrounds\\Map\\CPicon");
            TownIcon = theContent.Load<Texture2D>("Backgrounds\\Map\\TownIcon");
            OptionalIcon = theContent.Load<Texture2D>("Backgrounds\\Map\\OptionalLevel");
            BountyIcon = theContent.Load<Texture2D>("Backgrounds\\Map\\BountyIcon");
            LocationName = theContent.Load<Texture2D>("Backgrounds\\Map\\LocationName");

           // Button and its siblings come from Sprite\Interface. StoreGunsmith and ShopInterface
           // below come from Dialogues.
           Button = theContent.Load<Texture2D>("Sprite\\Interface\\Button");
            SmallButton = theContent.Load<Texture2D>("Sprite\\Interface\\SmallButton");
            BackButton = theContent.Load<Texture2D>("Sprite\\Interface\\BackButton");
            UpButton = theContent.Load<Texture2D>("Sprite\\Interface\\UpButton");
            DownButton = theContent.Load<Texture2D>("Sprite\\Interface\\DownButton");
            // Loads Dialogues\Gunsmith. GunsmithTalkbox loads the same name later, so
            // ContentManager hands back this cached texture and both fields refer to one object.
            StoreGunsmith = theContent.Load<Texture2D>("Dialogues\\Gunsmith");
            ShopInterface = theContent.Load<Texture2D>("Dialogues\\ShopInterface");
            MissionBoard = theContent.Load<Texture2D>("Sprite\\Interface\\MissionBoard");
            MissionSubBoard = theContent.Load<Texture2D>("Sprite\\Interface\\MissionSubBoard");
            ControlBox = theContent.Load<Texture2D>("Sprite\\Interface\\ControlBox");

            OffenseBorder = theContent.Load<Texture2D>("Sprite\\Interface\\OffenseBorder");
            DefenseBorder = theContent.Load<Texture2D>("Sprite\\Interface\\DefenseBorder");
            UtilityBorder = theContent.Load<Texture2D>("Sprite\\Interface\\UtilityBorder");
            LockedMastery = theContent.Load<Texture2D>("Sprite\\Interface\\LockedMastery");
            NewMastery = theContent.Load<Texture2D>("Sprite\\Interface\\NewMastery");

            // The talk boxes and portraits are independent Load calls. None depends on another, so
            // this block can be reordered freely.
            Talkbox = theContent.Load<Texture2D>("Dialogues\\Talkbox");
            Tipbox = theContent.Load<Texture2D>("Dialogues\\Tipbox");
            JohnnyTalkbox = theContent.Load<Texture2D>("Dialogues\\JohnnyTalkIcon");
            JohnnyTalkboxHappy = theContent.Load<Texture2D>("Dialogues\\JohnnyTalkIconHappy");
            JohnnyTalkboxAngry = theContent.Load<Texture2D>("Dialogues\\JohnnyTalkIconAngry");
            // The field and asset names differ here. Worried loads the Surprise portrait and
            // Thoughtful loads the Think portrait.
            JohnnyTalkboxWorried = theContent.Load<Texture2D>("Dialogues\\JohnnyTalkIconSurprise");
            JohnnyTalkboxThoughtful = theContent.Load<Texture2D>("Dialogues\\JohnnyTalkIconThink");
            LucyTalkbox = theContent.Load<Texture2D>("Dialogues\\LucyTalkIcon");
            LucyTalkboxAngry = theContent.Load<Texture2D>("Dialogues\\LucyTalkIconAngry");
            BanditTalkbox = theContent.Load<Texture2D>("Dialogues\\BanditTalkbox");
            // Loaded among the dialogue portraits but from the Tiles folder.
            pixel = theContent.Load<Texture2D>("Tiles\\pixel");

            GeorgeTalkbox = theContent.Load<Texture2D>("Dialogues\\GeorgeTalkIcon");
            GeorgeTalkboxAngry = theContent.Load<Texture2D>("Dialogues\\GeorgeTalkIconAngry");
            GeorgeTalkboxWorried = theContent.Load<Texture2D>("Dialogues\\GeorgeTalkIconWorry");
            // Repeats the asset name used for StoreGunsmith, so this call returns the already
            // loaded texture instead of reading a second copy.
            GunsmithTalkbox = theContent.Load<Texture2D>("Dialogues\\Gunsmith");

            PepeTalkbox = theContent.Load<Texture2D>("Dialogues\\PepeTalkbox");
            PepeTalkboxHappy = theContent.Load<Texture2D>("Dialogues\\PepeTalkboxHappy");

            JackTalkbox = theContent.Load<Texture2D>("Dialogues\\LiveJackTalkIcon");
            JackTalkboxHappy = theContent.Load<Texture2D>("Dialogues\\LiveJackTalkIconHappy");

            MacleaneTalkbox = theContent.Load<Texture2D>("Dialogues\\MacleaneTalkIcon");
            MacleaneTalkboxHappy = theContent.Load<Texture2D>("Dialogues\\MacleaneTalkIconHappy");
            MacleaneTalkboxAngry = theContent.Load<Texture2D>("Dialogues\\MacleaneTalkIconAngry");

            BloodTalkbox = theContent.Load<Texture2D>("Dialogues\\BloodTalkbox");
            RocinanteTalkbox = theContent.Load<Texture2D>("Dialogues\\RocinanteTalkIcon");
            RedBanditTalkbox = theContent.Load<Texture2D>("Dialogues\\RedBanditTalkbox");
            SoldierTalkbox = theContent.Load<Texture2D>("Dialogues\\ArmyTalkbox");
            SamsonTalkbox = theContent.Load<Texture2D>("Dialogues\\SamsonTalkbox");
            NosepierreTalkbox = theContent.Load<Texture2D>("Dialogues\\MaximilienNosepierreTalkIcon");

            // Both agent portraits come from assets named Inspector, not Agent.
            AgentTalkbox = theContent.Load<Texture2D>("Dialogues\\InspectorIcon");
            GreenAgentTalkbox = theContent.Load<Texture2D>("Dialogues\\GreenInspectorIcon");
            SassoonTalkbox = theContent.Load<Texture2D>("Dialogues\\SassoonIcon");

            JohnnySelectIcon = theContent.Load<Texture2D>("Dialogues\\JohnnySelectIcon");
            LucySelectIcon = theContent.Load<Texture2D>("Dialogues\\LucySelectIcon");
            GeorgeSelectIcon = theContent.Load<Texture2D>("Dialogues\\GeorgeSelectIcon");

            // XNA Rectangle takes x, y, width and height, so (0, 50, 100, 50) spans y 50 to 100.
            // That is the lower half of the 100 by 100 square given as the third rectangle. Here
            // the first two rectangles are equal, as in many calls; Rocinante, most enemies and
            // some props pass different ones.
            Gunsmith = new MySprite(theContent.Load<Texture2D>("Sprite\\Civillians\\Gunsmith"), 4, 5, 1.00f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.10);
            WantedJohnny = theContent.Load<Texture2D>("Dialogues\\WantedPosterJohnny");

            EnergyBar = theContent.Load<Texture2D>("Sprite\\EnergyBar");
            DynamiteIcon = theContent.Load<Texture2D>("Sprite\\DynamiteIcon");
            DynamiteFuseIcon = theContent.Load<Texture2D>("Sprite\\DynamiteFuseIcon");
            JohnnySprite = theContent.Load<Texture2D>("Sprite\\JohnOutlaw");
            JohnnyPunch = theContent.Load<Texture2D>("Sprite\\JohnOutlawPunch");
            JohnnySecondPunch = theContent.Load<Texture2D>("Sprite\\JohnOutlawSecondPunch");
            JohnnyJump = theContent.Load<Texture2D>("Sprite\\JohnOutlawJump");
            JohnnyKick = theContent.Load<Texture2D>("Sprite\\JohnOutlawKick");
            JohnnyCrouch = theContent.Load<Texture2D>("Sprite\\JohnOutlawCrouch");
            JohnnyGeorge = theContent.Load<Texture2D>("Sprite\\JohnOutlawGeorge");
            JohnnyGeorgePunch = theContent.Load<Texture2D>("Sprite\\JohnOutlawGeorgePunch");
            JohnnyCounter = theContent.Load<Texture2D>("Sprite\\JohnOutlawCounter");
            // All three rectangles here cover the full square from 0 to 100 on both axes. The
            // trailing value is 0.07, lower than the 0.1 to 0.3 that most character sprites use.
            JohnnysHat = new MySprite(theContent.Load<Texture2D>("Sprite\\JohnOutlawHat"), 4, 4, 1.00f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100), 0.07);
            GeorgeSprite = theContent.Load<Texture2D>("Sprite\\GeorgeSprite");
            // Built from the GeorgeSprite field loaded just above. It uses the float 0.8f where
            // most characters pass 1.00f, and a trailing 0.2.
            George = new MySprite(GeorgeSprite, 4, 5, 0.8f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.2);
            // Same rectangles and float as George, but with integers 1, 1 instead of 4, 5, and a
            // trailing 0.1. It is built from its own asset.
            FootballGeorge = new MySprite(theContent.Load<Texture2D>("Sprite\\FootballGeorge"), 1, 1, 0.8f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.1);

            // (0, 70, 100, 30) spans y 70 to 100, the bottom 30 units of the square. Lucy passes
            // 4, 2 where most townsfolk pass 4, 5.
            Lucy = new MySprite(theContent.Load<Texture2D>("Sprite\\Lucy"), 4, 2, 1.00f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(0, 0, 100, 100), 0.1);
            // (10, 70, 80, 40) spans x 10 to 90 and y 70 to 110. That is 10 units narrower on each
            // side than the square and 10 units past its bottom edge.
            LiveJack = new MySprite(theContent.Load<Texture2D>("Sprite\\Civillians\\LiveJackSprite"), 4, 5, 1.00f,
                                new Rectangle(10, 70, 80, 40),
                                new Rectangle(10, 70, 80, 40),
                                new Rectangle(0, 0, 100, 100), 0.2);

            // ArmyMan, MajorBlood and BaldMan repeat the Gunsmith arguments apart from the
            // trailing 0.1. Each is a separate new MySprite, so editing one call leaves the others
            // unchanged.
            ArmyMan = new MySprite(theContent.Load<Texture2D>("Sprite\\Civillians\\ArmyMan"), 4, 5, 1.00f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.1);
            MajorBlood = new MySprite(theContent.Load<Texture2D>("Sprite\\Civillians\\MajorBlood"), 4, 5, 1.00f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.1);
            BaldMan = new MySprite(theContent.Load<Texture2D>("Sprite\\Civillians\\BaldMan"), 4, 5, 1.00f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.1);
            // This is one of the calls where the first two rectangles differ. The first, (5, 70,
            // 115, 50), spans x 5 to 120 and y 70 to 120. The second, (20, 80, 80, 30), spans x 20
            // to 100 and y 80 to 110, so it lies inside the first.
            Rocinante = new MySprite(theContent.Load<Texture2D>("Sprite\\Civillians\\Rocinante"), 4, 5, 1.00f,
                                new Rectangle(5, 70, 115, 50),
                                new Rectangle(20, 80, 80, 30),
                                new Rectangle(0, 0, 100, 100), 0.1);
            // Samson uses the bottom-30 rectangles like Lucy, but with integers 4, 5.
            Samson = new MySprite(theContent.Load<Texture2D>("Sprite\\Civillians\\Samson"), 4, 5, 1.00f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(0, 0, 100, 100), 0.1);
            // RegMan passes 1, 2, while RegGirl and RegGirl2 pass 4, 2. Otherwise the four
            // rectangle and number arguments of all three match.
            RegMan = new MySprite(theContent.Load<Texture2D>("Sprite\\Civillians\\RegMan"), 1, 2, 1.00f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(0, 0, 100, 100), 0.1);
            RegGirl = new MySprite(theContent.Load<Texture2D>("Sprite\\Civillians\\RegGirl"), 4, 2, 1.00f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(0, 0, 100, 100), 0.1);
            RegGirl2 = new MySprite(theContent.Load<Texture2D>("Sprite\\Civillians\\RegGirl2"), 4, 2, 1.00f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(0, 0, 100, 100), 0.1);
            // Chef is the only townsfolk sprite here built with 1, 1.
            Chef = new MySprite(theContent.Load<Texture2D>("Sprite\\Civillians\\Chef"), 1, 1, 1.00f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(0, 0, 100, 100), 0.1);

            // Enemy pattern used by many calls below. The first rectangle, (0, 70, 100, 30), spans
            // y 70 to 100. The second, (8, 62, 84, 45), spans x 8 to 92 and y 62 to 107, which
            // reaches 7 units below the square. The trailing value is 0.3.
            gunslinger = theContent.Load<Texture2D>("Sprite\\Gunslinger");
            Gunslinger = new MySprite(gunslinger, 4, 6, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.3);

            // longrange is loaded from Sprite\Bandito but is built with exactly the Gunslinger
            // arguments.
            longrange = theContent.Load<Texture2D>("Sprite\\Bandito");
            Longrange = new MySprite(longrange, 4, 6, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.3);
            // Thug and Bushwhacker are each loaded into a raw field first, then wrapped with the
            // Gunslinger arguments.
            thug = theContent.Load<Texture2D>("Sprite\\Thug");
            Thug = new MySprite(thug, 4, 6, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.3);
            bushwhacker = theContent.Load<Texture2D>("Sprite\\Bushwhacker");
            Bushwhacker = new MySprite(bushwhacker, 4, 6, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.3);
            // Agent and Sassoon load their textures inline with the Gunslinger arguments, so
            // neither keeps a raw texture field.
            Agent = new MySprite(theContent.Load<Texture2D>("Sprite\\Agent"), 4, 6, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.3);
            Sassoon = new MySprite(theContent.Load<Texture2D>("Sprite\\Sassoon"), 4, 6, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.3);
            // Loaded from the Enemy Sprites folder. It passes 4, 2 and a trailing 0.2 while
            // keeping the enemy rectangles.
            RaginStageman = new MySprite(theContent.Load<Texture2D>("Sprite\\Enemy Sprites\\RaginStageman"), 4, 2, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.2);
            // The three stagecoach guns pass 4, 1, lower-half rectangles and a trailing 0.05. The
            // left and right asset names end in a lowercase gun, while the middle one ends in Gun.
            StagecoachLeftGun = new MySprite(theContent.Load<Texture2D>("Sprite\\Enemy Sprites\\StagecoachLeftgun"), 4, 1, 1f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.05);
            StagecoachMidGun = new MySprite(theContent.Load<Texture2D>("Sprite\\Enemy Sprites\\StagecoachMidGun"), 4, 1, 1f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.05);
            StagecoachRightGun = new MySprite(theContent.Load<Texture2D>("Sprite\\Enemy Sprites\\StagecoachRightgun"), 4, 1, 1f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.05);
            // DoomTrain and DoomTrainCar pass 1, 1 and use the full square for all three
            // rectangles.
            DoomTrain = new MySprite(theContent.Load<Texture2D>("Sprite\\Enemy Sprites\\DoomTrain"), 1, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100), 0.2);
            DoomTrainCar = new MySprite(theContent.Load<Texture2D>("Sprite\\Enemy Sprites\\DoomTrainCar"), 1, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100), 0.2);

            // Loaded from Sprite\StagecoachRifleman. It uses the enemy rectangles, but with
            // integers 4, 5 instead of 4, 6.
            rifleman = theContent.Load<Texture2D>("Sprite\\StagecoachRifleman");
            Rifleman = new MySprite(rifleman, 4, 5, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.3);
            // Coyote, Kingcoyote, Hostagebandito and Prancinrick each wrap their own raw field,
            // with 4, 5, the enemy rectangles and 0.3.
            coyote = theContent.Load<Texture2D>("Sprite\\Coyote");
            Coyote = new MySprite(coyote, 4, 5, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.3);
            kingcoyote = theContent.Load<Texture2D>("Sprite\\KingCoyote");
            Kingcoyote = new MySprite(kingcoyote, 4, 5, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.3);
            hostagebandito = theContent.Load<Texture2D>("Sprite\\hostagebandito");
            Hostagebandito = new MySprite(hostagebandito, 4, 5, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.3);
            prancinrick = theContent.Load<Texture2D>("Sprite\\PrancinRick");
            Prancinrick = new MySprite(prancinrick, 4, 5, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.3);
            // Badcactus wraps the texture from Sprite\Duncan. Like chubbyduncan after it, it uses
            // the enemy rectangles with a trailing 0.2.
            badcactus = theContent.Load<Texture2D>("Sprite\\Duncan");
            Badcactus = new MySprite(badcactus, 4, 5, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.2);
            chubbyduncan = new MySprite(theContent.Load<Texture2D>("Sprite\\chubbyduncan"), 4, 5, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.2);
            // Bigbadcactus wraps the texture from Sprite\KingDuncan. It keeps the enemy rectangles
            // but goes back to a trailing 0.3.
            bigbadcactus = theContent.Load<Texture2D>("Sprite\\KingDuncan");
            Bigbadcactus = new MySprite(bigbadcactus, 4, 5, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.3);
            bigfoot = theContent.Load<Texture2D>("Sprite\\Bigfoot");
            Bigfoot = new MySprite(bigfoot, 4, 5, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.3);
            // Horse and Eagle use the enemy rectangles with 4, 5 and 0.2.
            horse = theContent.Load<Texture2D>("Sprite\\horse");
            Horse = new MySprite(horse, 4, 5, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.2);
            eagle = theContent.Load<Texture2D>("Sprite\\eagle");
            Eagle = new MySprite(eagle, 4, 5, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.2);
            // (20, 150, 60, 60) spans x 20 to 80 and y 150 to 210. Both rectangles therefore lie
            // entirely below the 0 to 100 square given as the third rectangle.
            Sespe = new MySprite(theContent.Load<Texture2D>("Sprite\\Enemy Sprites\\Sespe"), 4, 5, 1f,
                                new Rectangle(20, 150, 60, 60),
                                new Rectangle(20, 150, 60, 60),
                                new Rectangle(0, 0, 100, 100), 0.2);
            // Bat passes 4, 6, unlike the 4, 5 of Horse and Eagle just above.
            bat = theContent.Load<Texture2D>("Sprite\\bat");
            Bat = new MySprite(bat, 4, 6, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.2);
            // Loaded from Sprite\pasqual and passes 4, 4.
            pasquale = theContent.Load<Texture2D>("Sprite\\pasqual");
            Pasquale = new MySprite(pasquale, 4, 4, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.2);
            // Passes 4, 10, the largest second integer among the enemy sprites.
            nickknuckle = theContent.Load<Texture2D>("Sprite\\nickknuckle");
            Nicknuckle = new MySprite(nickknuckle, 4, 10, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.2);
            // KickNickel passes 4, 7, and the two agent variants after it pass 4, 9. All three
            // load inline from the Sprite folder.
            KickNickel = new MySprite(theContent.Load<Texture2D>("Sprite\\kicknickel"), 4, 7, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.2);
            KnifeAgent = new MySprite(theContent.Load<Texture2D>("Sprite\\agentknife"), 4, 9, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.2);
            BombAgent = new MySprite(theContent.Load<Texture2D>("Sprite\\agentbomb"), 4, 9, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.2);
            // Loaded from Sprite\sittingduckchuck, with 4, 6 and 0.3.
            sittingduck = theContent.Load<Texture2D>("Sprite\\sittingduckchuck");
            Sittingduck = new MySprite(sittingduck, 4, 6, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.3);
            // Mixed rectangles. The first is the lower half, (0, 50, 100, 50), while the second is
            // the enemy rectangle (8, 62, 84, 45), which spans y 62 to 107.
            samurai = theContent.Load<Texture2D>("Sprite\\jamurai");
            Samurai = new MySprite(samurai, 4, 5, 1f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.1);
            // Loaded inline from Enemy Sprites with the standard enemy arguments.
            ThreePieceMacleane = new MySprite(theContent.Load<Texture2D>("Sprite\\Enemy Sprites\\ThreePieceMacleane"), 4, 5, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.3);
            // Uses lower-half rectangles for both the first and the second, unlike the other
            // Duncan sprites.
            petrifiedduncan = theContent.Load<Texture2D>("Sprite\\Enemy Sprites\\petrifiedduncan");
            PetrifiedDuncan = new MySprite(petrifiedduncan, 4, 5, 1f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.1);
            // Uses the bottom-30 rectangle (0, 70, 100, 30) for both the first and the second,
            // rather than the enemy pair.
            Hawkeye = new MySprite(theContent.Load<Texture2D>("Sprite\\Enemy Sprites\\rifleman"), 4, 5, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(0, 0, 100, 100), 0.1);
            // The first rectangle is the full square. The second, (0, 5, 100, 95), spans y 5 to
            // 100 and leaves off the top 5 units.
            duncanwall = theContent.Load<Texture2D>("Sprite\\Enemy Sprites\\duncanwall");
            DuncanWall = new MySprite(duncanwall, 1, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 5, 100, 95),
                                new Rectangle(0, 0, 100, 100), 0.1);
            // PanchoDrunko wraps its raw field and uses lower-half rectangles with a trailing 0.1.
            panchodrunko = theContent.Load<Texture2D>("Sprite\\Enemy Sprites\\panchodrunko");
            PanchoDrunko = new MySprite(panchodrunko, 4, 5, 1f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.1);
            // StoppinSal uses the enemy arguments with 4, 6 and 0.2, and is loaded inline from
            // Enemy Sprites.
            StoppinSal = new MySprite(theContent.Load<Texture2D>("Sprite\\Enemy Sprites\\stoppinsal"), 4, 6, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.2);
            // Passes the float 1.2f where the neighbouring enemies pass 1f.
            WildHog = new MySprite(theContent.Load<Texture2D>("Sprite\\Enemy Sprites\\WildHog"), 4, 5, 1.2f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.2);
            // Loaded from the top of the Sprite folder, not from Enemy Sprites, even though it is
            // declared with them.
            Skeleton = new MySprite(theContent.Load<Texture2D>("Sprite\\Skeleton"), 4, 6, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.2);
            // TioPepe wraps its raw field with lower-half rectangles and a trailing 0.1.
            tiopepe = theContent.Load<Texture2D>("Sprite\\TioPepe");
            TioPepe = new MySprite(tiopepe, 4, 5, 1f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.1);
            // (-1, 49, 100, 52) spans x -1 to 99 and y 49 to 101. It is one unit larger at the top
            // and the bottom than the second rectangle, (0, 50, 100, 50).
            thirstyHostage = theContent.Load<Texture2D>("Sprite\\ThirstyHostage");
            ThirstyHostage = new MySprite(thirstyHostage, 4, 5, 1f,
                                new Rectangle(-1, 49, 100, 52),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.1);

            // Marker icons come from two folders. Most come from Sprite, and plungericon and
            // moneymark come from Sprite\Interface.
            hostageicon = theContent.Load<Texture2D>("Sprite\\hostageicon");
            plungericon = theContent.Load<Texture2D>("Sprite\\Interface\\plungericon");
            kickicon = theContent.Load<Texture2D>("Sprite\\KickIcon");
            usemark = theContent.Load<Texture2D>("Sprite\\UseMark");
            alertmark = theContent.Load<Texture2D>("Sprite\\AlertMark");
            moneymark = theContent.Load<Texture2D>("Sprite\\Interface\\moneymark");
            questionmark = theContent.Load<Texture2D>("Sprite\\QuestionMark");
            georgemark = theContent.Load<Texture2D>("Sprite\\georgemark");
            // The only MySprite among the marker icons. It passes 4, 1, full-square rectangles and
            // a trailing 0.3.
            talkicon = new MySprite(theContent.Load<Texture2D>("Sprite\\Interface\\TalkIcon"),  4, 1, 1.0f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100), 0.3);
            stunmark = theContent.Load<Texture2D>("Sprite\\Interface\\stunmark");
            lassoicon = theContent.Load<Texture2D>("Sprite\\Interface\\lassoicon");
            // From here to the ring textures, most images come from Sprite\Interface, except
            // DuckIcon, RedArrow and the two targeted icons, which come from Sprite.
            SkullIcon = theContent.Load<Texture2D>("Sprite\\Interface\\SkullIcon");
            CivIcon = theContent.Load<Texture2D>("Sprite\\Interface\\CivIcon");
            dialoguearrow = theContent.Load<Texture2D>("Sprite\\Interface\\dialoguearrow");

            DuckIcon = theContent.Load<Texture2D>("Sprite\\DuckIcon");
            RedArrow = theContent.Load<Texture2D>("Sprite\\RedArrow");
            TargettedIcon = theContent.Load<Texture2D>("Sprite\\TargettedIcon");
            FailTargettedIcon = theContent.Load<Texture2D>("Sprite\\FailTargettedIcon");
            QuestAccepted = theContent.Load<Texture2D>("Sprite\\Interface\\QuestAccepted");
            QuestAvailable = theContent.Load<Texture2D>("Sprite\\Interface\\QuestAvailable");
            QuestCompleted = theContent.Load<Texture2D>("Sprite\\Interface\\QuestCompleted");
            HelpIcon = theContent.Load<Texture2D>("Sprite\\Interface\\HelpIcon");
            EnemyHostageIcon = theContent.Load<Texture2D>("Sprite\\Interface\\EnemyHostageIcon");
            CivRing = theContent.Load<Texture2D>("Sprite\\Civillians\\CivRing");
            // Passes the integer 1 as the trailing argument, where other calls pass values such as
            // 0.1. In C# an integer converts implicitly to a floating type, so this compiles.
            EnemyRing = new MySprite(theContent.Load<Texture2D>("Sprite\\Civillians\\EnemyRing"), 1, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100),  1);
            EnemyRingDown = theContent.Load<Texture2D>("Sprite\\Civillians\\EnemyRingDown");
            EnemyRingLeft = theContent.Load<Texture2D>("Sprite\\Civillians\\EnemyRingLeft");
            EnemyRingRight = theContent.Load<Texture2D>("Sprite\\Civillians\\EnemyRingRight");
            EnemyRingUp = theContent.Load<Texture2D>("Sprite\\Civillians\\EnemyRingUp");
            // bullet and enemyBullet are separate assets, and AmmoSprite below loads
            // Sprite\Bullet.
            bullet = theContent.Load<Texture2D>("Sprite\\bullet");
            enemyBullet = theContent.Load<Texture2D>("Sprite\\EnemyBullet");
            // BulletPop, BulletPopSmall and BulletPopLarge each pass 3, 1, full-square rectangles
            // and 0.1. They differ only in their asset.
            BulletPop= new MySprite(theContent.Load<Texture2D>("Sprite\\BulletPop"), 3, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100), 0.1);
             BulletPopSmall = new MySprite(theContent.Load<Texture2D>("Sprite\\BulletPopSmall"), 3, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100), 0.1);
             BulletPopLarge = new MySprite(theContent.Load<Texture2D>("Sprite\\BulletPopLarge"), 3, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100), 0.1);
            cannonball = theContent.Load<Texture2D>("Sprite\\cannonball");
            rifleCrosshair = theContent.Load<Texture2D>("Sprite\\Riflemancrosshairs");
            AmmoSprite = theContent.Load<Texture2D>("Sprite\\Bullet");
            TrickshotX = theContent.Load<Texture2D>("Sprite\\TrickshotX");
            TrickShotMark = theContent.Load<Texture2D>("Sprite\\TrickshotMark");
            TrickShotMark2 = theContent.Load<Texture2D>("Sprite\\TrickshotMark2");
            Explosion = theContent.Load<Texture2D>("Sprite\\Explosion");
            // Laser is loaded from Sprite\LaserTest.
            Laser = theContent.Load<Texture2D>("Sprite\\LaserTest");
            thawk = theContent.Load<Texture2D>("Sprite\\thawk");
            dagger = theContent.Load<Texture2D>("Sprite\\dagger");
            Thorn = theContent.Load<Texture2D>("Sprite\\Thorn");
            BoulderS = theContent.Load<Texture2D>("Sprite\\BoulderS");
            BoulderM = theContent.Load<Texture2D>("Sprite\\BoulderM");
            // (5, 30, 90, 70) spans x 5 to 95 and y 30 to 100. The first and second rectangles are
            // the same.
            BoulderL = new MySprite(theContent.Load<Texture2D>("Sprite\\BoulderL"), 4, 2, 1f,
                                new Rectangle(5, 30, 90, 70),
                                new Rectangle(5, 30, 90, 70),
                                new Rectangle(0, 0, 100, 100), 0.1);
            // Passes 2, 2, and (5, 50, 90, 50) spans x 5 to 95 and y 50 to 100.
            BoulderKick = new MySprite(theContent.Load<Texture2D>("Sprite\\BoulderKick"), 2, 2, 1f,
                    new Rectangle(5, 50, 90, 50),
                    new Rectangle(5, 50, 90, 50),
                    new Rectangle(0, 0, 100, 100), 0.1);
            dynamite = theContent.Load<Texture2D>("Sprite\\dynamite");
            // Wraps the dynamite field with the float 0.5f. (20, 20, 60, 80) spans x 20 to 80 and
            // y 20 to 100.
            Dynamite = new MySprite(dynamite, 1, 1, 0.5f,
                    new Rectangle(20, 20, 60, 80),
                    new Rectangle(20, 20, 60, 80),
                    new Rectangle(0, 0, 100, 100), 0.1);
            dynamiteTimer = theContent.Load<Texture2D>("Sprite\\DynaCountdown");
            // DynaTarget is loaded inline with 0.5f and full-square rectangles.
            DynaTarget = new MySprite(theContent.Load<Texture2D>("Sprite\\DynaTarget"), 1, 1, 0.5f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1);
            // Bomb comes from Sprite\Bomb and uses full-square rectangles.
            Bomb = new MySprite(theContent.Load<Texture2D>("Sprite\\Bomb"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1);
            dynamiteTimer = theContent.Load<Texture2D>("Sprite\\DynaCountdown");
            // dynamiteRing loads Sprite\DynaRing and has no MySprite wrapper.
            dynamiteRing = theContent.Load<Texture2D>("Sprite\\DynaRing");
            // Passes 3, 3 with full-square rectangles and a trailing 0.3.
            ThornShield = new MySprite(theContent.Load<Texture2D>("Sprite\\ThornShield"), 3, 3, 1.0f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100), 0.3);
            // RockSpike stays a plain texture. RockSpikeDirt is a MySprite whose rectangle (0, 60,
            // 100, 40) spans y 60 to 100.
            RockSpike = theContent.Load<Texture2D>("Sprite\\RockSpike");
            RockSpikeDirt = new MySprite(theContent.Load<Texture2D>("Sprite\\RockSpikeDirt"), 4, 1, 1.0f,
                                new Rectangle(0, 60, 100, 40),
                                new Rectangle(0, 60, 100, 40),
                                new Rectangle(0, 0, 100, 100), 0.1);

            // Watchtower passes 1, 1. Turret, Cannon and CannonDown after it pass 3, 1 or 4, 1.
            // All use lower-half rectangles.
            Watchtower = new MySprite(theContent.Load<Texture2D>("Sprite\\Enemy Sprites\\WatchTower"), 1, 1, 1f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.1);
            Turret = new MySprite(theContent.Load<Texture2D>("Sprite\\Enemy Sprites\\Turret"), 3, 1, 1f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.1);
            Cannon = new MySprite(theContent.Load<Texture2D>("Sprite\\Enemy Sprites\\Cannon"), 4, 1, 1f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.1);
            CannonDown = new MySprite(theContent.Load<Texture2D>("Sprite\\Enemy Sprites\\CannonDown"), 4, 1, 1f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.1);
            dropshadow = theContent.Load<Texture2D>("Sprite\\dropshadow");
            // Starburst is loaded from Sprite\Items, although it is declared among the hazards.
            Starburst = new MySprite(theContent.Load<Texture2D>("Sprite\\Items\\Starburst"), 1, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100), 0.1);

            // Item pattern. The first rectangle is the full square. The second, (0, 60, 100, 60),
            // spans y 60 to 120, reaching 20 units below the square.
            badge = theContent.Load<Texture2D>("Sprite\\Items\\Badge");
            Badge = new MySprite(badge, 1, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 60, 100, 60),
                                new Rectangle(0, 0, 100, 100), 0.1);
            sarsaparilla = theContent.Load<Texture2D>("Sprite\\Items\\Sarsaparilla");
            Sarsaparilla = new MySprite(sarsaparilla, 1, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 60, 100, 60),
                                new Rectangle(0, 0, 100, 100), 0.1);
            moneybag = theContent.Load<Texture2D>("Sprite\\Items\\MoneyBag");
            MoneyBag = new MySprite(moneybag, 1, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 60, 100, 60),
                                new Rectangle(0, 0, 100, 100), 0.1);
            goldbar = theContent.Load<Texture2D>("Sprite\\Items\\GoldBar");
            GoldBar = new MySprite(goldbar, 1, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 60, 100, 60),
                                new Rectangle(0, 0, 100, 100), 0.1);
            threebar = theContent.Load<Texture2D>("Sprite\\Items\\ThreeBar");
            ThreeBar = new MySprite(threebar, 1, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 60, 100, 60),
                                new Rectangle(0, 0, 100, 100), 0.1);
            secondgun = theContent.Load<Texture2D>("Sprite\\Items\\SecondGun");
            SecondGun = new MySprite(secondgun, 1, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 60, 100, 60),
                                new Rectangle(0, 0, 100, 100), 0.1);
            yummyfruit = theContent.Load<Texture2D>("Sprite\\Items\\YummyFruit");
            YummyFruit = new MySprite(yummyfruit, 1, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 60, 100, 60),
                                new Rectangle(0, 0, 100, 100), 0.1);
            key = theContent.Load<Texture2D>("Sprite\\Items\\key");
            Key = new MySprite(key, 1, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 60, 100, 60),
                                new Rectangle(0, 0, 100, 100), 0.1);
            // newboots is loaded here but has no MySprite partner. JackMap loads inline with the
            // item rectangles.
            newboots = theContent.Load<Texture2D>("Sprite\\Items\\NewBoots");
            JackMap = new MySprite(theContent.Load<Texture2D>("Sprite\\Items\\JackMap"), 1, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 60, 100, 60),
                                new Rectangle(0, 0, 100, 100), 0.1);
            // The three horseshoes and Supplies repeat the item rectangles, each from its own
            // Sprite\Items asset.
            HorseshoeOffense = new MySprite(theContent.Load<Texture2D>("Sprite\\Items\\HorseshoeOffense"), 1, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 60, 100, 60),
                                new Rectangle(0, 0, 100, 100), 0.1);
            HorseshoeDefense = new MySprite(theContent.Load<Texture2D>("Sprite\\Items\\HorseshoeDefense"), 1, 1, 1f,
                               new Rectangle(0, 0, 100, 100),
                               new Rectangle(0, 60, 100, 60),
                               new Rectangle(0, 0, 100, 100), 0.1);
            HorseshoeUtility = new MySprite(theContent.Load<Texture2D>("Sprite\\Items\\HorseshoeUtility"), 1, 1, 1f,
                               new Rectangle(0, 0, 100, 100),
                               new Rectangle(0, 60, 100, 60),
                               new Rectangle(0, 0, 100, 100), 0.1);
            Supplies = new MySprite(theContent.Load<Texture2D>("Sprite\\Items\\Supplies"), 1, 1, 1f,
                               new Rectangle(0, 0, 100, 100),
                               new Rectangle(0, 60, 100, 60),
                               new Rectangle(0, 0, 100, 100), 0.1);
            // cactus comes from Sprite\CactusTarget, not from an asset named cactus.
            cactus = theContent.Load<Texture2D>("Sprite\\CactusTarget");
            fatcactus = theContent.Load<Texture2D>("Sprite\\FatCactus");
            barrel = theContent.Load<Texture2D>("Sprite\\Objects\\Barrel");
            // This is one of three calls whose third rectangle is not at the origin. (20, 35, 100,
            // 100) spans x 20 to 120 and y 35 to 135. The first two rectangles, (-10, 45, 80, 30),
            // span x -10 to 70 and y 45 to 75. It passes 0.8f and adds SoundEvent.SoundSet.Wood,
            // as do Crate, Debris, DebrisCrate and CrateStack.
            Barrel = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Barrel"), 4, 2, 0.8f,
                                new Rectangle(-10, 45, 80, 30),
                                new Rectangle(-10, 45, 80, 30),
                                new Rectangle(20, 35, 100, 100), 0.1f, SoundEvent.SoundSet.Wood);
            // explodingbarrel is its own asset, with 2, 1 and the bottom-30 rectangles.
            explodingbarrel = new MySprite(theContent.Load<Texture2D>("Sprite\\ExplodingBarrel"), 2, 1, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(0, 0, 100, 100), 0.1);
            crate = theContent.Load<Texture2D>("Sprite\\Crate");
            // Crate wraps crate and passes SoundEvent.SoundSet.Wood after the trailing double 0.1.
            Crate = new MySprite(crate, 4, 2, 1f,
                                new Rectangle(0, 60, 100, 40),
                                new Rectangle(0, 60, 100, 40),
                                new Rectangle(0, 0, 100, 100), 0.1, SoundEvent.SoundSet.Wood);
            // lockedchest loads Sprite\Items\chest. Lockedchest and WoodChest both pass 2, 1 with
            // lower-half rectangles.
            lockedchest = theContent.Load<Texture2D>("Sprite\\Items\\chest");
            Lockedchest = new MySprite(lockedchest, 2, 1, 1f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.1);
            WoodChest = new MySprite(theContent.Load<Texture2D>("Sprite\\Items\\woodchest"), 2, 1, 1f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.1);
            // (0, 35, 100, 65) spans y 35 to 100. The trailing value is 0.12, as for much of the
            // scenery below.
            bigCrate = theContent.Load<Texture2D>("Sprite\\BigCrate");
            BigCrate = new MySprite(bigCrate, 2, 1, 1f,
                    new Rectangle(0, 35, 100, 65),
                    new Rectangle(0, 35, 100, 65),
                    new Rectangle(0, 0, 100, 100), 0.12);
            // SquareCrate, BigRock and FlatRock stay plain textures, with no MySprite wrapper.
            SquareCrate = theContent.Load<Texture2D>("Sprite\\SquareCrate");
            BigRock = theContent.Load<Texture2D>("Sprite\\BigRock");
            FlatRock = theContent.Load<Texture2D>("Sprite\\FlatRock");
            tumbleweed = theContent.Load<Texture2D>("Sprite\\tumbleweed");
            // Tumbleweed passes 2, 1 with lower-half rectangles.
            Tumbleweed = new MySprite(tumbleweed, 2, 1, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.1);
            // (0, 0, 100, 90) spans y 0 to 90, leaving off the bottom 10 units. SpikePlatform
            // repeats these arguments with its own asset.
            Platform = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Platform"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 90),
                    new Rectangle(0, 0, 100, 90),
                    new Rectangle(0, 0, 100, 100), 0.12);
            SpikePlatform = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\SpikePlatform"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 90),
                    new Rectangle(0, 0, 100, 90),
                    new Rectangle(0, 0, 100, 100), 0.12);
            flowercactus = theContent.Load<Texture2D>("Sprite\\flowercactus");
            palecactus = theContent.Load<Texture2D>("Sprite\\PaleCactus");
            // The first rectangle, (0, 10, 100, 90), spans y 10 to 100. The second, (0, 60, 100,
            // 40), spans y 60 to 100. The third, (0, 42, 100, 100), is shifted down to y 42 to
            // 142. It passes 0.4f and is the only call here to add SoundEvent.SoundSet.Soft.
            Palecactus = new MySprite(palecactus, 4, 2, 0.4f,
                    new Rectangle(0, 10, 100, 90),
                    new Rectangle(0, 60, 100, 40), 
                    new Rectangle(0, 42, 100, 100), 0.1, SoundEvent.SoundSet.Soft);
            // Same numbers as Palecactus but a different asset, and it passes no SoundSet
            // argument.
            PalecactusTarget = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\PaleCactusTarget"), 4, 2, 0.4f,
                    new Rectangle(0, 10, 100, 90),
                    new Rectangle(0, 60, 100, 40), 
                    new Rectangle(0, 42, 100, 100), 0.1);
            // TrainSeat, Fragilerock and Stonespine share (0, 45, 100, 55), which spans y 45 to
            // 100, and a trailing 0.12.
            TrainSeat = new MySprite(theContent.Load<Texture2D>("Sprite\\TrainSeat"), 1, 1, 1f,
                    new Rectangle(0, 45, 100, 55),
                    new Rectangle(0, 45, 100, 55),
                    new Rectangle(0, 0, 100, 100), 0.12);
            fragilerock = theContent.Load<Texture2D>("Sprite\\FragileRock");
            Fragilerock = new MySprite(fragilerock, 4, 2, 1f,
                    new Rectangle(0, 45, 100, 55),
                    new Rectangle(0, 45, 100, 55),
                    new Rectangle(0, 0, 100, 100), 0.12);
            stonespine = theContent.Load<Texture2D>("Sprite\\StoneSpine");
            Stonespine = new MySprite(stonespine, 4, 2, 1f,
                    new Rectangle(0, 45, 100, 55),
                    new Rectangle(0, 45, 100, 55),
                    new Rectangle(0, 0, 100, 100), 0.12);
            // (27, 75, 45, 25) spans x 27 to 72 and y 75 to 100, a narrow base well inside the
            // square. DeadTree2, PrickleBlossom and both LiveTree sprites repeat it.
            DeadTree = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\DeadTree"), 1, 1, 1f,
                    new Rectangle(27, 75, 45, 25),
                    new Rectangle(27, 75, 45, 25),
                    new Rectangle(0, 0, 100, 100), 0.12);
            // Same rectangles as DeadTree but with 4, 2 instead of 1, 1.
            DeadTree2 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\DeadTree2"), 4, 2, 1f,
                    new Rectangle(27, 75, 45, 25),
                    new Rectangle(27, 75, 45, 25),
                    new Rectangle(0, 0, 100, 100), 0.12);
            PrickleBlossom = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\PrickleBlossom"), 1, 1, 1f,
                    new Rectangle(27, 75, 45, 25),
                    new Rectangle(27, 75, 45, 25),
                    new Rectangle(0, 0, 100, 100), 0.12);
            // (25, 75, 50, 25) spans x 25 to 75, centred in the square and slightly wider than the
            // DeadTree base.
            PineTree = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\PineTree"), 1, 1, 1f,
                    new Rectangle(25, 75, 50, 25),
                    new Rectangle(25, 75, 50, 25),
                    new Rectangle(0, 0, 100, 100), 0.12);
            // The log, stump and gray rock sprites use lower-half rectangles. DeadVertiLog is the
            // exception, with (0, 10, 100, 90), spanning y 10 to 100.
            DeadHorizoLog = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\HorizoLog"), 1, 1, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.12);
            DeadVertiLog = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\VerticalLog"), 1, 1, 1f,
                    new Rectangle(0, 10, 100, 90),
                    new Rectangle(0, 10, 100, 90),
                    new Rectangle(0, 0, 100, 100), 0.12);
            DeadStump = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Stump"), 1, 1, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.12);
            GrayRocks = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\grayrocks"), 1, 1, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.12);
            GrayRocks2 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\grayrocks2"), 1, 1, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.12);
            GrayRocks3 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\grayrocks3"), 1, 1, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.12);
            // Spittoon wraps spittoon with 4, 2. The three graves after it pass 1, 1.
            spittoon = theContent.Load<Texture2D>("Sprite\\Objects\\spittoon");
            Spittoon = new MySprite(spittoon, 4, 2, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.12);
            Grave = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Grave"), 1, 1, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.12);
            Grave2 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Grave2"), 1, 1, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.12);
            Grave3 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Grave3"), 1, 1, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.12);
            // Passes 10, 1 and gives the float argument as the integer 1, which C# converts
            // implicitly.
            TutorialPoint = new MySprite(theContent.Load<Texture2D>("Sprite\\TutorialPoint"), 10, 1, 1,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.2f);
            TutorialPointMark = new MySprite(theContent.Load<Texture2D>("Sprite\\TutorialPointMark"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            
            // Campfire wraps campfire with 4, 1. campingtent loads inline with 1, 1.
            campfire = theContent.Load<Texture2D>("Sprite\\Objects\\campfire");
            Campfire = new MySprite(campfire, 4, 1, 1f,
                     new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.12);
            campingtent = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\campingtent"), 1, 1, 1f,
                     new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.12);
            // SwordBlow and TargetDummy use lower-half rectangles with a trailing 0.2.
            SwordBlow = new MySprite(theContent.Load<Texture2D>("Sprite\\SwordBlow"), 4, 1, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.2);
            TargetDummy = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TargetDummy"), 4, 2, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.2);
            // (45, 75, 10, 25) spans x 45 to 55 and y 75 to 100, a 10-unit-wide strip in the
            // middle of the square's bottom.
            FieldGoal = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\FieldGoal"), 1, 1, 1f,
                    new Rectangle(45, 75, 10, 25),
                    new Rectangle(45, 75, 10, 25),
                    new Rectangle(0, 0, 100, 100), 0.2);
            // Passes 1.2f and SoundEvent.SoundSet.Wood. DebrisCrate and CrateStack also pass Wood,
            // but with 1f.
            Debris = new MySprite(theContent.Load<Texture2D>("Sprite\\Debris"), 4, 2, 1.2f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.1, SoundEvent.SoundSet.Wood);
            DebrisCrate = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\DebrisCrate"), 4, 2, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.1, SoundEvent.SoundSet.Wood);
            CrateStack = new MySprite(theContent.Load<Texture2D>("Sprite\\CrateStack"), 4, 2, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.1, SoundEvent.SoundSet.Wood);
            // Stack1, Stack2 and Stack3 each load from Sprite\Objects with 1, 1 and lower-half
            // rectangles.
            Stack1 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Stack1"), 1, 1, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.1);
            Stack2 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Stack2"), 1, 1, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.1);
            Stack3 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Stack3"), 1, 1, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.1);
            // The table cloths load from the top of Sprite and use the full square. TableCloth3
            // passes 2, 1.
            TableCloth1 = new MySprite(theContent.Load<Texture2D>("Sprite\\TableCloth1"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1);
            TableCloth2 = new MySprite(theContent.Load<Texture2D>("Sprite\\TableCloth2"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1);
            TableCloth3 = new MySprite(theContent.Load<Texture2D>("Sprite\\TableCloth3"), 2, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1);
            // The first rectangle, (-2, 0, 104, 100), spans x -2 to 102, 2 units wider on each
            // side. The second, (5, 0, 90, 100), spans x 5 to 95, 5 units narrower on each side.
            Chasm = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Chasm"), 1, 1, 1f,
                    new Rectangle(-2, 0, 104, 100),
                    new Rectangle(5, 0, 90, 100),
                    new Rectangle(0, 0, 100, 100), 0.1);
            // The three signs share (0, 75, 100, 25), which spans y 75 to 100.
            CoyoteSign = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\CoyoteSign"), 1, 1, 1f,
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 0, 100, 100), 0.1);
             SkullSign= new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\SkullSign"), 1, 1, 1f,
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 0, 100, 100), 0.1);
             Sign = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Sign"), 1, 1, 1f,
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 0, 100, 100), 0.1);

            // Skullswitch wraps skullswitch with 4, 1 and (0, 45, 100, 55), which spans y 45 to
            // 100.
            skullswitch = theContent.Load<Texture2D>("Sprite\\SkullSwitch");
            Skullswitch = new MySprite(skullswitch, 4, 1, 1f,
                    new Rectangle(0, 45, 100, 55),
                    new Rectangle(0, 45, 100, 55),
                    new Rectangle(0, 0, 100, 100), 0.1);
            TNTSwitch = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Switches\\TNTSwitch"), 4, 1, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.1);
            // Uses the bottom-30 rectangles and 3, 1.
            TrainSwitch = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Switches\\TrainSwitch"), 3, 1, 1f,
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 0, 100, 100), 0.1);
            // (20, 80, 60, 20) spans x 20 to 80 and y 80 to 100. AlarmBell and AlarmCircle repeat
            // it.
            TrainSwitch2 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Switches\\TrainSwitch2"), 3, 1, 1f,
                    new Rectangle(20, 80, 60, 20),
                    new Rectangle(20, 80, 60, 20),
                    new Rectangle(0, 0, 100, 100), 0.1);
            // The first rectangle, (0, 80, 100, 20), ends at y 100. The second, (0, 80, 100, 30),
            // ends at y 110, 10 units lower.
            TrainLatch = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TrainLatch"), 3, 2, 1f,
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 80, 100, 30),
                    new Rectangle(0, 0, 100, 100), 0.1);
            // AlarmBell passes 4, 1 and AlarmCircle passes 1, 1. Both have a trailing 0.2.
            AlarmBell = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Switches\\AlarmBell"), 4, 1, 1f,
                    new Rectangle(20, 80, 60, 20),
                    new Rectangle(20, 80, 60, 20),
                    new Rectangle(0, 0, 100, 100), 0.2);
            AlarmCircle = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Switches\\AlarmCircle"), 1, 1, 1f,
                    new Rectangle(20, 80, 60, 20),
                    new Rectangle(20, 80, 60, 20),
                    new Rectangle(0, 0, 100, 100), 0.2);
            // footswitch loads Sprite\clearfootswitch. Footswitch wraps it with 4, 1 and
            // full-square rectangles.
            footswitch = theContent.Load<Texture2D>("Sprite\\clearfootswitch");
            Footswitch = new MySprite(footswitch, 4, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1);
            // Loaded from Sprite\Objects\Doors with a trailing 0.06.
            CactusFlowerGround = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Doors\\CactusFlowerGround"), 4, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.06);

            // The first rectangle is the full square. The second, (0, 65, 100, 35), spans y 65 to
            // 100.
            beartrap = theContent.Load<Texture2D>("Sprite\\BearTrap");
            Beartrap = new MySprite(beartrap, 2, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 65, 100, 35),
                    new Rectangle(0, 0, 100, 100), 0.1);
            // The first rectangle, (12, 48, 90, 54), spans x 12 to 102 and y 48 to 102. The
            // second, (14, 50, 86, 50), spans x 14 to 100 and y 50 to 100. The trailing 0.04 is
            // one of the smallest here.
            thornspire = theContent.Load<Texture2D>("Sprite\\thornspire");
            Thornspire = new MySprite(thornspire, 4, 2, 1f,
                    new Rectangle(12, 48, 90, 54),
                    new Rectangle(14, 50, 86, 50),
                    new Rectangle(0, 0, 100, 100), 0.04);
            // Plain decoration textures loaded one after another from Sprite\Objects, with no
            // MySprite wrappers.
            cowskull = theContent.Load<Texture2D>("Sprite\\Objects\\cowskull");
            ribcage = theContent.Load<Texture2D>("Sprite\\Objects\\ribcage");
            drygrass = theContent.Load<Texture2D>("Sprite\\Objects\\drygrass");
            drygrass2 = theContent.Load<Texture2D>("Sprite\\Objects\\drygrass2");
            greengrass = theContent.Load<Texture2D>("Sprite\\Objects\\greengrass");
            greengrass2 = theContent.Load<Texture2D>("Sprite\\Objects\\greengrass2");
            greengrass3 = theContent.Load<Texture2D>("Sprite\\Objects\\greengrass3");
            greengrass4 = theContent.Load<Texture2D>("Sprite\\Objects\\greengrass4");
            greengrass5 = theContent.Load<Texture2D>("Sprite\\Objects\\greengrass5");
            yellowgrass = theContent.Load<Texture2D>("Sprite\\Objects\\yellowgrass");
            yellowgrass2 = theContent.Load<Texture2D>("Sprite\\Objects\\yellowgrass2");
            greengrass6 = theContent.Load<Texture2D>("Sprite\\Objects\\greengrass6");
            greengrass7 = theContent.Load<Texture2D>("Sprite\\Objects\\greengrass7");

            // stagecoach and store are plain textures. store loads Sprite\GeneralStore.
            stagecoach = theContent.Load<Texture2D>("Sprite\\stagecoach");
            store = theContent.Load<Texture2D>("Sprite\\GeneralStore");
            gate = theContent.Load<Texture2D>("Sprite\\Gate");
            // Gate wraps gate with 4, 2 and the bottom-30 rectangles. gateV and metalgate stay
            // plain textures.
            Gate = new MySprite(gate, 4, 2, 1f,
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 0, 100, 100), 0.1);
            gateV = theContent.Load<Texture2D>("Sprite\\GateV");
            metalgate = theContent.Load<Texture2D>("Sprite\\MetalGate");
            // adobedoor comes from the Tiles folder. AdobeDoor wraps it with (0, 65, 100, 35),
            // which spans y 65 to 100.
            adobedoor = theContent.Load<Texture2D>("Tiles\\AdobeDoor");
            AdobeDoor = new MySprite(adobedoor, 4, 2, 1f,
                    new Rectangle(0, 65, 100, 35),
                    new Rectangle(0, 65, 100, 35),
                    new Rectangle(0, 0, 100, 100), 0.1);
            // CabinDoor and the two train doors use 4, 2 with the bottom-30 rectangles, loaded
            // from Sprite\Objects\Doors.
            CabinDoor = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Doors\\CabinDoor"), 4, 2, 1f,
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 0, 100, 100), 0.1);
            BlueTrainDoor = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Doors\\BlueTrainDoor"), 4, 2, 1f,
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 0, 100, 100), 0.1);
            RedTrainDoor = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Doors\\RedTrainDoor"), 4, 2, 1f,
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 0, 100, 100), 0.1);
            // (0, 0, 100, 52) spans y 0 to 52, the top part of the square rather than the bottom.
            TrainBridge = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Doors\\TrainBridge"), 4, 2, 1f,
                    new Rectangle(0, 0, 100, 52),
                    new Rectangle(0, 0, 100, 52),
                    new Rectangle(0, 0, 100, 100), 0.1);
            // CactusBridge and SaloonOpening use the full square for all three rectangles.
            CactusBridge = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Doors\\CactusBridge"), 4, 2, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1);
            SaloonOpening = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Doors\\SaloonBarOpening"), 4, 2, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1);
            PasswordDoor = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Doors\\PasswordDoor"), 4, 2, 1f,
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 0, 100, 100), 0.1);
            // doorchains and doorlock are plain textures from Sprite\Objects.
            doorchains = theContent.Load<Texture2D>("Sprite\\Objects\\doorchains");
            doorlock = theContent.Load<Texture2D>("Sprite\\Objects\\doorlock");
            // (15, 70, 70, 30) spans x 15 to 85 and y 70 to 100. The trailing value is 0.07f.
            CactusFlower = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Doors\\CactusFlower"), 4, 2, 1f,
                    new Rectangle(15, 70, 70, 30),
                    new Rectangle(15, 70, 70, 30),
                    new Rectangle(0, 0, 100, 100), 0.07f);
            // CactusWall passes 4, 2 and PrickleDojo passes 1, 1. Both use (0, 30, 100, 70), which
            // spans y 30 to 100.
            CactusWall = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Doors\\CactusWall"), 4, 2, 1f,
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            PrickleDojo = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\PrickleDojo"), 1, 1, 1f,
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // (0, -100, 100, 1) spans y -100 to -99, a one-unit strip lying entirely above the
            // square.
            DojoDirt = new MySprite(theContent.Load<Texture2D>("Sprite\\DojoDirt"), 1, 1, 1f,
                    new Rectangle(0, -100, 100, 1),
                    new Rectangle(0, -100, 100, 1),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // (0, 80, 100, 20) spans y 80 to 100. Most horizontal wall and corner pieces below
            // share it.
            adobewall = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\AdobeWall"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // Vertical walls use the full square for all three rectangles.
            adobewallV = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\AdobeVertWall"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            adobeBotLeft = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\AdobeBottomLeft"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            adobeBotRight = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\AdobeBottomRight"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            adobeTopLeft = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\AdobeTopLeft"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            adobeTopRight = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\AdobeTopRight"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                     new Rectangle(0, 80, 100, 20),
                   new Rectangle(0, 0, 100, 100), 0.1f);
            // The trading post pieces repeat the adobe pattern: bottom-20 rectangles for
            // horizontal pieces and corners, and the full square for the vertical wall.
            tradepostwall = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TradingPostWall"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            tradepostwallV = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TradingPostVertWall"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            tradepostBotLeft = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TradingPostBotLeftCorner"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            tradepostBotRight = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TradingPostBotRightCorner"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            tradepostTopLeft = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TradingPostTopLeftCorner"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                     new Rectangle(0, 80, 100, 20),
                   new Rectangle(0, 0, 100, 100), 0.1f);
            tradepostTopRight = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TradingPostTopRightCorner"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // The field and asset names are crossed here. tradepostTriCorner loads
            // TradingPostRightTriCorner and tradepostBiCorner loads TradingPostRightBiCorner.
            tradepostTriCorner = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TradingPostRightTriCorner"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            tradepostBiCorner = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TradingPostRightBiCorner"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // The train walls come in three colour sets. Each set has a full-square vertical wall
            // and bottom-20 corners.
            TrainWallVert = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TrainVertWall"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            TrainBotLeft = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TrainBotLeftCorner"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                     new Rectangle(0, 80, 100, 20),
                   new Rectangle(0, 0, 100, 100), 0.1f);
            TrainTopLeft = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TrainTopLeftCorner"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                     new Rectangle(0, 80, 100, 20),
                   new Rectangle(0, 0, 100, 100), 0.1f);
            RedTrainWallVert = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\RedTrainVertWall"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            RedTrainBotLeft = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\RedTrainBotLeftCorner"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                     new Rectangle(0, 80, 100, 20),
                   new Rectangle(0, 0, 100, 100), 0.1f);
            RedTrainTopLeft = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\RedTrainTopLeftCorner"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                     new Rectangle(0, 80, 100, 20),
                   new Rectangle(0, 0, 100, 100), 0.1f);
            // Loaded from Sprite\Objects\BlackTrainVert, without the Wall suffix the other two
            // colours use.
            BlackTrainWallVert = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\BlackTrainVert"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            BlackTrainBotLeft = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\BlackTrainBotLeftCorner"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            BlackTrainTopLeft = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\BlackTrainTopLeftCorner"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                     new Rectangle(0, 80, 100, 20),
                   new Rectangle(0, 0, 100, 100), 0.1f);
            // Passes 2, 1, while the other black train pieces pass 1, 1.
            BlackTrainTopCenter = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\BlackTrainTopCenter"), 2, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                     new Rectangle(0, 80, 100, 20),
                   new Rectangle(0, 0, 100, 100), 0.1f);
            // (0, 20, 100, 80) spans y 20 to 100.
            Bench = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Bench"), 1, 1, 1f,
                    new Rectangle(0, 20, 100, 80),
                    new Rectangle(0, 20, 100, 80),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // (0, 99, 100, 1) spans y 99 to 100, a one-unit strip on the bottom edge. Lantern
            // repeats it.
            TrainLadder = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TrainLadder"), 1, 1, 1f,
                    new Rectangle(0, 99, 100, 1),
                    new Rectangle(0, 99, 100, 1),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            Lantern= new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Lantern"), 1, 1, 1f,
                    new Rectangle(0, 99, 100, 1),
                    new Rectangle(0, 99, 100, 1),
                    new Rectangle(0, 0, 100, 100), 0.1f);

            // The Top and Bot vertical pieces for all three train colours use the full square.
            TrainVertTop = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TrainVertTop"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            TrainVertBot = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TrainVertBot"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            RedTrainVertTop = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\RedTrainVertTop"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            RedTrainVertBot = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\RedTrainVertBot"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            BlackTrainVertTop = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\BlackTrainVertTop"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                     new Rectangle(0, 0, 100, 100), 0.1f);
            BlackTrainVertBot = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\BlackTrainVertBot"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                   new Rectangle(0, 0, 100, 100), 0.1f);
            // Fence and its corner pieces use the bottom-20 rectangles. FenceVert and
            // FenceVertButt use the full square.
            Fence = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Fence"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            FenceVert = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\FenceVert"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            FenceVertButt = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\FenceVertButt"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // Loads the same asset name as FenceVert, so ContentManager returns the cached
            // texture. (0, 100, 100, 100) spans y 100 to 200, the square directly below the third
            // rectangle.
            FenceVert2 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\FenceVert"), 1, 1, 1f,
                    new Rectangle(0, 100, 100, 100),
                    new Rectangle(0, 100, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            FenceBotLeft = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\FenceBotLeft"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                     new Rectangle(0, 80, 100, 20),
                   new Rectangle(0, 0, 100, 100), 0.1f);
            FenceBotRight = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\FenceBotRight"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                     new Rectangle(0, 80, 100, 20),
                   new Rectangle(0, 0, 100, 100), 0.1f);
            FenceTopLeft = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\FenceTopLeft"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                     new Rectangle(0, 80, 100, 20),
                   new Rectangle(0, 0, 100, 100), 0.1f);
            FenceTopRight = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\FenceTopRight"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                     new Rectangle(0, 80, 100, 20),
                   new Rectangle(0, 0, 100, 100), 0.1f);
            // Cabin walls follow the same split: bottom-20 rectangles for horizontal pieces and
            // corners, full square for CabinWallVert.
            CabinWall = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\CabinWall"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            CabinWallVert = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\CabinWallVert"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // (0, 95, 100, 5) spans y 95 to 100, a five-unit strip on the bottom edge.
            // CabinDoorVertB repeats it.
            CabinWallVShort = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\CabinWallVShort"), 1, 1, 1f,
                    new Rectangle(0, 95, 100, 5),
                    new Rectangle(0, 95, 100, 5),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            CabinWallBotLeft = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\CabinWallBotLeft"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                     new Rectangle(0, 80, 100, 20),
                   new Rectangle(0, 0, 100, 100), 0.1f);
            CabinWallBotRight = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\CabinWallBotRight"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                     new Rectangle(0, 80, 100, 20),
                   new Rectangle(0, 0, 100, 100), 0.1f);
            CabinWallTopLeft = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\CabinWallTopLeft"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                     new Rectangle(0, 80, 100, 20),
                   new Rectangle(0, 0, 100, 100), 0.1f);
            CabinWallTopRight = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\CabinWallTopRight"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                     new Rectangle(0, 80, 100, 20),
                   new Rectangle(0, 0, 100, 100), 0.1f);
            // Loaded from Sprite\Objects\Doors\CabinWallVDoor with full-square rectangles.
            CabinDoorVert = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Doors\\CabinWallVDoor"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            CabinDoorVertB = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Doors\\CabinWallVDoorB"), 1, 1, 1f,
                    new Rectangle(0, 95, 100, 5),
                    new Rectangle(0, 95, 100, 5),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // Passes 4, 2. (0, 0, 17, 100) spans x 0 to 17, a narrow column on the left edge.
            CabinDoorVertM = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Doors\\CabinWallVDoorM"), 4, 2, 1f,
                    new Rectangle(0, 0, 17, 100),
                    new Rectangle(0, 0, 17, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // (5, 95, 30, 5) spans x 5 to 35 and y 95 to 100. It passes 2, 1 and a trailing 0.2f.
            TalonFlag = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TalonFlag"), 2, 1, 1f,
                    new Rectangle(5, 95, 30, 5),
                    new Rectangle(5, 95, 30, 5),
                    new Rectangle(0, 0, 100, 100), 0.2f);

            // Outhouse passes 4, 1 with lower-half rectangles.
            Outhouse = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Outhouse"), 4, 1, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // Both live trees reuse the DeadTree base (27, 75, 45, 25) and a trailing 0.12.
            LiveTree = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\LiveTree"), 1, 1, 1f,
                    new Rectangle(27, 75, 45, 25),
                    new Rectangle(27, 75, 45, 25),
                    new Rectangle(0, 0, 100, 100), 0.12);
            LiveTree2 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\LiveTree2"), 1, 1, 1f,
                    new Rectangle(27, 75, 45, 25),
                    new Rectangle(27, 75, 45, 25),
                    new Rectangle(0, 0, 100, 100), 0.12);

            // WagonWheel uses bottom-20 rectangles. HitchingPost uses (0, 75, 100, 25).
            WagonWheel = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\WagonWheel"), 1, 1, 1f,
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 80, 100, 20),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // The trough, sacks, cart, hay bale and cow share (0, 40, 100, 60), which spans y 40
            // to 100.
            WaterTrough = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\WaterTrough"), 1, 1, 1f,
                    new Rectangle(0, 40, 100, 60),
                    new Rectangle(0, 40, 100, 60),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            HitchingPost = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\HitchPost"), 1, 1, 1f,
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            Sack = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Sack"), 1, 1, 1f,
                    new Rectangle(0, 40, 100, 60),
                    new Rectangle(0, 40, 100, 60),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            TriSack = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TriSack"), 1, 1, 1f,
                    new Rectangle(0, 40, 100, 60),
                    new Rectangle(0, 40, 100, 60),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            Cart = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Cart"), 1, 1, 1f,
                    new Rectangle(0, 40, 100, 60),
                    new Rectangle(0, 40, 100, 60),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            HayBale = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\HayBale"), 1, 1, 1f,
                    new Rectangle(0, 40, 100, 60),
                    new Rectangle(0, 40, 100, 60),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            Cow = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Cow"), 1, 1, 1f,
                    new Rectangle(0, 40, 100, 60),
                    new Rectangle(0, 40, 100, 60),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            
            // (0, 60, 100, 40) spans y 60 to 100.
            Chair = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Chair"), 1, 1, 1f,
                    new Rectangle(0, 60, 100, 40),
                    new Rectangle(0, 60, 100, 40),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            StoreShelves = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\StoreShelves"), 1, 1, 1f,
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            StoreShelves2 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\StoreShelves2"), 1, 1, 1f,
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // (0, 95, 100, 5) spans y 95 to 100, the same thin strip as CabinWallVShort.
            Salooncolumn = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Salooncolumn"), 1, 1, 1f,
                    new Rectangle(0, 95, 100, 5),
                    new Rectangle(0, 95, 100, 5),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // StoreCounter uses (0, 30, 100, 70), spanning y 30 to 100. StoreCounter2 uses (0, 20,
            // 100, 80), spanning y 20 to 100. HotelCounter and HotelCounter2 swap these two.
            StoreCounter = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\StoreCounter"), 1, 1, 1f,
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            StoreCounter2 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\StoreCounter2"), 1, 1, 1f,
                    new Rectangle(0, 20, 100, 80),
                    new Rectangle(0, 20, 100, 80),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            HotelCounter = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\HotelCounter"), 1, 1, 1f,
                    new Rectangle(0, 20, 100, 80),
                    new Rectangle(0, 20, 100, 80),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            HotelCounter2 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\HotelCounter2"), 1, 1, 1f,
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            HotelStairs = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\HotelStairs"), 1, 1, 1f,
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // The potted cacti, nice furniture, chest, stove and burners share (0, 75, 100, 25),
            // which spans y 75 to 100.
            PotCactus = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\PotCactus"), 1, 1, 1f,
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            PotCactus2 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\PotCactus2"), 1, 1, 1f,
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            NiceChair = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\NiceChair"), 1, 1, 1f,
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            NiceTable = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\NiceTable"), 1, 1, 1f,
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            Chest = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Chest"), 1, 1, 1f,
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            Stove= new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Stove"), 1, 1, 1f,
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            Burners = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Burners"), 1, 1, 1f,
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // Passes 3, 3. The second rectangle, (0, 50, 10, 50), covers only x 0 to 10 on the
            // left edge, while the first covers the whole lower half.
            BurnBox = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\BurnBox"), 3, 3, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 10, 50),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // The mirror of BurnBox. Its second rectangle, (90, 50, 10, 50), covers x 90 to 100 on
            // the right edge.
            BurnBoxFlip = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\BurnBoxFlip"), 3, 3, 1f,
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(90, 50, 10, 50),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // Both rails use (0, 90, 100, 10), which spans y 90 to 100.
            TrainRailL = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TrainRailL"), 1, 1, 1f,
                    new Rectangle(0, 90, 100, 10),
                    new Rectangle(0, 90, 100, 10),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            TrainRail = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TrainRail"), 1, 1, 1f,
                    new Rectangle(0, 90, 100, 10),
                    new Rectangle(0, 90, 100, 10),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // The first two rectangles have zero width and height. This is the only call here that
            // passes empty rectangles.
            TrainWheel = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\TrainWheel"), 4, 1, 1f,
                    new Rectangle(0, 0, 0, 0),
                    new Rectangle(0, 0, 0, 0),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // GunsmithCounter uses (0, 20, 100, 80) and GunsmithCounter2 uses (0, 30, 100, 70),
            // following the StoreCounter pattern.
            GunsmithCounter = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\GunsmithCounter1"), 1, 1, 1f,
                    new Rectangle(0, 20, 100, 80),
                    new Rectangle(0, 20, 100, 80),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            GunsmithCounter2 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\GunsmithCounter2"), 1, 1, 1f,
                    new Rectangle(0,30, 100, 70),
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            GunsmithTable = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\GunsmithTable"), 1, 1, 1f,
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // The three gun racks and their full-square rectangles differ only in their asset.
            Gunrack = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Gunrack"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            Gunrack2 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Gunrack2"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            Gunrack3 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Gunrack3"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // Broom and Bed use (0, 30, 100, 70), spanning y 30 to 100. Postoffice uses the y 75
            // to 100 strip.
            Broom = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Broom"), 1, 1, 1f,
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            Postoffice= new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Postoffice"), 1, 1, 1f,
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 75, 100, 25),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            Bed = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Bed"), 1, 1, 1f,
                     new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            HorizoBed = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\BedHorizontal"), 1, 1, 1f,
                     new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.1f);
                // BarStool and HorizoBed use lower-half rectangles.
                BarStool= new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\BarStool"), 1, 1, 1f,
                     new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // The first rectangle, (0, 50, 100, 50), spans y 50 to 100. The second, (0, 40, 100,
            // 60), starts 10 units higher, at y 40.
            WritingDesk = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\WritingDesk"), 1, 1, 1f,
                     new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 40, 100, 60),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // Loaded from the top of the Sprite folder, not from Sprite\Objects.
            CannonballStack = new MySprite(theContent.Load<Texture2D>("Sprite\\cannonballstack"), 1, 1, 1f,
                     new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 50, 100, 50),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // The first rectangle, (0, 50, 20, 50), spans x 0 to 20 and y 50 to 100. The second,
            // (0, 40, 20, 60), starts at y 40.
            Gallows = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Gallows"), 1, 1, 1f,
                     new Rectangle(0, 50, 20, 50),
                    new Rectangle(0, 40, 20, 60),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            // (0, 0, 100, 10) spans y 0 to 10, a strip along the top edge.
            GallowsPlatform = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\GallowsPlatform"), 1, 1, 1f,
                     new Rectangle(0, 0, 100, 10),
                    new Rectangle(0, 0, 100, 10),
                    new Rectangle(0, 0, 100, 100), 0.1f);

            // StoreGoods passes 4, 2, while most store furniture passes 1, 1.
            StoreGoods = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\StoreGoods"), 4, 2, 1f,
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            wantedposter = theContent.Load<Texture2D>("Sprite\\WantedPoster");
            // PricklePies is a plain texture from the Tiles folder.
            PricklePies = theContent.Load<Texture2D>("Tiles\\PricklePies");
            // The first rectangle, (20, 20, 60, 60), spans x and y 20 to 80, an inner square. The
            // second is the full square. ThornTileButt repeats these.
            ThornTile = new MySprite(theContent.Load<Texture2D>("Tiles\\ThornTile"), 1, 1, 1f,
                    new Rectangle(20, 20, 60, 60),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1);
            ThornTileButt = new MySprite(theContent.Load<Texture2D>("Tiles\\ThornTileButt"), 1, 1, 1f,
                    new Rectangle(20, 20, 60, 60),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.1);
            // SnakePit is a plain texture with no MySprite.
            SnakePit = theContent.Load<Texture2D>("Sprite\\SnakePit");
            saloondoor = theContent.Load<Texture2D>("Sprite\\saloondoor");
            // SaloonDoor wraps saloondoor with (0, 45, 100, 55), which spans y 45 to 100.
            SaloonDoor = new MySprite(saloondoor, 4, 2, 1f,
                    new Rectangle(0, 45, 100, 55),
                    new Rectangle(0, 45, 100, 55),
                    new Rectangle(0, 0, 100, 100), 0.1);
            // TalonLeft, TalonRight and WoodGate use 4, 2 with bottom-30 rectangles.
            TalonLeft = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Doors\\TalonLeft"), 4, 2, 1f,
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 0, 100, 100), 0.1);
            TalonRight = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Doors\\TalonRight"), 4, 2, 1f,
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 0, 100, 100), 0.1);
            WoodGate = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\Doors\\WoodGate"), 4, 2, 1f,
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 70, 100, 30),
                    new Rectangle(0, 0, 100, 100), 0.1);
            // SaloonBar, SaloonTable and SaloonTable2 pass 4, 2. SaloonTableNice and SaloonPiano
            // pass 1, 1. All use (0, 30, 100, 70).
            SaloonBar = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\SaloonBar"), 4, 2, 1f,
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            SaloonTable= new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\SaloonTable"), 4, 2, 1f,
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            SaloonTable2 = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\SaloonTable2"), 4, 2, 1f,
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            SaloonTableNice = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\SaloonTableNice"), 1, 1, 1f,
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 0, 100, 100), 0.1f);
            SaloonPiano = new MySprite(theContent.Load<Texture2D>("Sprite\\Objects\\SaloonPiano"), 1, 1, 1f,
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 30, 100, 70),
                    new Rectangle(0, 0, 100, 100), 0.1f);

            // thirstyman uses the enemy arguments, with 4, 5 and 0.3.
            thirstyman = new MySprite(theContent.Load<Texture2D>("Sprite\\thirstyman"), 4, 5, 1f,
                                new Rectangle(0, 70, 100, 30),
                                new Rectangle(8, 62, 84, 45),
                                new Rectangle(0, 0, 100, 100), 0.3);
            // armyhostage passes 1, 1 with lower-half rectangles.
            armyhostage = new MySprite(theContent.Load<Texture2D>("Sprite\\armyhostage"), 1, 1, 1f,
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 50, 100, 50),
                                new Rectangle(0, 0, 100, 100), 0.1);
            deadman = theContent.Load<Texture2D>("Sprite\\deadman");
            // safe loads Sprite\ReflectiveSafe.
            safe = theContent.Load<Texture2D>("Sprite\\ReflectiveSafe");
            ropesegment = theContent.Load<Texture2D>("Sprite\\RopeSegment");
            lasso = theContent.Load<Texture2D>("Sprite\\Lasso");
            // Loaded from the asset Sprite\horze.
            onHorseSprite = theContent.Load<Texture2D>("Sprite\\horze");
            TrickSegment = theContent.Load<Texture2D>("Sprite\\TrickSegment");
            TrickEnd = theContent.Load<Texture2D>("Sprite\\TrickEnd");
            TrickStar = theContent.Load<Texture2D>("Sprite\\TrickStar");
            CineTarget = theContent.Load<Texture2D>("Sprite\\CineTarget");
            CineTarget2 = theContent.Load<Texture2D>("Sprite\\CineTarget2");
            // BarBorder loads Sprite\Border and BarEnd loads Sprite\EndBar.
            BarBorder = theContent.Load<Texture2D>("Sprite\\Border");
            BarEnd = theContent.Load<Texture2D>("Sprite\\EndBar");
            BarSkull = theContent.Load<Texture2D>("Sprite\\CowSkull2");
            // Wraps the BarSkull field loaded just above, with 0.5f and a trailing 0.03.
            MyBarSkull = new MySprite(BarSkull, 1, 1, 0.5f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.03);
            // Mist stays a plain texture. Cloud is a MySprite from Backgrounds\Weather with a
            // trailing 0.03.
            Mist = theContent.Load<Texture2D>("Backgrounds\\Weather\\Mist");
            Cloud = new MySprite(theContent.Load<Texture2D>("Backgrounds\\Weather\\Cloud"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.03);

            // GunSmoke passes 3, 1 with a trailing 0.07f.
            GunSmoke = new MySprite(theContent.Load<Texture2D>("Sprite\\Effects\\GunSmoke"), 3, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100), 0.07f);
            // The three TrainSteam sprites pass 1, 1, full-square rectangles and 0.07f. Each loads
            // its own asset from Sprite\Effects.
            TrainSteam1 = new MySprite(theContent.Load<Texture2D>("Sprite\\Effects\\TrainSteam1"), 1, 1, 1f,
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.07f);
            TrainSteam2 = new MySprite(theContent.Load<Texture2D>("Sprite\\Effects\\TrainSteam2"), 1, 1, 1f,
                   new Rectangle(0, 0, 100, 100),
                   new Rectangle(0, 0, 100, 100),
                    new Rectangle(0, 0, 100, 100), 0.07f);
            TrainSteam3 = new MySprite(theContent.Load<Texture2D>("Sprite\\Effects\\TrainSteam3"), 1, 1, 1f,
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100),
                                new Rectangle(0, 0, 100, 100), 0.07f);
            // Loaded from Sprite\Run-can, an asset name containing a hyphen.
            runcan = theContent.Load<Texture2D>("Sprite\\Run-can");
            powerupbullet = theContent.Load<Texture2D>("Sprite\\powerbullet");
        }
    }
}
