using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XELibrary;

namespace ROILibrary
{
    /// <summary>
    /// A bonus pickup whose destruction plays the shared "bonus" explosion and adds 5000 to the
    /// score.
    /// </summary>
    class RescuePowerUp : PowerUp
    {
        /// <summary>
        /// Initializes a new instance of the RescuePowerUp class
        /// </summary>
        public RescuePowerUp(Texture2D texture, float scale, Vector2? center, Sprite target) : base(texture, scale, center, target)
        {
            //The power up expolosion
            animationKeys = new System.Collections.Generic.Dictionary<string, string>();
            // The key takes powerInstances as a suffix so each instance registers its own
            // animation name with the animation manager; two instances with the same count would
            // share a key.
            animationKeys.Add("DESTRUCTION", "rescue" + powerInstances);
            // A 4 by 4 grid of cels played at 8 frames per second without looping.
            GameLevel.getInstance().cam.AddAnimation(animationKeys["DESTRUCTION"], "bonus", new CelCount(4, 4), 8, false);
        }

        /// <summary>
        /// Initializes a new instance of the RescuePowerUp class
        /// </summary>
        /// <param name="texture">The texture to draw</param>
        public RescuePowerUp(Texture2D texture, Sprite target) : this(texture, 1, Vector2.Zero, target) { }

        public override void Destroy()
        {
            base.Destroy();

            // The points are added after the base destruction has run.
            GameLevel.getInstance().Score += 5000;
        }
    }
}
