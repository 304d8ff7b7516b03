using System;
using System.Windows.Forms;

namespace DragonTrap
{
    // SKELETON: to be written (issue 9)
    class Loader : Form
    {
    }
}
