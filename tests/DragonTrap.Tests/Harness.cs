using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DragonTrap.Tests
{
    /// <summary>
    /// Starts the engine as StartGame does and runs its loop one frame at a time.
    /// </summary>
    static partial class Harness
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Call(object target, string method, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            return type.GetMethod(method, Any, null, Array.ConvertAll(args, a => a.GetType()), null)
                .Invoke(target is Type ? null : target, args);
        }

        public static object Get(object target, string field)
        {
            Type type = target as Type ?? target.GetType();
            for (; type != null; type = type.BaseType)
            {
                FieldInfo f = type.GetField(field, Any);
                if (f != null) return f.GetValue(target is Type ? null : target);
            }
            throw new MissingFieldException(field);
        }

        public static void Set(object target, string field, object value)
        {
            Type type = target.GetType();
            for (; type != null; type = type.BaseType)
            {
                FieldInfo f = type.GetField(field, Any);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(field);
        }

        /// <summary>
        /// The engine after InitEngine, at the first scene the game loop asks for.
        /// </summary>
        public static GameEngine Start(bool fullscreen = false, bool doubleSize = false, string customMap = "")
        {
            WatchMessageBoxes();
            GameEngine engine = new GameEngine(fullscreen, doubleSize, customMap);
            Call(engine, "InitEngine");
            GameEngine.Game.GotoSpecialScene(SpecialScenes.Init);
            return engine;
        }

        public static void Frames(this GameEngine engine, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Call(engine, "OnFrameMove");
                Call(engine, "OnFrameRender");
            }
        }

        public static Scene Scene(this GameEngine engine)
        {
            return (Scene)Get(engine, "curScene");
        }

        public static Form Window(this GameEngine engine)
        {
            return (Form)Get(engine, "gameWindow");
        }

        /// <summary>
        /// Runs frames until a T is the current scene and shown, at most limit frames.
        /// </summary>
        public static T RunUntil<T>(this GameEngine engine, int limit = 600) where T : Scene
        {
            for (int i = 0; i < limit && !(engine.Scene() is T && Get(engine, "transState").Equals(TransState.Showing)); i++) engine.Frames(1);
            Assert.IsType<T>(engine.Scene());
            return (T)engine.Scene();
        }

        /// <summary>
        /// Holds the key down in the game window for one frame, then lets it go.
        /// </summary>
        public static void Press(this GameEngine engine, Keys key, int frames = 1)
        {
            engine.KeyDown(key);
            engine.Frames(frames);
            engine.KeyUp(key);
            engine.Frames(1);
        }

        public static void KeyDown(this GameEngine engine, Keys key)
        {
            Call(engine.Window(), "OnKeyDown", new KeyEventArgs(key));
        }

        public static void KeyUp(this GameEngine engine, Keys key)
        {
            Call(engine.Window(), "OnKeyUp", new KeyEventArgs(key));
        }

        public static void Stop(this GameEngine engine)
        {
            engine.Quit();
            watcher.Stop();
        }

        /// <summary>
        /// The texts of the message boxes the game showed since the last Start; each is closed
        /// as soon as it shows, so that no test waits on one.
        /// </summary>
        public static readonly System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();
        private static Timer watcher;

        public static void WatchMessageBoxes()
        {
            Messages.Clear();
            if (watcher != null) watcher.Dispose();
            watcher = new Timer { Interval = 50 };
            watcher.Tick += (s, e) =>
            {
                foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
                {
                    if (!f.GetType().Name.Contains("MessageBox")) continue;
                    Messages.Add((string)Get(f, "msgbox_text"));
                    f.Close();
                }
            };
            watcher.Start();
        }
    }
}
