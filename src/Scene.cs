/*
 * Base for game screens: subclasses override the Update, InitScene, Draw and Dispose hooks and set
 * flags that the host reads. SetFade darkens the background toward black, starting from the last
 * colour assigned through BackColor.
 */
using System;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace DragonTrap
{
    class Scene : IDisposable
    {
        protected bool showQuitDialog = true;
        public bool ShowDialogOnExit
        {
            get { return showQuitDialog; }
        }
        private Color backColor = Color.Black;
        public Color BackColor
        {
            get { return backColor; }
            // Also records origBackColor, the starting colour for every fade.
            set{backColor=value;origBackColor=value;}
        }
        private Color origBackColor;

        protected bool drawStatusBar = true;
        public bool DrawStatusBar
        {
            get { return drawStatusBar; }
        }

        public virtual void Update(bool inFade) { }

        public virtual void InitScene() { }

        public virtual void Draw(Color drawColor) { }

        public void SetFade(int val)
        {
            if(val == -1)
            {
                backColor = origBackColor;
                return;
            }
            // val 255 gives percent 0, the original colour; val 0 gives percent 1, black; val 128
            // gives about 0.5.
            float percent = (float) (255 - val) / (float) 255;
            backColor = Utility.FadeColor(origBackColor, Color.Black, percent);
        }

        public virtual void Dispose()
        {
        }
    }
}
