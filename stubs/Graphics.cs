// Stand-in for XNA Game Studio 3.1 (Microsoft.Xna.Framework.Graphics): no renderer, only a record of
// what each frame draws, which Game.Run prints for the input line "screen". Only the members this
// project calls are here.
using System.Globalization;
using System.Xml.Linq;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode
    {
        AlphaBlend,
        Additive
    }

    public enum SpriteSortMode
    {
        BackToFront,
        FrontToBack
    }

    public enum SaveStateMode
    {
        None,
        SaveState
    }

    public enum SpriteEffects
    {
        None
    }

    public struct Color
    {
        public float R, G, B, A;

        public Color(float r, float g, float b, float a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public static Color White { get { return new Color(1, 1, 1, 1); } }
        public static Color Black { get { return new Color(0, 0, 0, 1); } }
    }

    public struct Viewport
    {
        public int Width;
        public int Height;

        /// <summary>
        /// There is no television edge to keep clear of, so the whole viewport is safe.
        /// </summary>
        public Rectangle TitleSafeArea { get { return new Rectangle(0, 0, Width, Height); } }
    }

    public class Texture2D
    {
        private string name;
        private int width;
        private int height;

        /// <summary>
        /// Reads the size from the PNG header: width and height are the first two big-endian
        /// numbers after the 8-byte signature and the IHDR chunk's length and type.
        /// </summary>
        internal Texture2D(string name, byte[] png)
        {
            if (png.Length < 24 || png[1] != 'P' || png[2] != 'N' || png[3] != 'G')
                throw new InvalidDataException(name + " is not a PNG file.");
            this.name = name;
            width = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
            height = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
        }

        public string Name { get { return name; } }
        public int Width { get { return width; } }
        public int Height { get { return height; } }
    }

    /// <summary>
    /// A font whose every character is half its Size wide and whose lines are Size high.
    /// </summary>
    public class SpriteFont
    {
        private float size;

        internal SpriteFont(string spriteFontFile)
        {
            size = float.Parse(XDocument.Load(spriteFontFile).Descendants("Size").First().Value, CultureInfo.InvariantCulture);
        }

        public Vector2 MeasureString(string text)
        {
            string[] lines = text.Split('\n');
            return new Vector2(lines.Max(line => line.Length) * size / 2, lines.Length * size);
        }
    }

    public class GraphicsDevice
    {
        private Viewport viewport;
        // What was drawn since the last Clear: a texture's asset name or a quoted string, with
        // the position it was drawn at.
        private List<KeyValuePair<string, Vector2>> drawn = new List<KeyValuePair<string, Vector2>>();

        internal GraphicsDevice(int width, int height)
        {
            viewport.Width = width;
            viewport.Height = height;
        }

        public Viewport Viewport { get { return viewport; } }

        public void Clear(Color color)
        {
            drawn.Clear();
        }

        internal void Record(string what, Vector2 position)
        {
            drawn.Add(new KeyValuePair<string, Vector2>(what, position));
        }

        internal void Print(TextWriter writer)
        {
            foreach (KeyValuePair<string, Vector2> item in drawn)
                writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} at {1:0.#},{2:0.#}", item.Key, item.Value.X, item.Value.Y));
        }
    }

    public class SpriteBatch
    {
        private GraphicsDevice graphicsDevice;
        private bool begun;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            this.graphicsDevice = graphicsDevice;
        }

        public void Begin()
        {
            if (begun)
                throw new InvalidOperationException("Begin cannot be called again until End has been called.");
            begun = true;
        }

        /// <summary>
        /// Nothing is rendered, so the modes change nothing; drawings are kept in call order.
        /// </summary>
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        {
            Begin();
        }

        public void End()
        {
            if (!begun)
                throw new InvalidOperationException("Begin must be called before End.");
            begun = false;
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color,
            float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            Record(texture.Name, position);
        }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color,
            float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth)
        {
            Record(texture.Name, position);
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color,
            float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            Record("\"" + text + "\"", position);
        }

        private void Record(string what, Vector2 position)
        {
            if (!begun)
                throw new InvalidOperationException("Begin must be called before Draw.");
            graphicsDevice.Record(what, position);
        }
    }
}
