/*
 * Declares the song and sound-effect enums as plain integer-valued lists with no playing logic of
 * their own.
 */
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.AudioVideoPlayback;

namespace DragonTrap
{
    /// <summary>
    /// All the songs that are currently defined.
    /// </summary>
    public enum Songs
    {
        /// <summary>
        /// None is zero, so an unset Songs value reads as None.
        /// </summary>
        None,
        Castle,
        GameOver,
        Shop,
        Dungeon,
        Title,
        Boss,
        CastleCrumble,
        Town,
        Bonus,
        Ocean,
        Desert,
        Jungle,
        JungleFall,
        Ending,
        Credits,
        PolarWorld
    }

    /// <summary>
    /// All the sound effects that are currently defined.
    /// </summary>
    public enum SoundEffects
    {
        /// <summary>
        /// Nothing is pinned at -1, so Jump becomes 0 and each later effect counts up from there,
        /// for example HitEnemy is 3; a default SoundEffects value is therefore Jump, not Nothing.
        /// </summary>
        Nothing = -1,
        Jump,
        Sword,
        GotHit,
        HitEnemy,
        EnemyDie,
        DropItem,
        ShieldHit,
        MenuSelect,
        MenuMove,
        OpenDoor,
        GetMoney,
        GetHeart,
        GetItem,
        Fireball,
        Tornado,
        Arrow,
        Boomerang,
        Spring,
        LizardFire,
        WaterSplash,
        BuyItem,
        CantBuy,
        OpenChest,
        GotSpecialItem,
        BossHit,
        BossDie,
        Transform,
        UseKey,
        BreakBlock,
        HeartRefill,
        DaiymoSword
    }
}
