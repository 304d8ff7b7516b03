using System.Drawing;

namespace DragonTrap
{
	/// <summary>
	/// This dialog is oexcuted whenever escape is pressed. It contains
	/// the options to change the display size go to the main menu,
	/// and quit the application.
	/// </summary>
	class QuitDialog : Scene
	{
		/// <summary>
		/// Which page of the dialog is being displayed
		/// </summary>
		enum Page
		{
			/// <summary>
			/// The main screen that has the general options
			/// </summary>
			Main,
			
			/// <summary>
			/// Display choices
			/// </summary>
			Display,

			/// <summary>
			/// Are you sure you want to quit?
			/// </summary>
			ConfirmQuit,

			/// <summary>
			/// Are you sure you want to go back to main menu?
			/// </summary>
			ConfirmToMenu
		}
		//which page is displyed
		private Page currentPage;

		/// <summary>
		/// The options to display
		/// </summary>
		private GameText[] options;

		
		/// <summary>
		/// the color for the backdrop
		/// </summary>
		private Color backColor;

		/// <summary>
		/// the border for the "box" of the dialog
		/// </summary>
		private Border border;

		/// <summary>
		/// the texture for the dialog's backdrop
		/// </summary>
		private GameTexture backTexture;

		/// <summary>
		/// the position of this dialog
		/// </summary>
		private Point location;

		/// <summary>
		/// the currently highlighted option
		/// </summary>
		private int selectedOption;

		/// <summary>
		/// the size of the dialog
		/// </summary>
		private Rectangle rec;

		public QuitDialog()
		{
			// -1 means nothing is highlighted yet; the first Update selects option 0.
			selectedOption = -1;
			// The backdrop is drawn with alpha 200, so the scene behind shows through a little.
			backColor = Color.FromArgb(200, 200, 200, 255);
			backTexture = new GameTexture("border.bmp", new Size(8,8), TextureDisposePolicy.DisposeOnSceneChange);
			SetPage(Page.Main);
		}

		/// <summary>
		/// Set the size of the menu box
		/// </summary>
		/// <param name="sizeRec">Rectangle, the size of the menu</param>
		private void SetSize(Rectangle sizeRec)
		{
			rec = sizeRec;

			// rec is measured in 8-pixel tiles. A 20x9 box is 160x72 pixels, centred on the
			// screen.
			location = new Point((GameEngine.ScreenWidth - (rec.Width * 8)) / 2, (GameEngine.ScreenHeight - (rec.Height * 8)) / 2);
			// The border starts 4 pixels above the top centre, half a tile outside the box. Its
			// segment lengths are built from the tile counts.
			border = new  Border(new int[] {-rec.Width/2, -rec.Height, -rec.Width, -rec.Height, -(rec.Width / 2 + 1)}, new Point(location.X+rec.Width*8/2-4, location.Y-4),backTexture);
		}

		/// <summary>
		/// Update the visible panel
		/// </summary>
		/// <param name="newpage">The new panel</param>
		private void SetPage(Page newpage)
		{
			currentPage = newpage;

			if (newpage == Page.Main)
			{
				// SetSize must run before the options are placed, because their positions use the
				// new location and rec.
				SetSize(new Rectangle(0, 0, 20, 9));
				selectedOption = -1;

				options = new GameText[4];
				options[0] = new GameText("CONTINUE");
				options[0].Shadow = true;
				options[0].Location = new PointF(0, location.Y + 8);
				options[0].CenterText(location.X, rec.Width * 8);

				options[1] = new GameText("CHANGE DISPLAY");
				options[1].Shadow = true;
				options[1].Location = new PointF(0, location.Y + 24);
				options[1].CenterText(location.X, rec.Width * 8);

				options[2] = new GameText("GO TO MAIN MENU");
				options[2].Shadow = true;
				options[2].Location = new PointF(0, location.Y + 40);
				options[2].CenterText(location.X, rec.Width * 8);

				options[3] = new GameText("QUIT");
				options[3].Shadow = true;
				options[3].Location = new PointF(0, location.Y + 56);
				options[3].CenterText(location.X, rec.Width * 8);
				return;
			}

			if (newpage == Page.Display)
			{
				
				SetSize(new Rectangle(0, 0, 20, 9));
				selectedOption = -1;

				options = new GameText[4];
				options[0] = new GameText("320 X 240");
				options[0].Shadow = true;
				options[0].Location = new PointF(0, location.Y + 8);
				options[0].CenterText(location.X, rec.Width*8);

				options[1] = new GameText("640 X 480");
				options[1].Shadow = true;
				options[1].Location = new PointF(0, location.Y + 24);
				options[1].CenterText(location.X, rec.Width * 8);

				options[2] = new GameText("FULL SCREEN");
				options[2].Shadow = true;
				options[2].Location = new PointF(0, location.Y + 40);
				options[2].CenterText(location.X, rec.Width * 8);

				options[3] = new GameText("CANCEL");
				options[3].Shadow = true;
				options[3].Location = new PointF(0, location.Y + 56);
				options[3].CenterText(location.X, rec.Width * 8);
				return;
			}



			if (newpage == Page.ConfirmToMenu)
			{
				// Confirmation pages are 5 tiles high, enough for two lines spaced 16 pixels
				// apart.
				SetSize(new Rectangle(0, 0, 20, 5));
				selectedOption = -1;

				options = new GameText[2];

				options[0] = new GameText("CONTINUE PLAYING");
				options[0].Shadow = true;
				options[0].Location = new PointF(0, location.Y + 8);
				options[0].CenterText(location.X, rec.Width * 8);

				options[1] = new GameText("GO TO MAIN MENU");
				options[1].Shadow = true;
				options[1].Location = new PointF(0, location.Y + 24);
				options[1].CenterText(location.X, rec.Width * 8);
				return;
			}

			if (newpage == Page.ConfirmQuit)
			{
				SetSize(new Rectangle(0, 0, 20, 5));
				selectedOption = -1;

				options = new GameText[2];

				options[0] = new GameText("CONTINUE PLAYING");
				options[0].Shadow = true;
				options[0].Location = new PointF(0, location.Y + 8);
				options[0].CenterText(location.X, rec.Width * 8);

				options[1] = new GameText("EXIT GAME");
				options[1].Shadow = true;
				options[1].Location = new PointF(0, location.Y + 24);
				options[1].CenterText(location.X, rec.Width * 8);
			}


		}

