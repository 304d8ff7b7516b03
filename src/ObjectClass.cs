using System.Windows.Forms;

namespace DragonTrap
{
    /// <summary>
    /// Defines the global set of objects that can exist currently.
    /// </summary>
    enum ObjectClass
    {
		/// <summary>
		/// The broad category used to group objects; finer identity comes from ObjectType.
		/// </summary>
		Player,                 // Hawk, Fox, Lizard, Mouse, Human, Dragon, Dead Player
		Enemy,                  // Monsters
		Boss,                   // Dragon forms
		PlayerProjectile,       // Bullet, Fireball, Gravity Bullet, Boomerang
		EnemyProjectile,        // Skull, Smog, Orb
		Door,                   // Blue Door
		Block,                  // Prize Block, Falling Block
		Special,                // Watersplash, Air Bubble, Lava Splash
		/// <summary>
		/// Collectible pickups; each entry keeps the values implicit, so inserting one shifts later
		/// numbers.
		/// </summary>
		Item                    // Stars, Coins, ExtraHeart (game items)
    }
}
