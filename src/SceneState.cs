using System.Windows.Forms;

namespace DragonTrap
{
    /// <summary>
    /// Defines the different mode the game can be in currently.
    /// </summary>
    enum SceneState
    {
        /// <summary>
        /// Zero value, so a new scene starts in Normal mode.
        /// </summary>
        Normal,
        InTransit,
        DoorIn,
        DoorOut,
        GameOver,
        Frozen,
        HeartRefill,
        Transforming,
		/// <summary>
		/// Values follow declaration order; reordering changes any stored number.
		/// </summary>
		InShop,
        Editor,
        EndingText,
        FinalBossTransform,
        FinalBossDeath
    }
}
