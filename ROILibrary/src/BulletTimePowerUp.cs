/*
 * A power-up whose collection through Destroy sets the level's BulletTimeRemaining to 20. Its
 * constructor first registers its own "DESTRUCTION" animation with the level's cam so Sprite.Draw
 * can play it once the power-up is destroyed.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ROILibrary;
#endregion

namespace ROILibrary
{
    class BulletTimePowerUp : PowerUp
    {
        #region Constructor(s)
        public BulletTimePowerUp(Texture2D texture, float scale, Vector2? center, Sprite target)
            : base(texture, scale, center, target)
        {
            animationKeys = new Dictionary<string, string>();
            animationKeys.Add("DESTRUCTION", "bullettime"+powerInstances);
            GameLevel.getInstance().cam.AddAnimation(animationKeys["DESTRUCTION"], "slow_mo", new XELibrary.CelCount(4, 4), 8, false);
        }

        public BulletTimePowerUp(Texture2D texture, Sprite target)
            : this(texture, 1, Vector2.Zero, target)
        {
        }
        #endregion

        #region Destroy
        public override void Destroy()
        {
            base.Destroy();
            // This assigns rather than adds, so collecting a second one while time remains
            // restarts the count at 20 instead of extending it.
            GameLevel.getInstance().BulletTimeRemaining = 20;
        }
        #endregion
    }
}
