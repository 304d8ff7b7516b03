using System.Windows.Forms;

namespace DragonTrap
{
    /// <summary>
    /// World conditions that affect an object's movement.
    /// </summary>
    enum Physics
    {
        /// <summary>
        /// Zero value, so a default Physics is Normal.
        /// </summary>
        Normal,
        Flying,
        InWater,
        None
    }
}
