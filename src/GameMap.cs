/*
 * Loads one level from text map data and runs it frame by frame through a state machine in Update.
 * That state machine covers play, door and edge transitions, death, transformations, the final
 * boss and an in-game editor. The constructors call SetupScene, which resets the lists and calls
 * LoadMap; LoadMap parses the level data, three tile layers and the objects, then InitSpecialTiles
 * turns matching tiles into water, spring and prize-block objects. Everything updated and drawn
 * lives in objects, with the GameObject subset used for collisions in gameObjects, and additions
 * and deletions made mid-frame are queued and applied at the end of Update. SaveMap writes the
 * same sections LoadMap reads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace DragonTrap
{
	/// <summary>
	/// A scene holding one loaded map; Dispose empties every list and disposes the tile map.
	/// </summary>
	class GameMap : Scene, IDisposable
	{
		/// <summary>
		/// Pixel size of one tile, used to turn tile coordinates into map pixels;
		/// InsertBreakableBlocks and LoadMap also multiply by the literal 16, and several vertical
		/// conversions use Width, so the class relies on tiles staying 16 by 16.
		/// </summary>
		public static Size TileSize = new Size( 16, 16 );
		/// <summary>
		/// Set by SetArrowMode through an int cast, so 0, 1 and 2 map to these in order;
		/// EditorFrameMove reads it to decide whether the arrows scroll the view, shift the whole
		/// tile map or step through texture cells.
		/// </summary>
		private enum ArrowKeyModes
		{
			Scroll = 0,
			Translate = 1,
			Tile = 2,
		}
		/// <summary>
		/// Set by SetEditLayer from the codes -3 (Chests), -2 (Doors), -1 (Objects) and anything
		/// else (Tiles); in the three object modes GetObjectFromPoint returns only objects of the
		/// kind the mode names.
		/// </summary>
		private enum EditModes
		{
			Tiles = 0,
			Doors = 1,
			Objects = 2,
			Chests = 3,
		}
		/// <summary>
		/// Every object that is updated and drawn: the player, doors, generated water, spring and
		/// prize blocks, chests, generators and enemies. Doors loaded from file are inserted at the
		/// front, so they update and draw before everything else.
		/// </summary>
		private List< BaseObject > objects;
		private List< Door > doors;
		/// <summary>
		/// The GameObject subset of objects used by GetCollidingObject, LightningAttack and the
		/// final boss search. Code that adds or removes a GameObject touches both lists so they
		/// stay in step, while blocks, generators and doors live only in objects.
		/// </summary>
		private List< GameObject > gameObjects;
		/// <summary>
		/// Objects to drop from both lists at the end of Update; queuing keeps the foreach loops
		/// over objects from seeing the list change mid-iteration, which would throw.
		/// </summary>
		private List< GameObject > deletedObjects;
		/// <summary>
		/// Objects to append to both lists at the end of Update. Additions run after deletions, so
		/// an object queued both ways ends up present.
		/// </summary>
		private List< GameObject > addedObjects;
		/// <summary>
		/// The one object updated on its own during Frozen, GameOver, Transforming and
		/// FinalBossTransform, and the boss acted on when FinalBossDeath begins. Draw draws it
		/// separately whenever it is set, which is how the dead player from OnGameOver, never added
		/// to objects, gets drawn.
		/// </summary>
		private GameObject singleMoveObject;
		private GameObject player;
		private GameTexture tileTexture;
		private TileMap tileMap;
		private Color skyColor = Color.Black;
		private Color flashColor = Color.Yellow;
		/// <summary>
		/// Blend factor from 0 to 1 between black and flashColor, used by HandleCastleTremor;
		/// fadeChange starts at 0.1 and, after the first bounce, alternates between -0.05 and 0.05.
		/// </summary>
		private float fadePercent;
		private float fadeChange = 0.1f;
		/// <summary>
		/// Frames left in the current flash. While it is above zero, Update flips the background
		/// between flashColor and skyColor each time flashDelay fires, and Transforming and
		/// FinalBossTransform end on the frame it reaches zero.
		/// </summary>
		private int flashDuration;
		private bool useFlashColor;
		private CountDown flashDelay = new CountDown( 2, true );
		private Point editorPoint = new Point( 0, 0 );
		private Point dragOffset = new Point( 0, 0 );
		/// <summary>
		/// Texture cell (column, row) the editor paints with; it starts at (1, 0) because cell (0,
		/// 0) is the empty tile that GetSurfaceType reports as None and InsertBreakableBlocks
		/// skips.
		/// </summary>
		private Point curTexture = new Point( 1, 0 );
		/// <summary>
		/// Start tile of a Shift-drag fill; (0, 0) doubles as "no fill in progress", so a fill
		/// cannot begin on tile (0, 0).
		/// </summary>
		private Point selectionStart = new Point( 0, 0 );
		/// <summary>
		/// Source of the editor copy in tile units; Width and Height hold corner differences, and a
		/// paste happens only while both are positive.
		/// </summary>
		private Rectangle copyRectangleSource;
		/// <summary>
		/// Top-left corner of the view in map pixels, recomputed by SetScreenPos and passed to
		/// every object's Update and Draw.
		/// </summary>
		private PointF screenPos = new PointF( 0, 0 );
		private bool allowScrollingOutOfBounds = false;
		private bool drawObjects = true;
		private BaseObject draggingObject;
		private BaseObject editObject;
		private bool copyingRegion;
		private ArrowKeyModes curArrowMode = ArrowKeyModes.Scroll;
		private EditModes curEditMode = EditModes.Tiles;
		private TileLayer editLayer;
		/// <summary>
		/// Zero means the final boss death sequence has not started; Update then counts it up by
		/// one per frame until 240.
		/// </summary>
		private int finalBossDeathTimer;
		private bool alternatePalette;
		/// <summary>
		/// Vertical pixel shift added to the camera target in SetScreenPos, read from the yoffset
		/// level setting.
		/// </summary>
		private int yOffset;
		private SceneState state;
		private string mapFilename;
		private Door currentDoor;
		/// <summary>
		/// Spring block found by the last GetSurfaceType call that returned Spring;
		/// HandleHitSurface consumes and clears it, so it must follow such a call.
		/// </summary>
		private SpringBlock currentSpring;
		private Songs song;
		private Point mouseBlock;
		/// <summary>
		/// magicBlock, prizeBlock and mouseBlock are texture cells named in the tileset info; any
		/// map tile equal to one of them is treated specially by GetSurfaceType or
		/// InsertBreakableBlocks.
		/// </summary>
		private Point magicBlock;
		private Point prizeBlock;
		/// <summary>
		/// Water cells are those on row waterTileStart.Y with columns from waterTileStart.X through
		/// waterTileEnd; with start (3, 5) and end 6, that is cells (3, 5) to (6, 5).
		/// </summary>
		private Point waterTileStart;
		private int waterTileEnd;
		/// <summary>
		/// False until the first Update completes. Objects receive !initialized as their third
		/// Update argument, so only that first frame passes true, and InitScene does nothing once
		/// it is set.
		/// </summary>
		private bool initialized;
		private bool castleTremor;
		private SurfaceType liquidSurface = SurfaceType.WaterSurface;
		private string nextMap = "";
		/// <summary>
		/// -1 while no game over is pending; OnGameOver sets 300, and the GameOver state counts it
		/// down, opening the game over scene on reaching zero.
		/// </summary>
		private int gameOverTimer = -1;

		#region Properties
		public Size MapSize
		{
			// Size in tiles; multiply by TileSize for pixels, as the camera and edge checks do.
			get { return tileMap.MapSize; }
		}
		public bool AllowScrollingOutOfBounds
		{
			get { return allowScrollingOutOfBounds; }
			set { allowScrollingOutOfBounds = value; }
		}
		public bool AlternatePalette
		{
			get { return alternatePalette; }
		}
		public int YOffset
		{
			get { return yOffset; }
		}
		public string MapFilename
		{
			get { return mapFilename; }
		}
		public string TextureFilename
		{
			get { return tileTexture.TextureFile; }
		}
		public Point MagicBlock
		{
			get { return magicBlock; }
		}
		public Point PrizeBlock
		{
			get { return prizeBlock; }
		}
		public string NextMap
		{
			get { return nextMap; }
			set { nextMap = value; }
		}
		public Songs Song
		{
			get { return song; }
		}
		#endregion

		/// <summary>
		/// Starts a map at the door whose ID equals startDoor. If LoadMap fails, the constructor
		/// returns early with no camera position or player entry set. If several doors share the
		/// ID, each runs the body and the last one's entry point wins.
		/// </summary>
		public GameMap( string mapFile, int startDoor )
		{
			if( !SetupScene( mapFile ) )
			{
				return;
			}
			// determine start point and tell the player
			foreach( Door curDoor in doors )
			{
				if( curDoor.ID == startDoor )
				{
					// set the starting point for the player
					GameEngine.Game.GetPlayerStats().PlayerEntry = new PointF( curDoor.Location.X + 16, curDoor.Location.Y + 64 );
					// play the sound and animation for exiting doors
					if( curDoor.TypeOfDoor == DoorType.ExitOnly )
					{
						// An exit-only start door makes the player walk out of it. InitScene later
						// overwrites state with InTransit, and it is currentDoor being set that
						// makes InTransit move on to DoorOut rather than Normal.
						GameEngine.Framework.PlaySound( SoundEffects.OpenDoor );
						state = SceneState.DoorOut;
						currentDoor = curDoor;
					}

					// set the player boost
					if ((curDoor.TypeOfDoor == DoorType.PlayerStart) && (curDoor.DestinationDoor > 0) )
					{
						// Requires the player's behavior to be a PlayerBehavior; a PlayerStart
						// door with a positive DestinationDoor gives the player a boost on
						// arrival.
						PlayerBehavior playerBehavior = (PlayerBehavior)player.ObjectBehavior;
						playerBehavior.Boost();
					}
				}
			}
			// setup the screen positions
			SetScreenPos();
			// Visible tiles are computed for the camera position just set, so the first frame
			// draws the right area.
			tileMap.DetermineVisibleTiles( screenPos );
		}
		/// <summary>
		/// Enters a map across an edge: position is the coordinate along that edge, and the player
		/// is placed 32 pixels inside the edge named by enterDir. For Right on a 40-tile-wide map,
		/// X becomes 40 * 16 - 32 = 608; an unknown direction stores (-1, -1).
		/// </summary>
		public GameMap( string mapFile, Direction enterDir, float position )
		{
			PointF startPoint = GameEngine.Game.GetPlayerStats().PlayerEntry;
			int offset = 32;

			SetupScene( mapFile );

			switch( enterDir )
			{
				case( Direction.Left ):
					startPoint.Y = position;
					startPoint.X = offset;
					break;
				case( Direction.Right ):
					startPoint.Y = position;
					startPoint.X = tileMap.MapSize.Width * TileSize.Width - offset;
					break;
				case( Direction.Up ):
					startPoint.X = position;
					startPoint.Y = offset;
					break;
				case( Direction.Down ):
					startPoint.X = position;
					startPoint.Y = tileMap.MapSize.Height * TileSize.Height - offset;
					break;
				default:
					startPoint.X = -1;
					startPoint.Y = -1;
					break;
			}

			// PlayerEntry is written after the camera is set, so the camera here follows the
			// player's existing location.
			SetScreenPos();
			tileMap.DetermineVisibleTiles( screenPos );
			GameEngine.Game.GetPlayerStats().PlayerEntry = new PointF( startPoint.X, startPoint.Y );
		}
		/// <summary>
		/// Resets every list and the edit layer before loading, so a map can be reloaded on the
		/// same instance; the player reference is taken first because LoadMap puts it back into the
		/// fresh lists.
		/// </summary>
		public bool SetupScene( string mapFile )
		{
			player = GameEngine.Game.GetPlayer();
			mapFilename = mapFile;
			objects = new List< BaseObject >();
			deletedObjects = new List< GameObject >();
			addedObjects = new List< GameObject >();
			gameObjects = new List< GameObject >();
			doors = new List< Door >();
			editLayer = TileLayer.Fore;
			copyRectangleSource = new Rectangle( 0, 0, 0, 0 );

			return LoadMap( mapFile, true, true );
		}
		/// <summary>
		/// Runs once per map: it enters InTransit, shows the player and runs one Update with inFade
		/// true, so the scene stays InTransit until an Update arrives with inFade false.
		/// </summary>
		public override void InitScene()
		{
			if( initialized )
			{
				return;
			}
			state = SceneState.InTransit;
			player.Visible = true;
			Update( true );
		}
		/// <summary>
		/// Reads the section of the texture info resource named by the upper-cased tileset and
		/// applies its key=value lines, ignoring unknown keys. It then generates the water, spring
		/// and breakable block objects from the loaded tiles, so tileMap and the object lists must
		/// be ready first.
		/// </summary>
		private void InitSpecialTiles( string tileSet )
		{
			Point springTile = new Point( 0, 0 );
			string[] texturefile = GameEngine.ReadTextFile( "Info.textureinfo.txt", true, true );
			string[] tileinfo = GameEngine.GetSaveFileSegment( texturefile, tileSet.ToUpper(), 0 );

			
			//initialize data
			magicBlock = new Point( -1, -1 );
			// magicBlock and the water range are reset here so values from an earlier tileset do
			// not carry over; mouseBlock and prizeBlock are not reset and keep their prior values
			// when the info omits them.
			waterTileStart = new Point( 0, 0 );
			waterTileEnd = 0;

			foreach( string line in tileinfo )
			{
				string[] tokens = line.Split( '=' );
				switch( tokens[0] )
				{
					case( "mouseBlock" ):
						mouseBlock = Utility.ParsePointString( tokens[1] );
						break;
					case( "waterSurfaceBegin" ):
						waterTileStart = Utility.ParsePointString( tokens[1] );
						break;
					case( "waterSurfaceEnd" ):
						waterTileEnd = int.Parse( tokens[1] );
						break;
					case( "spring" ):
						springTile = Utility.ParsePointString( tokens[1] );
						break;
					case( "magicBlock" ):
						magicBlock = Utility.ParsePointString( tokens[1] );
						break;
					case( "prizeBlock" ):
						prizeBlock = Utility.ParsePointString( tokens[1] );
						break;
					case( "overlayRow" ):
						tileMap.OverlayRow = int.Parse( tokens[1] );
						break;
					case( "animatedTiles" ):
						// Animated tiles are listed as points separated by ';' and handed to the
						// texture as one array.
						string[] tiles = tokens[1].Split( ';' );
						Point[] animTiles = new Point[tiles.Length];
						for( int z = 0; z < tiles.Length; z++ )
						{
							animTiles[z] = Utility.ParsePointString( tiles[z] );
						}
						tileTexture.SetAnimatedTiles( animTiles );
						break;
					default:
						break;
				}
			}

			// insert extra blocks
			InsertWaterblocks();
			InsertSpringblocks( springTile );
			InsertBreakableBlocks();
		}
		#region Game Interaction
		/// <summary>
		/// Swaps the player for a new object of the given type. The old one leaves both lists at
		/// once rather than through the queue, and the new one is created with the normal color,
		/// facing right, added to both lists and registered with the game.
		/// </summary>
		public void ResetPlayer( ObjectType transform )
		{
			GameEngine.Game.OnSetTransform( transform, true );
			objects.Remove( player );
			gameObjects.Remove( player );
			
			player = ObjectFactory.CreateObjectOfType( transform, ColorSwaps.Normal, Direction.Right, "", 0 );
			objects.Add( player );
			gameObjects.Add( player );
			GameEngine.Game.SetPlayer( player );
		}
		public BaseObject AddObject( GameObject obj )
		{
			return AddObject( obj, false );
		}
		/// <summary>
		/// The object is only queued, so it joins the lists when the current Update finishes. With
		/// singleMove the scene enters Frozen, and Update runs nothing but this object until its
		/// Update returns false; callers such as HandleTransform overwrite state afterwards.
		/// </summary>
		public BaseObject AddObject( GameObject obj, bool singleMove )
		{
			addedObjects.Add( obj );
			if( singleMove )
			{
				state = SceneState.Frozen;
				singleMoveObject = obj;
			}
			return obj;
		}
		/// <summary>
		/// Creates an editor-placed object at the center of the view. Prize blocks, falling blocks
		/// and explosion generators go straight into objects and never into gameObjects; other
		/// types go through the add queue, so they reach both lists at the end of the frame.
		/// </summary>
		public BaseObject AddObject( ObjectType type, ColorSwaps colorSwap, Direction direction, string itemDrops, int delay )
		{
			if( type == ObjectType.PrizeBlock )
			{
				PrizeBlock pBlock = new PrizeBlock( itemDrops, mapFilename );
				objects.Add( pBlock );
				// Screen center in map pixels: screenPos plus half the screen size.
				pBlock.Location = new PointF( screenPos.X + GameEngine.ScreenWidth / 2, screenPos.Y +
					( GameEngine.ScreenHeight / 2 ) );
				// One Update with the third argument true, as in an object's first frame.
				pBlock.Update( tileMap, screenPos, true );
				return pBlock;
			}
			if( type == ObjectType.FallingBlock )
			{
				FallingBlockTrigger trigger;
				// The color swap selects the trigger: Normal gives PlayerHit, Green gives
				// PlayerNear, and any other swap gives PlayerOn.
				if( colorSwap == ColorSwaps.Normal )
				{
					trigger = FallingBlockTrigger.PlayerHit;
				}
				else if( colorSwap == ColorSwaps.Green )
				{
					trigger = FallingBlockTrigger.PlayerNear;
				}
				else
				{
					trigger = FallingBlockTrigger.PlayerOn;
				}
				FallingBlock fBlock = new FallingBlock( mapFilename, trigger, delay );
				objects.Add( fBlock );
				fBlock.Location = new PointF( screenPos.X + GameEngine.ScreenWidth / 2, screenPos.Y +
					( GameEngine.ScreenHeight / 2 ) );
				fBlock.Update( tileMap, screenPos, true );
				return fBlock;
			}
			if( type == ObjectType.ExplosionGenerator )
			{
				// Same arguments LoadMap uses for an ExplosionGenerator entry; unlike the block
				// cases, it gets no initial Update.
				ExplosionPoint explosion = new ExplosionPoint( 100, 10 );
				objects.Add( explosion );
				explosion.Location = new PointF( screenPos.X + GameEngine.ScreenWidth / 2, screenPos.Y +
					( GameEngine.ScreenHeight / 2 ) );
				return explosion;

			}
			GameObject obj = ObjectFactory.CreateObjectOfType( type, colorSwap, direction, itemDrops, delay );
			obj.Location = new PointF( screenPos.X + GameEngine.ScreenWidth / 2, screenPos.Y +
				( GameEngine.ScreenHeight / 2 ) );
			AddObject( obj, false );
			obj.Update( tileMap, screenPos, true );
			return obj;
		}
		/// <summary>
		/// Generators go straight into objects only, so collision checks never see them.
		/// </summary>
		public BaseObject AddEnemyGenerator( ObjectType type, ColorSwaps colorSwap, int delay )
		{
			EnemyGenerator generator = new EnemyGenerator( type, colorSwap, delay );
			generator.Location = new PointF( screenPos.X + GameEngine.ScreenWidth / 2, screenPos.Y +
				( GameEngine.ScreenHeight / 2 ) );
			objects.Add( generator );
			return generator;
		}
		#endregion

		/// <summary>
		/// Runs one frame: it refreshes the visible tiles, advances any background flash, runs the
		/// branch for the current state, checks the debug keys, then applies queued deletions and
		/// additions. Two door branches return early after starting a move, which skips the queue
		/// flush and leaves initialized unchanged for that frame.
		/// </summary>
		public override void Update( bool inFade )
		{
			tileMap.DetermineVisibleTiles( screenPos );

			// flashDuration counts frames and flashDelay paces the toggles; when it reaches zero,
			// the sky color is restored even if the last toggle left the flash color on.
			if( flashDuration > 0 )
			{
				flashDuration--;
				if( flashDelay.Update() )
				{
					useFlashColor = !useFlashColor;
					if( useFlashColor )
					{
						BackColor = flashColor;
					}
					else
					{
						BackColor = skyColor;
					}
				}
				if( flashDuration == 0 )
				{
					useFlashColor = false;
					BackColor = skyColor;
				}

			}

			switch( state )
			{
				// During a fade-in the player may leave the map bounds, and only gameObjects are
				// updated, so doors, blocks and generators stay still. The first frame with inFade
				// false goes to DoorOut if a start door is pending, otherwise to Normal.
				case( SceneState.InTransit ):
					player.StopsAtBoundries = false;
					foreach( GameObject obj in gameObjects )
					{
						obj.Update( tileMap, screenPos, !initialized );
					}

					if( !inFade )
					{
						if( currentDoor != null )
						{
							state = SceneState.DoorOut;
						}
						else
						{
							state = SceneState.Normal;
							player.StopsAtBoundries = true;
						}
					}
					SetScreenPos();
					tileMap.DetermineVisibleTiles( screenPos );
					break;
				case( SceneState.Normal ):
					// update all objects
					foreach( BaseObject obj in objects )
					{
						// A GameObject whose Update returns false is queued for deletion, and a
						// Door returning false starts the DoorIn sequence with that door. Any
						// other object type returning false is left in place.
						bool objExists = obj.Update( tileMap, screenPos, !initialized );
						if( !objExists )
						{
							if( obj is GameObject )
							{
								deletedObjects.Add( (GameObject)obj );
							}
							else if( obj is Door )
							{
								state = SceneState.DoorIn;
								currentDoor = (Door)obj;
							}
						}
					}
					// check to see if the player exited the screen
					if( !CheckEdgeExits() )
					{
						// see if the player died
						if( GameEngine.Game.GetPlayerStats().HP <= 0 && !player.IsBlinking )
						{
							// Death is handled only once the player has stopped blinking. A
							// medicine container is spent first; otherwise an equipped HADES ARMOR
							// item revives the player when RandomInt(0, 100) rolls below 40;
							// otherwise the game over sequence starts.
							PlayerStatus stats = GameEngine.Game.GetPlayerStats();
							if( stats.MedicineContainers > 0 )
							{
								// revive the player
								stats.MedicineContainers -= 1;
								HeartRefill();
							}
							else if( GameEngine.Game.GetItemByName( "HADES ARMOR" ).State == EquipItemState.Equipped &&
								Utility.RandomInt( 0, 100 ) < 40 )
							{
								// revive the player
								HeartRefill();
							}
							else
							{
								state = SceneState.GameOver;
								OnGameOver();
							}
						}
						// Tiles animate, the camera moves and the tremor runs only on frames where
						// no edge exit began.
						tileTexture.Animate();
						SetScreenPos();
						if( castleTremor )
						{
							// Called after SetScreenPos, so the jitter lands on the clamped
							// position; the next frame recomputes the position from the player, so
							// the shake does not accumulate.
							HandleCastleTremor();
						}
					}
					break;
				case ( SceneState.EndingText ):
					// In the ending only EndingText objects are updated; everything else stops
					// moving but is still drawn.
					foreach( BaseObject curObj in objects )
					{
						if( curObj is EndingText )
						{
							curObj.Update( tileMap, screenPos, false );
						}
					}
					tileTexture.Animate();
					break;
				case( SceneState.InShop ):
					// InShop is set when leaving for a shop or church; the first Update after
					// coming back resumes normal play, restarts this map's song and shows the
					// player again.
					state = SceneState.Normal;
					GameEngine.Framework.PlayMusic( song );
					player.Visible = true;
					break;
				case( SceneState.GameOver ):        
                    // singleMoveObject is the dead player made by OnGameOver; its return value is
                    // ignored while gameOverTimer counts down.
                    singleMoveObject.Update( tileMap, screenPos, true );
                    if (gameOverTimer > 0 )
					{
						gameOverTimer--;
						if( gameOverTimer == 0 )
						{
							// tell the game to start the game over screen
							GameEngine.Game.GotoSpecialScene( SpecialScenes.GameOver );
						}
					}
					break;
				case( SceneState.Frozen ):
                    // music
                    GameEngine.Framework.PauseCurrentSong( true );
                    // The song is paused on every frame of the freeze and resumed once the
                    // object's Update returns false, after which the object is dropped from this
                    // field.
                    if( !singleMoveObject.Update( tileMap, screenPos, true ) )
					{
						singleMoveObject = null;
                        GameEngine.Framework.PauseCurrentSong( false );
                        state = SceneState.Normal;
                    }
					break;
				case(SceneState.FinalBossDeath):
                    GameEngine.Framework.PauseCurrentSong( true );
                    // On the first frame of the boss death, the dragon stops and shows its hit
                    // animation and transform spirits are queued for removal. An explosion
                    // generator is then placed 30 pixels above the dragon, and the timer starts at
                    // 1.
                    if( finalBossDeathTimer == 0 )
					{
						singleMoveObject.XSpeed.SetSpeed( 0 );
						singleMoveObject.YSpeed.SetSpeed( 0 );
						singleMoveObject.CurrentAnimation = AnimType.Hit;

						// create the explosions
						for( int x = 0; x < objects.Count; x++ )
						{
							if( objects[x].Type == ObjectType.TransformSpirit )
							{
								deletedObjects.Add( (GameObject)objects[x] );
							}
						}
						finalBossDeathTimer = 1;
						ExplosionPoint explosion = new ExplosionPoint( 40, 5 );
						objects.Add( explosion );
						explosion.X = singleMoveObject.X;
						explosion.Y = singleMoveObject.Y - 30;
						singleMoveObject = null;
					}
					else
					{
						// After 240 frames the door with ID 100 is revealed, explosion generators
						// are removed at once and the dragon is queued for deletion. Until then
						// all objects keep updating and the camera follows the player.
						finalBossDeathTimer++;
						if( finalBossDeathTimer >= 240 )
						{
							
							RevealDoor( true );
							state = SceneState.Normal;
							// destroy explosions
							for( int d = 0; d < objects.Count; d++ )
							{
								if( objects[d].Type == ObjectType.ExplosionGenerator )
								{
									objects.RemoveAt( d );
									// Stepping back after RemoveAt makes the next pass look at the
									// element that shifted into this index.
									d--;
								}
								if( objects[d].Type == ObjectType.FinalDragon )
								{
									deletedObjects.Add( (GameObject)objects[d] );
								}
							}
						}
					}
					// update all objects
					foreach( BaseObject obj in objects )
					{
						obj.Update( tileMap, screenPos, !initialized );
					}
					SetScreenPos();
					break;
				case( SceneState.DoorIn ):
					SetScreenPos();
					// The door animates while the camera follows the player; the player is hidden
					// as soon as the door reports it is no longer opening.
					currentDoor.Update( tileMap, screenPos, false );
					if( !currentDoor.Opening )
					{
						player.Visible = false;
					}
					// When OpenDoor returns true, the transition happens. The water flag flips for
					// water doors, and shops and churches hand over to their scenes. An empty
					// destination map moves the player within this map, and any other destination
					// changes scene.
					if( currentDoor.OpenDoor() )
					{
						if( currentDoor.IsWaterTransition )
						{
							GameEngine.Game.GetPlayerStats().IsUnderwater =
								!GameEngine.Game.GetPlayerStats().IsUnderwater;
							// play the water splash sound
							GameEngine.Game.GetPlayer().ObjectBehavior.HandleHitSurface( SurfaceType.WaterSurface,
								RectangleF.Empty, Direction.Up );
						}
						// shop is the special destination map name for the store
						if( currentDoor.TypeOfDoor == DoorType.Shop )
						{
							state = SceneState.InShop;
							GameEngine.Game.GotoShop( currentDoor.DestinationMap );
							currentDoor = null; 
						}
						else if( currentDoor.TypeOfDoor == DoorType.Church )
						{
							state = SceneState.InShop;
							GameEngine.Game.GotoSpecialScene( SpecialScenes.Church );
							currentDoor = null;
						}
						else
						{
							// if no destination map, search within this map
							if( currentDoor.DestinationMap.Equals( "" ) )
							{
								// find the doors
								foreach( Door searchDoor in doors )
								{
									// The player lands 16 pixels right of and 64 pixels below the
									// matching door's location, the same offsets the constructor
									// uses; that door then plays its exit animation in DoorOut.
									if( searchDoor.ID == currentDoor.DestinationDoor )
									{
										player.Location = new PointF( searchDoor.Location.X + 16,
											searchDoor.Location.Y + 64 );
										state = SceneState.DoorOut;
										GameEngine.Framework.PlaySound( SoundEffects.OpenDoor );
										currentDoor = searchDoor;
										return;
									}
								}
							}

							else // get out of the loop so transforms don't appear again
							{
								// Walk and edge doors keep the player's momentum; every other door
								// type stops horizontal motion and cancels upward speed before the
								// scene change.
								switch( currentDoor.TypeOfDoor )
								{
									case( DoorType.Walk ):
										break;
									case( DoorType.VerticalEdge ):
										break;
									case( DoorType.HorizontalEdge ):
										break;
									default:
										player.XSpeed.SetSpeed( 0 );
										if( player.YSpeed.CurrentSpeed < 0 )
										{
											player.YSpeed.SetSpeed( 0 );
										}
										break;
								}
								// StoneLocked and LockedRed doors always lead to door 1 of the
								// destination map; other doors use their DestinationDoor.
								GameEngine.Framework.ChangeScene( currentDoor.DestinationMap, ( currentDoor.TypeOfDoor == DoorType.StoneLocked ||
									currentDoor.TypeOfDoor == DoorType.LockedRed ) ? 1 : currentDoor.DestinationDoor );
								currentDoor = null;
								return;
							}
						}
					}
					break;
				case( SceneState.DoorOut ):
					SetScreenPos();
					currentDoor.Update( tileMap, screenPos, false );
					// The player reappears once the door stops opening, and normal play resumes
					// when OpenDoor returns true.
					if( !currentDoor.Opening )
					{
						player.Visible = true;
					}
					if( currentDoor.OpenDoor() )
					{
						state = SceneState.Normal;
					}
					break;
				case( SceneState.Transforming ):
					// The new form updates alone until the flash ends. Then the old player leaves
					// both lists, and the new form, already added through the queue by AddObject,
					// becomes the player with the current attack power, facing right with its
					// behavior re-enabled.
					singleMoveObject.Update( tileMap, screenPos, false );
					if( flashDuration == 0 )
					{
						state = SceneState.Normal;
						// update the player
						GameEngine.Game.OnSetTransform( singleMoveObject.Type, false );
						objects.Remove( player );
						gameObjects.Remove( player );
						player = singleMoveObject;
						singleMoveObject = null;
						player.AttackDamage = GameEngine.Game.GetPlayerStats().AP;		// update player's damage
						GameEngine.Game.SetPlayer( player );

						player.CurrentDirection = Direction.Right;
						player.IgnoreBehavior = false;

						// load the next level
                        // the "*" is used by the salamander cross to not override this and allow a pre-goto state
						if( !nextMap.StartsWith( "*" ) )
							GameEngine.Framework.ChangeScene( nextMap, 1 );
					}
					break;
				case( SceneState.FinalBossTransform ):
					// Once the red flash from HandleMechaXDeath ends, the defeated boss is queued
					// for deletion, and play resumes with the dragon that method queued.
					singleMoveObject.Update( tileMap, screenPos, false );
					if( flashDuration == 0 )
					{
						state = SceneState.Normal;
						deletedObjects.Add( singleMoveObject );
						singleMoveObject = null;
					}
					break;
				case( SceneState.HeartRefill ):
					// DoHeartRefill is called each frame until it returns true; no objects update
					// meanwhile.
					if( GameEngine.Game.GetPlayerStats().DoHeartRefill() )
					{
						state = SceneState.Normal;
					}
					break;
				case( SceneState.Editor ):
					EditorFrameMove();
					break;
				default:
					break;
			}
			// The menu opens only during normal play, and never on the first frame.
			if( state == SceneState.Normal &&
				initialized &&
				GameEngine.Framework.KeyPressed( GameKey.Start ) )
			{
				GameEngine.Game.OpenMenu();
			}
			// Debug keys are checked on every frame, whatever the state.
			DebugFrameMove();
			// delete deleted objects
			foreach( GameObject obj in deletedObjects )
			{
				// Deletions run before additions; List.Remove does nothing for an object that is
				// not present, so queuing one twice is harmless.
				objects.Remove( obj );
				gameObjects.Remove( obj );
			}
			// add added objects
			foreach( GameObject obj in addedObjects )
			{
				objects.Add( obj );
				gameObjects.Add( obj );
			}
			deletedObjects.Clear();
			addedObjects.Clear();
			// Also reached in Editor and every other state, so the first completed Update marks
			// the map initialized.
			initialized = true;
		}
		/// <summary>
		/// Decides whether the player has crossed a map edge and, if so, starts the scene change
		/// through the matching edge door. One side is chosen in the priority order left, right,
		/// up, down: on a 40-tile-wide map the right test fires past 640 - 8 = 632, and the top
		/// margin is 24 pixels. Returns false when no side qualifies or no door matches.
		/// </summary>
		private bool CheckEdgeExits()
		{
			Direction exitSide;
			bool screenChange = false;
			

			// determine which side the player went off of
			int edgeMargin = 8;
			if( player.X < edgeMargin )
			{
				// check the west doors
				exitSide = Direction.Left;
			}
			else if( player.X > tileMap.MapSize.Width * TileSize.Width - edgeMargin )
			{
				exitSide = Direction.Right;
			}
			else if( player.Y < edgeMargin + 16 )
			{
				exitSide = Direction.Up;
			}
			else if( player.Y > tileMap.MapSize.Height * TileSize.Height - edgeMargin )
			{
				exitSide = Direction.Down;
			}
			else
			{
				return false;
			}
			// determine if an edge door should open
			foreach( Door d in doors )
			{
				// A vertical edge door serves the left edge when its location is left of 0, and
				// the right edge when its collision rectangle reaches past the map width;
				// horizontal edge doors do the same for the top and bottom.
				if( d.TypeOfDoor == DoorType.VerticalEdge )
				{
					if( exitSide == Direction.Left )
					{
						// go through if on left edge only
						PointF collisionLoc = d.Location;
						if( collisionLoc.X < 0 )
						{
							// The coordinate passed on is the player's coordinate along the edge
							// plus the door's DestinationDoor, so for edge doors that field acts
							// as a pixel shift; leaving left passes Right as the entry side.
							GameEngine.Framework.ChangeScene( d.DestinationMap, Direction.Right, ( player.Y + d.DestinationDoor ) );
							screenChange = true;
							continue;
						}
					}
					if( exitSide == Direction.Right )
					{
						// go through if on the right edge only
						RectangleF collisionRect = d.GetCollisionRectangle();
						if( collisionRect.Right > tileMap.MapSize.Width * TileSize.Width )
						{
							GameEngine.Framework.ChangeScene( d.DestinationMap, Direction.Left, ( player.Y + d.DestinationDoor ) );
							screenChange = true;
						}
					}
				}
				else if( d.TypeOfDoor == DoorType.HorizontalEdge )
				{
					if( exitSide == Direction.Up )
					{
						PointF collisionLoc = d.Location;
						if( collisionLoc.Y < 0 )
						{
							GameEngine.Framework.ChangeScene( d.DestinationMap, Direction.Down, ( player.X + d.DestinationDoor ) );
							screenChange = true;
							continue;
						}
					}
					if( exitSide == Direction.Down )
					{
						RectangleF collisionRectangle = d.GetCollisionRectangle();
						if( collisionRectangle.Bottom > tileMap.MapSize.Height * TileSize.Height )
						{
							GameEngine.Framework.ChangeScene( d.DestinationMap, Direction.Up, ( player.X + d.DestinationDoor ) );
							screenChange = true;
						}
					}
				}
			}
			return screenChange;
		}
		/// <summary>
		/// Shakes the view and pulses the background for the tremor. fadePercent climbs by 0.1 from
		/// 0 to above 1 and is clamped, then swings down and up by 0.05, so the background moves
		/// between black and flashColor. With both colors black, as LoadMap sets for SKYFALL.TXT,
		/// only the shake shows.
		/// </summary>
		private void HandleCastleTremor()
		{
			// randomize the render position around the original point
			screenPos.X += Utility.RandomInt( 0, 2 ) - 1;
			screenPos.Y += Utility.RandomInt( 0, 2 ) - 1;
			BackColor = Utility.FadeColor( Color.Black, flashColor, fadePercent );
			fadePercent += fadeChange;
			if( fadePercent > 1 )
			{
				fadePercent = 1;
				fadeChange = -0.05f;
			}
			if( fadePercent < 0 )
			{
				fadePercent = 0;
				fadeChange = 0.05f;
			}
		}

		/// <summary>
		/// Centers the camera on the floored player position plus yOffset, or keeps the current
		/// position in the editor, then clamps it to the map. The lower bound 0 is applied before
		/// the upper bound, so on a map narrower than the screen the position ends negative: a
		/// 160-pixel map with a 256-pixel screen gives maxX -96, and x becomes -96.
		/// </summary>
		private void SetScreenPos()
		{
			float x = 0;
			float y = 0;
			float maxX;
			float maxY;
			
			if( state == SceneState.Editor )
			{
				x = screenPos.X;
				y = screenPos.Y;
			}
			else
			{
				x = (float)Math.Floor( player.Location.X ) - ( GameEngine.ScreenWidth / 2 );
				y = (float)Math.Floor( player.Location.Y ) - ( GameEngine.ScreenHeight / 2 ) + yOffset;
			}

			maxX = ( tileMap.MapSize.Width * TileSize.Width ) - ( GameEngine.ScreenWidth );
			maxY = ( tileMap.MapSize.Height * TileSize.Height ) - ( GameEngine.ScreenHeight );

			x = Math.Max( 0, x );
			y = Math.Max( 0, y );

			x = Math.Min( x, maxX );
			y = Math.Min( y, maxY );

			screenPos = new PointF( x, y );
		}
		/// <summary>
		/// Turns every door with ID 100 into a Normal door; called when the final boss sequence
		/// ends.
		/// </summary>
		public void RevealDoor( bool playSound )
		{
			if( playSound )
			{
				GameEngine.Framework.PlaySound( SoundEffects.UseKey );
			}
			foreach( Door curDoor in doors )
			{
				if( curDoor.ID == 100 )
				{
					curDoor.SetDoorType( DoorType.Normal );
				}
			}
		}
		/// <summary>
		/// Debug keys work only when the game allows debugging. Left Shift with 1 to 6 sets the
		/// frame rate from 10 to 60 in steps of 10. Left Control combinations toggle the editor,
		/// open the music tool, or change health, keys and gold, one action per frame because of
		/// the else-if chain.
		/// </summary>
		private void DebugFrameMove()
		{
			if( GameEngine.Game.AllowDebug )
			{
				if( GameEngine.Framework.KeyDown( "LeftShift" ) )
				{
					if( GameEngine.Framework.KeyPressed( "D1" ) )
					{
						GameEngine.Framework.SetFPS( 10 );               
					}
					if( GameEngine.Framework.KeyPressed( "D2" ) )
					{
						GameEngine.Framework.SetFPS( 20 );
					}
					if( GameEngine.Framework.KeyPressed( "D3" ) )
					{
						GameEngine.Framework.SetFPS( 30 );
					}
					if( GameEngine.Framework.KeyPressed( "D4" ) )
					{
						GameEngine.Framework.SetFPS( 40 );
					}
					if( GameEngine.Framework.KeyPressed( "D5" ) )
					{
						GameEngine.Framework.SetFPS( 50 );
					}
					if( GameEngine.Framework.KeyPressed( "D6" ) )
					{
						GameEngine.Framework.SetFPS( 60 );
					}
				}
				if( GameEngine.Framework.KeyDown( "LeftControl" ) )
				{
					if( GameEngine.Framework.KeyPressed( "E" ) )
					{
						// The editor can be entered only from normal play, so Control+E does
						// nothing during doors, fades or cut scenes.
						if( state == SceneState.Normal )
						{
							GameEngine.Framework.StartEditor( this );
							state = SceneState.Editor;
						}
						else if( state == SceneState.Editor )
						{
							state = SceneState.Normal;
						}
					}
					else if( GameEngine.Framework.KeyPressed( "M" ) )
					{
						GameEngine.Framework.ShowMusicTool();
					}
					else if( GameEngine.Framework.KeyPressed( "D" ) )
					{
						GameEngine.Game.GetPlayerStats().Damage( 20, false );
					}
					else if( GameEngine.Framework.KeyPressed( "H" ) )
					{
						GameEngine.Game.GetPlayerStats().Heal( 9999 );
					}
					else if( GameEngine.Framework.KeyPressed( "L" ) )
					{
						// add a heart container
						GameEngine.Game.GetPlayerStats().AddHeartContainer();
					}
					else if( GameEngine.Framework.KeyPressed( "K" ) )
					{
						// give a key
						GameEngine.Game.GiveItem( ObjectType.Key );
					}
					else if( GameEngine.Framework.KeyPressed( "C" ) )
					{
						HeartRefill();
					}
					else if( GameEngine.Framework.KeyPressed( "G" ) )
					{
						// give gold
						GameEngine.Game.GetPlayerStats().GiveGold( 9999 );
					}
				}
			}
		}
		/// <summary>
		/// Draws in layers: the tile layers below the objects, then every object, then
		/// singleMoveObject, then, in the editor, the current texture at the cursor tile, and last
		/// the overlay tiles on top.
		/// </summary>
		public override void Draw( Color drawColor )
		{
			tileMap.DrawTiles( screenPos, drawColor, false );
			if( drawObjects )
			{
				foreach( BaseObject obj in objects )
				{
					obj.Draw( screenPos, drawColor );
				}
				if( singleMoveObject != null )
				{
					singleMoveObject.Draw( screenPos, drawColor );
				}
			}
			if( state == SceneState.Editor )
			{
				// Tile to screen pixels: tile (5, 3) with screenPos (32.7, 0) gives (80 - 32, 48 -
				// 0) = (48, 48), since the position is truncated.
				Point location = new Point( editorPoint.X, editorPoint.Y );
				location.X *= TileSize.Width;
				location.Y *= TileSize.Height;
				location.X -= (int)screenPos.X;
				location.Y -= (int)screenPos.Y;
				tileTexture.DrawTexture( curTexture, location, Color.White );
			}
			tileMap.DrawTiles( screenPos, drawColor, true );
		}

		/// <summary>
		/// Picks the first object in list order whose collision rectangle meets a 4 by 4 probe
		/// placed 8 pixels left of and 16 pixels above the point, and that fits the edit mode.
		/// Tiles mode has no case, so it always gets null.
		/// </summary>
		private BaseObject GetObjectFromPoint( Point location )
		{
			RectangleF testRect = new RectangleF( location.X - 8, location.Y - 16, 4, 4 );
			foreach( BaseObject obj in objects )
			{
				if( obj.GetCollisionRectangle().IntersectsWith( testRect ) )
				{
					switch( curEditMode )
					{
						case( EditModes.Objects ):
							if( obj.Type == ObjectType.PrizeBlock ||
								obj.Type == ObjectType.FallingBlock ||
								obj is GameObject ||
								obj is EnemyGenerator ||
								obj is FallingBlock ||
								obj is ExplosionPoint )
							{
								return obj;
							}
							break;
						case( EditModes.Chests ):
							if( obj is TreasureChest )
							{
								return obj;
							}
							break;
						case( EditModes.Doors ):
							if( obj is Door )
							{
								return obj;
							}
							break;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Puts the scene in HeartRefill, which halts object updates until the player stats finish
		/// refilling; used for revival and by the debug key.
		/// </summary>
		public void HeartRefill()
		{
			state = SceneState.HeartRefill;
			GameEngine.Framework.PlaySound( SoundEffects.HeartRefill );
		}

		/// <summary>
		/// The dead player object is never added to the object lists. It is kept only in
		/// singleMoveObject, which GameOver updates and Draw draws, while the real player is
		/// hidden; the game over scene opens after 300 frames.
		/// </summary>
		private void OnGameOver()
		{
			// play game over music
			GameEngine.Framework.PlayMusic( Songs.GameOver );
			singleMoveObject = ObjectFactory.CreateObjectOfType( ObjectType.DeadPlayer );
			singleMoveObject.Location = new PointF( player.Location.X, player.Location.Y );
			gameOverTimer = 300;
			player.Visible = false;
		}

		/// <summary>
		/// Returns the first object in gameObjects of the given class that touches obj, or null.
		/// Objects whose current animation hit type is HeadOnly are tested with their shield and
		/// sword rectangle instead of their body rectangle.
		/// </summary>
		public GameObject GetCollidingObject( GameObject obj, ObjectClass objectClass )
		{
			foreach( GameObject curObj in gameObjects )
			{
				if( curObj.ObjClass == objectClass )
				{
					// special case the hit rects (look for shields)
					if( curObj.CurAnimHitType == AnimHitType.HeadOnly )
					{
						RectangleF collisionRect = obj.GetCollisionRectangle();
						if( collisionRect.IntersectsWith( curObj.GetShieldSwordRectangle() ) )
						{
							return curObj;
						}
					}
					else if( obj.GetCollisionRectangle().IntersectsWith( curObj.GetCollisionRectangle() ) )
					{
						return curObj;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Classifies a tile position for movement, with checks in order. Outside the map is Solid,
		/// and with checkWater a water cell in Back1 is Solid. Next come the mouse block cell and a
		/// Block object at exactly this tile's pixel position, which is remembered for
		/// HandleHitSurface. The magic block cell is passable, any other nonempty Fore cell is
		/// Solid, and cell (0, 0) is None.
		/// </summary>
		public SurfaceType GetSurfaceType( int x, int y, bool checkWater )
		{
			if( x < 0 || x >= tileMap.MapSize.Width ||
				y < 0 || y >= tileMap.MapSize.Height )
			{
				return SurfaceType.Solid;
			}
			Point tile = tileMap.GetTile( TileLayer.Fore, x, y );
			Point backTile;
			PointF location = new PointF( x * TileSize.Width, y * TileSize.Height );
			if( checkWater )
			{
				backTile = tileMap.GetTile( TileLayer.Back1, x, y );
				if( backTile.Y == waterTileStart.Y &&
					backTile.X >= waterTileStart.X &&
					backTile.X <= waterTileEnd )
				{
					return SurfaceType.Solid;
				}
				// water can be solid
			}

			if( tile.Equals( mouseBlock ) )
			{
				return SurfaceType.MouseBlock;
			}
			// check block surfaces
			foreach( BaseObject obj in objects )
			{
				if( obj.ObjClass == ObjectClass.Block )
				{
					// Exact match on pixels: tile (3, 2) is (48, 32), which equals the Location
					// InsertSpringblocks gave a spring on that tile. The cast requires every
					// Block-class object here to be a SpringBlock.
					if( obj.Location.Equals( location ) )
					{
						currentSpring = (SpringBlock)obj;
						return SurfaceType.Spring;
					}
				}
			}
			if( tile.Equals( magicBlock ) )
			{
				// Magic block tiles stay in the Fore layer but report None; InsertBreakableBlocks
				// places a PrizeBlock object on each of them.
				return SurfaceType.None;
			}
			if( tile.X != 0 || tile.Y != 0 )
			{
				return SurfaceType.Solid;
			}
			return SurfaceType.None;
		}
		/// <summary>
		/// Shows the spring remembered by the last Spring result and forgets it; with no such
		/// result pending, currentSpring is null.
		/// </summary>
		public void HandleHitSurface()
		{
			currentSpring.ShowSpring();
			currentSpring = null;
		}		
		/// <summary>
		/// Adds a SpringBlock object on each Fore tile matching the spring cell, at that tile's
		/// pixel position. The tile itself stays in the map, and ObjectClass.Block is what
		/// GetSurfaceType looks for.
		/// </summary>
		public void InsertSpringblocks( Point springTile )
		{
			for( int y = 0; y < tileMap.MapSize.Height; y++ )
			{
				for( int x = 0; x < tileMap.MapSize.Width; x++ )
				{
					Point tile = tileMap.GetTile( TileLayer.Fore, x, y );
					if( tile.X == springTile.X && tile.Y == springTile.Y )
					{
						int width = TileSize.Width;

						SpringBlock spring = new SpringBlock();
						spring.Location = new PointF( x * width, y * width );
						spring.ObjClass = ObjectClass.Block;
						objects.Add( spring );
					}
				}
			}
		}

		/// <summary>
		/// Stratagem:
		/// Iterate through all prize blocks
		/// check if any tiles match the magic block, if so, create a prize block there and delete
		/// the former block.
		/// </summary>
		private void InsertBreakableBlocks()
		{
			bool noOverlap;
			// Scans column by column; the empty cell (0, 0) is skipped, so a prize or magic cell
			// left at (0, 0) cannot match empty tiles.
			for( int x = 0; x < tileMap.MapSize.Width; x++ )
			{
				for( int y = 0; y < tileMap.MapSize.Height; y++ )
				{
					Point tile = tileMap.GetTile( TileLayer.Fore, x, y );
					if( tile.Equals( new Point( 0, 0 ) ) )
					{
						continue;
					}
					// Prize and magic tiles each become one prize block. A block already in
					// objects whose rectangle overlaps is kept instead of a new one.
					// noOverlap == true means no overlap was found.
					if( tile.Equals( prizeBlock ) || tile.Equals( magicBlock ) )
					{
						PrizeBlock block = new PrizeBlock( "", mapFilename );
						// Tile to pixels, using the literal 16.
						block.Location = new PointF( x * 16, y * 16 );
						noOverlap = true;
						foreach( BaseObject o in objects )
						{
							// Once one overlapping prize block is found, the rest of the list is
							// still walked but no longer tested.
							if( noOverlap )
							{
								if( o.Type == ObjectType.PrizeBlock )
								{
									if( o.GetCollisionRectangle().IntersectsWith( block.GetCollisionRectangle() ) )
									{
										noOverlap = false;
									}
								}
							}
						}
						if( noOverlap )
						{
							objects.Add( block );
						}
					}
				}
			}
		}
		/// <summary>
		/// Builds one WaterSurface per horizontal run of water cells in the Back1 layer, one tile
		/// high, as lava or water according to liquidSurface. Water at columns 2 to 4 with column 5
		/// dry closes the run at x = 5, giving width 5 * 16 - 2 * 16 = 48 at (32, y * 16). Runs
		/// reset at each row.
		/// </summary>
		private void InsertWaterblocks()
		{
			bool lava = liquidSurface == SurfaceType.LavaSurface;
			bool water = false;
			int runStart = -1;

			for( int y = 0; y < tileMap.MapSize.Height; y++ )
			{
				runStart = -1;
				for( int x = 0; x < tileMap.MapSize.Width; x++ )
				{
					Point tile = tileMap.GetTile( TileLayer.Back1, x, y );
					water = ( tile.Y == waterTileStart.Y && tile.X >= waterTileStart.X && tile.X <= waterTileEnd );

					if( water && runStart == -1 )
					{
						runStart = x;
					}//end if
					else if( !water ||
						x == tileMap.MapSize.Width - 1 )
					{
						if( runStart > -1 )
						{
							int width = TileSize.Width;
							Size wSurfaceSize = new Size( x * width - runStart * width, width );
							WaterSurface surface = new WaterSurface( wSurfaceSize, lava );
							surface.Location = new PointF( runStart * width, y * width );
							surface.ObjClass = ObjectClass.Special;
							objects.Add( surface );
							runStart = -1;
						}
					}
				}
			}
		}

		/// <summary>
		/// For final boss.
		/// </summary>
		public void BossHitFlash()
		{
			// A five-frame red flash; other flashes here last 30 or 180 frames.
			flashColor = Color.Red;
			flashDuration = 5;
		}
		/// <summary>
		/// Starts the ending: from now on only EndingText objects update, and the player is hidden
		/// with its behavior off. The EndingText goes straight into objects.
		/// </summary>
		public void HandleEndingDoor()
		{
			state = SceneState.EndingText;
            player.IgnoreBehavior = true;
			player.Visible = false;

			objects.Add( new EndingText() );
		}
		/// <summary>
		/// Starts the final boss death sequence; the last FinalDragon in gameObjects becomes the
		/// object that Update stops and explodes.
		/// </summary>
		public void HandleFinalBossDeath()
		{
			if( state == SceneState.FinalBossDeath )
			{
				//bosses can hit eachother to death
				return;
			}
			foreach( GameObject obj in gameObjects )
			{
				if( obj.Type == ObjectType.FinalDragon )
				{
					singleMoveObject = obj;
				}
			}
			state = SceneState.FinalBossDeath;
		}
		/// <summary>
		/// The defeated boss blinks for 300 frames while a FinalDragon is queued 30 pixels above it
		/// and a 180-frame red flash runs. FinalBossTransform lasts as long as the flash, then
		/// deletes the boss.
		/// </summary>
		public void HandleMechaXDeath( GameObject mechaX )
		{
			singleMoveObject = mechaX;
			mechaX.Blink( 300 );
			GameObject dragon = ObjectFactory.CreateObjectOfType( ObjectType.FinalDragon,
				ColorSwaps.Normal, Direction.Left, "", 0 );
			
			dragon.X = mechaX.X;
			dragon.Y = mechaX.Y - 30;
			addedObjects.Add( dragon );
			flashColor = Color.Red;
			flashDuration = 180;
			state = SceneState.FinalBossTransform;
		}

		/// <summary>
		/// Leaves a blinking Human that ignores behavior in the player's place, starts the tremor
		/// and clears secondary weapons. Since flashDuration is 0, the Transforming state finishes
		/// on the next Update: the Human becomes the player, and the scene moves to nextMap unless
		/// it starts with "*".
		/// </summary>
		public void HandleGotCross()
		{
			PointF pLoc = new PointF( player.X, player.Y );
			SetTremor( true );
			GameObject toReplacePlayer = ObjectFactory.CreateObjectOfType( ObjectType.Human );
			toReplacePlayer.Location = pLoc;
			toReplacePlayer.CurrentAnimation = AnimType.Hit;
			toReplacePlayer.Blink( 500 );
			toReplacePlayer.IgnoreBehavior = true;
			AddObject( toReplacePlayer, true );
			GameEngine.Game.ClearSecondaryWeapons();
			flashDuration = 0;
			state = SceneState.Transforming;
		}
        /// <summary>
        /// Starts a transformation into newTransform at the player's position; an empty p_nextmap
        /// keeps the previous nextMap. The 180-frame white flash matches the 180-frame blink, and
        /// Transforming swaps the player when the flash ends.
        /// </summary>
        public void HandleTransform(ObjectType newTransform, string p_nextmap)
        {
            if (!p_nextmap.Equals(""))
                nextMap = p_nextmap;
            GameEngine.Framework.PlaySound(SoundEffects.Transform);
            GameObject transformer = ObjectFactory.CreateObjectOfType(newTransform);
            transformer.Location = new PointF(player.Location.X, player.Location.Y);
            AddObject(transformer, true);
            transformer.IgnoreBehavior = true;
            flashColor = Color.White;
            flashDuration = 180;
            transformer.Blink(180);
            state = SceneState.Transforming;

        }
		/// <summary>
		/// player gets struck with lightning
		/// </summary>
		public void LightningAttack()
		{
			// A 30-frame yellow flash, and every enemy within the view is hit as if by the player.
			flashDuration = 30;
			flashColor = Color.Yellow;
			foreach( GameObject obj in gameObjects )
			{
				if( obj.ObjClass == ObjectClass.Enemy && 
					obj.IsInScreenBounds( screenPos ) )
				{
					obj.ObjectBehavior.HandleHit( GameEngine.Game.GetPlayer() );
				}
			}
		}

        /// <summary>
        /// Editor frame: the arrows scroll, translate or pick texture cells; in Tiles mode the
        /// mouse paints, copies and fills tiles, otherwise it inspects, drags and deletes objects.
        /// Scroll mode uses KeyDown, so holding a key moves one tile per frame, while the other
        /// modes use KeyPressed; the else-if chains act on one arrow per frame.
        /// </summary>
        private void EditorFrameMove()
		{
			// determine mouse location
			Point loc;
			// get the better mouse position
			loc = new Point( GameEngine.Framework.MousePos.X, GameEngine.Framework.MousePos.Y );

			// edit the map scroll position by the arrow keys
			if( curArrowMode == ArrowKeyModes.Scroll )
			{
				if( GameEngine.Framework.KeyDown( GameKey.Left ) )
				{
					screenPos.X -= TileSize.Width;
				}
				else if( GameEngine.Framework.KeyDown( GameKey.Right ) )
				{
					screenPos.X += TileSize.Width;
				}
				else if( GameEngine.Framework.KeyDown( GameKey.Up ) )
				{
					screenPos.Y -= TileSize.Width;
				}
				else if( GameEngine.Framework.KeyDown( GameKey.Down ) )
				{
					screenPos.Y += TileSize.Width;
				}
			}
			else if( curArrowMode == ArrowKeyModes.Translate )
			{
				if( GameEngine.Framework.KeyPressed( GameKey.Left ) )
				{
					tileMap.Translate( -1, 0 );
				}
				else if( GameEngine.Framework.KeyPressed( GameKey.Right ) )
				{
					tileMap.Translate( 1, 0 );
				}
				else if( GameEngine.Framework.KeyPressed( GameKey.Up ) )
				{
					tileMap.Translate( 0, -1 );
				}
				else if( GameEngine.Framework.KeyPressed( GameKey.Down ) )
				{
					tileMap.Translate( 0, 1 );
				}
			}
			else if( curArrowMode == ArrowKeyModes.Tile )
			{
				// edit the texture arrow keys move through the texture
				if( GameEngine.Framework.KeyPressed( GameKey.Left ) )
				{
					curTexture.X -= 1;
					if( curTexture.X < 0 )
					{
						curTexture.X = 0;
					}
				}
				else if( GameEngine.Framework.KeyPressed( GameKey.Right ) )
				{
					curTexture.X += 1;
				}
				else if( GameEngine.Framework.KeyPressed( GameKey.Up ) )
				{
					curTexture.Y -= 1;
					if( curTexture.Y < 0 )
					{
						curTexture.Y = 0;
					}
				}
				else if( GameEngine.Framework.KeyPressed( GameKey.Down ) )
				{
					curTexture.Y += 1;
					if( curTexture.Y < 0 )
					{
						curTexture.Y = 0;
					}
				}
			}

			// snap to scroll edges
			if( !allowScrollingOutOfBounds )
			{
				// In Editor state, SetScreenPos keeps the current position and only clamps it to
				// the map.
				SetScreenPos();
			}
			// check mouse location							   
			if( curEditMode == EditModes.Tiles )
			{			
				// A cursor off the screen sets editorPoint to (0, 0), which the placement check
				// below skips, so tile (0, 0) cannot be painted with a click.
				if( loc.X < 0 || loc.Y < 0 )
				{
					editorPoint = new Point( 0, 0 );
				}	   
				else if( loc.X > GameEngine.ScreenWidth || loc.Y > GameEngine.ScreenHeight )
				{
					editorPoint = new Point( 0, 0 );
				}
				else
				{
					loc.X += (int)screenPos.X;
					loc.Y += (int)screenPos.Y;
					// The mouse position plus the camera position gives map pixels, which are
					// converted to a tile of the edit layer.
					editorPoint = tileMap.GetTileFromPoint( editLayer, loc );
				}

				// go to edit mode
				if( GameEngine.Framework.KeyDown( "LeftShift" ) )
				{
					#region Shift key mode
					// edit square
					if( GameEngine.Framework.MousePressed( 1 ) && !copyingRegion )
					{
						// start editing
						copyRectangleSource.X = editorPoint.X;
						copyRectangleSource.Y = editorPoint.Y;
						copyingRegion = true;
					}
					else if( !GameEngine.Framework.MousePressed( 1 ) && copyingRegion )
					{
						copyingRegion = false;
						// MousePressed is read as a held state here. Holding the right button with
						// Shift marks the copy corner, and releasing stores the size as a
						// difference, so dragging from (3, 4) to (5, 5) gives width 2 and height
						// 1.
						copyRectangleSource.Width = editorPoint.X - copyRectangleSource.X;
						copyRectangleSource.Height = editorPoint.Y - copyRectangleSource.Y;
					}
					// fill square
					if( GameEngine.Framework.MousePressed( 0 ) &&
						selectionStart.X == 0 && selectionStart.Y == 0 )
					{
						// A Shift drag with the left button fills. Pressing clears any copy
						// rectangle and records the start tile, and releasing fills the box
						// between the start and current tile, whichever way the drag went.
						copyRectangleSource.Width = 0;
						copyRectangleSource.Height = 0;
						selectionStart.X = editorPoint.X;
						selectionStart.Y = editorPoint.Y;
					}
					else if( !GameEngine.Framework.MousePressed( 0 ) &&
						( selectionStart.X != 0 || selectionStart.Y != 0 ) )
					{
						FillBox( selectionStart, editorPoint );
						selectionStart.X = 0;
						selectionStart.Y = 0;
					}
					#endregion
				}
				else
				{
					// place texture
					if( editorPoint.X > 0 || editorPoint.Y > 0 )
					{
						if( GameEngine.Framework.MousePressed( 0 ) )
						{
							// copy tiles
							if( copyRectangleSource.Width > 0 && copyRectangleSource.Height > 0 )
							{
								// The loops are inclusive, so width 2 and height 1 copy a 3 by 2
								// block from the source corner to the cursor. Cells outside the
								// map are skipped by the empty catch, and curTexture ends as the
								// last cell copied.
								for( int x = 0; x <= copyRectangleSource.Width; x++ )
								{
									for( int y = 0; y <= copyRectangleSource.Height; y++ )
									{
										try
										{
											curTexture = tileMap.GetTile( editLayer,
												copyRectangleSource.X + x,
												copyRectangleSource.Y + y );
											tileMap.SetTile( editLayer,
												editorPoint.X + x,
												editorPoint.Y + y,
												curTexture );
										}
										catch
										{
										}
									}
								}
							}
							else
							{
								tileMap.SetTile( editLayer, editorPoint.X, editorPoint.Y, curTexture );
							}
						}
					}
					// get texture from tile
					if( GameEngine.Framework.MousePressed( 1 ) )
					{
						// A right click without Shift picks up the tile under the cursor as the
						// paint texture and cancels any copy rectangle.
						curTexture = tileMap.GetTile( editLayer, editorPoint.X, editorPoint.Y );
						copyRectangleSource.Width = 0;
						copyRectangleSource.Height = 0;
					}
				}
			}
			else
			{
				// edit object mode
				loc.X += (int)screenPos.X;
				loc.Y += (int)screenPos.Y;
				// Alt with a left click only inspects. Doors, chests, GameObjects and falling
				// blocks open their info panels, and GameObjects and falling blocks become
				// editObject for ReplaceObject; nothing is dragged.
				if( GameEngine.Framework.MousePressed( 0 ) && draggingObject == null &&
					GameEngine.Framework.KeyDown( "LeftAlt" ) )
				{
					draggingObject = GetObjectFromPoint( loc );
					if( draggingObject is Door )
					{
						GameEngine.Framework.SetEditorDoorInfo( (Door)draggingObject );
						draggingObject = null;
					}
                    if( draggingObject is TreasureChest )
                    {
                        GameEngine.Framework.SetEditorTreasureInfo( (TreasureChest)draggingObject );
                    }
                    if( draggingObject is GameObject )
					{
						GameEngine.Framework.SetEditorObjectInfo( (GameObject)draggingObject );
						editObject = draggingObject;
					}
					if( draggingObject is FallingBlock )
					{
						GameEngine.Framework.SetEditorObjectInfo( (FallingBlock)draggingObject );
						editObject = draggingObject;
					}
					draggingObject = null;
				}
				else if( GameEngine.Framework.MousePressed( 0 ) && draggingObject == null )
				{
					// init dragging
					draggingObject = GetObjectFromPoint( loc );
					if( draggingObject != null )
					{
						// The offset from the object's corner to the mouse is kept, so free-moving
						// objects do not jump to the cursor.
						dragOffset.X = loc.X - (int)draggingObject.Location.X;
						dragOffset.Y = loc.Y - (int)draggingObject.Location.Y;
					}
				}
				// A right click deletes the object under the cursor. Doors leave both objects and
				// doors, GameObjects are queued so they leave both lists at the end of Update, and
				// anything else leaves objects at once.
				if( GameEngine.Framework.MousePressed( 1 ) && draggingObject == null )
				{
					// delete objects     
					draggingObject = GetObjectFromPoint( loc );
					if( draggingObject is Door )
					{
						objects.Remove( draggingObject );
						doors.Remove( (Door)draggingObject );
					}
					else if( draggingObject is TreasureChest )
					{
						objects.Remove( draggingObject );
					}
					else if( draggingObject is GameObject )
					{
						deletedObjects.Add( (GameObject)GetObjectFromPoint( loc ) );
					}
					else
					{
						objects.Remove( draggingObject );
					}
					draggingObject = null;
				}
				// GameObjects and falling blocks snap to the half-tile grid through
				// ClosestGridPoint; other objects follow the mouse minus dragOffset. Releasing the
				// left button drops the object.
				if( draggingObject != null )
				{
					// move object
					if( draggingObject is GameObject || draggingObject.Type == ObjectType.FallingBlock )
					{
						//round up the mouse location for breakable blocks
						draggingObject.Location = ClosestGridPoint( loc, dragOffset );
					}
					else
					{
						draggingObject.Location = new PointF( loc.X - dragOffset.X, loc.Y - dragOffset.Y );
					}

					// drop object
					if( !GameEngine.Framework.MousePressed( 0 ) )
					{
						draggingObject = null;
					}
				}
			}
		}

        /// <summary>
        /// Rounds each coordinate to the nearest multiple of half a tile, 8 pixels: 37 / 8 = 4.625
        /// rounds to 5, giving 40. Math.Round sends halves to the even neighbor, so 36 gives 4.5,
        /// which becomes 4, giving 32.
        /// </summary>
        private PointF ClosestGridPoint( PointF anchor, PointF offset )
        {
            int half = TileSize.Width / 2;
            int xnum = (int)( half * Math.Round( anchor.X / half ) );
            int ynum = (int)( half * Math.Round( anchor.Y / half ) );

            return new PointF( xnum, ynum );
        }

        /// <summary>
        /// Moves the player to the center of the current view, the inverse of the centering
        /// SetScreenPos does outside the editor.
        /// </summary>
        public void CenterPlayer()
        {
            player.Location = new PointF( screenPos.X + GameEngine.ScreenWidth / 2,
                screenPos.Y + GameEngine.ScreenHeight / 2 );
        }
        /// <summary>
        /// Works only when editObject, chosen with an Alt-click, is a GameObject. The old object is
        /// removed from both lists at once, and the new one is created through AddObject, which
        /// places it at the view center; its location is then set back to the old object's spot.
        /// </summary>
        public void ReplaceObject( ObjectType type, ColorSwaps colorSwap, Direction direction,
            string itemDrops, int delay )
        {
			if( !( editObject is GameObject ) )
			{
				return;
			}
			
			PointF objLoc = editObject.Location;
			objects.Remove( editObject );
			gameObjects.Remove( (GameObject)editObject );
			BaseObject newObj = AddObject( type, colorSwap, direction, itemDrops, delay );
			newObj.Location = objLoc;
			editObject = newObj;
		}
        private void FillBox( Point start, Point end )
        {
            // Normalizes the corners so the box is the same whichever way the drag went; both ends
            // are included, so (2, 5) to (4, 3) fills 3 by 3 tiles.
            int xi = Math.Min( start.X, end.X );
            int yi = Math.Min( start.Y, end.Y );
            int xf = Math.Max( start.X, end.X );
            int yf = Math.Max( start.Y, end.Y );

            for( int x = xi; x <= xf; x++ )
            {
                for( int y = yi; y <= yf; y++ )
                {
                    tileMap.SetTile( editLayer, x, y, curTexture );
                }
            }

        }
        public void SetEditTexture( Point cell )
        {
            curTexture = cell;
        }

        /// <summary>
        /// Objects is a pseudo-layer: instead of a tile layer, it turns the drawing of all objects
        /// on or off.
        /// </summary>
        public void SetLayerVisible( TileLayer layer, bool value )
        {
            if( layer == TileLayer.Objects )
            {
                drawObjects = value;
            }
			else
			{
				tileMap.SetLayerVisible( layer, value );
			}
        }

        /// <summary>
        /// -3, -2 and -1 select the chest, door and object modes and leave the tile layer alone. 0,
        /// 1 and 2 select Back2, Back1 and Fore in Tiles mode, and any other value switches to
        /// Tiles mode with the previous layer.
        /// </summary>
        public void SetEditLayer( int layer )
        {
            curEditMode = EditModes.Tiles;
            if( layer == -3 )
            {
                curEditMode = EditModes.Chests;
            }
            if( layer == -2 )
            {
                curEditMode = EditModes.Doors;
            }
            if( layer == -1 )
            {
                curEditMode = EditModes.Objects;
            }
            if( layer == 0 )
            {
                editLayer = TileLayer.Back2;
            }
            if( layer == 1 )
            {
                editLayer = TileLayer.Back1;
            }
            if( layer == 2 )
            {
                editLayer = TileLayer.Fore;
            }
        }

        /// <summary>
        /// Turning the tremor on sets its pulse color to red. Turning it off restores the sky color
        /// at once, since HandleCastleTremor stops running and would otherwise leave the last pulse
        /// color in place.
        /// </summary>
        public void SetTremor( bool activated )
        {
            castleTremor = activated;
            if( castleTremor )
            {
                flashColor = Color.Red;
            }
            else
            {
                BackColor = skyColor;
            }
        }
        /// <summary>
        /// Affects only the surfaces built by a later InsertWaterblocks and the value SaveMap
        /// writes.
        /// </summary>
        public void SetLiquid( SurfaceType surface )
        {
            liquidSurface = surface;
        }
        /// <summary>
        /// Leaves the editor; Update resumes normal play from the next frame.
        /// </summary>
        public void ExitEditor()
        {
            state = SceneState.Normal;
        }
        /// <summary>
        /// New doors appear at the top-left of the view and are appended to objects, whereas
        /// LoadMap inserts loaded doors at the front.
        /// </summary>
        public void AddDoor( DoorType type, int ID, int destDoorID, string destMap, bool waterTransition, bool flipped )
        {
			Door door = new Door( ID, type, mapFilename );
            door.Location = new PointF( screenPos.X, screenPos.Y );
            door.DestinationDoor = destDoorID;
            door.DestinationMap = destMap;
            door.IsWaterTransition = waterTransition;
            door.Flipped = flipped;
            objects.Add( door );
            doors.Add( door );
			
        }
        /// <summary>
        /// Chest IDs are kept unique: any chest with the same ID is removed first, stepping the
        /// index back after each removal. The new chest is placed at the top-left of the view.
        /// </summary>
        public void AddChest( TreasureChest chest )
        {
            for( int m = 0; m < objects.Count; m++ )
            {
                if( objects[m] is TreasureChest )
                {
                    TreasureChest existing = (TreasureChest)objects[m];
                    if( existing.ID == chest.ID )
                    {
                        objects.RemoveAt( m );
                        m--;
                    }
                }
            }
            objects.Add( chest );
            chest.Location = new PointF( screenPos.X, screenPos.Y );
        }
        /// <summary>
        /// Every door with the ID gets the new settings; the door type and location are not changed
        /// here.
        /// </summary>
        public void EditDoor( int ID, int destDoorID, string destMap, bool waterTransition, bool flipped )
        {
            foreach( Door d in doors )
            {
                if( d.ID == ID )
                {
                    d.Flipped = flipped;
                    d.IsWaterTransition = waterTransition;
                    d.DestinationDoor = destDoorID;
                    d.DestinationMap = destMap;
                }
            }
        }
        /// <summary>
        /// Values 0, 1 and 2 select Scroll, Translate and Tile.
        /// </summary>
        public void SetArrowMode( int mode )
        {
            curArrowMode = (ArrowKeyModes)mode;
        }
        /// <summary>
        /// Applies the editor's level settings. The texture name is used as given, with no
        /// extension added, and an alternate palette always uses the cave color swaps, whereas
        /// LoadMap picks the sky swaps for SKYDUNGEON maps. The new song starts at once, and the
        /// tile map is resized.
        /// </summary>
        public void UpdateMap( string texture, Songs p_song, int newWidth, int newHeight, int p_difficulty,
			int p_yOffset, bool alternateColors )
		{
			yOffset = p_yOffset;
			GameEngine.Game.BaseDifficulty = p_difficulty;
            song = p_song;
			GameEngine.Framework.PlayMusic( song );
			if( !alternateColors )
			{
				tileTexture = new GameTexture( texture, TileSize, TextureDisposePolicy.DisposeOnTileChange );
			}
			else
			{
				tileTexture = new GameTexture( texture, TileSize, ColorSwaps.CaveNormal,
					ColorSwaps.CaveAlternate, TextureDisposePolicy.DisposeOnTileChange );
			}
			tileMap.UpdateTexture( tileTexture );
			alternatePalette = alternateColors;
			tileMap.UpdateSize( newWidth, newHeight );
        }
        /// <summary>
        /// Empties the map for editing, keeping only the current player at (20, 40); the add and
        /// delete queues are left as they are.
        /// </summary>
        public void ClearMap()
        {
            GameObject currentPlayer = GameEngine.Game.GetPlayer();
            objects = new List<BaseObject>();
            doors = new List<Door>();
            gameObjects = new List<GameObject>();
            objects.Add( currentPlayer );
            gameObjects.Add( currentPlayer );
            currentPlayer.Location = new PointF( 20, 40 );
            tileMap.ClearTiles();
        }
        /// <summary>
        /// Writes the sections in the order LoadMap reads them: LEVELDATA, three MAP layers as
        /// Back2, Back1, Fore, then OBJECTS, overwriting any existing file. The player, springs and
        /// water surfaces are left out because InitSpecialTiles rebuilds them on load. Prize blocks
        /// made from tiles are saved, and on reload the overlap check keeps them from doubling.
        /// </summary>
        public void SaveMap( string filename )
        {

			FileStream fStream = new FileStream( filename, FileMode.Create, FileAccess.Write );
            StreamWriter sWriter = new StreamWriter( fStream );

            string texture = tileTexture.TextureFile;
            // Drops the extension because LoadMap appends ".bmp": "cave.bmp" becomes "cave".
            texture = texture.Substring( 0, texture.LastIndexOf( '.' ) );

            sWriter.WriteLine( "BEGIN LEVELDATA" );
			// alternatePalette is written before tileset because LoadMap builds the texture when
			// it reads the tileset line and needs the palette flag already set.
			sWriter.WriteLine( "alternatePalette=" + alternatePalette );
            sWriter.WriteLine( "tileset=" + texture );
            sWriter.WriteLine( "music=" + song.ToString() );
            sWriter.WriteLine( "tremor=" + castleTremor );
            sWriter.WriteLine( "liquid=" + liquidSurface );
            sWriter.WriteLine( "skycolor=" + skyColor.R + "," +
                skyColor.G + "," + skyColor.B );
            sWriter.WriteLine( "mapdifficulty=" + GameEngine.Game.BaseDifficulty );
			sWriter.WriteLine( "yoffset=" + yOffset.ToString() );

            sWriter.WriteLine( "END LEVELDATA" );
            sWriter.WriteLine( "BEGIN TILEMAPS" );

			// The layer order here must match the three MAP reads in LoadMap.
			tileMap.WriteMap( TileLayer.Back2, sWriter );
			tileMap.WriteMap( TileLayer.Back1, sWriter );
			tileMap.WriteMap( TileLayer.Fore, sWriter );

            sWriter.WriteLine( "END TILEMAPS" );
            // spawn game objects
            sWriter.WriteLine( "BEGIN OBJECTS" );
            foreach( Door d in doors )
            {
                sWriter.Write( d.ToString() );
            }
            foreach( BaseObject obj in objects )
            {
                if( obj.ObjClass == ObjectClass.Enemy ||
                    obj.ObjClass == ObjectClass.Boss ||
                    obj.Type == ObjectType.TreasureChest ||
                    obj.Type == ObjectType.PrizeBlock ||
                    obj.Type == ObjectType.EnemyGenerator ||
                    obj.Type == ObjectType.FallingBlock ||
                    obj.Type == ObjectType.MusicTrigger ||
					obj.Type == ObjectType.SalamanderCross ||
					obj.Type == ObjectType.ExplosionGenerator )
                {
                    sWriter.Write( obj.ToString() );
                }
            }
            sWriter.WriteLine( "" );
            sWriter.WriteLine( "END OBJECTS" );
			sWriter.Close();
			fStream.Close();
		}

        /// <summary>
        /// Load a map file from disk.
        /// </summary>
        /// <param name="filename">The name of the map file</param>
        /// <param name="loadTiles">Whether to load the tile maps</param>
        /// <param name="loadObjects">Whether to load the objects</param>
        /// <returns>true if file read success</returns>
        public bool LoadMap( string filename, bool loadTiles, bool loadObjects )
        {
            // Only the part after the last backslash is kept. The file is read as the lower-cased
            // resource "Maps." plus the name, or with a custom map from the custom map's folder.
            mapFilename = filename.Substring( 
                filename.LastIndexOf( '\\' ) + 1 );
            // The resource name is lower-cased, but mapFilename keeps its case, and the SKYDUNGEON
            // test below compares case-sensitively.
            filename = "Maps." + filename.ToLower();
            string texture = "";
			yOffset = 0;
			alternatePalette = false;
			int index = 0;
            // A null result means the text was not found, and LoadMap returns false before the
            // object lists, tiles or texture are touched.
            string[] mapTxt = GameEngine.Framework.UsingExternalMaps ? GameEngine.ReadTextFile( GameEngine.Framework.GetMapFolder() + mapFilename, false, false ) : GameEngine.ReadTextFile( filename, true, false );

			if( mapTxt == null )
			{
				return false;
			}
            if( loadObjects )
            {
                // The objects are reset with the player as the first entry; doors loaded below are
                // inserted ahead of it.
                objects.Clear();
                gameObjects.Clear();
                doors.Clear();
                objects.Add( player );
                gameObjects.Add( player );
            }

            // Difficulty defaults to 1 when the level data has no mapdifficulty line.
            GameEngine.Game.BaseDifficulty = 1;

            string[] levelData = GameEngine.GetSaveFileSegment( mapTxt, "LEVELDATA", 0 );

            foreach( string line in levelData )
            {
                string[] tokens = line.Split( '=' );
                switch( tokens[0] )
                {
					case( "alternatePalette" ):
						alternatePalette = Boolean.Parse( tokens[1] );
						break;
                    case( "tileset" ):
                        texture = tokens[1];
						// The texture is built the moment the tileset line is read, so
						// alternatePalette must come earlier in the section.
						if( !alternatePalette )
						{
							tileTexture = new GameTexture( texture + ".bmp", TileSize,
								TextureDisposePolicy.DisposeOnTileChange );
						}
						else
						{
							// Alternate palettes use the sky swaps when the map name starts with
							// SKYDUNGEON, and the cave swaps otherwise.
							if( mapFilename.IndexOf( "SKYDUNGEON" ) == 0 )
							{
								tileTexture = new GameTexture( texture + ".bmp", TileSize,
									ColorSwaps.SkyNormal, ColorSwaps.SkyAlternate,
									TextureDisposePolicy.DisposeOnTileChange );
							}
							else
							{
								tileTexture = new GameTexture( texture + ".bmp", TileSize,
									ColorSwaps.CaveNormal, ColorSwaps.CaveAlternate,
									TextureDisposePolicy.DisposeOnTileChange );
							}
						}
						break;
                    case( "music" ):
                        song = Utility.ParseSongString( tokens[1] );
                        GameEngine.Framework.PlayMusic( song );
                        break;
                    case( "skycolor" ):
                        string[] color = tokens[1].Split( ',' );
                        // The sky color is stored as "r,g,b", with full alpha added. It also
                        // becomes the color that flashes end on and that turning the tremor off
                        // restores.
                        BackColor = Color.FromArgb( 255, int.Parse( color[0] ),
                            int.Parse( color[1] ), int.Parse( color[2] ) );
                        skyColor = BackColor;
                        break;
                    case( "liquid" ):
                        // Any value other than the name of LavaSurface means water.
                        if( tokens[1].Equals( SurfaceType.LavaSurface.ToString() ) )
                        {
                            liquidSurface = SurfaceType.LavaSurface;
                        }
                        else
                        {
                            liquidSurface = SurfaceType.WaterSurface;
                        }
                        break;
                    case( "tremor" ):
                        castleTremor = Boolean.Parse( tokens[1] );
                        if( castleTremor )
                        {
                            flashColor = Color.Red;
                        }
                        break;
                    case( "mapdifficulty" ):
                        GameEngine.Game.BaseDifficulty =
                            int.Parse( tokens[1] );
                        break;
					case( "yoffset" ):
						yOffset = int.Parse( tokens[1] );
						break;
					default:
						break;
				}
            }

            if( loadTiles )
            {
                // get the position in the array
                index += levelData.Length;
                // Each MAP segment is looked up from index onward, and index advances by the
                // length of each segment read, so the three lookups return Back2, Back1 and Fore
                // in file order.
                string[] back2Code = GameEngine.GetSaveFileSegment( mapTxt, "MAP", index );
                index += back2Code.Length;
                //read in second foreground fileMap
                string[] back1Code = GameEngine.GetSaveFileSegment( mapTxt, "MAP", index );
                index += back1Code.Length;
                string[] foreCode = GameEngine.GetSaveFileSegment( mapTxt, "MAP", index );
                tileMap = new TileMap( tileTexture, back2Code, back1Code, foreCode );
            }

            if( loadObjects )
            {
                // read in objects
                string[] objText = GameEngine.GetSaveFileSegment( mapTxt, "OBJECTS", 0 );
                string[] lineTokens;
                // Object entries are on the second line of the OBJECTS segment, separated by ';',
                // with space-separated tokens; entries with a single token are skipped.
                foreach( string lineString in objText[1].Split( ';' ) )
                {
                    lineTokens = lineString.Split( ' ' );
                    if( lineTokens.Length > 1 )
                    {
                        if( lineTokens[0].Equals( "Door" ) )
                        {
                            // parse the fileMap file into numeric data
                            // doorLocation newX newY ID type
                            Door door = new Door( int.Parse( lineTokens[2] ), Utility.ParseDoorTypeString( lineTokens[5] ),
                                mapFilename );
                            // Door tokens: 1 is the location, 2 the ID, 3 the destination door, 4
                            // the destination map and 5 the door type, followed by the optional
                            // water-transition and flipped flags.
                            Point doorLoc = Utility.ParsePointString( lineTokens[1] );
                            door.Location = new PointF( doorLoc.X, doorLoc.Y );
                            // doorTo destDoorID destMap
                            door.DestinationDoor = int.Parse( lineTokens[3] );
                            door.DestinationMap = lineTokens[4];
                            door.ObjClass = ObjectClass.Door;
                            // doorOpener
                            if( lineTokens.Length > 6 )
                            {
                                door.IsWaterTransition = Boolean.Parse( lineTokens[6] );
                            }
                            // flipped
                            if( lineTokens.Length > 7 )
                            {
                                door.Flipped = Boolean.Parse( lineTokens[7] );
                            }

                            // Doors go to the front of objects, so they update and draw before the
                            // player and the other objects.
                            objects.Insert( 0, door );
                            doors.Add( door );
                        }
                        else if( lineTokens[0].Equals( "PrizeBlock" ) )
                        {
                            string drops = "";
                            // Drops are the optional token 2; a prize block without them gets an
                            // empty string.
                            if( lineTokens.Length > 2 )
                            {
                                drops = lineTokens[2];
                            }
                            PrizeBlock prize = new PrizeBlock( drops, mapFilename );
                            Point prizeLoc = Utility.ParsePointString( lineTokens[1] );
                            prize.Location = new PointF( prizeLoc.X, prizeLoc.Y );
                            objects.Add( prize );
                        }
                        else if( lineTokens[0].Equals( "FallingBlock" ) )
                        {
                            // The trigger is token 3 and the delay token 2; an unknown trigger
                            // name falls back to PlayerOn.
                            FallingBlockTrigger trigger = FallingBlockTrigger.PlayerOn;
                            if( lineTokens[3].Equals( "PlayerNear" ) )
                            {
                                trigger = FallingBlockTrigger.PlayerNear;
                            }
                            if( lineTokens[3].Equals( "PlayerHit" ) )
                            {
                                trigger = FallingBlockTrigger.PlayerHit;
                            }
                            if( lineTokens[3].Equals( "PlayerOn" ) )
                            {
                                trigger = FallingBlockTrigger.PlayerOn;
                            }
                            FallingBlock fBlock =
                                new FallingBlock( mapFilename, trigger, int.Parse( lineTokens[2] ) );
                            Point fLoc = Utility.ParsePointString( lineTokens[1] );
                            // Falling block locations are stored in tiles and scaled by 16, while
                            // the other entries store pixels.
                            fBlock.Location = new PointF( fLoc.X * 16, fLoc.Y * 16 );
                            objects.Add( fBlock );
                        }
                        else if( lineTokens[0].Equals( "Treasure" ) )
                        {
							Point treasureLoc = Utility.ParsePointString( lineTokens[1] );
							PointF loc = new PointF( treasureLoc.X, treasureLoc.Y );
							Direction dir = Direction.Left;
							// Token 2 is the chest ID, token 3 its contents separated by ':', and
							// the optional token 4 its facing, which defaults to Left.
							if( lineTokens.Length > 4 )
							{
								dir = Utility.ParseDirectionString( lineTokens[4] );
							}
							TreasureChest chest = new TreasureChest(
								int.Parse( lineTokens[2] ),
                                lineTokens[3].Split( ':' ), mapFilename, dir );
                            chest.Location = loc;
                            objects.Add( chest );
                        }
                        else if( lineTokens[0].Equals( "Generator" ) )
                        {
                            Point genLoc = Utility.ParsePointString( lineTokens[1] );
                            PointF loc = new PointF( genLoc.X, genLoc.Y );
                            // The generator tokens are the spawned type, the color swap and the
                            // delay.
                            EnemyGenerator generator = new EnemyGenerator( Utility.ParseObjectTypeString( lineTokens[2] ),
                                Utility.ParseColorSwapString( lineTokens[3] ), int.Parse( lineTokens[4] ) );
                            generator.Location = loc;
                            objects.Add( generator );
						}
						else if( lineTokens[0].Equals( "ExplosionGenerator" ) )
						{
							Point genLoc = Utility.ParsePointString( lineTokens[1] );
							PointF loc = new PointF( genLoc.X, genLoc.Y );
							// Uses the same 100 and 10 as AddObject; the file stores only the
							// location.
							ExplosionPoint explosion = new ExplosionPoint( 100, 10 );
							explosion.Location = loc;
							objects.Add( explosion );
						}
                        else
                        {
                            // Any other entry names an object type: token 2 is the color swap, 3
                            // the direction and 4 the drops, with token 5 an optional delay.
                            // Tokens 3 and 4 are read unconditionally, so an entry needs at least
                            // five tokens.
                            ObjectType type = Utility.ParseObjectTypeString( lineTokens[0] );
                            ColorSwaps colorSwap = ColorSwaps.Normal;
                            int delay = 0;
                            if( lineTokens.Length > 2 )
                            {
                                colorSwap = Utility.ParseColorSwapString( lineTokens[2] );
                            }
                            if( lineTokens.Length > 5 )
                            {
                                delay = int.Parse( lineTokens[5] );
                            }
                            GameObject enemy = ObjectFactory.CreateObjectOfType( type, colorSwap,
                                Utility.ParseDirectionString( lineTokens[3] ), lineTokens[4], delay );
                            Point enemyLoc = Utility.ParsePointString( lineTokens[1] );
                            enemy.Location = new PointF( enemyLoc.X, enemyLoc.Y );
                            objects.Add( enemy );
                            gameObjects.Add( enemy );
                        }
                    }
                }
            }
            // Runs after the tiles and objects load because it scans the tile map and appends
            // generated objects; with loadTiles false, it works on the existing tileMap.
            InitSpecialTiles( texture );
			// just in case
			if( !castleTremor )
			{
				// When the level data did not turn the tremor on, the map named SKYFALL.TXT,
				// compared in upper case, still gets a black tremor with a scrolling background,
				// and every other map has both turned off. When the data sets the tremor,
				// ScrollBackground is left as it was.
				if( mapFilename.ToUpper().Equals( "SKYFALL.TXT" ) )
				{
					tileMap.ScrollBackground = true;
					castleTremor = true;
					flashColor = Color.Black;
					skyColor = Color.Black;
				}
				else
				{
					// make sure that this is off
					castleTremor = false;
					tileMap.ScrollBackground = false;
				}
			}
            return true;
		}

        /// <summary>
        /// Empties all the lists and disposes the tile map.
        /// </summary>
        public override void Dispose()
        {
            objects.Clear();
            gameObjects.Clear();
            doors.Clear();
            deletedObjects.Clear();
            addedObjects.Clear();
            tileMap.Dispose();
        }
	}//end class map
}
