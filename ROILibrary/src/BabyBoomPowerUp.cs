/*
 * A power-up that, once collected through Destroy, adds 10000 to the level's PeopleOnPlanet count.
 * Its constructor first registers a per-instance destruction animation with the level's cam under
 * the "DESTRUCTION" key that Sprite.Draw looks up.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ROILibrary;
#endregion

namespace ROILibrary
{
    class BabyBoomPowerUp : PowerUp
    {
        #region Constructor(s)
        public BabyBoomPowerUp(Texture2D texture, float scale, Vector2? center, Sprite target)
            : base(texture, scale, center, target)
        {
            animationKeys = new Dictionary<string, string>();
            // The base constructor has already incremented powerInstances, so the first power-up
            // built gets "babyboom1" and no two instances share a key.
            animationKeys.Add("DESTRUCTION", "babyboom" + powerInstances);
            GameLevel.getInstance().cam.AddAnimation(animationKeys["DESTRUCTION"], "baby_boom", new XELibrary.CelCount(4, 4), 8, false);
        }

        public BabyBoomPowerUp(Texture2D texture, Sprite target)
            : this(texture, 1, Vector2.Zero, target)
        {
        }
        #endregion

        #region Destroy
        public override void Destroy()
        {
            base.Destroy();
            GameLevel.getInstance().PeopleOnPlanet += 10000;
        }
        #endregion
    }
}
