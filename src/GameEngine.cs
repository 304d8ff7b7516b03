using System;
using System.Drawing;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.DirectInput;
using Device = Microsoft.DirectX.Direct3D.Device;
using Microsoft.Win32;
using System.Globalization;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;

namespace DragonTrap
{
  /// <summary>
  /// Main game engine
  /// </summary>
  class GameEngine
  {
    #region windows-specific code

    public static bool OriginalText = false;
    public static bool AllowDebug = false;

    /// <summary>
    /// The handle of the front-most open form: the active one, else the last opened.
    /// </summary>
    static IntPtr GetForegroundWindow()
    {
      Form front = Form.ActiveForm;
      if (front == null && Application.OpenForms.Count > 0) front = Application.OpenForms[Application.OpenForms.Count - 1];
      return front == null ? IntPtr.Zero : front.Handle;
    }

    #endregion
    
    #region resolution info

    public static int ScreenWidth = 320;
    public static int ScreenHeight = 240;

    #endregion

    #region general game engine vars
    public static GameData Game;

    public static GameEngine Framework;

    System.Resources.ResourceManager rm = new System.Resources.ResourceManager("ResourceClient.Images", System.Reflection.Assembly.GetExecutingAssembly());
    System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

    private string externalMapFolder = "";

    private string customMap = "";

    /// <summary>
    /// Custom map for debugging
    /// </summary>
    public string CustomMap
    {
      get { return customMap; }
    }

    public bool UsingExternalMaps
    {
      get { return !externalMapFolder.Equals(""); }
    }

    public bool InEditorMode
    {
      get
      {
        if (editor == null) return false;
        return editor.Visible;
      }
    }

    /// <summary>
    /// Does the engine have permission to play music
    /// </summary>
    public bool EnableMusic
    {
      get { return enableMusic; }
    }

    private bool enableMusic = true;

    /// <summary>
    /// The game window
    /// </summary>
    private Form gameWindow;
    
    /// <summary>
    /// Width and height of the game window
    /// </summary>
    private Size windowSize;

    /// <summary>
    /// Are we in fullscreen or window mode
    /// </summary>
    private bool fullScreen;

    /// <summary>
    /// Game data
    /// </summary>
    private GameData game;

    /// <summary>
    /// Switch between fullscreen and window mode on the next update
    /// </summary>
    private bool switchFullScreen;
    #endregion

    #region input-related vars
    /// <summary>
    /// DirectInput object for keyboard input
    /// </summary>
    private Microsoft.DirectX.DirectInput.Device keyboardDevice;

    /// <summary>
    /// DirectInput object for mouse input
    /// </summary>
    private Microsoft.DirectX.DirectInput.Device mouseDevice;

    /// <summary>
    /// Record the curKeyState of every key on the keyboard.
    /// </summary>
    private bool[,] keyStates = new bool[256, 2];
    private int curKeyState = 0;

    
    /// <summary>
    /// Keyboard key mappings
    /// </summary>
    public static int[] keyMap = new int[9];

    /// <summary>
    /// State of the mouse buttons
    /// </summary>
    private byte[] mouseButtonState;

    /// <summary>
    /// Mouse position
    /// </summary>
    private Point mousePosition;

    /// <summary>
    /// Get "real" mouse position
    /// </summary>
    public Point MousePos
    {
      get
      {
        return new Point((int)(mousePosition.X * (ScreenWidth / (double)gameWindow.Width)), 
                         (int)(mousePosition.Y * (ScreenHeight / (double)gameWindow.Height)));
      }
    }

    private bool mouseMoved;
    private bool leftClick;
    private bool rightClick;

    /// <summary>
    /// Prevent more than 1 mouse click per frame
    /// </summary>
    private int mouseDelay;
    #endregion

    #region game loop and performance vars

    /// <summary>
    /// Keep track of time per frame
    /// </summary>
    private Stopwatch timer;

    /// <summary>
    /// Is the game currently running
    /// </summary>
    private bool running;

    /// <summary>
    /// the number of ticks updating will allow
    /// </summary>
    private long updateTime;

    /// <summary>
    /// When switching to fullscreen, give the OS time to handle
    /// the change.
    /// </summary>
    private long fullScreenDelayTime;

    // manipulate these variables to effect the speed and efficiency of the game
    private long updateFrameTime;           // 60 updates per second
    private long renderFrameTime;           // 60 frames rendered per second
    private int updateFPS = 60;
    private int renderFPS = 60;
    #endregion

    #region rendering vars
    
    /// <summary>
    /// DirectX device for rendering the window
    /// </summary>
    private Device renderDevice;

    /// <summary>
    /// Is the render device active
    /// </summary>
    private bool devicePresent;
    
    /// <summary>
    /// Render all bitmaps using this object for performance
    /// </summary>
    private Sprite batchSprite;
    #endregion

    #region audio vars
    /// <summary>
    /// Sound effects
    /// </summary>
    private Sound[] sounds;

    /// <summary>
    /// Sound effect device
    /// </summary>
    private Microsoft.DirectX.DirectSound.Device soundDevice;

    /// <summary>
    /// Current music track
    /// </summary>
    private Music currentSong;

    /// <summary>
    /// Music gain level
    /// </summary>
    private int musicVolume;
    /// <summary>
    /// Music gain level
    /// </summary>
    public int MusicVolume
    {
      get { return musicVolume; }
      set { musicVolume = value; }
    }
    #endregion

    #region world vars

    /// <summary>
    /// Confirmation dialog
    /// </summary>
    private Scene quitDialog;

    /// <summary>
    /// Current scene
    /// </summary>
    private Scene curScene;

    /// <summary>
    /// Transition scene for fade in/out
    /// </summary>
    private Scene transScene;

    /// <summary>
    /// How far in to a fade in/out have we gone
    /// </summary>
    private float transProg = 0;

    /// <summary>
    /// Current transition state
    /// </summary>
    private TransState transState;

    /// <summary>
    /// Timer for locking the screen during puzzle-solving events
    /// </summary>
    private int lockTimer;
    #endregion

    #region view vars

    /// <summary>
    /// Texture cache
    /// </summary>
    private SortedDictionary<string, Texture> textureCollection;

    /// <summary>
    /// Dispose policy of each cached texture
    /// </summary>
    private SortedDictionary<string, TextureDisposePolicy> textureDisposePolicies;

    /// <summary>
    /// Screen-cleanup colors
    /// </summary>
    private Color drawColor;
    #endregion

    #region debugging

    frmLevelEditor editor = null;

    #endregion

    #region start

    /// <summary>
    /// Function timed by the game loop
    /// </summary>
    private delegate void TimedFunction();

