/*
 * Lists every engine-level object kind as one flat enum, split by comments into enemies, dragon
 * bosses, player forms, projectiles, items, default level objects and editor items. No member has
 * an explicit value, so numbering follows declaration order from Nothing at zero and each group
 * fills a consecutive integer range.
 */
using System.Windows.Forms;

namespace DragonTrap
{
    /// <summary>
    /// Defines the engine-level object types.
    /// </summary>
    enum ObjectType
    {
        /// <summary>
        /// Nothing takes the value zero, so a default-initialized ObjectType field or array slot
        /// reads as Nothing.
        /// </summary>
        Nothing,
        
        // Non-dragon enemies
		
		AirGiant,
		AntLion,
        Bat,
		Crab,
        Crystal, 
        Cyclops, 
        Faerie,
        FireFlower,
        FireStone,
        Fish,
        Goblin, 
        Ninja,
        Octopus,
        Roper,
        Spark,
        Skeleton,
        MasterSkeleton,
        MasterSkull,
        Samurai,
        Shadow,
        ShortFireFlower,
        Skull,
        Snake,
        SkeletonBody,
        Smog,
        Toad,
        Willowisp,

        // Dragon enemies

        MechaDragon, 
        /// <summary>
        /// Counting from Nothing at zero, the 27 non-dragon enemies take 1 to 27, MechaDragon takes
        /// 28 and MummyDragon 29.
        /// </summary>
        MummyDragon,
        ZombieDragon,
        PirateDragon,
        DaiymoDragon,
        DaiymoSword,
        VampireDragon,
        MechaDragonX, 
        FinalDragon,
        PolarDragon,

        // Other stuff

        EnemyGenerator, 
        TransformSpirit, 

        // Player models

        Fox, 
        Human, 
        Lizard, 
        Mouse,
        Piranha,
        Tiger,
        Hawk, 
        DeadPlayer,

        // Projectiles

        LizardFire, 
        Bullet, 
        BlueBullet,
        GravityBullet,
        BouncingBullet,
        CyclopsFireball, 
        MechaFireball, 
        MechaFireball2,
        ExplodingFireball, 
        SmogFireball,
        SmogFireball2,
        SmogFireball3,
        GoblinArrow,
        NinjaStar,
        MummySmoke,
        ZombieBreath,
        PirateHook,
        SwordSpark,
        Orb, 
        VampireFire,
        IceBreath, 
        BossDieStar,

        // Level items

        Coin, 
        MoneyBag,
        Heart, 
        LargeHeart, 
        ExtraHeart, 
        ItemPickup, 
        Key, 
        Medicine,

        // Default level objects

        Stone,
        Watersplash,
        LavaSplash,
        BrokenBlock,
        AirBubble,
        Fireball,
        Tornado,
        Arrow,
        Boomerang,
        Lightning,
        SalamanderCross,
        Explosion,
        ExplosionGenerator,
        TreasureChest,
        PrizeBlock,
        FallingBlock,
        Transformer,

        // Editor items
        
        MysteryBlock,
        /// <summary>
        /// Inserting, removing or reordering any member renumbers every member after it, since none
        /// has an explicit value.
        /// </summary>
        MusicTrigger
    }
}
