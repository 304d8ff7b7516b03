using System;
using System.Drawing;
using System.Collections.Generic;

namespace DragonTrap
{
	/// <summary>
	/// A menu screen
	/// </summary>
	class Menu : Scene
	{

		/// <summary>
		/// The footer for the menu (displays which keys to use)
		/// </summary>
		private HelpFooter footer;


		/// <summary>
		/// The scene that should be the background and redisplayed when we're done with the menu 
		/// </summary>
		private Scene gobackScene;
		/// <summary>
		/// Assigned by whoever opens this menu, since leaving always changes to this scene.
		/// </summary>
		public Scene GobackScene
		{
			get { return gobackScene; }
			set { gobackScene = value; }
		}

		/// <summary>
		/// The texture for the menu cursor icon
		/// </summary>
		private GameTexture menuTexture;
		
		/// <summary>
		/// The index of the currently selected menu item
		/// </summary>
		private int currentOption;

		/// <summary>
		/// The location of the cursor menu icon on the texture in the file
		/// </summary>
		private Point cursorCell;

		/// <summary>
		/// The menu option objects
		/// </summary>
		private List<MenuOption> menuOptions;


		/// <summary>
		/// The 3 borders around the top of the menu section
		/// </summary>
		private Border[] borders = new Border[3];

		/// <summary>
		/// The menu title
		/// </summary>
		private GameText menuTitle;

		/// <summary>
		/// Shows the hero's current form; it starts as "HU MAN" until UpdateTransformText is
		/// called.
		/// </summary>
		private GameText transformText;

		/// <summary>
		/// The text to display the AP (attack level)
		/// </summary>
		private GameText apText;

		/// <summary>
		/// The text to display the DP (defense level)
		/// </summary>
		private GameText dpText;

		/// <summary>
		/// The text to display the CP (charged attack level)
		/// </summary>
		private GameText cpText;

		/// <summary>
		/// The location of the "backdrop" section of the texture in the file
		/// </summary>
		private Point backCell;

		/// <summary>
		/// The size of the menu
		/// </summary>
		private Rectangle rec;

		/// <summary>
		/// The height of each column (used for calculting where to put the cursor)
		/// </summary>
		private int columnHeight;

		/// <summary>
		/// cursor and back are cell positions on cursor.bmp for the cursor icon and the backdrop
		/// tile.
		/// </summary>
		public Menu(String title,Point cursor,Point back)
			: base()
		{
			
			footer = new HelpFooter();

			GameTexture borderTexture = new GameTexture("border.bmp",new Size(8,8),TextureDisposePolicy.DisposeOnSceneChange);

			menuTexture = new GameTexture("cursor.bmp", new Size(16, 16),TextureDisposePolicy.DisposeOnSceneChange);
			menuOptions = new List<MenuOption>();

			cursorCell = cursor;
			backCell = back;

			// Centres a 256x192 panel on the screen, then turns its size into a count of 16-pixel
			// tiles (16 by 12) for the backdrop loop in Draw.
			rec = new Rectangle((GameEngine.ScreenWidth - 256) / 2, (GameEngine.ScreenHeight - 192) / 2, 256, 192);
			rec.Width = rec.Width / 16;
			rec.Height = rec.Height / 16;

			// The border arrays are handed to Border as they stand; their meaning is defined
			// there.
			borders[0] = new Border(new int[] { -2, -19, -28, -16 }, new Point(rec.X + 32, rec.Y + 24),borderTexture);
			borders[1] = new Border(new int[] { -4, -3, -14, -3, -13 }, new Point(rec.X + 160, rec.Y + 24),borderTexture);
			borders[2] = new Border(new int[] { 4 }, new Point(rec.X + 96, rec.Y + 24),borderTexture);

			menuTitle = new GameText(title);
			menuTitle.Location = new Point(75, 49);
			menuTitle.Shadow = true;

			// The space in "HU MAN" is kept as written; UpdateTransformText uses the same text for
			// any form not listed.
			transformText = new GameText("HU MAN");
			transformText.Location = new Point(70, 64);
			transformText.Shadow = true;
	
			apText=new GameText("");
			apText.NoLeadingZeroes=true;
			apText.Location=new Point(168,57);
			apText.Shadow=true;

			
			cpText=new GameText("");
			cpText.NoLeadingZeroes=true;
			cpText.Location=new Point(168,67);
			cpText.Shadow=true;

			dpText=new GameText("");
			dpText.NoLeadingZeroes=true;
			dpText.Location=new Point(218,57);
			dpText.Shadow=true;

		}

		/// <summary>
		/// Add a menu option
		/// </summary>
		/// <param name="option">The menu option</param>
		public void AddMenuOption(MenuOption option)
		{
			menuOptions.Add(option);
			// Options are laid out in two columns. The left column holds Count/2 items and the
			// right one holds the rest, so 5 options put indices 0-1 on the left and 2-4 on the
			// right.
			columnHeight = menuOptions.Count / 2;
		}

