/*
 * A power-up that, when collected, sets the level's ScaleTimeRemaining to 20. While that value
 * stays positive, Orbiter.Update multiplies each orbiter's scale by the level's ScaleFactor and
 * restores the scale afterward.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace ROILibrary
{
    class InflatePowerUp : PowerUp
    {
        #region Constructor(s)
        public InflatePowerUp(Texture2D texture, float scale, Vector2? center, Sprite target)
            : base(texture, scale, center, target)
        {
            animationKeys = new Dictionary<string, string>();
            animationKeys.Add("DESTRUCTION", "inflate"+powerInstances);
            GameLevel.getInstance().cam.AddAnimation(animationKeys["DESTRUCTION"], "xl_targets", new XELibrary.CelCount(4, 4), 8, false);
        }

        public InflatePowerUp(Texture2D texture, Sprite target)
            : this(texture, 1, Vector2.Zero, target)
        {
        }
        #endregion

        #region Destroy
        public override void Destroy()
        {
            base.Destroy();
            // This overwrites the remaining time, so a repeat collection restarts it at 20 rather
            // than adding to it.
            GameLevel.getInstance().ScaleTimeRemaining = 20;
        }
        #endregion
    }
}
