// Stand-in for Managed DirectX's DirectInput: the keyboard reports the keys held down in the
// application's windows as DirectInput scan codes, the mouse reports its buttons.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectInput
{
  [Flags] public enum CooperativeLevelFlags { Exclusive = 1, NonExclusive = 2, Foreground = 4, Background = 8 }

  /// <summary>
  /// Keyboard scan codes, one name a value.
  /// </summary>
  public enum Key
  {
    Escape = 1, D1 = 2, D2 = 3, D3 = 4, D4 = 5, D5 = 6, D6 = 7, D7 = 8, D8 = 9, D9 = 10, D0 = 11,
    Minus = 12, Equals = 13, BackSpace = 14, Tab = 15,
    Q = 16, W = 17, E = 18, R = 19, T = 20, Y = 21, U = 22, I = 23, O = 24, P = 25,
    LeftBracket = 26, RightBracket = 27, Return = 28, LeftControl = 29,
    A = 30, S = 31, D = 32, F = 33, G = 34, H = 35, J = 36, K = 37, L = 38,
    SemiColon = 39, Apostrophe = 40, Grave = 41, LeftShift = 42, BackSlash = 43,
    Z = 44, X = 45, C = 46, V = 47, B = 48, N = 49, M = 50,
    Comma = 51, Period = 52, Slash = 53, RightShift = 54, NumPadStar = 55, LeftAlt = 56, Space = 57, CapsLock = 58,
    F1 = 59, F2 = 60, F3 = 61, F4 = 62, F5 = 63, F6 = 64, F7 = 65, F8 = 66, F9 = 67, F10 = 68,
    NumLock = 69, Scroll = 70, NumPad7 = 71, NumPad8 = 72, NumPad9 = 73, NumPadMinus = 74,
    NumPad4 = 75, NumPad5 = 76, NumPad6 = 77, NumPadPlus = 78, NumPad1 = 79, NumPad2 = 80, NumPad3 = 81,
    NumPad0 = 82, NumPadPeriod = 83, F11 = 87, F12 = 88,
    NumPadEnter = 156, RightControl = 157, NumPadSlash = 181, RightAlt = 184, Pause = 197,
    Home = 199, UpArrow = 200, PageUp = 201, LeftArrow = 203, RightArrow = 205, End = 207,
    DownArrow = 208, PageDown = 209, Insert = 210, Delete = 211, LeftWindows = 219, RightWindows = 220, Apps = 221
  }

  public enum SystemGuid { Keyboard, Mouse }

  public struct MouseState
  {
    private byte[] buttons;

    internal MouseState(MouseButtons held)
    {
      buttons = new byte[8];
      if ((held & MouseButtons.Left) != 0) buttons[0] = 0x80;
      if ((held & MouseButtons.Right) != 0) buttons[1] = 0x80;
      if ((held & MouseButtons.Middle) != 0) buttons[2] = 0x80;
    }

    public byte[] GetMouseButtons() { return buttons; }
  }

  public class Device : IDisposable
  {
    private readonly SystemGuid kind;
    private Control window;
    private bool background;
    private readonly HashSet<Form> watched = new HashSet<Form>();
    private readonly HashSet<Key> held = new HashSet<Key>();
    private readonly HashSet<Key> tapped = new HashSet<Key>();

    public Device(SystemGuid deviceGuid)
    {
      kind = deviceGuid;
    }

    public void SetCooperativeLevel(Control control, CooperativeLevelFlags flags)
    {
      window = control;
      background = (flags & CooperativeLevelFlags.Background) != 0;
    }

    public void Acquire()
    {
      if (kind == SystemGuid.Keyboard) Watch(window as Form ?? window.FindForm());
    }

    /// <summary>
    /// Does nothing here, so keys go on being gathered; DirectInput stops reporting the device
    /// until Acquire.
    /// </summary>
    public void Unacquire() { }

    /// <summary>
    /// Keys held down, or pressed since the last call: in the cooperative window, and with
    /// Background in any window of the application.
    /// </summary>
    public Key[] GetPressedKeys()
    {
      if (background)
        foreach (Form f in Application.OpenForms) Watch(f);
      tapped.UnionWith(held);
      Key[] keys = new Key[tapped.Count];
      tapped.CopyTo(keys);
      tapped.Clear();
      return keys;
    }

    public MouseState CurrentMouseState
    {
      get { return new MouseState(Control.MouseButtons); }
    }

    private void Watch(Form form)
    {
      if (form == null || !watched.Add(form)) return;
      form.KeyPreview = true;
      form.KeyDown += (s, e) => { Key k; if (ScanCode(e.KeyCode, out k)) { held.Add(k); tapped.Add(k); } };
      form.KeyUp += (s, e) => { Key k; if (ScanCode(e.KeyCode, out k)) held.Remove(k); };
      form.Deactivate += (s, e) => held.Clear();
      form.Disposed += (s, e) => watched.Remove(form);
    }

    /// <summary>
    /// Windows Forms gives ShiftKey, ControlKey and Menu for both sides, so the right-hand Shift,
    /// Ctrl and Alt read as the left ones; DirectInput tells the two sides apart.
    /// </summary>
    private static readonly Dictionary<Keys, Key> Codes = new Dictionary<Keys, Key>
    {
      { Keys.Escape, Key.Escape }, { Keys.OemMinus, Key.Minus }, { Keys.Oemplus, Key.Equals },
      { Keys.Back, Key.BackSpace }, { Keys.Tab, Key.Tab }, { Keys.OemOpenBrackets, Key.LeftBracket },
      { Keys.OemCloseBrackets, Key.RightBracket }, { Keys.Return, Key.Return },
      { Keys.ControlKey, Key.LeftControl }, { Keys.LControlKey, Key.LeftControl }, { Keys.RControlKey, Key.RightControl },
      { Keys.ShiftKey, Key.LeftShift }, { Keys.LShiftKey, Key.LeftShift }, { Keys.RShiftKey, Key.RightShift },
      { Keys.Menu, Key.LeftAlt }, { Keys.LMenu, Key.LeftAlt }, { Keys.RMenu, Key.RightAlt },
      { Keys.OemSemicolon, Key.SemiColon }, { Keys.OemQuotes, Key.Apostrophe }, { Keys.Oemtilde, Key.Grave },
      { Keys.OemPipe, Key.BackSlash }, { Keys.Oemcomma, Key.Comma }, { Keys.OemPeriod, Key.Period },
      { Keys.OemQuestion, Key.Slash }, { Keys.Multiply, Key.NumPadStar }, { Keys.Space, Key.Space },
      { Keys.CapsLock, Key.CapsLock }, { Keys.NumLock, Key.NumLock }, { Keys.Scroll, Key.Scroll },
      { Keys.Subtract, Key.NumPadMinus }, { Keys.Add, Key.NumPadPlus }, { Keys.Decimal, Key.NumPadPeriod },
      { Keys.Divide, Key.NumPadSlash }, { Keys.Pause, Key.Pause }, { Keys.Home, Key.Home },
      { Keys.Up, Key.UpArrow }, { Keys.PageUp, Key.PageUp }, { Keys.Left, Key.LeftArrow },
      { Keys.Right, Key.RightArrow }, { Keys.End, Key.End }, { Keys.Down, Key.DownArrow },
      { Keys.PageDown, Key.PageDown }, { Keys.Insert, Key.Insert }, { Keys.Delete, Key.Delete },
      { Keys.LWin, Key.LeftWindows }, { Keys.RWin, Key.RightWindows }, { Keys.Apps, Key.Apps },
      { Keys.F11, Key.F11 }, { Keys.F12, Key.F12 }
    };

    /// <summary>
    /// Letters, digits, F1-F10 and the numeric pad by their names; the rest from the table.
    /// </summary>
    private static bool ScanCode(Keys code, out Key key)
    {
      if (Codes.TryGetValue(code, out key)) return true;
      string name = code.ToString();
      if (code >= Keys.F1 && code <= Keys.F10) return Enum.TryParse(name, out key);
      if (code >= Keys.A && code <= Keys.Z) return Enum.TryParse(name, out key);
      if (code >= Keys.D0 && code <= Keys.D9) return Enum.TryParse(name, out key);
      if (code >= Keys.NumPad0 && code <= Keys.NumPad9) return Enum.TryParse(name, out key);
      return false;
    }

    public void Dispose() { }
  }
}