    /// <summary>
    /// Game entry point
    /// </summary>
    public static void Main()
    {
      bool skipLoader = false;
      string[] settings = ReadTextFile(Utility.FindMediaFile("settings.ini"), false, false);
      if (settings == null) return;

      foreach (string setting in settings)
      {
        if (setting.ToUpper().Equals("SKIPLOADER"))      skipLoader = true;
        if (setting.ToUpper().Equals("ORIGINALTEXT"))    OriginalText = true;
        if (setting.ToUpper().Equals("IMTOOYOUNGTODIE")) AllowDebug = true;
      }
      
      if (skipLoader)
      {
        StartGame(true, false, "");
      }
      else
      {
        // Start the loader application
        Loader loader;
        if (CheckForManagedDirectX(true))
        {
          loader = new Loader();
          loader.ShowDialog();
        }
      }
    }

    /// <summary>
    /// Check whether Managed DirectX is installed, offering to install it if not.
    /// </summary>
    /// <returns></returns>
    public static bool CheckForManagedDirectX(bool tryInstall)
    {
      DirectoryInfo folder = new DirectoryInfo(Environment.GetEnvironmentVariable("windir") + "\\Microsoft.NET\\DirectX for Managed Code");
      if (folder.Exists) return true;
      else
      {
        if (!tryInstall)
        {
          MessageBox.Show("Managed DirectX was not successfully installed. Try manually running the file dxwebsetup.exe");
          return false;
        }
        DialogResult result = MessageBox.Show("The program has detected that you have not installed Managed DirectX. Would you like to install it now?", "Requirement Not Found", MessageBoxButtons.YesNo);
        if (result == DialogResult.Yes)
        {
          // start the install executable here
          string file = Utility.FindMediaFile("..\\dxwebsetup.exe");
          Process p = Process.Start(file, "/Q");
          // halt current thread until install finishes
          p.WaitForExit();
          return CheckForManagedDirectX(false);
        }
        else return false;
      }
    }

    /// <summary>
    /// Create the game engine
    /// </summary>
    /// <param name="p_fullscreen"></param>
    /// <param name="p_doubleSize"></param>
    /// <param name="p_customMap"></param>
    public GameEngine(bool p_fullscreen, bool p_doubleSize, string p_customMap)
    {
      // An empty custom map leaves externalMapFolder empty, which is what makes UsingExternalMaps
      // false.
      if (!p_customMap.Equals(""))
      {
        try
        {
          int index = p_customMap.LastIndexOf("\\");
          // Only a backslash or a literal "//" is treated as a folder separator; a single forward
          // slash is not, so a path written that way falls through to the media folder.
          if (index == -1) index = p_customMap.LastIndexOf("//");
          if (index == -1)
          {
            externalMapFolder = DragonTrap.Utility.FindMediaFile("");
            // With no separator the whole name is the map name and maps are looked up in the media
            // folder itself.
            index = 0;
          }
          else
          {
            externalMapFolder = DragonTrap.Utility.FindMediaFile(p_customMap.Substring(0, index));
          }
          // The substring starts at the separator itself, so customMap keeps its leading "\\" or
          // "//" unless the name had no separator at all.
          customMap = p_customMap.Substring(index);
          // Strips the extension from the last dot, e.g. "\\level1.txt" becomes "\\level1"; a name
          // with no dot makes LastIndexOf return -1, Substring throws, and that is reported as
          // "Could not load map.".
          customMap = customMap.Substring(0, customMap.LastIndexOf('.'));
        }
        catch { throw new Exception("Could not load map."); }
      }

      // Double size only scales the window; the back buffer always stays ScreenWidth x
      // ScreenHeight and is stretched to fit.
      if (p_doubleSize) windowSize = new Size(ScreenWidth * 2, ScreenHeight * 2);
      else                                     windowSize = new Size(ScreenWidth    , ScreenHeight    );

      fullScreen = p_fullscreen;

      gameWindow = new Form();
      gameWindow.ControlBox = true;
      gameWindow.Resize += new EventHandler(gameWindow_Resize);
      gameWindow.FormClosing += new FormClosingEventHandler(GameWindow_FormClosing);
      gameWindow.FormClosed += new FormClosedEventHandler(gameWindow_FormClosed);
    }
    
    private void GameWindow_FormClosing(object sender, FormClosingEventArgs e)
    {
      // While the loop is running the window must not close underneath it; the close request is
      // turned into the quit dialog instead, and Quit clears running before it closes the window.
      if (running) e.Cancel = true;
      if (transState == TransState.Showing) transState = TransState.Dialog;
    }

    void gameWindow_FormClosed(object sender, FormClosedEventArgs e)
    {
    }

    void gameWindow_Resize(object sender, EventArgs e)
    {
      // Any resize drops the device; BeforeUpdate rebuilds it on a later frame because
      // devicePresent is now false.
      DisposeRenderDevice();
    }

    
    /// <summary>
    /// Attempt to create the game engine and switch into the game itself
    /// </summary>
    /// <param name="p_fullscreen"></param>
    /// <param name="p_doubleSize"></param>
    public static void StartGame(bool p_fullscreen, bool p_doubleSize, string customMap)
    {
      GameEngine gEngine = null;
      try
      {
        // Construct the game engine
        gEngine = new GameEngine(p_fullscreen, p_doubleSize, customMap);
        // InitEngine must run after the constructor because it needs gameWindow and sets the
        // static Game and Framework that the rest of the game reaches through.
        gEngine.InitEngine();
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message);
        // Quit disposes whatever was created so far; the game loop is never entered after a failed
        // start.
        if (gEngine != null) gEngine.Quit();
        return;
      }
      // ENGINE IS STARTED
      gEngine.GameLoop();
    }
    