		/// <summary>
		/// The stats are reformatted every frame, so a change made by an option shows at once.
		/// </summary>
		public override void Update(bool inFade)
		{
			//Set the AP,DP and SP
			PlayerStatus stats = GameEngine.Game.GetPlayerStats();

			apText.SetText("AP:" + stats.AP.ToString("000"));
			dpText.SetText("DP:" + stats.DP.ToString("000"));
			cpText.SetText("SP:" + stats.SP.ToString("000"));

			//move down/up
			if (GameEngine.Framework.KeyPressed(GameKey.Down))
			{
				// Down stops at the bottom of whichever column the cursor is in; it never wraps.
				if (currentOption < columnHeight - 1 || (currentOption >= columnHeight && currentOption < menuOptions.Count - 1))
				{
					currentOption++;
					GameEngine.Framework.PlaySound(SoundEffects.MenuMove);
				}
			}
			
			if (GameEngine.Framework.KeyPressed(GameKey.Up))
			{
				// Up stops at the top of each column: index 0 on the left, columnHeight on the right.
				if ((currentOption > 0 && currentOption < columnHeight)|| currentOption > columnHeight)
				{
					currentOption--;
					GameEngine.Framework.PlaySound(SoundEffects.MenuMove);
				}
				
			}

			//move left/right
			if (GameEngine.Framework.KeyPressed(GameKey.Left))
			{
				if (currentOption >= columnHeight)
				{
					// Jumps to the same row in the other column by subtracting the column height,
					// e.g. 3 - 2 = 1; the extra last row of a longer right column goes to the
					// left column's last row.
					currentOption = Math.Min(currentOption - columnHeight, columnHeight - 1);
					GameEngine.Framework.PlaySound(SoundEffects.MenuMove);
				}
			}

			if (GameEngine.Framework.KeyPressed(GameKey.Right))
			{
				if (currentOption < columnHeight)
				{
					GameEngine.Framework.PlaySound(SoundEffects.MenuMove);
					currentOption = currentOption + columnHeight;
				}
				
			}

			//perform action
			if (GameEngine.Framework.KeyPressed(GameKey.Jump))
			{
				//play sound
				GameEngine.Framework.PlaySound(SoundEffects.MenuSelect);

				//Perform action
				menuOptions[currentOption].OnPressed();

				//update all the options (might have been some changes)
				foreach (MenuOption m in menuOptions)
				{
					m.Refresh();
				}
			}

			//leave menu
			if (GameEngine.Framework.KeyPressed(GameKey.Attack) || GameEngine.Framework.KeyPressed(GameKey.Start))
			{
				GameEngine.Framework.ChangeScene(gobackScene);
			}

		}

		public void UpdateTransformText(ObjectType transform)
		{
			String text = "HU MAN";
			switch (transform)
			{
				case ObjectType.Lizard:
					text = "LIZARD MAN";
					break;

				case ObjectType.Hawk:
					text = "HAWK MAN";
					break;


				case ObjectType.Fox:
					text = "FOX MAN";
					break;


				case ObjectType.Tiger:
					text = "TIGER MAN";
					break;


				case ObjectType.Piranha:
					text = "PIRANHA MAN";
					break;

				case ObjectType.Mouse:
					text = "MOUSE MAN";
					break;
			}
			transformText.SetText(text);
		}


		/// <summary>
		/// Runs when the scene is entered, so the first frame already shows current stats and
		/// counts instead of stale ones.
		/// </summary>
		public override void InitScene()
		{
			PlayerStatus stats = GameEngine.Game.GetPlayerStats();
			
			apText.SetText("AP:" + stats.AP.ToString("000"));
			dpText.SetText("DP:" + stats.DP.ToString("000"));
			cpText.SetText("SP:" + stats.SP.ToString("000"));

			//Update all the items (might have been some changes)
			foreach (MenuOption m in menuOptions)
			{
				m.Refresh();
			}


		}

		public override void Draw(Color drawColor)
		{
			//daw backdrop
			for (int x = 0; x < rec.Width; x++)
			{
				for (int y = 0; y < rec.Height; y++)
				{
					menuTexture.DrawTexture(backCell, new Point(rec.X + x * 16, rec.Y + y * 16),drawColor);
				}
			}

			//draw borders
			foreach (Border b in borders)
			{
				b.DrawBorder(drawColor);
			}

			//draw options
			foreach (MenuOption m in menuOptions)
			{
				
				// Options are drawn after the backdrop and borders so they sit on top of them.
				m.Draw(menuTexture,drawColor);
			}
		
			//draw cursor
			menuTexture.DrawTexture(cursorCell,menuOptions[currentOption].CursorPosition,drawColor);
			
			//Draw AP,DP and SP
			menuTitle.RenderText(drawColor);
			
			transformText.RenderText(drawColor);
			apText.RenderText(drawColor);
			cpText.RenderText(drawColor);
			dpText.RenderText(drawColor);

			//draw footer
			footer.Draw(drawColor);
		}
	}
}
