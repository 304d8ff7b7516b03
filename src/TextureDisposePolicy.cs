using System.Windows.Forms;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace DragonTrap
{
    enum TextureDisposePolicy
    {
        // Never dispose of this texture.
        NeverDispose,
        // Free this texture when changing scenes.
        DisposeOnSceneChange,
        // Free this texture when changing the active tile (not scene),
        // which happens when moving to a new screen.
        DisposeOnTileChange
    }
}
