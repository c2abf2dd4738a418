#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace ROILibrary
{
    /// <summary>
    /// A Sprite represents an image that is displayed to the screen.  The sprite can have motion and
    /// its location and orientation can be customized.  
    /// </summary>
    public class Sprite : ISprite
    {
        #region Constructor(s)

        public Sprite(Texture2D texture)
            : this(texture, 1, Vector2.Zero, Vector2.Zero)
        {
        }

        /// <summary>
        /// When center is null the pivot is the texture's midpoint in unscaled texture pixels,
        /// which is the unit SpriteBatch.Draw expects for its origin.
        /// </summary>
        public Sprite(Texture2D texture, float scale, Vector2? center, Vector2? position)
        {
            this.texture = texture;
            this.scale = scale;
            // Width and Height are truncated to whole pixels once, here, and do not follow later
            // changes to scale.
            width = (int)(texture.Width *scale);
            height = (int)(texture.Height * scale);
            if (center.HasValue)
                centerOfRotation = (Vector2)center;
            else
                centerOfRotation = new Vector2(texture.Width, texture.Height) / 2;
            if (position.HasValue)
                this.position = (Vector2)position;
            else
                this.position = Vector2.Zero;
        }

        protected int width, height;
        /// <summary>
        /// The sprite's width and height, fixed at construction from the texture size and scale.
        /// </summary>
        public int Width { get { return width; } }
        public int Height { get { return height; } }

        /// <summary>
        /// The actual width and height of the underlying sprite image, based on the current scale.
        /// </summary>
        public float ScaledWidth { get { return texture == null ? width * scale : texture.Width * scale; } }
        public float ScaledHeight { get { return texture == null ? height * scale : texture.Height * scale; } }

        protected float scale;
        public float Scale { get { return scale; } }

        /// <summary>
        /// Whether or not the sprite is alive and active.  When a sprite is destroyed
        /// in the context of a game, its active property should be set to false.  Inactive 
        /// sprites are ignored and not updated during game play and are not displayed to the screen.
        /// </summary>
        protected bool active = true;
        public virtual bool IsActive { get { return active;} set {active= value; } }

        protected Vector2 position;
        protected bool destructible, destroyed;
        public Dictionary<string, string> animationKeys = new Dictionary<string, string>();

        public bool IsDestructible { get { return destructible; } set { destructible = value; } }

        /// <summary>
        /// The sprite's current rotation
        /// </summary>
        protected float rotation;
        public Vector2 Position { get { return position; } set { position = value; } }
        public float Rotation { get {   return rotation; } set {   rotation = value; } }

        /// <summary>
        /// The sprite's centerOfRotation, which is the point on the sprite that 
        /// it should pivot around.  This position is relative to the sprite and updates
        /// to the sprite's position as the sprite moves around.
        /// </summary>
        protected float z = 1f;
        protected Vector2 centerOfRotation;

        /// <summary>
        /// The texture to be used for the sprite
        /// </summary>
        protected Texture2D texture;
        public Texture2D Texture { get { return texture; } }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Draw the sprite to the screen it it is active.  The sprite is drawn using its sprite 
        /// batch, texutre, color, position, rotation and sprite effects which were provided
        /// in the constructor.
        /// </summary>
        /// <param name="gameTime">The current game time</param>
        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            Draw(gameTime, spriteBatch, Vector2.Zero);
        }

        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 positionOffset)
        {
            if(active)
                spriteBatch.Draw(
                    texture, 
                    position + positionOffset, 
                    null, 
                    Color.White, 
                    rotation, 
                    centerOfRotation,
                    scale, 
                    SpriteEffects.None, 
                    z
                );
            else
            {
                // An inactive sprite draws nothing unless Destroy marked it destroyed and it has a
                // destruction animation; a sprite deactivated any other way simply disappears.
                if (destroyed && animationKeys.ContainsKey("DESTRUCTION"))
                {
                    // The batch is ended and restarted with additive blending for the animation,
                    // then reopened with default settings, so the caller must have an open batch
                    // and any custom state it began with is lost.
                    spriteBatch.End();
                    spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.BackToFront, SaveStateMode.SaveState);
                    GameLevel.getInstance().cam.Draw(gameTime, animationKeys["DESTRUCTION"], spriteBatch,
                        position + positionOffset -
                        centerOfRotation * (64f/texture.Width));
                    spriteBatch.End();
                    spriteBatch.Begin();
                }
            }
        }
        /// <summary>
        /// Collision treats both sprites as circles whose diameters are their scaled widths and
        /// compares the centre distance to the sum of the radii; heights are ignored.
        /// </summary>
        public virtual bool CollidesWith(Sprite otherSprite)
        {
            if (active && otherSprite.active != false && ((ScaledWidth / 2 + otherSprite.ScaledWidth / 2) >= Vector2.Distance(position, otherSprite.position)))
                return true;
            return false;
        }

        /// <summary>
        /// Only destructible sprites react; otherwise Destroy leaves the sprite active and
        /// untouched.
        /// </summary>
        public virtual void Destroy()
        {
            if (destructible)
            {
                destroyed = true;
                active = false;
            }
        }

        /// <summary>
        /// Update the sprite.  Does nothing by default.
        /// </summary>
        public virtual void Update(GameTime gameTime, Viewport viewport)
        {
        }

        #endregion
    }
}
