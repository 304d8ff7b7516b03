/*
 * Runs the screens shown outside normal play: a rising and shaking logo, the animated title, an
 * options menu with key rebinding and save-slot loading, story text before the castle, a crumbling
 * castle with more story text, and a game-over screen with a heart roulette. Each class is a Scene
 * whose InitScene or constructor loads textures and text, whose Update advances a phase counter
 * once per call, and whose Draw renders the current state. Timers are plain integers counted down
 * by one per Update, so every delay is measured in updates. The scenes read keys through
 * GameEngine.Framework and hand over to each other through GameEngine.Game.GotoSpecialScene.
 */
using System;
using System.Drawing;
namespace DragonTrap
{

	//
	//
	//  Logo Scene
	//
	//

	internal class LogoScene: Scene 
	{
		//phase 0 is moving up from the bottom of the screen
		//phase 1 is shaking
		//phase 2 is waiting to switch scenes
		private int phase = 0;
		/// <summary>
		/// Counts Update calls down to zero: 10 before the first shake step, 5 between later steps,
		/// and 150 for the final wait.
		/// </summary>
		private int delay = 10;
		/// <summary>
		/// Row of the logo texture cell that Draw shows; it steps from 0 to 4 while shaking and is
		/// forced back to 0 afterwards.
		/// </summary>
		private int frame = 0;
		private PointF location;
		private GameTexture logo;

		public override void InitScene()
		{
			this.BackColor = Color.Black;
			this.drawStatusBar = false;
			// Centers the 128-pixel logo horizontally with integer division and starts it just
			// below the screen; with a width of 256 the x is (256 - 128) / 2 = 64.
			location = new PointF((GameEngine.ScreenWidth - 128) / 2, GameEngine.ScreenHeight);
			logo = new GameTexture("zalnotro.bmp",new Size(128,32),TextureDisposePolicy.DisposeOnSceneChange);
			
		}

		public override void Update(bool inFade)
		{
			if(phase == 0)
			{
				// Rises 3 pixels per update until Y is 100 or less; starting from 192 that takes
				// 31 updates and stops at 99.
				if(location.Y > 100)
					location.Y -= 3;
				else phase = 1;
			}
			else if(phase == 1)
			{
				// Shaking shows rows 1 to 4; the first step waits 10 updates and each later one
				// waits 5, so the shake lasts 10 + 4 * 5 = 30 updates before the row count reaches
				// 5 and wraps.
				delay --;
				if(delay == 0)
				{
					delay = 5;
					frame ++;
					//If we pass the last frame, reset to 0
					if(frame == 5)
					{
						frame = 0;
						delay = 150;
						phase = 2;
					}
				}
			}
			else if(phase == 2)
			{
				// Holds the first row and counts down 150 updates before moving on to the title.
				frame = 0;
				delay --;
				if(delay == 0)
					GameEngine.Game.GotoSpecialScene(SpecialScenes.Title);
			}

			// Any key forces phase 2 but leaves delay as it was, so pressing during the climb
			// (delay still 10) reaches the title after 10 updates instead of 150.
			if(GameEngine.Framework.GetFirstPressedKey() > 0)
				phase = 2;
			

			return;
		}
		
		public override void Draw(Color drawColor)
		{
			// Picks texture cell (0, frame), so the shake frames are stacked vertically in the
			// logo image.
			logo.DrawTexture(new Point(0, frame),location, drawColor);
		}
	}

	//
	//
	// Title Scene for Dragons Trap
	//
	//

	internal class TitleScene: Scene 
	{
		//phase -1 is waiting to start the music
		//phase 0 is waiting, 1 is bouncing, 2 is waiting
		//phase 3 is waving, 4 is waving back
		private int phase = 0;
		/// <summary>
		/// Updates between animation steps in the bounce phase and both waving phases.
		/// </summary>
		private int frameDelay = 10;
		/// <summary>
		/// Decremented at the top of every Update whatever the phase; each phase acts only on the
		/// update where it reaches exactly 0.
		/// </summary>
		private int delay;
		private GameTexture back;
		private GameTexture text;
		/// <summary>
		/// Texture cell of the title text: X picks the animation (0 while bouncing, 1 while waving)
		/// and Y the step within it.
		/// </summary>
		private Point frame;
		
		public override void InitScene()
		{
			drawStatusBar = false;
			back = new GameTexture("titleback.bmp",new System.Drawing.Size(256,192),TextureDisposePolicy.DisposeOnSceneChange);
			text = new GameTexture("titletext.bmp",new System.Drawing.Size(136,64),TextureDisposePolicy.DisposeOnSceneChange);

			// Phase -1 with delay 5 holds the music back for five updates after the scene starts.
			phase = -1;
			frame = new Point(0,0);
			delay = 5;
		}

