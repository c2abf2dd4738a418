#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace ROILibrary
{
    /// <summary>
    /// A nuke is not destructible and costs no people; hitting anything crashes it.
    /// </summary>
    public class Nuke : Projectile
    {
        #region Constructor(s)

        /// <remarks>
        /// Call the base class' constructor, initializing the nuke to inactive.
        /// </remarks>
        public Nuke(Texture2D texture, float scale, Vector2? center, ILaunchPad launchPad)
            : base(texture, scale, center, launchPad)
        {
        }

        public Nuke(Texture2D texture, ILaunchPad launchPad)
            : this(texture, 1, Vector2.Zero, launchPad)
        {
        }

        #endregion

        #region Update

        /// <remarks>
        /// A nuke object is Inactive, so the normal object update in base won't
        /// do anything, and it isn't in a state to take user input until it has
        /// been "respawned".  Thus, it that regard it is always "vanished", so
        /// we see if the user wants to respawn it.
        /// </remarks>
        public override void Update(GameTime gameTime, Viewport viewport)
        {
            // The respawn countdown runs up to respawnTime, then the nuke becomes active and its
            // destruction animation is reset so it can play again.
            if (active || respawnDelay > 0)
            {
                if (respawnDelay > 0)
                {
                    respawnDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (respawnDelay >= respawnTime)
                    {
                        respawnDelay = 0;
                        active = true;
                        if (animationKeys.ContainsKey("DESTRUCTION"))
                            GameLevel.getInstance().cam.ResetAnimation(animationKeys["DESTRUCTION"]);
                    }
                }
                base.Update(gameTime, viewport);
            }
            else
            {
                if (launchPad.IsAvailable)
                {
                    // D-pad right, on a fresh press, requests a nuke respawn while the pad is
                    // free.
                    if (gamePadState.DPad.Right == ButtonState.Pressed)
                        if (prevPadState.DPad.Right == ButtonState.Released)
                            Respawn();
                }
            }
        }
        #endregion

        #region Checking Collision
        /// <summary>
        /// Check to see if the rocket collides with any of the given
        /// enemy sprites.  If a collision occurs, the rocket flight is "lost" and
        /// the rocket is inactivated.
        /// </summary>
        /// <usage>
        /// foreach (Targets targets in Targets)
        /// {
        ///		CheckForPenalty(targets)
        /// }
        /// </usage>
        /// <param name="otherSprite">the sprite to check for a collision</param>
        public override bool CollidesWith(Sprite otherSprite)
        {
            // Any collision while active counts as a crash, frees the pad and plays the failure
            // cue.
            if (active && base.CollidesWith(otherSprite))
            {
                launched = false;
                active = false;
                crashed = true;
                launchPad.IsAvailable = true;
                GameLevel.getInstance().SoundBank.PlayCue("failure");
                return true;
            }

            return false;
        }
        #endregion
    }
}
