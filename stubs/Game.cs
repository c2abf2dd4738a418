// Stand-in for XNA Game Studio 3.1 (Microsoft.Xna.Framework): the game loop, its components and its
// clock, with only the members this project calls. XNA cannot run here, so Run steps one frame at
// a time from typed pad input on standard input, as README.md describes.
using System.Collections.ObjectModel;
using System.Globalization;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }

    /// <summary>
    /// The time of one frame. Real time follows the frame clock, so a fast run is timed as if it
    /// were played.
    /// </summary>
    public class GameTime
    {
        private TimeSpan elapsedGameTime;
        private TimeSpan totalGameTime;

        internal GameTime(TimeSpan elapsedGameTime, TimeSpan totalGameTime)
        {
            this.elapsedGameTime = elapsedGameTime;
            this.totalGameTime = totalGameTime;
        }

        public TimeSpan ElapsedGameTime { get { return elapsedGameTime; } }
        public TimeSpan TotalGameTime { get { return totalGameTime; } }
        public TimeSpan TotalRealTime { get { return totalGameTime; } }
    }

    public class GameComponent
    {
        private Game game;

        public GameComponent(Game game)
        {
            this.game = game;
        }

        public Game Game { get { return game; } }

        public virtual void Initialize()
        {
        }

        public virtual void Update(GameTime gameTime)
        {
        }
    }

    public class GameComponentCollection : Collection<GameComponent>
    {
    }

    /// <summary>
    /// Nothing in the project adds a service, so the container answers none.
    /// </summary>
    public class GameServiceContainer : IServiceProvider
    {
        public object GetService(Type serviceType)
        {
            return null;
        }
    }

    public class GraphicsDeviceManager
    {
        private int preferredBackBufferWidth = 800;
        private int preferredBackBufferHeight = 600;
        private GraphicsDevice graphicsDevice;

        public GraphicsDeviceManager(Game game)
        {
            game.graphics = this;
        }

        public int PreferredBackBufferWidth { get { return preferredBackBufferWidth; } set { preferredBackBufferWidth = value; } }
        public int PreferredBackBufferHeight { get { return preferredBackBufferHeight; } set { preferredBackBufferHeight = value; } }
        public GraphicsDevice GraphicsDevice { get { return graphicsDevice; } }

        internal void CreateDevice()
        {
            graphicsDevice = new GraphicsDevice(preferredBackBufferWidth, preferredBackBufferHeight);
        }
    }

    public class Game : IDisposable
    {
        // XNA's fixed step: one sixtieth of a second.
        private static readonly TimeSpan frameTime = TimeSpan.FromTicks(166667);

        internal GraphicsDeviceManager graphics;
        private GameComponentCollection components = new GameComponentCollection();
        private GameServiceContainer services = new GameServiceContainer();
        private ContentManager content;
        private TimeSpan totalGameTime;
        private bool exiting;

        public Game()
        {
            content = new ContentManager(services);
        }

        public GameComponentCollection Components { get { return components; } }
        public GameServiceContainer Services { get { return services; } }
        public ContentManager Content { get { return content; } }
        public GraphicsDevice GraphicsDevice { get { return graphics.GraphicsDevice; } }

        /// <summary>
        /// Reads standard input a line at a time. "[N] [BUTTON ...]" holds the buttons on pad One
        /// for N frames (one by default); "screen" prints what the last frame drew. Runs until
        /// Exit or the end of input.
        /// </summary>
        public void Run()
        {
            graphics.CreateDevice();
            Initialize();
            string line;
            while (!exiting && (line = Console.In.ReadLine()) != null)
            {
                List<string> words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                if (words.Count == 1 && words[0] == "screen")
                {
                    GraphicsDevice.Print(Console.Out);
                    continue;
                }
                int frames = 1;
                if (words.Count > 0 && int.TryParse(words[0], NumberStyles.None, CultureInfo.InvariantCulture, out frames))
                    words.RemoveAt(0);
                else
                    frames = 1;
                try
                {
                    GamePad.Hold(words);
                }
                catch (ArgumentException e)
                {
                    Console.Error.WriteLine(e.Message);
                    continue;
                }
                for (int i = 0; i < frames && !exiting; i++)
                {
                    totalGameTime += frameTime;
                    GameTime gameTime = new GameTime(frameTime, totalGameTime);
                    Update(gameTime);
                    Draw(gameTime);
                }
            }
            UnloadContent();
        }

        public void Exit()
        {
            exiting = true;
        }

        /// <summary>
        /// Initializes the components in the order they were added, then loads content.
        /// </summary>
        protected virtual void Initialize()
        {
            foreach (GameComponent component in components)
                component.Initialize();
            LoadContent();
        }

        protected virtual void LoadContent()
        {
        }

        protected virtual void UnloadContent()
        {
        }

        /// <summary>
        /// Updates the components in the order they were added.
        /// </summary>
        protected virtual void Update(GameTime gameTime)
        {
            foreach (GameComponent component in components)
                component.Update(gameTime);
        }

        /// <summary>
        /// No component draws itself, so there is nothing to do here.
        /// </summary>
        protected virtual void Draw(GameTime gameTime)
        {
        }

        /// <summary>
        /// The stand-in holds nothing outside managed memory.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