		public override void Update(bool inFade)
		{
			delay--;
			if(phase == -1)
			{
				if(delay == 0)
				{
					// After the music starts, the text stays still for 60 updates before bouncing.
					delay = 60;
					GameEngine.Framework.PlayMusic(Songs.Title);
					phase = 0;
				}
			}
			else if(phase == 0)
			{
				if(delay == 0)
				{
					delay = frameDelay;
					phase = 1;
				}
			}
			else if(phase == 1)
			{
				// Advances one bounce row every frameDelay updates; rows 1 to 4 take 40 updates,
				// then the text rests for 30.
				if(delay == 0)
				{
					delay = frameDelay;
					frame.Y += 1;
					if(frame.Y == 4)
					{
						phase = 2;
						delay = 30;
					}
				}
			}
			else if(phase == 2)
			{
				if(delay == 0)
				{
					// Switches to column 1, the waving animation, starting again from row 0.
					frame.X = 1;
					frame.Y = 0;
					delay = frameDelay;
					phase = 3;
				}
			}
			else if(phase == 3)
			{
				// Phases 3 and 4 ping-pong forever: rows climb 1, 2, 3, 4, then fall 3, 2, 1, 0,
				// then climb again.
				if(delay == 0)
				{
					delay = frameDelay;
					frame.Y += 1;
					if(frame.Y == 4)
						phase = 4;
				}
			}
			else if(phase == 4)
			{
				if(delay == 0)
				{
					delay = frameDelay;
					frame.Y -= 1;
					if(frame.Y == 0)
						phase = 3;
				}
			}

			// Any key in any phase, even before the music starts, moves on to the options scene.
			if(GameEngine.Framework.GetFirstPressedKey() > 0)
			{
				GameEngine.Game.GotoSpecialScene(SpecialScenes.Options);
			}
		}
		
		public override void Draw(Color drawColor)
		{
			// Centers the 256 by 192 background on screen; the text sits at a fixed offset (100,
			// 30).
			back.DrawTexture(new Point(0,0),new PointF((GameEngine.ScreenWidth- 256) / 2,(GameEngine.ScreenHeight - 192) / 2),drawColor);
			text.DrawTexture(frame,new PointF(100,30),drawColor);
		}
	}


	//
	//
	// Options Scene for Dragons Trap
	//
	//

	internal class OptionsScene : Scene 
	{
		/// <summary>
		/// Which list of rows is shown; SetState rebuilds optionText and numOptions for each value.
		/// </summary>
		private enum OptionState
		{
			MainMenu,
			KeyMenu,
			ContinueMenu
		}

		//The general background
		private GameTexture backGround;
		//The castle that appears in the background
		private GameTexture castle;
		//The hand that points to different options
		private GameTexture handIcon;
		//The current options
		private GameText [] optionText;
		private GameTexture clouds;
		/// <summary>
		/// Screen positions of the castle pieces and clouds; Draw pairs castle index n with texture
		/// column n.
		/// </summary>
		private PointF[] castlePartsPositions;
		private PointF[] cloudPositions;

		//Start off in main menu
		private OptionState state = OptionState.MainMenu;

		/// <summary>
		/// Row labels for KeyMenu rows 0 to 6, padded so the key names after the colon line up.
		/// </summary>
		private string[] keyNames;
		/// <summary>
		/// Parallel to keyNames: in KeyMenu, currentOption indexes both arrays, so row i rebinds
		/// gameKeys[i].
		/// </summary>
		private GameKey[] gameKeys;
		/// <summary>
		/// Save slot number (1 to 4) behind each ContinueMenu row; unused rows hold 0.
		/// </summary>
		private int[] slots;

		private int currentOption;
		private PointF handLoc;
		/// <summary>
		/// While true, Update skips menu navigation and takes the next pressed key as the new
		/// binding.
		/// </summary>
		private bool waitingForKey = false;
		
