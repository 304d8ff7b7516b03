using System;
using System.Drawing;
using System.Windows.Forms;

namespace DragonTrap
{
    /// <summary>
    /// Launch dialog: the display options and a custom map (a map file relative to the game's
    /// folder, empty for the game itself). Play hides the dialog while the game runs and closes it
    /// when the game ends; a start that fails shows it again.
    /// </summary>
    class Loader : Form
    {
        private CheckBox fullScreen;
        private CheckBox doubleSize;
        private TextBox customMap;
        private Button play;

        public Loader()
        {
            Text = "DragonTrap";
            ClientSize = new Size(240, 130);
            fullScreen = new CheckBox();
            fullScreen.Text = "Full screen";
            fullScreen.Location = new Point(12, 12);
            doubleSize = new CheckBox();
            doubleSize.Text = "Double size";
            doubleSize.Location = new Point(12, 38);
            Label customMapLabel = new Label();
            customMapLabel.Text = "Custom map";
            customMapLabel.Location = new Point(12, 67);
            customMapLabel.AutoSize = true;
            customMap = new TextBox();
            customMap.Location = new Point(90, 64);
            customMap.Width = 138;
            play = new Button();
            play.Text = "Play";
            play.Location = new Point(153, 95);
            play.Click += new EventHandler(play_Click);
            AcceptButton = play;
            Controls.AddRange(new Control[] { fullScreen, doubleSize, customMapLabel, customMap, play });
        }

        private void play_Click(object sender, EventArgs e)
        {
            Hide();
            GameEngine.StartGame(fullScreen.Checked, doubleSize.Checked, customMap.Text);
            // StartGame returns both when the game ends and when it fails to start; only a start
            // that got past the engine's constructor has set Framework.
            if (GameEngine.Framework == null) Show();
            else Close();
        }
    }
}
