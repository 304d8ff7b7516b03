/*
 * Contract whose implementers each produce a string key through GenerateKey.
 */
using System.Windows.Forms;

namespace DragonTrap
{
    interface GlobalObject
    {
        string GenerateKey();
    }
}
