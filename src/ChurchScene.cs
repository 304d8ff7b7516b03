/*
 * Runs a three-phase save menu. SetPhase rebuilds the text rows and the selection bounds, and
 * Update moves the highlight and acts on Jump. Phase 1 lists four slots and an exit. Picking a
 * slot reads its description: a slot reading EMPTY goes straight to phase 3, and any other goes to
 * the phase 2 overwrite warning. Entering phase 3 writes the save, and after that Jump or Attack
 * returns to the previous scene. Attack leaves from any phase, without saving if phase 3 was never
 * reached.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DragonTrap
{
    class ChurchScene : Scene
    {
        HelpFooter helpFooter;
        /// <summary>
        /// Slot picked in phase 1. SetPhase(3) saves into it, so it must be set before phase 3 is
        /// entered.
        /// </summary>
        int selectedSlot = 1;
        /// <summary>
        /// Index into text of the highlighted row. SetPhase resets it to 1, and phase 2 then moves
        /// it to 3.
        /// </summary>
        int currentOption = 1;
        /// <summary>
        /// Lowest selectable index in text; rows below it are headings. Phase 3 sets it to -1.
        /// </summary>
        int firstOption;
        /// <summary>
        /// Description returned for selectedSlot. The exact string EMPTY marks a free slot; any
        /// other value is shown uppercased in the phase 2 warning.
        /// </summary>
        string saveDescript;
        /// <summary>
        /// Current phase, 1 to 3, which Update reads to decide what Jump does.
        /// </summary>
        int phase;
        GameTexture background;
        GameTexture shopOwnerTexture;
        /// <summary>
        /// X and Y are in pixels, but the constructor turns Width and Height into counts of 8-pixel
        /// tiles, so code multiplies them by 8 to get pixel sizes.
        /// </summary>
        Rectangle rec;
        Rectangle pigRec;
        Box pigRecBox;
        List<GameText> text;
        Box textBox;
        public ChurchScene()
        {
            helpFooter = new HelpFooter();
            helpFooter.UpdateText();
            GameEngine.Framework.PlayMusic(Songs.Shop);
            shopOwnerTexture = new GameTexture(@"shopowner.bmp",
                new Size(80, 64), TextureDisposePolicy.DisposeOnSceneChange);
            background = new GameTexture(@"border.bmp",
                new Size(8, 8), TextureDisposePolicy.DisposeOnSceneChange);
            // Builds a 256 by 192 pixel area centred on the screen, then stores its size as 32 by
            // 24 tiles.
            rec = new Rectangle((GameEngine.ScreenWidth - (32 * 8)) / 2,
                (GameEngine.ScreenHeight - (24 * 8)) / 2,
                (32 * 8),
                (24 * 8));
            rec.Width = rec.Width / 8;
            rec.Height = rec.Height / 8;
            // The portrait box is 84 pixels wide, centred across the frame and 12 pixels below its
            // top. The portrait is drawn 2 pixels inside it.
            pigRec = new Rectangle(
                rec.X + (((rec.Width * 8) - 84) / 2),
                rec.Y + 12,
                84,
                68);
            pigRecBox = new Box(pigRec, background);
            // The text box is 160 by 90, centred the same way and starting 90 pixels below the
            // frame's top, so the rows SetPhase places from 100 pixels down fall inside it.
            textBox = new Box(new Rectangle(
                rec.X + (((rec.Width * 8) - 160) / 2),
                rec.Y + 90,
                160,
                90),
                background);
            // Shifts the frame 2 pixels right only after both boxes are placed, so it moves the
            // tiled background and every CenterText span but not the boxes.
            rec.X += 2;
            text = new List<GameText>();
            SetPhase(1);
        }
        /// <summary>
        /// Each frame handles at most one key, checked in the order Up, Down, Jump, Attack, then
        /// recolours the selectable rows so only currentOption is red.
        /// </summary>
        public override void Update(bool inFade)
        {
            if (GameEngine.Framework.KeyPressed(GameKey.Up))
            {
                // Moving up past firstOption wraps to the last row. In phase 2, going up from row
                // 3 gives 2, which is below 3, so the highlight lands on row 4.
                currentOption--;
                if (currentOption < firstOption)
                    currentOption = text.Count - 1;
                GameEngine.Framework.PlaySound(SoundEffects.MenuMove);
            }
            else if (GameEngine.Framework.KeyPressed(GameKey.Down))
            {
                // Moving down past the last row wraps back to firstOption.
                currentOption++;
                if (currentOption > text.Count - 1)
                    currentOption = firstOption;
                GameEngine.Framework.PlaySound(SoundEffects.MenuMove);
            }
            else if (GameEngine.Framework.KeyPressed(GameKey.Jump))
            {
                switch (phase)
                {
                    case 1:
                        // Row 5 is EXIT; rows 1 to 4 map directly to save slot numbers.
                        if (currentOption == 5)
                        {
                            GameEngine.Framework.PlaySound(SoundEffects.MenuSelect);
                            GameEngine.Framework.ReturnToScene();
                        }
                        else
                        {
                            GameEngine.Framework.PlaySound(SoundEffects.MenuSelect);
                            selectedSlot = currentOption;
                            // Fetched before the phase change because SetPhase(2) prints it.
                            saveDescript = GameEngine.Game.GetSaveDescript(selectedSlot);
                            if (saveDescript.Equals(@"EMPTY"))
                            {
                                SetPhase(3);
                            }
                            else
                            {
                                SetPhase(2);
                            }
                        }
                        
                        break;

                    case 2:
                        // Row 3 is SAVE, which overwrites the slot by entering phase 3; row 4 is
                        // CANCEL, which goes back to the slot list.
                        if (currentOption == 3)
                        {
                            GameEngine.Framework.PlaySound(SoundEffects.MenuSelect);
                            SetPhase(3);
                            
                        }
                        else if (currentOption == 4)
                        {
                            GameEngine.Framework.PlaySound(SoundEffects.MenuSelect);
                            SetPhase(1);
                        }                        
                        break;
                    // Phase 3 only shows a message, so Jump on any row leaves.
                    case 3:
                        GameEngine.Framework.PlaySound(SoundEffects.MenuSelect);
                        GameEngine.Framework.ReturnToScene();
                        break;
                }
            }
            else if (GameEngine.Framework.KeyPressed(GameKey.Attack))
            {
                // Attack backs out from any phase. If phase 3 was not reached, nothing has been
                // saved.
                GameEngine.Framework.PlaySound(SoundEffects.MenuSelect);
                GameEngine.Framework.ReturnToScene();
            }
            // Starts at the first selectable row, and at least at 1, so the heading rows keep the
            // colour SetPhase gave them.
            for (int a = Math.Max(1, firstOption); a < text.Count; a++)
            {
                if (a == currentOption)
                    text[a].TextColor = Color.Red;
                else
                    text[a].TextColor = Color.White;
            }
        }
        public override void Draw(Color drawColor)
        {
            // Fills the frame with the background's cell (3, 0), one 8-pixel tile per step, 32 by
            // 24 tiles in all.
            for (int a = 0; a < rec.Width; a++)
            {
                for (int b = 0; b < rec.Height; b++)
                {
                    background.DrawTexture(new Point(3, 0),
                        new Point(rec.X + (a * 8), rec.Y + (b * 8)),
                        drawColor);
                }
            }
            shopOwnerTexture.DrawTexture(new Point(1, 0),
                new Point(pigRec.X + 2, pigRec.Y + 2),
                drawColor);
            // The box frames are drawn after the portrait and before the text, so the text sits on
            // top.
            pigRecBox.Draw(false, drawColor);
            textBox.Draw(true,drawColor);
            foreach (GameText txt in text)
                txt.RenderText(drawColor);
            helpFooter.Draw(drawColor);
        }
        /// <summary>
        /// Clears and refills text for the new phase, positions each row and sets firstOption.
        /// Callers rely on it resetting currentOption to 1.
        /// </summary>
        void SetPhase(int newPhase)
        {
            Point pos = new Point(0, 0);
            currentOption = 1;
            phase = newPhase;
            switch (newPhase)
            {
                case 1:
                    text.Clear();
                    text.Add(new GameText(@"SELECT A SAVE SLOT"));
                    text.Add(new GameText(@"SLOT 1"));
                    text.Add(new GameText(@"SLOT 2"));
                    text.Add(new GameText(@"SLOT 3"));
                    text.Add(new GameText(@"SLOT 4"));
                    text.Add(new GameText(@"EXIT"));
                    // CenterText is given the frame's left edge and its pixel width.
                    pos.X = rec.X + 60;
                    pos.Y = rec.Y + 100;
                    text[0].Location = pos;
                    text[0].TextColor = Color.Red;
                    text[0].CenterText(rec.X, rec.Width*8);
                    pos.X = rec.X + 100;
                    pos.Y = rec.Y + 115;
                    text[1].Location = pos;
                    // Row 1 starts red because currentOption has just been reset to 1.
                    text[1].TextColor = Color.Red;
                    text[1].CenterText(rec.X, rec.Width * 8);
                    pos.Y += 12;
                    text[2].Location = pos;
                    text[2].TextColor = Color.White;
                    text[2].CenterText(rec.X, rec.Width * 8);
                    pos.Y += 12;
                    text[3].Location = pos;
                    text[3].TextColor = Color.White;
                    text[3].CenterText(rec.X, rec.Width * 8);
                    pos.Y += 12;
                    text[4].Location = pos;
                    text[4].TextColor = Color.White;
                    text[4].CenterText(rec.X, rec.Width * 8);
                    pos.Y += 12;
                    pos.X += 8;
                    text[5].Location = pos;
                    text[5].TextColor = Color.White;
                    text[5].CenterText(rec.X, rec.Width * 8);
                    firstOption = 1;
                    break;

                case 2:
                    text.Clear();
                    text.Add(new GameText(@"WARNING"));
                    text.Add(new GameText(@"THIS SLOT IS FULL"));
                    // saveDescript must already be set; Update assigns it before choosing phase 2.
                    text.Add(new GameText(@"WORLD: "+saveDescript.ToUpper()));
                    text.Add(new GameText(@"SAVE"));
                    text.Add(new GameText(@"CANCEL"));
                    pos.Y = rec.Y + 100;
                    text[0].Location = pos;
                    text[0].TextColor = Color.Red;
                    text[0].CenterText(rec.X, rec.Width * 8);
                    pos.Y += 12;
                    text[1].Location = pos;
                    text[1].TextColor = Color.Red;
                    text[1].CenterText(rec.X, rec.Width * 8);
                    pos.Y += 12;
                    text[2].Location = pos;
                    text[2].TextColor = Color.Red;
                    text[2].CenterText(rec.X, rec.Width * 8);
                    // An extra 8 pixels separate the three warning lines from the SAVE and CANCEL
                    // choices.
                    pos.Y += 12 + 8;
                    text[3].Location = pos;
                    // SAVE starts highlighted, matching currentOption = 3 below.
                    text[3].TextColor = Color.Red;
                    text[3].CenterText(rec.X, rec.Width * 8);
                    pos.Y += 12;
                    text[4].Location = pos;
                    text[4].TextColor = Color.White;
                    text[4].CenterText(rec.X, rec.Width * 8);
                    firstOption = 3;
                    currentOption = 3;
                    break;

                case 3:
                    // The save happens here, on entering phase 3, both for an empty slot and for a
                    // confirmed overwrite.
                    GameEngine.Game.SaveGameToSlot(selectedSlot);
                    text.Clear();
                    text.Add(new GameText(@"GAME SAVED!"));
                    text[0].Location = new Point(rec.X + 100, rec.Y + 120);
                    text[0].TextColor = Color.White;
                    text[0].CenterText(rec.X, rec.Width * 8);
                    // With a single row, Update's recolour loop starts at 1, which equals
                    // text.Count, so GAME SAVED! keeps its white.
                    firstOption = -1;
                    break;
 
            }
        }
    }
}