    /// <summary>
    /// Initialize subsystems to create the game engine
    /// </summary>
    private void InitEngine()
    {
      // init globals
      this.game = new GameData();
      Game = game;
      Framework = this;

      // containers
      textureCollection      = new SortedDictionary<string, Texture>();
      textureDisposePolicies = new SortedDictionary<string, TextureDisposePolicy>();
      
      // Initialize graphics
      timer = new Stopwatch();
      InitRendering(); // This also changes the form border to window or fullscreen mode
      
      // Calculate update/draw ratios
      updateFrameTime = Stopwatch.Frequency / updateFPS;
      renderFrameTime = Stopwatch.Frequency / renderFPS;

      // Initialize Keyboard and Mouse support
      InitInput();
      LoadConfig();

      // Initialize sound resources
      InitSounds();

      // Set up the game itself
      game.InitGame();

      // misc scenes
      quitDialog = new QuitDialog();

      drawColor = Color.White;
      transState = TransState.Showing;
      running = true;

      gameWindow.Location = new System.Drawing.Point(200, 200);
      gameWindow.Show();
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GameEngine));
      this.gameWindow.SuspendLayout();
      // 
      // GameEngine
      // 
      this.gameWindow.ClientSize = new System.Drawing.Size(248, 266);
      this.gameWindow.ControlBox = false;
      this.gameWindow.Cursor = System.Windows.Forms.Cursors.No;
      this.gameWindow.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.gameWindow.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.gameWindow.MaximizeBox = false;
      this.gameWindow.MinimizeBox = false;
      this.gameWindow.Name = "GameEngine";
      this.gameWindow.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.gameWindow.Load += new System.EventHandler(this.GameEngine_Load);
      this.gameWindow.ResumeLayout(false);
    }

    private void GameEngine_Load(object sender, EventArgs e)
    {

    }

    #endregion

    #region rendering

    /// <summary>
    /// Initialize rendering subsystem
    /// </summary>
    private void InitRendering()
    {
      // InitRendering returns at once while running is false, so the call made in InitEngine
      // before running is set creates no device; the first device is built by BeforeUpdate once
      // the loop sees devicePresent false.
      if (!running) return;
      
      try
      {
        gameWindow.Size = windowSize;
        // The old device, sprite and cached textures are released first, since textures belong to
        // the device that loaded them and cannot outlive it.
        DisposeRenderDevice();

        // Set up the graphics card device
        DisplayMode displayMode = Microsoft.DirectX.Direct3D.Manager.Adapters[Microsoft.DirectX.Direct3D.Manager.Adapters.Default.Adapter].CurrentDisplayMode;
        PresentParameters parms = new PresentParameters();
        parms.BackBufferFormat = displayMode.Format;
        // The back buffer is always the fixed game resolution, so all drawing code works in
        // 320x240 pixels regardless of window size.
        parms.BackBufferHeight = ScreenHeight;
        parms.BackBufferWidth  = ScreenWidth ;
        parms.Windowed = !fullScreen;
        parms.SwapEffect = SwapEffect.Flip;
        // PresentInterval.One waits for vertical sync on Present, which caps the frame rate to the
        // display refresh on top of the loop's own timing.
        parms.PresentationInterval = PresentInterval.One;
                
        renderDevice = new Device(0, Microsoft.DirectX.Direct3D.DeviceType.Hardware, gameWindow, CreateFlags.SoftwareVertexProcessing, parms);

        // Set these so that colors which are transparent on the tilemap are rendered that way
        renderDevice.RenderState.ReferenceAlpha = 0x00;
        // Pixels whose alpha is exactly 0, such as the color-keyed background in GetTexture, fail
        // the alpha test and are not drawn.
        renderDevice.RenderState.AlphaFunction = Compare.NotEqual;

        // Some house cleaning
        this.renderDevice.DeviceResizing += new CancelEventHandler(this.renderDevice_DeviceResizing);
        this.renderDevice.DeviceLost     += new EventHandler(this.renderDevice_Lost);
        this.renderDevice.DeviceReset    += new EventHandler(this.renderDevice_Reset);
        devicePresent = true;

        batchSprite = new Sprite(renderDevice);
        // The cache must be emptied because its textures were tied to the device just replaced.
        textureCollection.Clear();

        // 120 loop passes are skipped after entering fullscreen so the mode change can settle; at
        // 60 updates per second that is about two seconds.
        if (fullScreen) fullScreenDelayTime = 120;
      }
      catch (Microsoft.DirectX.Direct3D.DeviceLostException)
      {
        // A lost device is not an error here; devicePresent stays false and BeforeUpdate retries
        // on a later frame.
        devicePresent = false;
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message);
        this.Quit();
      }
    }

    private void renderDevice_DeviceResizing(object sender, CancelEventArgs e)
    {
      // Cancelling stops Direct3D's automatic reset while there is no usable device; the engine
      // rebuilds the device itself instead.
      if (!devicePresent) e.Cancel = true;
    }

    /// <summary>
    /// Dispose render device
    /// </summary>
    private void DisposeRenderDevice()
    {
      if (this.batchSprite != null) batchSprite.Dispose();
      batchSprite = null;
      if (renderDevice != null) renderDevice.Dispose();
      renderDevice = null;
      // The dispose-policy table is cleared together with the cache so the two dictionaries always
      // hold the same keys.
      if (textureCollection != null)
      {
        textureCollection.Clear();
        textureDisposePolicies.Clear();
      }

      this.devicePresent = false;
    }

    private void renderDevice_Lost(object sender, EventArgs args)
    {
      this.devicePresent = false;
    }

    private void renderDevice_Reset(object sender, EventArgs args)
    {
      this.devicePresent = true;
    }
    #endregion

    #region audio

    /// <summary>
    /// Initialize audio elements
    /// </summary>
    private void InitSounds()
    {
      // Create the sound devices
      soundDevice = new Microsoft.DirectX.DirectSound.Device();
      soundDevice.SetCooperativeLevel(gameWindow, Microsoft.DirectX.DirectSound.CooperativeLevel.Normal);

      // The sound array is indexed by the enum's integer value, so this assumes SoundEffects
      // values run from 0 up to Length-1 without gaps.
      Array effects = Enum.GetValues(typeof(SoundEffects));
      sounds = new Sound[effects.Length];

      foreach (SoundEffects effect in effects)
      {
        // Nothing has no wave file and its slot stays null; PlaySound or StopSound with it would
        // throw.
        if (effect != SoundEffects.Nothing)
          SetSound(effect);
      }
    }

    private void SetSound(SoundEffects sound)
    {
      // Sounds are looked up by enum name, e.g. OpenDoor loads "Sounds.OpenDoor.wav", so renaming
      // a member also requires renaming its file.
      string resourceName = "Sounds." + sound.ToString() + ".wav";
      sounds[(int)sound] = new Sound(resourceName, soundDevice);
    }


    #endregion

    #region input

    /// <summary>
    /// Initialize input system
    /// </summary>
    private void InitInput()
    {
      keyMap[(int)GameKey.Up    ] = (int)Microsoft.DirectX.DirectInput.Key.UpArrow   ;
      keyMap[(int)GameKey.Down  ] = (int)Microsoft.DirectX.DirectInput.Key.DownArrow ;
      keyMap[(int)GameKey.Left  ] = (int)Microsoft.DirectX.DirectInput.Key.LeftArrow ;
      keyMap[(int)GameKey.Right ] = (int)Microsoft.DirectX.DirectInput.Key.RightArrow;
      keyMap[(int)GameKey.Attack] = (int)Microsoft.DirectX.DirectInput.Key.S         ;
      keyMap[(int)GameKey.Jump  ] = (int)Microsoft.DirectX.DirectInput.Key.D         ;
      keyMap[(int)GameKey.Start ] = (int)Microsoft.DirectX.DirectInput.Key.Return    ;

      // Create and initialize the keyboard device
      keyboardDevice = new Microsoft.DirectX.DirectInput.Device(SystemGuid.Keyboard);
      // Background, non-exclusive access lets input be read while the window is not in front and
      // leaves the devices usable by other programs.
      keyboardDevice.SetCooperativeLevel(gameWindow, CooperativeLevelFlags.Background | CooperativeLevelFlags.NonExclusive);
      keyboardDevice.Acquire();
      
      // Create and initialize the mouse device
      mouseDevice = new Microsoft.DirectX.DirectInput.Device(SystemGuid.Mouse);
      mouseDevice.SetCooperativeLevel(gameWindow, CooperativeLevelFlags.Background | CooperativeLevelFlags.NonExclusive);
      mouseDevice.Acquire();

      // Assume the mouse starts off screen
      mousePosition = new System.Drawing.Point(100, 100);
    }
    #endregion

    #region editor

    public void StartEditor(GameMap map)
    {
      editor = new frmLevelEditor(map);
      editor.Show();
      // The editor is placed flush against the right edge of the game window.
      editor.Location = new Point(gameWindow.Location.X + gameWindow.Size.Width, gameWindow.Location.Y);
    }

    public void SetEditorDoorInfo(Door d)
    {
      // The SetEditor methods require StartEditor to have run first; before that editor is null.
      editor.SetDoorInfo(d);
    }

    public void SetEditorTreasureInfo(TreasureChest t)
    {
      editor.SetTreasureInfo(t);
    }

    public void SetEditorObjectInfo(GameObject g)
    {
      editor.SetObjectInfo(g);
    }

    public void SetEditorObjectInfo(FallingBlock f)
    {
      editor.SetObjectInfo(f);
    }

    /// <summary>
    /// Show the music tool for the current song (window mode only)
    /// </summary>
    public void ShowMusicTool()
    {
      if (fullScreen) return;
      MusicUtility tool = new MusicUtility(currentSong);
      tool.Show();
    }
    #endregion
    
    #region general drawing and animation

    /// <summary>
    /// Get a scaled and color swapped texture
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="size"></param>
    /// <param name="colorSwap"></param>
    /// <returns></returns>
    public Texture GetTexture(string fileName, int initialColor, int colorSwap, Size size, TextureDisposePolicy disposePolicy)
    {
      // With no device the caller gets null and must cope with it; nothing is cached.
      if (!this.devicePresent) return null;
      // The cache key combines file name and swap color, e.g. "hero.bmp|5", so each recolored copy
      // of one image is cached separately.
      string key = fileName + "|" + colorSwap;

      // A hit returns the cached texture without looking at size, initialColor or disposePolicy;
      // only the first request for a key decides those.
      if (!textureCollection.TryGetValue(key, out Texture tex))
      {
        // unscaled tex not found, try to locate and load it
        string resourceName = "Images." + fileName.ToLower();

        // Pixels of this exact color are made fully transparent by the loader, which together with
        // the alpha test in InitRendering hides them.
        int colorKey = new ColorValue(255, 148, 255, 255).ToArgb();

        tex = TextureLoader.FromStream(renderDevice, GetResourceStream(resourceName), 0, 0, 1, Usage.None, Format.A8R8G8B8, Pool.Managed, Filter.None, Filter.None, colorKey);
        if (initialColor != -1) GameTexture.SwapColors(tex, size, initialColor, colorSwap, false);

        textureCollection.Add(key, tex);

        // A policy can outlive its texture after DisposeTextures, so any stale entry is removed
        // before adding the new one.
        if (textureDisposePolicies.ContainsKey(key)) textureDisposePolicies.Remove(key);
        textureDisposePolicies.Add(key, disposePolicy);
      }

      return tex;
    }

    /// <summary>
    /// Set the game engine to a new frame-per-second speed
    /// </summary>
    /// <param name="newFPS"></param>
    public void SetFPS(int newFPS)
    {
      // Both update and render use the same new rate; newFPS of 0 throws a division by zero.
      updateFrameTime = Stopwatch.Frequency / newFPS;
      renderFrameTime = Stopwatch.Frequency / newFPS;
    }

    #endregion

    #region game loop
    private void GameLoop()
    {
      // start up
      game.GotoSpecialScene(SpecialScenes.Init);

      while(running)
      {
        // Each pass starts with one frame's budget in Stopwatch ticks and subtracts the time spent
        // updating and rendering; only the remainder is waited.
        updateTime = updateFrameTime;
        
        // During the fullscreen delay the game neither updates nor renders, only waits out whole
        // frames.
        if (fullScreenDelayTime > 0)
        {
          fullScreenDelayTime--;
        }
        else
        {
          updateTime -= CallWithTimer(new TimedFunction(this.OnFrameMove));
          updateTime -= CallWithTimer(new TimedFunction(this.OnFrameRender));
        }
        
        // If update and render took longer than a frame, updateTime is negative and there is no
        // wait, so the game slows down rather than skipping updates.
        Wait(updateTime);
      }
    }

    /// <summary>
    /// Busy loop until the update is no longer ahead
    /// of the renderer
    /// </summary>
    private void Wait(long delay)
    {
      // The wait spins on the timer instead of sleeping, keeping one CPU core busy but giving
      // tick-level precision.
      if (delay > 0)
      {
        // Wait and CallWithTimer share one Stopwatch, so they must never overlap; each resets it
        // before use.
        this.timer.Reset();
        this.timer.Start();
        
        do
        {
        } while (this.timer.ElapsedTicks < (double)delay);
        this.timer.Stop();
      }
    }

    private long CallWithTimer(TimedFunction f)
    {
      timer.Reset();
      timer.Start();
      
      f();

      timer.Stop();
      return timer.ElapsedTicks;
    }
    #endregion

    /// <summary>
    /// Do all misc checks and reads before updating
    /// </summary>
    private void BeforeUpdate()
    {
      try
      {
        // Pumps window messages once per frame, since the game loop itself owns the thread;
        // without this the window would not repaint, move or close.
        Application.DoEvents();

        bool windowInFocus = GetForegroundWindow() == gameWindow.Handle;
        
        if (!devicePresent)
        {
          // In fullscreen the device is only rebuilt while the game window is in front, since a
          // fullscreen device cannot be created for a background window.
          if (windowInFocus || !fullScreen) InitRendering();
        }
        if (!fullScreen)
        {
          // window-mode only
          if (mousePosition.X > 0 && mousePosition.X < gameWindow.Width &&
              mousePosition.Y > 0 && mousePosition.Y < gameWindow.Height)
          {
            // The title bar buttons appear only while the cursor is over the window and the editor
            // is not showing.
            if (!gameWindow.ControlBox && (editor == null || !editor.Visible)) gameWindow.ControlBox = true;
          }
          else if (gameWindow.ControlBox) gameWindow.ControlBox = false;
        }
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message);
      }

      // Input is read even when the device is missing, so key edge detection keeps following the
      // real keyboard.
      this.ReadInput();
    }

    /// <summary>
    /// Handle updates, animations, movements, etc
    /// </summary>
    private void OnFrameMove()
    {
      BeforeUpdate();

      // With no device the frame is skipped entirely, so scene logic is paused until rendering is
      // available again.
      if (!devicePresent) return;

      if (switchFullScreen)
      {
        switchFullScreen = false;
        fullScreen = !fullScreen;
        // The toggle is applied here, at the start of an update, instead of inside
        // ToggleFullscreen, so the device is never replaced in the middle of a frame.
        InitRendering();
      }
      
      // Check the timer
      if (this.lockTimer > 0)
      {
        // While locked, no input, scenes or music advance; the door sound plays on the last locked
        // frame, 60 frames after PlaySoundAndLock.
        this.lockTimer--;
        if (lockTimer == 0)
        {
          PlaySound(SoundEffects.OpenDoor);
        }
        // Returning here also skips the Escape check, so the game cannot be left while locked.
        return;
      }

      if (KeyPressed((int)Microsoft.DirectX.DirectInput.Key.Escape))
      {
        if (curScene.ShowDialogOnExit)
        {
          // The dialog only opens from the normal showing state, so Escape during a fade is
          // ignored.
          if (transState == TransState.Showing) transState = TransState.Dialog;
        }
        else this.Quit();
        return;
      }

      // Ctrl+F toggles fullscreen/window mode
      if (KeyDown((int)Microsoft.DirectX.DirectInput.Key.LeftControl) && KeyPressed((int)Microsoft.DirectX.DirectInput.Key.F))
      {
        ToggleFullscreen();
      }

      game.UpdateStatsBar();

      if (transState == TransState.Showing)
      {
        if (enableMusic && currentSong != null) currentSong.Update();
        curScene.Update(false);
      }
      else if (transState == TransState.FadingOut)
      {
        if (enableMusic && currentSong != null) currentSong.Update();

        // Fades advance 0.05 per frame, so each fade lasts 20 frames, about a third of a second at
        // 60 updates per second.
        transProg += 0.05f;
        if (transProg < 1.0f)
        {
          // fade out
          int fadeVal = 255 - (int)(255 * transProg);
          drawColor = Color.FromArgb(255, fadeVal, fadeVal, fadeVal);
          curScene.SetFade(fadeVal);
        }
        else
        {
          // Both branches dispose the same textures, so tile textures are dropped on every
          // map-to-map change whether or not the tile file differs.
          if (transScene is GameMap && curScene is GameMap)
          {
            GameMap oldMap = (GameMap)curScene;
            GameMap newMap = (GameMap)transScene;
            if (!oldMap.TextureFilename.Equals(newMap.TextureFilename)) this.DisposeTextures(TextureDisposePolicy.DisposeOnTileChange);
            else DisposeTextures(TextureDisposePolicy.DisposeOnTileChange);
          }

          // A nonzero PlayerEntry X is a pending placement; it is applied once and then reset to
          // zero, so an entry at X 0 is treated as none.
          PointF entry = GameEngine.Game.GetPlayerStats().PlayerEntry;
          if (entry.X > 0)
          {
            GameEngine.Game.GetPlayer().Location = new PointF(entry.X, entry.Y);
            GameEngine.Game.GetPlayerStats().PlayerEntry = new PointF(0, 0);
          }

          // The new scene is set up only once the old one has faded out completely, and starts at
          // fade 0 (black).
          transScene.InitScene();
          transScene.SetFade(0);
          transState = TransState.FadingIn;
          transProg = 0.0f;
          curScene = transScene;
          transScene = null;
        }
      }
      else if (transState == TransState.FadingIn)
      {
        if (enableMusic && currentSong != null) currentSong.Update();

        transProg += 0.05f;

        if (transProg < 1.0f)
        {
          // Fade in goes from 0 up to 255 over the same 20 frames, e.g. transProg 0.5 gives 127.
          int fadeVal = (int)(255 * transProg);
          drawColor = Color.FromArgb(255, fadeVal, fadeVal, fadeVal);
          curScene.SetFade(fadeVal);
        }
        else
        {
          transState = TransState.Showing;
          transProg = 0.0f;
          drawColor = Color.White;
          // -1 tells the scene that no fade is active any more.
          curScene.SetFade(-1);
        }
      }
      else if (transState == TransState.Dialog)
      {
        // Music pauses while the quit dialog is shown; ReturnToScene resumes it.
        if (currentSong != null) currentSong.SetPaused(true);
        quitDialog.Update(false);
      }
    }

    /// <summary>
    /// render frame
    /// </summary>
    private void OnFrameRender()
    {
      if (!devicePresent) return;

      bool chkSprite = false;
      try
      {
        renderDevice.Clear(ClearFlags.Target, curScene.BackColor, 1.0f, 0);
        renderDevice.BeginScene();
        batchSprite.Begin(SpriteFlags.AlphaBlend);
        // chkSprite records that BeginScene and sprite Begin succeeded, so End and Present are
        // only called as a matching pair.
        chkSprite = true;

        // GameTexture draws through this static sprite, so it must be set before any scene draws.
        GameTexture.BatchSprite = batchSprite;

        // draw everything
        if (this.transState == TransState.Dialog)
        {
          // Behind the quit dialog the scene is drawn with a red tint.
          curScene.Draw(Color.FromArgb(255, 255, 100, 100));
          quitDialog.Draw(Color.White);
        }
        else
        {
          curScene.Draw(drawColor);
        }

        if (curScene.DrawStatusBar) game.StatBar.DrawBar();

        // release the device
        if (chkSprite)
        {
          batchSprite.End();
          renderDevice.EndScene();
          renderDevice.Present();
        }
      }
      catch (Microsoft.DirectX.Direct3D.DeviceLostException)
      {
      }
    }

    #region special engine routines

    /// <summary>
    /// Set window size without regard to fullscreen policy
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public void SetWindowSize(int width, int height)
    {
      // A width of 0 or less means fullscreen; height is then ignored.
      if (width > 0)
      {
        fullScreen = false;
        windowSize = new Size(width, height);
      }
      else fullScreen = true;
      
      // Only the device is released; it is recreated at the new size by BeforeUpdate on a
      // following frame.
      DisposeRenderDevice();
    }

    /// <summary>
    /// Set the window in full screen or windowed mode.
    /// </summary>
    public void ToggleFullscreen()
    {
      switchFullScreen = true;
    }

    /// <summary>
    /// Set up for transition between scenes
    /// </summary>
    /// <param name="newScene"></param>
    public void ChangeScene(Scene newScene)
    {
      if (newScene is GameMap)
      {
        if (this.enableMusic && currentSong != null) currentSong.SetPaused(false);
        // CurrentMap changes right away, before the fade finishes, so code reading it during fade
        // out already sees the new map.
        game.CurrentMap = (GameMap)newScene;
      }

      // The very first scene has nothing to fade out from, so it is shown straight away without a
      // transition.
      if (curScene != null)
      {
        transScene = newScene;
        transProg = 0.0f;
        transState = TransState.FadingOut;
      }
      else
      {
        curScene = newScene;
        curScene.InitScene();
      }
    }

    /// <summary>
    /// Change the scene based on the map name and door that will be entered
    /// </summary>
    /// <param name="mapName"></param>
    /// <param name="doorID"></param>
    public void ChangeScene(string mapName, int doorID)
    {
      // "NONE" as a destination ends the game.
      if (mapName.Equals("NONE")) { Quit("That's all for now!"); return; }
      // Names beginning with "*" are special destinations, not map files; an unknown "*" name does
      // nothing.
      if (mapName.IndexOf("*") == 0)
      {
        if (mapName.Equals("*INTRO")) game.GotoSpecialScene(SpecialScenes.AfterCastle);
        if (mapName.Equals("*TRANSFORMROOM") || mapName.Equals("*FOXTRANSFORM"))
        {
          GameMap map = new GameMap("transformroom.txt", 1);
          GameObject transformer = new GameObject(new GameTexture("debug.bmp", new Size(16, 16), TextureDisposePolicy.DisposeOnTileChange), ObjectType.Transformer);
          transformer.DefineAnimation(AnimType.Stopped, new Animation(Point.Empty, Size.Empty));
          transformer.GetAnimation(AnimType.Stopped).HitboxSize = new SizeF(16, 16);
          // Places the transformer at x 160 and four pixels above the top of tile row 9 with
          // 16-pixel tiles, i.e. y 140.
          transformer.Location = new PointF(160, 9 * 16 - 4);
          TransformBlockBehavior t = new TransformBlockBehavior(transformer);
          if (mapName.Equals("*FOXTRANSFORM")) t.SecretTransform();
          transformer.SetBehavior(t);
          transformer.Visible = false;

          map.AddObject(transformer);

          // The "*" prefix on NextMap lets the later "*RETURN" destination strip it and reload the
          // map that was left.
          map.NextMap = "*" + game.CurrentMap.MapFilename;
          ChangeScene(map);
        }
        if (mapName.Equals("*TOWNRETURN"))
        {
          GameMap map = new GameMap("townreturn.txt", 1);
          map.NextMap = "*" + game.CurrentMap.MapFilename;
          ChangeScene(map);
        }
        if (mapName.Equals("*RETURN"))
        {
          // Door 100 is used as the arrival door on the map returned to; the map is rebuilt from
          // its file, so its earlier state is not kept.
          GameMap map = new GameMap(game.CurrentMap.NextMap.Substring(1), 100);
          ChangeScene(map);
        }
        if (mapName.Equals("*END"))
        {
          game.CurrentMap.HandleEndingDoor();
        }
        return;
      }
      GameMap newScene = new GameMap(mapName + ".txt", doorID);
      ChangeScene(newScene);
    }

    /// <summary>
    /// Change the scene based on the map name and door that will be entered
    /// </summary>
    /// <param name="mapName"></param>
    /// <param name="doorID"></param>
    public void ChangeScene(string mapName, Direction enterDirection, float position)
    {
      GameMap newScene = new GameMap(mapName + ".txt", enterDirection, position);
      ChangeScene(newScene);
    }

    /// <summary>
    /// Return from dialog scene to last scene
    /// </summary>
    public void ReturnToScene()
    {
      if (transState == TransState.Dialog)
      {
        // Music stays paused when returning to a Menu scene.
        if (!(curScene is Menu) && currentSong != null) currentSong.SetPaused(false);
        transState = TransState.Showing;
      }
      else
      {
        // Outside a dialog, returning reloads the current map with a full fade.
        ChangeScene(game.CurrentMap);
      }
    }

    public void PauseCurrentSong(bool value)
    {
      if (currentSong != null) currentSong.SetPaused(value);
    }
    #endregion

    #region audio interface
    /// <summary>
    /// Play the specified audio sample
    /// </summary>
    public void PlaySoundAndLock(SoundEffects sound)
    {
      // Stopping first restarts the sample from the beginning if it is already playing.
      StopSound(sound);
      PlaySound(sound);
      // 60 frames is one second of locked screen at 60 updates per second.
      lockTimer = 60;
    }

    /// <summary>
    /// Play the specified audio sample
    /// </summary>
    public void PlaySound(SoundEffects sound)
    {
      int index = (int)sound;
      // Only negative indexes are rejected; Nothing and values past the array are not checked
      // here.
      if (index < 0) return;
      sounds[index].Play();
    }

    /// <summary>
    /// Stop the specified audio sample
    /// </summary>
    public void StopSound(SoundEffects sound)
    {
      int index = (int)sound;
      if (index < 0) return;
      sounds[index].Stop();
    }

    public void PlayJunglefallMusic()
    {
      currentSong.Interrupt(Songs.JungleFall);
    }

    /// <summary>
    /// Start a new song looping if applicable
    /// </summary>
    /// <param name="song"></param>
    public void PlayMusic(Songs song)
    {
      PlayMusic(song, true);
    }

    public void PlayMusic(Songs song, bool loop)
    {
      if (!enableMusic) return;
      
      // Stop the current song if there is one
      if (currentSong != null)
      {
        // Asking for the song already playing does not restart it.
        if (song == currentSong.Song) return;
        currentSong.Stop();
        currentSong.Dispose();
      }
      if (song == Songs.None)
      {
        currentSong = null;
        return;
      }
      // Create the new song
      if (loop)
      {
        double start = 0, end = 0;
        // Loop points are read from a "Name=a,b" line; the first value becomes the end and the
        // second the start of the loop.
        string s = ReadTextFileLine("Info.musicinfo.txt", song.ToString(), true);
        string[] data = s.Split(',');
        NumberFormatInfo nfi = new NumberFormatInfo();
        // A fixed "." separator keeps the numbers readable on systems whose culture uses a comma
        // for decimals.
        nfi.NumberDecimalSeparator = ".";

        start = double.Parse(data[1], nfi);
        end = double.Parse(data[0], nfi);

        currentSong = new Music(song, end, start);
      }
      else
      {
        currentSong = new Music(song, 0, 0);
      }
    }

    /// <summary>
    /// Pause or unpause the current song if there is one.
    /// </summary>
    /// <param name="paused"></param>
    public void SetMusicPaused(bool paused)
    {
      // SetMusicPaused expects a current song when music is enabled; with none it throws.
      if (!enableMusic) return;
      currentSong.SetPaused(paused);
    }


    public void SetKeyMapping(GameKey gameKey, int value)
    {
      keyMap[(int)gameKey] = value;
    }

    public int GetKeyMapping(GameKey gameKey)
    {
      return keyMap[(int)gameKey];
    }

    #endregion

    #region keyboard and mouse routines
    private void ReadInput()
    {
      // go through keyboard data
      if (this.curKeyState == 1) this.curKeyState = 0;
      else                       this.curKeyState = 1;
      
      // clear out the current key states
      for (int i = 0; i < 256; i++) this.keyStates[i, this.curKeyState] = false;

      // add all pressed keys
      Key[] keys = this.keyboardDevice.GetPressedKeys();
      foreach (Key key in keys)
      {
        keyStates[(int)key, this.curKeyState] = true;
      }

      // Go through mouse events
      MouseState mState = this.mouseDevice.CurrentMouseState;
      this.mouseButtonState = mState.GetMouseButtons();
      System.Drawing.Point previousPosition = this.mousePosition;

      // The cursor comes from Windows, not DirectInput, made relative to the window's outer
      // corner, so it includes the border and title bar.
      this.mousePosition = System.Windows.Forms.Cursor.Position;
      this.mousePosition.X -= this.gameWindow.Location.X;
      this.mousePosition.Y -= this.gameWindow.Location.Y;

      leftClick = this.mouseButtonState[0] != 0;
      rightClick = this.mouseButtonState[1] != 0;
      // Compares with the position saved before the update, so mouseMoved is true for exactly the
      // frames in which the cursor changed.
      mouseMoved = previousPosition.X != this.mousePosition.X || previousPosition.Y != this.mousePosition.Y;

      if (mouseDelay > 0) mouseDelay--;
    }

    /// <summary>
    /// Get the corresponding key name
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public string KeyToName(int key)
    {
      Microsoft.DirectX.DirectInput.Key k = (Microsoft.DirectX.DirectInput.Key)key;
      return k.ToString().ToUpper();
    }

    /// <summary>
    /// Convert a given string into the corresponding integer key value
    /// </summary>
    /// <param name="keyName"></param>
    /// <returns></returns>
    public int NameToKey(string keyName)
    {
      // The name must match a DirectInput Key member exactly, case included; an unknown name
      // throws.
      return (int)Enum.Parse(typeof(Microsoft.DirectX.DirectInput.Key), keyName);
    }


    /// <summary>
    /// Returns true during the first reading that a button is pressed
    /// </summary>
    /// <param name="key"></param>
    public bool KeyPressed(GameKey key)
    {
      // True only when the key is down this frame and was up the frame before, so holding a key
      // reports it once.
      if (curKeyState == 0) return (keyStates[keyMap[(int)key], 0] == true && keyStates[keyMap[(int)key], 1] == false);
      else                  return (keyStates[keyMap[(int)key], 1] == true && keyStates[keyMap[(int)key], 0] == false);
    }

    /// <summary>
    /// Returns true during the first reading that a button is pressed
    /// </summary>
    /// <param name="key"></param>
    public bool KeyPressed(int key)
    {
      if (curKeyState == 0) return (keyStates[key, 0] == true && keyStates[key, 1] == false);
      else                  return (keyStates[key, 1] == true && keyStates[key, 0] == false);
    }

    /// <summary>
    /// Returns true during the first reading that a button is pressed
    /// </summary>
    /// <param name="key"></param>
    public bool KeyPressed(string keyName)
    {
      return KeyPressed(NameToKey(keyName));
    }

    /// <summary>
    /// Returns true during the first reading that a button is pressed
    /// </summary>
    /// <param name="key"></param>
    public bool KeyDown(string keyName)
    {
      return KeyDown(NameToKey(keyName));
    }

    /// <summary>
    /// Returns true as long as the button is held down
    /// </summary>
    /// <param name="key"></param>
    public bool KeyDown(GameKey key)
    {
      return keyStates[keyMap[(int)key], curKeyState];
    }

    private bool KeyDown(int key)
    {
      return keyStates[key, curKeyState];
    }

    /// <summary>
    /// Returns true as long as the button hasn't been pressed
    /// </summary>
    /// <param name="key"></param>
    public bool KeyUp(GameKey key)
    {
      return keyStates[keyMap[(int)key], curKeyState] == false;
    }

    /// <summary>
    /// Returns true during the first reading that a button hasn't neen pressed
    /// after once being down.
    /// </summary>
    /// <param name="key"></param>
    public bool KeyReleased(GameKey key)
    {
      if (curKeyState == 0) return (keyStates[keyMap[(int)key], 0] == false && keyStates[keyMap[(int)key], 1] == true);
      else                  return (keyStates[keyMap[(int)key], 1] == false && keyStates[keyMap[(int)key], 0] == true);
    }

    /// <summary>
    /// Returns the first key number that was pressed down.
    /// If no key pressed, returns zero.
    /// </summary>
    /// <returns></returns>
    public int GetFirstPressedKey()
    {
      for (int j = 0; j < 256; j++)
      {
        // Scan codes run in order from 0, so with several new keys the lowest one wins; 0 doubles
        // as "none".
        if (KeyPressed(j)) return j;
      }
      return 0;
    }


    /// <summary>
    /// Check if a mouse button is pressed
    /// </summary>
    /// <param name="button"></param>
    /// <returns></returns>
    public bool MousePressed(int button)
    {
      // button 0 is left and 1 is right, as used in ReadInput.
      return this.mouseButtonState[button] != 0;
    }

    /// <summary>
    /// Check if the user has moved the mouse in this frame
    /// </summary>
    /// <returns></returns>
    public bool MouseMoved()
    {
      return this.mouseMoved;
    }

    /// <summary>
    /// Reverse the key states on the specified key
    /// </summary>
    /// <param name="key"></param>
    public void EraseKey(int key)
    {
      // Clearing both frames hides the key until it is released and pressed again, so one press is
      // not handled twice.
      this.keyStates[key, 0] = false;
      this.keyStates[key, 1] = false;
    }
    #endregion

    #region special engine routines

    /// <summary>
    /// Shut down the engine and quit the game
    /// </summary>
    public void Quit(string message)
    {
      DisposeRenderDevice();
      this.running = false;
      // The window is disposed before Close, so Close acts on a disposed form; running is already
      // false so the closing handler lets it go.
      this.gameWindow.Dispose();
      this.gameWindow.Close();
      System.Windows.Forms.MessageBox.Show(message);
    }

    /// <summary>
    /// Shut down the engine and quit the game
    /// </summary>
    public void Quit()
    {
      DisposeRenderDevice();
      this.running = false;
      this.gameWindow.Dispose();
      this.gameWindow.Close();
    }
    #endregion

    #region private helpers
    /// <summary>
    /// Get the rendering device
    /// </summary>
    /// <returns></returns>
    public Device GetRenderDevice()
    {
      return this.renderDevice;
    }

    /// <summary>
    /// Remove any textures that match the dispose policy.
    /// Specify None to remove all textures.
    /// </summary>
    /// <param name="disposeType"></param>
    private void DisposeTextures(TextureDisposePolicy disposeType)
    {
      foreach (string key in textureDisposePolicies.Keys)
      {
        // Policies are compared by their integer values: every texture whose policy is at or above
        // the given one is dropped. The policy entries stay, which GetTexture handles on reload.
        if ((int)textureDisposePolicies[key] >= (int)disposeType) textureCollection.Remove(key);
      }
    }


    /// <summary>
    /// Read text file. Tells you exactly what went wrong
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    public static string[] ReadTextFile(string filename, bool fromResource, bool isEncrypted)
    {
      // The isEncrypted argument is always overwritten with false, so no caller's value has any
      // effect.
      isEncrypted = false;

      Stream stream = null;
      StreamReader reader = null;
      List<string> lines = new List<string>();
      try
      {
        if (fromResource)
        {
          stream = Framework.GetResourceStream(filename);
        }
        else
        {
          stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
        }
        reader = new StreamReader(stream);

        string line = reader.ReadLine();
        while (line != null)
        {
          lines.Add(line);
          line = reader.ReadLine();
        }
        return lines.ToArray();
      }
      catch (IOException e)
      {
        // Only IO errors are caught here; other exceptions reach the caller. Quit goes through the
        // static Framework, which is null before InitEngine.
        MessageBox.Show(e.Message);
        MessageBox.Show("Could not read file: " + filename);
        if (Framework != null) Framework.Quit();
        return null;
      }
      finally
      {
        if (reader != null) reader.Close();
        if (stream != null) stream.Close();
      }
    }

    /// <summary>
    /// Read specific information from a text file (in key=value format)
    /// Returns null if value not found
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="lineName"></param>
    /// <returns></returns>
    public static string ReadTextFileLine(string filename, string lineName, bool isEncrypted)
    {
      isEncrypted = false;

      Stream stream = null;
      StreamReader reader = null;
      try
      {
        stream = Framework.GetResourceStream(filename);
        reader = new StreamReader(stream);
        string line = reader.ReadLine();
        while (line != null)
        {
          string[] lineVals = line.Split('=');
          // A line is split on every "=", so only the text up to a second "=" is returned; a line
          // with no "=" that matches throws and is caught below.
          if (lineVals[0].Equals(lineName)) return lineVals[1];

          line = reader.ReadLine();
        }
        // A missing key gives "" while other read errors give null, so callers can tell the two
        // apart.
        return "";
      }
      catch (System.IO.FileNotFoundException e)
      {
        MessageBox.Show("Error: Could not locate file " + e.FileName + ".");
        Framework.Quit();
        return "";
      }
      catch
      {
        return null;
      }
      finally
      {
        if (reader != null) reader.Close();
        if (stream != null) stream.Close();
      }
    }


    public static string[] GetSaveFileSegment(string[] lines, string tag, int fromIndex)
    {
      string begin = "BEGIN " + tag;
      string end   = "END " + tag;

      int first = -1;
      int last  = -1;
      // Scanning stops at the first END after BEGIN. Without a matching pair the segment is empty.
      for (int i = fromIndex; i < lines.Length && last == -1; i++)
      {
        if (first == -1 && lines[i].Equals(begin))
        {
          first = i;
        }
        if (first > -1 && lines[i].Equals(end))
        {
          last = i;
        }
      }

      if (last == -1) return new string[0];
      string[] seg = new string[last - first + 1];
      // The segment includes both the BEGIN and END lines.
      for (int i = first; i < last + 1; i++) seg[i - first] = lines[i];

      return seg;
    }

    /// <summary>
    /// Save user configuration to file
    /// </summary>
    public void SaveConfig()
    {
      // Open in create file mode
      FileStream fs = new FileStream("config.txt", FileMode.Create, FileAccess.Write);
      StreamWriter sw = new StreamWriter(fs);
      
      // save each number to a line
      sw.WriteLine(GetKeyMapping(GameKey.Up).ToString());
      sw.WriteLine(GetKeyMapping(GameKey.Down).ToString());
      sw.WriteLine(GetKeyMapping(GameKey.Left).ToString());
      sw.WriteLine(GetKeyMapping(GameKey.Right).ToString());
      sw.WriteLine(GetKeyMapping(GameKey.Attack).ToString());
      sw.WriteLine(GetKeyMapping(GameKey.Jump).ToString());
      sw.WriteLine(GetKeyMapping(GameKey.Start).ToString());

      sw.Close();
      fs.Close();
    }

    /// <summary>
    /// Load user configuration from file
    /// </summary>
    private void LoadConfig()
    {
      FileStream fs = null;
      StreamReader sr = null;
      int key = 0;

      try
      {
        // Open in only read mode
        fs = new FileStream("config.txt", FileMode.Open, FileAccess.Read);
        sr = new StreamReader(fs);

        // A 0 keeps the default binding; any nonzero value replaces it, up to the point where
        // parsing fails.
        key = int.Parse(sr.ReadLine()); if (key != 0) keyMap[(int)GameKey.Up] = key; 
        key = int.Parse(sr.ReadLine()); if (key != 0) keyMap[(int)GameKey.Down] = key;
        key = int.Parse(sr.ReadLine()); if (key != 0) keyMap[(int)GameKey.Left] = key;
        key = int.Parse(sr.ReadLine()); if (key != 0) keyMap[(int)GameKey.Right] = key;
        key = int.Parse(sr.ReadLine()); if (key != 0) keyMap[(int)GameKey.Attack] = key;
        key = int.Parse(sr.ReadLine()); if (key != 0) keyMap[(int)GameKey.Jump] = key;
        key = int.Parse(sr.ReadLine()); if (key != 0) keyMap[(int)GameKey.Start] = key;
      }
      catch
      {
        // no file found or corrupted, use defaults
      }
      finally
      {
        if (sr != null) sr.Close();
        if (fs != null) fs.Close();
      }
    }

    public Stream GetResourceStream(string resourceName)
    {
      return GetResourceStream(resourceName, false);
    }

    public Stream GetResourceStream(string resourceName, bool isFullString)
    {
      // Short names get the assembly's resource prefix, e.g. "Info.musicinfo.txt" becomes
      // "DragonTrap.Resources.Info.musicinfo.txt".
      if (!isFullString) resourceName = "DragonTrap.Resources." + resourceName;
      
      // First look for file 
      Stream stream = assembly.GetManifestResourceStream(resourceName);
      if (stream == null)
      {
        MessageBox.Show("Can not locate resource: " + resourceName);
        // A missing resource ends the game; the null return is still passed to the caller, which
        // must not use it.
        Quit();
        return null;
      }
      return stream;
    }

    public string GetMapFolder()
    {
      return UsingExternalMaps ? externalMapFolder + "\\" : Utility.FindMediaFile("\\..\\..\\Resources\\Maps\\");
    }
    #endregion
  }
}
