using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ROILibrary
{
    /// <summary>
    /// The common contract for drawable game objects that move each frame and can be hit.
    /// </summary>
    public interface ISprite
    {
        /// <summary>
        /// Determines whether the sprite has collided with the passed in sprite
        /// </summary>
        /// <param name="otherSprite">The sprite to test for collision</param>
        /// <returns>A boolean value indicating whether to sprites have collided</returns>
        bool CollidesWith(Sprite otherSprite);

        /// <summary>
        /// Update Sprite based on velocity and collisionDistance
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="viewport"></param>
        void Update(GameTime gameTime, Viewport viewport);
    }
}