		/// <summary>
		/// Count of selectable rows used for wrap-around; in ContinueMenu it can be smaller than
		/// optionText's length.
		/// </summary>
		private int numOptions;
		
		
		public OptionsScene()
		{
			castle = new GameTexture("castle.bmp",new Size(64,64),TextureDisposePolicy.DisposeOnSceneChange);
			backGround = new GameTexture("castleBack.bmp",new Size(256,192),TextureDisposePolicy.DisposeOnSceneChange);
			clouds = new GameTexture("smallcloud.bmp",new Size(32,16),TextureDisposePolicy.DisposeOnSceneChange);
			this.handIcon = new GameTexture("cursor.bmp",new System.Drawing.Size(16,16),TextureDisposePolicy.DisposeOnSceneChange);

			cloudPositions = new PointF[5];
			cloudPositions[0] = new PointF(100,100);
			cloudPositions[1] = new PointF(150,130);
			cloudPositions[2] = new PointF(180,140);
			cloudPositions[3] = new PointF(130,80);
			cloudPositions[4] = new PointF(200,90);
	
			castlePartsPositions = new PointF [3];
			castlePartsPositions[0] = new PointF(161,160);
			castlePartsPositions[2] = new PointF(191,160);
			castlePartsPositions[1] = new PointF(220,160);

			// Has to run before the hand is placed below, because it is what creates optionText.
			SetState(OptionState.MainMenu);

			keyNames = new string [] {"UP         :",
											"DOWN       :",
											"LEFT       :",
											"RIGHT      :",
											"ATTACK     :",
											"JUMP       :",
											"MENU       :"};

			gameKeys = new GameKey [] {GameKey.Up,GameKey.Down,GameKey.Left,GameKey.Right,
									 GameKey.Attack,GameKey.Jump,GameKey.Start};

			//Set the current option to the New Game text
			currentOption = 3;
			// The hand stays at x 40 and sits 4 pixels above its row, so NEW GAME at y 100 puts it
			// at 96.
			handLoc.X = 40;
			handLoc.Y = optionText[currentOption].Location.Y - 4;
		}

		public override void InitScene()
		{
			this.drawStatusBar = false;
			
			GameEngine.Framework.PlayMusic(Songs.None);
			
		}

		public override void Update(bool inFade)
		{
			//Cue movement of the clouds
			for(int i = 0; i < cloudPositions.Length; i++)
			{
				// Clouds drift left 0.01 pixels per update, one pixel every 100 updates, and stop
				// once past x -100.
				if(cloudPositions[i].X > -100)
					cloudPositions[i].X -= .01f;
			}
			

			if(waitingForKey == true)
			{
				int keyPressed = GameEngine.Framework.GetFirstPressedKey();
				if(keyPressed > 0)
				{
					waitingForKey = false;
					// currentOption still names the row that started the capture, because
					// navigation is skipped while waiting; rebuilding the KeyMenu then shows the
					// new key name while the hand stays on the same row.
					GameEngine.Framework.SetKeyMapping(gameKeys[currentOption],keyPressed);
					SetState(OptionState.KeyMenu);
				}
			}
			else if(GameEngine.Framework.KeyPressed(GameKey.Up))
			{
				GameEngine.Framework.PlaySound(SoundEffects.MenuMove);
				currentOption --;
				// Wraps in both directions: Up on row 0 jumps to numOptions - 1, which is row 3 in
				// the main menu.
				if(currentOption < 0)
					currentOption = numOptions - 1;
			}
			else if(GameEngine.Framework.KeyPressed(GameKey.Down))
			{
				GameEngine.Framework.PlaySound(SoundEffects.MenuMove);
				currentOption ++;
				if(currentOption >= numOptions)
					currentOption = 0;
			}
			else if(GameEngine.Framework.KeyPressed(GameKey.Start))
			{
				GameEngine.Framework.PlaySound(SoundEffects.MenuSelect);
				if(state == OptionState.MainMenu)
				{
					//Which do we choose?
					if(currentOption == 0)
					{
						// currentOption is already 0 here, which is the first slot row of the
						// continue list.
						SetState(OptionState.ContinueMenu);
					}
					else if(currentOption == 1)
					{
						currentOption = 0;
						SetState(OptionState.KeyMenu);
					}
					else if(currentOption == 2)
					{
						GameEngine.Game.GotoSpecialScene(SpecialScenes.HelpScreen);
					}
					else if(currentOption == 3)
					{
						GameEngine.Game.GotoSpecialScene(SpecialScenes.BeforeCastle);							
					}
				}
				else if(state == OptionState.KeyMenu)
				{
					// Row 7 is GO BACK: it saves the key configuration and returns with the hand
					// on DEFINE KEYS, row 1.
					if(currentOption == 7)
					{
						GameEngine.Framework.SaveConfig();
						currentOption = 1;
						SetState(OptionState.MainMenu);
					}
					else
					{
						waitingForKey = true;
						// Rows 0 to 6 start a key capture and show a prompt in place of the
						// current key name.
						optionText[currentOption].SetText(keyNames[currentOption] + "PRESS A KEY");
					}
					
				}
				else if(state == OptionState.ContinueMenu)
				{
					// A filled row loads its slot; the NO SAVED GAMES FOUND row has slot 0 and so
					// returns to the main menu.
					if(slots[currentOption] > 0)
						GameEngine.Game.LoadGameFromSlot(slots[currentOption]);
					else
					{
						currentOption = 0;
						SetState(OptionState.MainMenu);
					}
				}

			}

			//Set the new location of the hand
			handLoc.Y = optionText[currentOption].Location.Y - 4;
				
		}

