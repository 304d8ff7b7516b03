/*
 * Draws the top status bar: hearts, the medicine count, and a gold counter that also shows boss
 * HP. FrameMove reads the player's status each frame to set the heart fill and the texts, and
 * DrawBar renders them. While BossHP is positive, the gold label shows the boss's HP instead.
 * OnGotGold shows the amount just picked up for 60 FrameMove calls before the normal gold total
 * returns.
 */
using System.Drawing;

namespace DragonTrap
{
    internal class StatusBar
    {
        private Color backColor = Color.FromArgb(255, 74, 74, 74);
        private GameText coins;
        private GameText coinsAmount;
        private int fullHearts;

        private Rectangle lastHeartRec;
        private double lastHeartPercent;
        private Point medLoc = new Point(150, 2);
        private GameText medicineAmount;
        private RectangleF rec;
        private int showGainedDelay;
        private bool bossTextSet;
        private GameTexture texture;
        private int maxHearts;

        public StatusBar()
        {
            texture = new GameTexture("statusbar.bmp", new Size(16, 16), TextureDisposePolicy.NeverDispose);

            coins = new GameText("GOLD");
            coins.Shadow = true;
            coins.Location = new Point(250, 2);

            coinsAmount = new GameText("999");
            coinsAmount.Shadow = true;
            coinsAmount.Location = new Point(275, 11);

            medicineAmount = new GameText("0");
            medicineAmount.Shadow = true;
            medicineAmount.Location = new Point(medLoc.X + 18, medLoc.Y + 8);

            rec = new RectangleF(0f, 0f, GameEngine.ScreenWidth / 2 + 32, 20f);

            lastHeartRec = new Rectangle(new Point(0, 0), new Size(16, 16));
        }

        public void FrameMove(PlayerStatus stats)
        {
            maxHearts = stats.Hearts;
            // Splits HP into whole hearts and a fraction. If HP_Per_Heart were 4, HP 10 would give
            // 2 full hearts and a last heart at 0.5.
            double partialHP = stats.HP % PlayerStatus.HP_Per_Heart;
            fullHearts = (int)(stats.HP - partialHP) / PlayerStatus.HP_Per_Heart;
            lastHeartPercent = partialHP / PlayerStatus.HP_Per_Heart;
            // The source rectangle is cropped to the filled share of the 16-pixel heart cell, so
            // 0.5 gives 8 pixels.
            lastHeartRec.Width = (int) (16.0*lastHeartPercent);

            medicineAmount.SetText(stats.MedicineContainers.ToString());
            // Returns early while a boss is alive, so the gold display and the gained-gold
            // countdown are paused.
            if (GameEngine.Game.BossHP > 0)
            {
                if (!bossTextSet)
                {
                    coins.SetText("DRAGON");
                }
                bossTextSet = true;
                coinsAmount.SetText(GameEngine.Game.BossHP + "HP");
                return;
            }

            //Reset boss text
            if (bossTextSet)
            {
                coins.SetText("GOLD");
                bossTextSet = false;
            }
            // After OnGotGold sets the delay to 60, the next 59 calls only count down. The call
            // after that restores the label and position. The gold total is refreshed again only
            // on the call after that.
            if (showGainedDelay > 1)
            {
                showGainedDelay--;
                return;
            }
            if (showGainedDelay == 1)
            {
                showGainedDelay = 0;
                coinsAmount.Location = new Point(275, 11);
                coins.SetText("GOLD");
                return;
            }
            coinsAmount.SetText(stats.Gold.ToString("0000"));
        }

        public void DrawBar()
        {
            Point dest = new Point(8, 2);
            rec.X = 0f;
            // rec is half the screen width plus 32 pixels wide. The background cell is drawn at X
            // 0 and again ending at the rectangle's right edge.
            texture.DrawTexture(new Point(4, 0), rec, backColor);
            rec.X = rec.Width - 16f;
            texture.DrawTexture(new Point(4, 0), rec, backColor);
            // Hearts are 18 pixels apart from X 8. Empty slots use cell 1, and the first empty
            // slot gets the partial fill drawn over it.
            for (int i = 1; i <= maxHearts; i++)
            {
                if (i <= fullHearts)
                {
                    texture.DrawTexture(new Point(0, 0), dest, Color.White);
                }
                else
                {
                    texture.DrawTexture(new Point(1, 0), dest, Color.White);
                    if (i == fullHearts + 1)
                    {
                        texture.DrawTexture(lastHeartRec, new RectangleF(dest, lastHeartRec.Size), Color.White);
                    }
                }
                dest.X += 18;
            }
            texture.DrawTexture(new Point(2, 0), medLoc, Color.White);
            coins.RenderText(Color.White);
            coinsAmount.RenderText(Color.White);
            medicineAmount.RenderText(Color.White);
        }

        public void OnGotGold(int amount)
        {
            // Blanks the GOLD label and shows the gained amount, padded to 4 digits, moved 50
            // pixels left to fit " GOLD".
            showGainedDelay = 60;
            coins.SetText(" ");
            coinsAmount.SetText(amount.ToString("0000") + " GOLD");
            coinsAmount.Location = new Point(225, 11);
        }
    }
}
