/*
 * A power-up that, when collected, adds 15 to a static TimeBonus total shared by every instance.
 * Its constructor first registers its own "DESTRUCTION" animation with the level's cam.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using ROILibrary;
#endregion

namespace ROILibrary
{
    class TimeBonusPowerUp : PowerUp
    {
        #region Constructor(s)
        public TimeBonusPowerUp(Texture2D texture, float scale, Vector2? center, Sprite target)
            : base(texture, scale, center, target)
        {
            animationKeys = new Dictionary<string, string>();
            animationKeys.Add("DESTRUCTION", "timebonus" + powerInstances);
            GameLevel.getInstance().cam.AddAnimation(animationKeys["DESTRUCTION"], "15_sec", new XELibrary.CelCount(4, 4), 8, false);
        }

        public TimeBonusPowerUp(Texture2D texture, Sprite target)
            : this(texture, 1, Vector2.Zero, target)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Because this field is static, bonuses accumulate across all TimeBonusPowerUp objects;
        /// nothing in this class clears it, so any reset must go through the setter.
        /// </summary>
        protected static float timeBonus;
        public static float TimeBonus { get { return timeBonus; } set { timeBonus = value; } }
        #endregion

        #region Destroy
        public override void Destroy()
        {
            base.Destroy();
            // Two collections raise the total by 30, for example from 0 to 30.
            timeBonus += 15;
        }
        #endregion
    }
}
