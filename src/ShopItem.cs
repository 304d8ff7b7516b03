/*
 * Contract for a shop entry: buy, draw with icon texture and color, price, location.
 */
using System.Windows.Forms;
using System.Drawing;

namespace DragonTrap
{
    interface ShopItem
    {
        bool Buy();
        void Draw(GameTexture iconTexture, Color drawColor);
        int GetPrice();
        Point GetLocation();
    }
}