		/// <summary>
		/// Replaces optionText and numOptions with new GameText rows for the new state;
		/// currentOption is left alone except when no saves exist.
		/// </summary>
		private void SetState(OptionState newState)
		{
			state = newState;
			if(state == OptionState.MainMenu)
			{
				optionText = new GameText[4];
				optionText[0] = new GameText("CONTINUE"); 
				optionText[0].Shadow = true;
				optionText[0].Location = new Point(60,40);
				optionText[1] = new GameText("DEFINE KEYS");
				optionText[1].Shadow = true;
				optionText[1].Location = new Point(60,60);
				optionText[2] = new GameText("HELP");
				optionText[2].Shadow = true;
				optionText[2].Location = new Point(60,80);
				optionText[3] = new GameText("NEW GAME");
				optionText[3].Shadow = true;
				optionText[3].Location = new Point(60,100);
				numOptions = 4;
			}
			else if(state == OptionState.KeyMenu)
			{
				optionText = new GameText[8];
				for(int i = 0; i < 7; i++)
				{
					optionText[i] = new GameText(keyNames[i] + GameEngine.Framework.KeyToName(GameEngine.Framework.GetKeyMapping(gameKeys[i])));
					optionText[i].Shadow = true;
					// Key rows are 20 pixels apart from y 40, so row 6 sits at 160 and GO BACK at
					// 180.
					optionText[i].Location = new Point(60,40 + (20 * i));
				}
				optionText[7] = new GameText("GO BACK");
				optionText[7].Shadow = true;
				optionText[7].Location = new Point(60,180);
				numOptions = 8;
			}
			else if(state == OptionState.ContinueMenu)
			{
				bool foundSavedGames = false;

				//Where should we start it at?
				Point curTextPoint = new Point(60,40);
				optionText = new GameText[4];
				slots = new int[4];

				int numFound = 0;
				// Queries slots 1 to 4 and packs the non-EMPTY ones into the first rows in slot
				// order; with saves only in slots 2 and 4, rows 0 and 1 read SLOT 2 and SLOT 4,
				// slots becomes {2, 4, 0, 0} and numOptions is 2.
				for(int i = 1; i <= 4; i++)
				{
					string descript = GameEngine.Game.GetSaveDescript(i);
					if(descript.Equals("EMPTY") == false)
					{
						foundSavedGames = true;
						slots[numFound] = i;
						optionText[numFound] = new GameText("SLOT " + i + ": " + descript.ToUpper());
						optionText[numFound].Shadow = true;
						optionText[numFound].Location = new Point(curTextPoint.X,curTextPoint.Y);
						curTextPoint.Y += 20;
						numFound ++;
					}
				}
				numOptions = numFound;
				//Fill the rest with junk
				for(int i = numFound; i <= 3; i++)
					optionText[i] = new GameText(" ");
				
				//Are there any saved games?
				if(foundSavedGames == false)
				{
					// With no saves there is one selectable row, placed at curTextPoint, which is
					// still (60, 40) because no slot moved it.
					currentOption = 0;
					numOptions = 1;
					optionText[0].SetText("NO SAVED GAMES FOUND");
					optionText[0].Shadow = true;
					optionText[0].Location = new Point(curTextPoint.X,curTextPoint.Y);
				}
			}
		}

		public override void Draw(Color drawColor)
		{
			// Draws back to front: background, clouds, castle pieces, menu text, then the hand on
			// top.
			this.backGround.DrawTexture(new Point(0,0),new PointF((GameEngine.ScreenWidth- 256) / 2,(GameEngine.ScreenHeight - 192) / 2),drawColor);
			
			//Draw the states of the clouds
			foreach(PointF cloudLoc in cloudPositions)
				clouds.DrawTexture(new Point(0,0),cloudLoc,drawColor);

			this.castle.DrawTexture(new Point(2,0),castlePartsPositions[2],drawColor);
			this.castle.DrawTexture(new Point(1,0),castlePartsPositions[1],drawColor);
			this.castle.DrawTexture(new Point(0,0),castlePartsPositions[0],drawColor);
			foreach(GameText gt in optionText)
				gt.RenderText(drawColor);
			this.handIcon.DrawTexture(new Point(0,0),handLoc,drawColor);
		}

	}

	//
	//
	// Before Castle Scene for Dragons Trap
	//
	//

