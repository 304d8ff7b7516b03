using System;
using System.Drawing;

namespace DragonTrap
{
	/// <summary>
	/// Text drawn from a bitmap font of 8x8 glyphs. Only upper-case letters, digits, space and : .
	/// ' , ! are mapped.
	/// </summary>
	class GameText
	{
		private Color textColor;
		public Color TextColor
		{
			get { return textColor; }
			set { textColor = value; }
		}

		private bool shadow;
		public bool Shadow
		{
			get { return shadow; }
			set { shadow = value; }
		}

		/// <summary>
		/// The texture for the text's vector font
		/// </summary>
		private GameTexture texture;

		/// <summary>
		/// An array of the points on the texture for each character
		/// </summary>
		private Point[] letters;
		
		/// <summary>
		/// The location on the gemae world of the text
		/// </summary>
		private PointF location;
		public PointF Location
		{
			get { return location; }
			set { location = value; }
		}


		public float X
		{
			get { return location.X; }
			set { location.X = value; }
		}

		public float Y
		{
			get { return location.Y; }
			set { location.Y = value; }
		}

		public bool NoLeadingZeroes
		{
			get { return noLeadingZeroes; }
			set { noLeadingZeroes = value; }
		}

		private bool noLeadingZeroes=true;

		public GameText(String text)
			
		{
			// Every GameText loads its own letters.bmp texture, which is released on scene change.
			texture = new GameTexture("letters.bmp", new Size(8, 8), TextureDisposePolicy.DisposeOnSceneChange);

			ConvertString(text);

			location = new Point(50, 50);
			textColor = Color.Black;
		}
		
		/// <summary>
		/// Check through Converted Strings and generate new
		/// string array
		/// </summary>
		private void ConvertString(String text)
		{
			// Once any non-zero digit appears, zeros are drawn normally again. Letters and
			// punctuation do not reset this, so "AP:005" shows as "AP:  5".
			bool stillNakedZero = true;
			letters = new Point[text.Length];
			Char[] charArray = text.ToCharArray();

			for (int i = 0; i < charArray.Length; i++)
			{
				int character = (int)charArray[i];
				if (character == 58) //colon
				{
					letters[i] = new Point(10, 3);
				}
				else if (character == 46) //period
				{
					letters[i] = new Point(4, 2);
				}
				else if (character == 32) //space
				{
					letters[i] = new Point(5, 2);
				}
				else if (character == 39) //apostrophe
				{
					letters[i] = new Point(10, 2);
				}
				else if (character == 44) //comma
				{
					letters[i] = new Point(6, 2);
				}
				else if (character == 33) //!
				{
					letters[i] = new Point(9, 2);
				}
				else if (character <= 57) //numeral
				{
					//if it's a zero, and it's anything except the 
					//last character... the draw it blank
					if (character == 48 && noLeadingZeroes && stillNakedZero && i < charArray.Length - 1)
					{
						letters[i] = new Point(5, 2);
					}
					else
					{
						stillNakedZero = false;
						// Digits are on row 3 of the font, in order, so '7' (55) -> column 7.
						letters[i] = new Point(character - 48, 3);
					}
				}
				else if (character <= 75) //capital A-K
				{
					// Letters fill rows 0-2 in order, 11 per row: 'A'-'K', 'L'-'V', then 'W'-'Z'.
					letters[i] = new Point(character - 65, 0);
				}
				else if (character <= 86) //capital L-V
				{
					letters[i] = new Point(character - 76, 1);
				}
				else if (character <= 90) //capital W-Z
				{
					letters[i] = new Point(character - 87, 2);
				}
			}
		}
	                      

		public void RenderText(Color drawColor)
		{
			//draw based on how the options are set

			PointF drawLocation = new PointF(location.X, location.Y);
			
			for (int i = 0; i < letters.Length; i++)
			{
				// The shadow is the same glyph in black, drawn one pixel down-right, with
				// drawColor on top. Without a shadow, textColor is used and drawColor is ignored.
				if (shadow)
				{
					drawLocation.X += 1;
					drawLocation.Y += 1;
					this.texture.DrawTexture(letters[i], drawLocation, Color.Black);
					drawLocation.X -= 1;
					drawLocation.Y -= 1;
					this.texture.DrawTexture(letters[i], drawLocation, drawColor);
				}
				else
				{
					this.texture.DrawTexture(letters[i], drawLocation, textColor);
				}
				
				
				// Every glyph advances by one full cell, so the text is fixed-width.
				drawLocation.X = drawLocation.X + texture.CellWidth;
			}
		}

		public void SetText(String text)
		{
			ConvertString(text);
		}


		/// <summary>
		/// Positions this text at the exact center of a container
		/// </summary>
		/// <param name="containerLeft">The upper left corner of the container</param>
		/// <param name="containerWidth">The container's width</param>
		public void CenterText(int containerLeft, int containerWidth)
		{
			// Centres by fixed glyph width, e.g. "QUIT" is 4*8 = 32 pixels, which in a 160-pixel
			// box gives left + 64.
			int length = letters.Length * this.texture.CellWidth;
			location.X = containerLeft + (containerWidth - length) / 2;
		}
	}
}
