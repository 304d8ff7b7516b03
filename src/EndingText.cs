/*
 * Shows the closing text of the game one paragraph at a time: each fades in from black, holds
 * until a key is pressed, then fades out before the next one. The constructor picks one of two
 * paragraph lists from the player's stone count. Update moves a three-state machine over
 * currentParagraph and fadePercent, and Draw renders whichever paragraph is current. After the
 * last paragraph fades out, Update switches to the Ending special scene.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using static DragonTrap.GameEngine;

namespace DragonTrap
{
    class EndingText : BaseObject
    {

        private List<GameTextParagraph> paragraphs;
        /// <summary>
        /// Index into paragraphs; it reaches paragraphs.Count only on the frame the last paragraph
        /// finishes fading out.
        /// </summary>
        private int currentParagraph;
        /// <summary>
        /// 0 fades in, 1 waits for a key, 2 fades out; starts at the default 0.
        /// </summary>
        private int state;
        /// <summary>
        /// Blend weight from black (0) to textColor (1), stepped by 0.1 each frame, so each fade
        /// takes about ten frames.
        /// </summary>
        private float fadePercent;
        private Color textColor;
        public EndingText()
        {
            textColor = Color.FromArgb(255, 255, 200);
            paragraphs = new List<GameTextParagraph>();
            currentParagraph = 0;
            // Exactly 52 stones selects the five-paragraph text; any other count, higher or lower,
            // gets the four-paragraph one.
            if ( Game.GetPlayerStats().Stones == 52 )
            {
                paragraphs.Add(new GameTextParagraph("ONLY THE MIGHTIEST OF WARRIORS COULD EVER HAVE JOURNEYED THIS FAR"));
                paragraphs.Add(new GameTextParagraph("YOU HAVE BECOME A LEGEND IN THIS LAND, AND YOUR STORY WILL BE TOLD THROUGHOUT THE AGES TO COME"));
                paragraphs.Add(new GameTextParagraph("REST WELL BRAVE HERO, FOR THIS LAND MAY NEED YOU AGAIN, BUT FOR NOW . . . "));
                paragraphs.Add(new GameTextParagraph("GOOD NIGHT, MIGHTY WARRIOR"));
                paragraphs.Add(new GameTextParagraph("GOOD NIGHT, MONSTER WORLD . . . "));
            }
            else
            {
                paragraphs.Add(new GameTextParagraph("YOUR LONG JOURNEY OF STRIFE HAS ENDED"));
                paragraphs.Add(new GameTextParagraph("YOUR BRAVE DEEDS WILL NO DOUBT BE HANDED DOWN THROUGHOUT ETERNITY"));
                paragraphs.Add(new GameTextParagraph("GOODNIGHT, BRAVE HERO"));
                paragraphs.Add(new GameTextParagraph("GOODNIGHT, MONSTER WORLD"));
            }
        }
        public override bool Update(TileMap collisionMap, PointF screenPos, bool force)
        {
           switch(state)
            {
                case 0:
                        paragraphs[currentParagraph].TextColor = Utility.FadeColor(Color.Black, textColor, fadePercent);
                        // Recentering on every fade frame, into the band from 32 to 96 pixels
                        // down, keeps the text placed while its color changes. State 1 does not
                        // recenter, so the text stays where the last fade-in frame put it.
                        paragraphs[currentParagraph].CenterText(new Rectangle(0,32,ScreenWidth,64));
                        fadePercent += .1f;
                        if (fadePercent >= 1)
                        {
                            // Clamped because repeated 0.1 float additions need not land exactly
                            // on 1.
                            fadePercent = 1;
                            paragraphs[currentParagraph].TextColor = textColor;
                            state = 1;
                        }
                        break;
                case 1:
                        // Any key with a code above zero ends the hold.
                        if ( Framework.GetFirstPressedKey() > 0 )
                        {
                            state = 2;
                        }
                    break;
                case 2:
                    fadePercent -= .1f;
                    paragraphs[currentParagraph].TextColor = Utility.FadeColor(Color.Black, textColor, fadePercent);
                    paragraphs[currentParagraph].CenterText(new Rectangle(0, 32, ScreenWidth, 64));
                    
                        if (fadePercent <= 0)
                        {
                            fadePercent = 0;
                            currentParagraph++;
                            // Past the last paragraph: leave for the Ending scene and return
                            // false, the only frame on which Update does not return true.
                            if (currentParagraph >= paragraphs.Count)
                            {
                                Game.GotoSpecialScene(SpecialScenes.Ending);
                                return false;
                            }
                            state = 0;
                        }
                        break;
                    
                }


            return true;
        }

        public override void Draw(PointF screenPos, Color drawColor)
        {
            // Guards the frame after the last line, when currentParagraph equals the line count.
            if ( currentParagraph < paragraphs.Count)
            paragraphs[currentParagraph].RenderText(drawColor);
        }
    }
}