	internal class BeforeCastleScene : Scene 
	{
		private GameTextParagraph text;
		/// <summary>
		/// Shown one at a time; a key press fades the current one out and the next one in.
		/// </summary>
		private string [] paragraphs = {"THIS IS THE MONSTER WORLD",
										"NOW, UNDAUNTED BY MANY DIFFICULTIES, YOU AT LAST ARRIVE AT YOUR FINAL DESTINATION",
										"YOUR GOAL IS THE ROOM WHERE THE FEARSOME DRAGON RESIDES",
										"HOWEVER, THERE IS SOMETHING YOU DIDN'T COUNT ON",
										"THE FACT THAT, ON THE DRAGON, THERE IS A TERRIBLE CURSE"};
		
		//If phase == 0 then wait, 1 fade out, 2 fade in
		private int phase = 0;
		
		private int currentParagraph = 0;

		/// <summary>
		/// Rises by 0.05 per update, so each fade takes about 20 updates before reaching 1.0.
		/// </summary>
		private float curFadePercent = 0;
		public override void InitScene()
		{
			this.drawStatusBar = false;
			text = new GameTextParagraph(paragraphs[0]);
			text.Location = new Point(40,100);
			text.TextColor = Color.White;
			// CenterText is called again after every color or text change below, using the whole
			// screen as its bounds.
			text.CenterText(new Rectangle(0,0,GameEngine.ScreenWidth,GameEngine.ScreenHeight));
			currentParagraph = 0;
		}

		public override void Update(bool inFade)
		{
			if(phase == 0)
			{
				if(GameEngine.Framework.GetFirstPressedKey() > 0)
					 phase = 1;
			}	
			else if(phase == 1)
			{
				curFadePercent += .05f;
				text.TextColor = Utility.FadeColor(Color.White,Color.Black,curFadePercent);
				text.CenterText(new Rectangle(0,0,GameEngine.ScreenWidth,GameEngine.ScreenHeight));
				
				if(curFadePercent >= 1.0f)
				{
					phase = 2;
					curFadePercent = 0.0f; 
					currentParagraph ++;
					// After the last paragraph fades out, stats are reset, the player is reset to
					// Human if a map is loaded, and play begins.
					if(currentParagraph >= paragraphs.Length)
					{
						GameEngine.Game.InCastle = true;
						GameEngine.Game.ResetStats();
						if(GameEngine.Game.CurrentMap != null)
							GameEngine.Game.CurrentMap.ResetPlayer(ObjectType.Human);
						GameEngine.Game.GotoSpecialScene(SpecialScenes.GameStart);
					}
					else
					{
						text.SetText(paragraphs[currentParagraph]);
						text.CenterText(new Rectangle(0,0,GameEngine.ScreenWidth,GameEngine.ScreenHeight));
					}
				}
						
			}
			else if(phase == 2)
			{
				curFadePercent += .05f;
				if(curFadePercent >= 1.0f)
				{
					phase = 0;
					curFadePercent = 0.0f;
				}
				else
				{
					// Fades in from black to white; on the update where the fade completes, the
					// phase returns to waiting for a key.
					text.TextColor = Utility.FadeColor(Color.Black,Color.White,curFadePercent);
					text.CenterText(new Rectangle(0,0,GameEngine.ScreenWidth,GameEngine.ScreenHeight));
				}
				
			}
			
		}
		
		public override void Draw(Color drawColor)
		{
			text.RenderText(drawColor);
		}
	}

	//
	//
	// Castle Crumble Scene
	//
	//

	internal class CastleCrumbleScene : Scene 
	{
		//The general background
		private GameTexture backGround;
		//The castle that appears in the background
		private GameTexture castle;
		private GameTexture clouds;
		private GameTextParagraph text;
		private PointF[] castlePartsPositions;
		private PointF[] cloudPositions;
		
		/// <summary>
		/// Collapse step from -1 to 3; each stateTimer expiry adds one, Draw uses 2 + state as the
		/// crumbling piece's texture column, and step 3 stops the shake and shows the text.
		/// </summary>
		private int state = -1;
		/// <summary>
		/// Stays -1 until the collapse reaches step 3, then starts at 2 so the first paragraph
		/// fades in.
		/// </summary>
		private int textPhase = -1; // 0 to wait, 1 to fade-out, 2 to fade-in

		private CountDown shakeTimer = new CountDown(6,true);
		/// <summary>
		/// Counts the updates between collapse steps; InitScene sets its Timer to 0 each time the
		/// scene starts.
		/// </summary>
		private CountDown stateTimer = new CountDown(150, true);

		private int currentParagraph = 0;
		private float curFadePercent = 0;
		
		private PointF innerShake;
		private PointF outerShake;
		
