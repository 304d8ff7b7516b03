/*
 * Shows a single centred line at Y 224 naming the keys mapped to Jump, as select, and to Attack,
 * as cancel. The key names are read once, when the footer is created.
 */
using System.Drawing;

namespace DragonTrap
{
    internal class HelpFooter
    {
        private GameText helpText;

        public HelpFooter()
        {
            string text = string.Concat(new string[]
            {
                "SELECT: ",
                GameEngine.Framework.KeyToName(GameEngine.Framework.GetKeyMapping(GameKey.Jump))
            });
            text += "        CANCEL: " + GameEngine.Framework.KeyToName(GameEngine.Framework.GetKeyMapping(GameKey.Attack));
            helpText = new GameText(text);
            helpText.Shadow = false;
            helpText.TextColor = Color.White;
            helpText.CenterText(0, GameEngine.ScreenWidth);
            helpText.Y = 224f;
        }

        public void UpdateText()
        {
        }

        public void Draw(Color drawColor)
        {
            helpText.RenderText(drawColor);
        }
    }
}
