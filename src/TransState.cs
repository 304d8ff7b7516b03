using System.Windows.Forms;

namespace DragonTrap
{
    /// <summary>
    /// Defines all the state that the transition scene can be in.
    /// </summary>
    enum TransState
    {
        /// <summary>
        /// FadingOut is zero, so a new transition begins by fading out.
        /// </summary>
        FadingOut, FadingIn, Showing, Dialog
    }
}