		/// <summary>
		/// Select the next option, handles wrap around as well
		/// </summary>
		/// <param name="nextOption">if true, go to next option, if false, go to previous</param>
		private void SelectOption(bool nextOption)
		{
			//Move the selection
			if (nextOption == true)
			{
				selectedOption++;
				if (selectedOption >= options.Length)
				{
					selectedOption = 0;
				}
			}
			else
			{
				selectedOption--;
				// Wraps to the last option, which matters for the first Up press after a reset to
				// -1.
				if (selectedOption < 0)
				{
					selectedOption = options.Length - 1;
				}
			}
		}

		public override void Update(bool inFade)
		{

			//move selection when up or down is pressed
			if (selectedOption == -1) SelectOption(true);

			if (GameEngine.Framework.KeyPressed(GameKey.Down))
			{
				GameEngine.Framework.PlaySound(SoundEffects.MenuMove);
				SelectOption(true);
			}

			if (GameEngine.Framework.KeyPressed(GameKey.Up))
			{
				GameEngine.Framework.PlaySound(SoundEffects.MenuMove);
				SelectOption(false);
			}

			//if the user selects an option
			if (GameEngine.Framework.KeyPressed(GameKey.Jump) || GameEngine.Framework.KeyPressed(GameKey.Attack) || GameEngine.Framework.KeyPressed(GameKey.Start))
			{
				GameEngine.Framework.PlaySound(SoundEffects.MenuSelect);

				if (currentPage == Page.Main)
				{
					switch (selectedOption)
					{
						case 0:
							selectedOption = -1;
							// Continue resets to -1 so the next time the dialog opens it starts on
							// the first option.
							GameEngine.Framework.ReturnToScene();
							break;
						
						case 1:
							selectedOption = -1;
							SetPage(Page.Display);
							break;
						
						case 2:
							selectedOption = -1;
							SetPage(Page.ConfirmToMenu);
							break;

						case 3:
							selectedOption = -1;
							SetPage(Page.ConfirmQuit);
							break;
					}
					// Returns so the new page does not handle this same key press.
					return;
				}

				if (currentPage == Page.ConfirmQuit)
				{
					if (selectedOption == 1)
					{
						GameEngine.Framework.Quit();
						return;
					}
					
					// "Continue playing" also resets the dialog to the main page before leaving,
					// so it reopens there.
					selectedOption = -1;
					SetPage(Page.Main);
					GameEngine.Framework.ReturnToScene();
					return;
				}

				if (currentPage == Page.ConfirmToMenu)
				{
					//quit (go back to menu)
					if (selectedOption == 1)
						GameEngine.Game.GotoSpecialScene(SpecialScenes.Options);
					else
						GameEngine.Framework.ReturnToScene();

					// Either way the dialog is reset to its main page for the next time it opens.
					selectedOption = -1;
					SetPage(Page.Main);

					return;
				}


				if (currentPage == Page.Display)
				{
					switch (selectedOption)
					{
						case 0: //320 X 240
						
						
							GameEngine.Framework.SetWindowSize(320, 240);
						
							break;
						
						case 1: //640 X 480
							
							GameEngine.Framework.SetWindowSize(640, 480);
							
							break;
						
						case 2: //FULL SCREEN
							
							// The full-screen option passes a size of 0x0.
							GameEngine.Framework.SetWindowSize(0, 0);
							
							break;

					}

					// Every choice, CANCEL included, leaves the dialog and resets it to the main
					// page.
					SetPage(Page.Main);
					selectedOption = -1;
					GameEngine.Framework.ReturnToScene();
				}
				
			}
		}

		public override void Draw(Color drawColor)
		{
			//daw backdrop
			for (int x = 0; x < rec.Width; x++)
			{
				for (int y = 0; y < rec.Height; y++)
				{
                    backTexture.DrawTexture(new Point(1, 1), new Point(location.X + x * 8, location.Y + y * 8), backColor);
				}
			}
			
			
			//draw borders 
			border.DrawBorder(drawColor);

			//draw text (red if selected)
			for (int i = 0; i < options.Length; i++)
			{
				// The highlight is red; the other options are white, and the drawColor passed in
				// is used only for the border.
				if (i == selectedOption)
					options[i].RenderText(Color.Red);
				else
					options[i].RenderText(Color.White);
			}
		}
	}
}