		/// <summary>
		/// Shown one at a time once the collapse reaches step 3, each advanced by a key press.
		/// </summary>
		string [] paragraphs = {"OH NO! THEY GOT YOU. YOU'VE BEEN CURSED BY THE DRAGON AND NOW YOU'RE A GRUESOME CREATURE!",
								  "YOU HAVE NO CHOICE BUT TO SEARCH OUT THE POWERFUL ANTIDOTE OF THE SALAMANDER CROSS.",
								  "YOUR SUCCESS DEPENDS ON YOUR ACQUIRING THE LEGENDARY ARMOR AND ARSENAL TO ASSIST YOU IN THE BATTLE AGAINST 5 BEASTLY BRUTES.",
								  "YOU ARE A DESPERADO IN YOUR FIGHT TO RETURN YOUR GOOD LOOKS AND TO SAVE THE WORLD FROM THE CLUTCHES OF THESE DRAGONS."};
		
		public CastleCrumbleScene()
		{
			castle = new GameTexture("castle.bmp",new Size(64,64),TextureDisposePolicy.DisposeOnSceneChange);
			backGround = new GameTexture("castleBack.bmp",new Size(256,192),TextureDisposePolicy.DisposeOnSceneChange);
			clouds = new GameTexture("smallcloud.bmp",new Size(32,16),TextureDisposePolicy.DisposeOnSceneChange);

			cloudPositions = new PointF[5];
			cloudPositions[0] = new PointF(100,100);
			cloudPositions[1] = new PointF(150,130);
			cloudPositions[2] = new PointF(180,140);
			cloudPositions[3] = new PointF(130,160);
			cloudPositions[4] = new PointF(200,170);
	
			castlePartsPositions = new PointF [3];
			castlePartsPositions[0] = new PointF(161,160);
			castlePartsPositions[2] = new PointF(191,160);
			castlePartsPositions[1] = new PointF(220,160);
			text = new GameTextParagraph(paragraphs[0],28);
			text.Location = new Point(50,50);
			innerShake = new PointF(0,0);
			outerShake = new PointF(0,0);
		}

		public override void InitScene()
		{
			GameEngine.Game.ResetStats();
			this.drawStatusBar = false;
			GameEngine.Framework.PlayMusic(Songs.CastleCrumble, false);

			stateTimer.Timer = 0;
		}

		public override void Update(bool inFade)
		{
			//Cue movement of the clouds
			for(int i = 0; i < cloudPositions.Length; i++)
			{
				if(cloudPositions[i].X > -100)
					cloudPositions[i].X -= .01f;
			}
			

			if(state <= 2)
			{
				if(stateTimer.Update() && state <= 2)
				{
					// Each step lowers the shake timer's Max by 2, from 6 to 4, 2, 0 and finally
					// -2 once shaking has ended.
					shakeTimer.Max -= 2;
					state ++;
				}

				if(shakeTimer.Update())
				{
					// The outer offset moves the background and two outer castle pieces by a
					// random amount between -3 and 3; the inner piece adds its own jitter to that
					// and sinks 6 pixels per step, so at step 2 it sits 12 pixels lower.
					outerShake = new PointF(Utility.RandomInt(-3,3),Utility.RandomInt(-3,3));
					innerShake = new PointF(Utility.RandomInt(-2,2),Utility.RandomInt(0,4));
					innerShake = Utility.PointAdd(outerShake, innerShake);
					innerShake.Y += state * 6;
				}
			}
			else if(state == 3)
			{
				outerShake = new PointF(0,0);
				// Once collapsed, shaking stops and the crumbling piece settles 16 pixels below
				// its base position.
				innerShake = new PointF(0,16);
				
				
				if(textPhase == -1)
					textPhase = 2;

				if(textPhase == 0)
				{
					if(GameEngine.Framework.GetFirstPressedKey() > 0)
						 textPhase = 1;
				}	
				else if(textPhase == 1)
				{
					curFadePercent += .05f;
					// Fades the text from white to blue, then swaps in the next paragraph once the
					// fade completes.
					text.TextColor = Utility.FadeColor(Color.White,Color.Blue,curFadePercent);
					
					if(curFadePercent >= 1.0f)
					{
						textPhase = 2;
						curFadePercent = 0.0f;
						currentParagraph ++;
						if(currentParagraph >= paragraphs.Length)
						{
							// After the last paragraph the story ends and the game moves to the
							// town.
							GameEngine.Game.GotoSpecialScene(SpecialScenes.Town);
						}
						else
							text.SetText(paragraphs[currentParagraph]);
					}
							
				}
				else if(textPhase == 2)
				{
					curFadePercent += .05f;
					if(curFadePercent >= 1.0f)
					{
						textPhase = 0;
						curFadePercent = 0.0f;
					}
					else
					{
						text.TextColor = Utility.FadeColor(Color.Blue,Color.White,curFadePercent);
					}
				}

			}

							
				
		}

