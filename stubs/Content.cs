// Stand-in for XNA Game Studio 3.1 (Microsoft.Xna.Framework.Content): loads the placeholder files
// themselves, not built .xnb files. Only the members this project calls are here.
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public class ContentManager
    {
        private string rootDirectory = "";
        private Dictionary<string, object> loaded = new Dictionary<string, object>();

        /// <summary>
        /// The placeholder files need no graphics device, so no service is asked for.
        /// </summary>
        public ContentManager(IServiceProvider serviceProvider)
        {
        }

        public string RootDirectory { get { return rootDirectory; } set { rootDirectory = value; } }

        /// <summary>
        /// Loads an asset once and then gives it from the cache. The name is resolved against the
        /// program's folder and RootDirectory, with backslashes as folder separators: a Texture2D
        /// from a .png file, a SpriteFont from a .spritefont file, a string from a .txt file.
        /// </summary>
        public T Load<T>(string assetName)
        {
            object asset;
            if (loaded.TryGetValue(assetName, out asset))
                return (T)asset;
            string path = Path.Combine(AppContext.BaseDirectory, rootDirectory, assetName).Replace('\\', Path.DirectorySeparatorChar);
            try
            {
                if (typeof(T) == typeof(Texture2D))
                    asset = new Texture2D(assetName, File.ReadAllBytes(path + ".png"));
                else if (typeof(T) == typeof(SpriteFont))
                    asset = new SpriteFont(path + ".spritefont");
                else if (typeof(T) == typeof(string))
                    asset = File.ReadAllText(path + ".txt");
                else
                    throw new ContentLoadException("No loader for " + typeof(T).Name + ".", null);
            }
            catch (IOException e)
            {
                throw new ContentLoadException("Cannot load " + assetName + ".", e);
            }
            loaded[assetName] = asset;
            return (T)asset;
        }
    }
}
