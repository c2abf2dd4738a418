#region File Description
//-----------------------------------------------------------------------------
// CelAnimationManager.cs
//-----------------------------------------------------------------------------
#endregion
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace XELibrary
{
    /// <summary>
    /// The grid of cels in an animation sheet.
    /// </summary>
    public class CelCount
    {
        private int numberOfColumns;
        private int numberOfRows;

        /// <summary>
        /// Constructor for CelCount.
        /// </summary>
        public CelCount(int numberOfColumns, int numberOfRows)
        {
            this.numberOfColumns = numberOfColumns;
            this.numberOfRows = numberOfRows;
        }

        public int NumberOfColumns
        {
            get { return numberOfColumns; }
        }

        public int NumberOfRows
        {
            get { return numberOfRows; }
        }
    }

    /// <summary>
    /// Keeps cel animations by key and draws the current cel of each.
    /// </summary>
    public class CelAnimationManager : GameComponent
    {
        /// <summary>
        /// One sheet, how fast it plays and how far it has played.
        /// </summary>
        private class CelAnimation
        {
            public Texture2D Texture;
            public CelCount CelCount;
            public int FramesPerSecond;
            public bool Loop;
            // Whether it has been drawn since it was added or reset.
            public bool Started;
            public TimeSpan ElapsedTime;
        }

        #region Fields
        private Dictionary<string, CelAnimation> animations = new Dictionary<string, CelAnimation>();
        private ContentManager content;
        private string contentPath;
        #endregion

        /// <summary>
        /// Constructor for CelAnimationManager; the sheets are loaded from contentPath.
        /// </summary>
        public CelAnimationManager(Game game, string contentPath)
            : base(game)
        {
            this.contentPath = contentPath;
            content = new ContentManager(game.Services);
        }

        /// <summary>
        /// Adds an animation, replacing any already under the same key, so a stage that is loaded
        /// again starts its animations over.
        /// </summary>
        public void AddAnimation(string animationKey, string textureName, CelCount celCount, int framesPerSecond, bool loop)
        {
            CelAnimation animation = new CelAnimation();
            animation.Texture = content.Load<Texture2D>(contentPath + "\\" + textureName);
            animation.CelCount = celCount;
            animation.FramesPerSecond = framesPerSecond;
            animation.Loop = loop;
            animations[animationKey] = animation;
        }

        /// <summary>
        /// Starts the animation over from its first cel the next time it is drawn.
        /// </summary>
        public void ResetAnimation(string animationKey)
        {
            animations[animationKey].Started = false;
        }

        /// <summary>
        /// Draws the current cel with its top-left corner at position. The first draw after the
        /// animation is added or reset shows the first cel; an animation that does not loop draws
        /// nothing once its cels have played.
        /// </summary>
        public void Draw(GameTime gameTime, string animationKey, SpriteBatch spriteBatch, Vector2 position)
        {
            CelAnimation animation = animations[animationKey];
            if (animation.Started)
                animation.ElapsedTime += gameTime.ElapsedGameTime;
            else
            {
                animation.Started = true;
                animation.ElapsedTime = TimeSpan.Zero;
            }

            int columns = animation.CelCount.NumberOfColumns;
            int celTotal = columns * animation.CelCount.NumberOfRows;
            int cel = (int)(animation.ElapsedTime.TotalSeconds * animation.FramesPerSecond);
            if (cel >= celTotal)
            {
                if (!animation.Loop)
                    return;
                cel %= celTotal;
            }

            int celWidth = animation.Texture.Width / columns;
            int celHeight = animation.Texture.Height / animation.CelCount.NumberOfRows;
            spriteBatch.Draw(animation.Texture, position,
                new Rectangle((cel % columns) * celWidth, (cel / columns) * celHeight, celWidth, celHeight),
                Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
        }
    }
}
