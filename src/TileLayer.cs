using System.Windows.Forms;

namespace DragonTrap
{
    /// <summary>
    /// Defines the layers that are in each scene.
    /// </summary>
    enum TileLayer
    {
        /// <summary>
        /// Drawing layers ordered from farthest back to objects on top.
        /// </summary>
        Back2,
        Back1,
        Fore,
        Objects
    }
}