		public override void Draw(Color drawColor)
		{
			this.backGround.DrawTexture(new Point(0,0),
				Utility.PointAdd(new PointF((GameEngine.ScreenWidth- 256) / 2,
				(GameEngine.ScreenHeight - 192) / 2),outerShake),drawColor);
			
			//Draw the states of the clouds
			foreach(PointF cloudLoc in cloudPositions)
				clouds.DrawTexture(new Point(0,0),cloudLoc,drawColor);

			// Only the third castle piece changes texture column with the collapse step and
			// follows the inner shake.
			this.castle.DrawTexture(new Point(2 + state,0),Utility.PointAdd(castlePartsPositions[2],innerShake),drawColor);
			this.castle.DrawTexture(new Point(1,0),Utility.PointAdd(castlePartsPositions[1],outerShake),drawColor);
			this.castle.DrawTexture(new Point(0,0),Utility.PointAdd(castlePartsPositions[0],outerShake),drawColor);
			if(state == 3)
				text.RenderText(drawColor);
		}
	}
	
	//
	//
	// Game Over Scene
	//
	//

	internal class GameOverScene : Scene 
	{
		/// <summary>
		/// Three fixed lines of text: the game-over message and two lines of instructions.
		/// </summary>
		private GameText [] text = new GameText[3];
		private GameTexture hearts;
		/// <summary>
		/// Pixel distance between neighboring hearts along the ring.
		/// </summary>
		private float spacing = 20;

		private GameObject deadPlayer;

		/// <summary>
		/// PositionHearts lights one heart and then skips five, so every sixth heart on the ring is
		/// lit.
		/// </summary>
		private int heartSpacing = 5;
		private int heartsPerSide = 14;
		private int heartOffset = 0;
		private int delay = 0;
		/// <summary>
		/// Lit flags indexed by [line, position within the line].
		/// </summary>
		private bool [,] heartLines;
		
		/// <summary>
		/// Updates left until the marker's next move; medicineDelay grows by 2 each time
		/// slowDownTime runs out, going 6, 8, ..., 16, and the roulette stops at 15 or more.
		/// </summary>
		private int medicineTimer = 0;
		private int medicineDelay = 4;
		/// <summary>
		/// Stays (-1, -1) until the roulette starts; Draw only shows the marker once the phase is 1
		/// or higher.
		/// </summary>
		private Point medicinePos = new Point(-1,-1);

		private int slowDownTime = 0;
		
		//0 = bobbing hearts, 1 = medicine
		private int phase = 0;
		
		public override void InitScene()
		{
			text[0] = new GameText("GAME OVER");
			text[0].Shadow = true;
			text[0].Location = new Point(120,70);
			text[1] = new GameText("TO CONTINUE");
			text[1].Shadow = true;
			text[1].Location = new Point(110,110);
			text[2] = new GameText("PUSH BUTTON 1");
			text[2].Shadow = true;
			text[2].Location = new Point(110,130);
			hearts = new GameTexture("cursor.bmp",new Size(16,16),TextureDisposePolicy.DisposeOnSceneChange);
			heartLines = new bool[4,heartsPerSide];
			deadPlayer = ObjectFactory.CreateObjectOfType(ObjectType.DeadPlayer);
			deadPlayer.Location = new PointF(150,200);
			deadPlayer.Visible = true;
			deadPlayer.StopsAtBoundries = false;

			this.BackColor = Color.FromArgb(255,0,107,255);
			drawStatusBar = false;
		}

