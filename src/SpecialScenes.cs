using System.Windows.Forms;

namespace DragonTrap
{
    /// <summary>
    /// This list defines the "extra" scenes that don't have a common
    /// enough structure to do things generically.
    /// </summary>
    enum SpecialScenes
    {
        /// <summary>
        /// Zero value, so a default special scene is Init.
        /// </summary>
        Init,
        HudsonLogo,
        Title,
        Options,
        BeforeCastle,
        AfterCastle,
        GameStart,
        Town,
        GameOver,
        Church,
        Ending,
        Credits,
        HelpScreen,
        UserMap
    }
}
