// A stand-in for the XNA Framework 3.1: no window is opened.
using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public class Game : IDisposable
    {
        internal GraphicsDeviceManager graphics;
        bool exiting;

        public ContentManager Content { get; } = new ContentManager();
        public GraphicsDevice GraphicsDevice { get; private set; }
        public GameWindow Window { get; private set; }

        // Calls Update and Draw about 60 times a second until Exit has been called.
        public void Run()
        {
            Stopwatch clock = Stopwatch.StartNew();
            int width = graphics.PreferredBackBufferWidth, height = graphics.PreferredBackBufferHeight;
            graphics.GraphicsDevice = GraphicsDevice = new GraphicsDevice(width, height);
            Window = new GameWindow { ClientBounds = new Rectangle { Width = width, Height = height } };
            Initialize();

            // Each frame here calls Update once and Draw once and never catches up, while XNA's
            // fixed time step may run several Updates and skip Draws when running late.
            for (int frame = 1; !exiting; frame++)
            {
                GameTime time = new GameTime(clock.Elapsed);
                Update(time);
                Draw(time);
                TimeSpan wait = TimeSpan.FromSeconds(frame / 60.0) - clock.Elapsed;
                if (wait > TimeSpan.Zero)
                {
                    Thread.Sleep(wait);
                }
            }
            UnloadContent();
        }

        public void Exit()
        {
            exiting = true;
        }

        protected virtual void Initialize()
        {
            LoadContent();
        }

        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }
        protected virtual void Update(GameTime gameTime) { }
        protected virtual void Draw(GameTime gameTime) { }

        public void Dispose() { }
    }

    /// <summary>
    /// Only total real time is carried here, while XNA's GameTime also has game time and elapsed
    /// times.
    /// </summary>
    public class GameTime
    {
        public GameTime(TimeSpan totalRealTime)
        {
            TotalRealTime = totalRealTime;
        }

        public TimeSpan TotalRealTime { get; }
    }

    public class GameWindow
    {
        public Rectangle ClientBounds { get; internal set; }
    }

    public class GraphicsDeviceManager
    {
        public GraphicsDeviceManager(Game game)
        {
            game.graphics = this;
        }

        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
        public bool IsFullScreen { get; set; }
        public GraphicsDevice GraphicsDevice { get; internal set; }
    }

    public enum PlayerIndex { One }
}