		public override void Update(bool inFade)
		{
			// Speeds are zeroed every update so the dead player stays in place while still being
			// updated and drawn.
			deadPlayer.XSpeed.SetSpeed(0);
			deadPlayer.YSpeed.SetSpeed(0);
			deadPlayer.Update(null, new PointF(0,0), false);
			
			//Are we still bobbing hearts?
			if(phase == 0)
			{
				// Every sixth update the lit pattern is rebuilt with heartOffset advanced by one;
				// the offset wraps from 5 to 0, so the lights shift around the ring in a cycle of
				// six.
				if(delay == 0)
				{
					PositionHearts();
					heartOffset ++;
					delay = 5;
				}
				else
					delay --;
				if(heartOffset > 5)
					heartOffset = 0;

				if(GameEngine.Framework.KeyPressed(GameKey.Attack))
				{
					phase = 1;
					medicinePos = new Point(0,0);
				}
			}
			else if(phase == 1)
			{
				if(medicineTimer == 0)
				{
					medicineTimer = medicineDelay;
					if(slowDownTime == 0)
					{
						medicineDelay += 2;
						slowDownTime = Utility.RandomInt(5,10);
					}
					else
						slowDownTime --;
					GameEngine.Framework.PlaySound(SoundEffects.Boomerang);
					RotateMedicine();
				}
				else
					medicineTimer --;

				if(medicineDelay >= 15)
				{
					phase = 2;
					delay = 60;
					// The lit pattern is frozen now, since PositionHearts only runs in phase 0;
					// landing on a lit heart gives medicine and a longer wait of 180 updates
					// instead of 60.
					if(heartLines[this.medicinePos.X,this.medicinePos.Y] == true)
					{
						GameEngine.Framework.PlaySound(SoundEffects.GotSpecialItem);
						GameEngine.Game.GiveItem(ObjectType.Medicine);
						delay = 180;
					}
				}
			}
			else if(phase == 2)
			{
				if(delay == 0)
				{
					// Puts the player back in a playable state before the town: not underwater,
					// normal physics, no boss HP or secondary weapons, and one heart restored.
					GameEngine.Game.GetPlayerStats().IsUnderwater = false;
					PlayerBehavior playerBehavior = (PlayerBehavior)GameEngine.Game.GetPlayer().ObjectBehavior;
					playerBehavior.SetPhysics(Physics.Normal);
					GameEngine.Game.BossHP = 0;
					GameEngine.Game.ClearSecondaryWeapons();
					GameEngine.Game.GetPlayerStats().Heal(PlayerStatus.HP_Per_Heart);
					if(GameEngine.Game.InFinalArea == true)
					{
						// In the final area the player gets eight more hearts, and the key count
						// is cleared.
						GameEngine.Game.GetPlayerStats().Heal(PlayerStatus.HP_Per_Heart * 8);
						GameEngine.Game.GetPlayerStats().Keys = 0;
					}
					
					
					// A Fox player is turned back into a Lizard before leaving.
					if(GameEngine.Game.GetPlayer().Type == ObjectType.Fox)
					{
						//Transform the player back
						GameEngine.Game.OnSetTransform(ObjectType.Lizard,false);
						GameEngine.Game.SetPlayer(ObjectFactory.CreateObjectOfType(ObjectType.Lizard));
					}

					GameEngine.Game.GotoSpecialScene(SpecialScenes.Town);
				}
				else
					delay --;
			}
			
		}

		private void RotateMedicine()
		{
			medicinePos.Y += 1;
			if((medicinePos.X %2 == 0) && (medicinePos.Y == heartsPerSide) ||
				(medicinePos.X %2 == 1  && medicinePos.Y == 10))
			{
				medicinePos.X += 1;
				medicinePos.Y = 0;
				if(medicinePos.X == 4)
					medicinePos.X = 0;
			}
		}

		/// <summary>
		/// Lights every sixth position starting at heartOffset; the counter carries across lines so
		/// the spacing stays even around corners, and odd-line positions 10 and above are skipped
		/// because they are never drawn.
		/// </summary>
		private void PositionHearts()
		{
			int counter = heartOffset;
			for(int i = 0; i < 4; i++)
			{
				for(int j = 0; j < heartsPerSide; j++)
				{
					if(i % 2 == 0 || j < 10)
					{
						if(counter == 0)
						{
							counter = heartSpacing;
							heartLines[i,j] = true; 
						}
						else
						{
							counter --;
							heartLines[i,j] = false;
						}
					}
				}
			}
		}

		public override void Draw(Color drawColor)
		{
			// heartLoc is passed by ref so each line starts where the previous one ended: right
			// along the top, down the right side, left along the bottom and up the left side,
			// closing back at (12, 12).
			PointF heartLoc = new PointF(12,12);
			for(int i = 0; i < 4; i++)
				this.DrawHeartLine(i,ref heartLoc,drawColor);

			this.deadPlayer.Draw(new PointF(0,0),drawColor);
			foreach(GameText gt in text)
				gt.RenderText(drawColor);

			
			
		}


		private void DrawHeartLine(int line, ref PointF heartLoc, Color drawColor)
		{
			for(int i = 0; i < heartsPerSide; i++)
			{
				if(line%2 == 0 || i < 10)
				{
					// Cell (1, 3) is a lit heart, (0, 3) an unlit one, and (2, 3) the medicine
					// marker drawn on top.
					if(heartLines[line,i] == true)
						this.hearts.DrawTexture(new Point(1,3),heartLoc,drawColor);
					else
						this.hearts.DrawTexture(new Point(0,3),heartLoc,drawColor);

					if(phase >= 1 && medicinePos.X == line && medicinePos.Y == i)
						this.hearts.DrawTexture(new Point(2,3),heartLoc,drawColor);

					if(line == 0)
						heartLoc.X += spacing;
					else if(line == 1)
						heartLoc.Y += spacing;
					else if(line == 2)
						heartLoc.X -= spacing;
					else if(line == 3)
						heartLoc.Y -= spacing;
				}
			}
		}
	}
}
