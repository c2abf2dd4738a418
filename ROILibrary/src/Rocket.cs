#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace ROILibrary
{
    /// <summary>
    /// A rocket carries CAPACITY people: they leave the planet at launch readiness and are counted
    /// as dead if the rocket leaves the screen.
    /// </summary>
    public class Rocket : Projectile
    {
        #region Constructor(s)

        /// <remarks>
        /// Call the base class' constructor, initializing the rocket to inactive.
        /// </remarks>
        public Rocket(Texture2D texture, float scale, Vector2? center, ILaunchPad launchPad)
            : base(texture, scale, center, launchPad)
        {
            respawnDelay = 0;
            destructible = true;
        }

        public Rocket(Texture2D texture, ILaunchPad launchPad)
            : this(texture, 1, Vector2.Zero, launchPad)
        {
        }

        #endregion

        #region Public Members
        public const int CAPACITY = 2500;
        #endregion
        #region Update

        /// <remarks>
        /// A rocket object is Inactive, so the normal object update in base won't
        /// do anything, and it isn't in a state to take user input until it has
        /// been "respawned".  Thus, it that regard it is always "vanished", so
        /// we see if the user wants to respawn it.
        /// </remarks>
        public override void Update(GameTime gameTime, Viewport viewport)
        {
            if (active || respawnDelay > 0)
            {
                // Remembers whether the rocket was active before base.Update, so leaving the
                // viewport can be told apart from a scoring hit.
                bool wasActive = active;
                if (respawnDelay > 0)
                {
                    respawnDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    // The fade stops if the planet no longer holds a rocketful of people.
                    if (GameLevel.getInstance().PeopleOnPlanet < CAPACITY)
                        respawnDelay = 0;
                    if (respawnDelay >= respawnTime)
                    {
                        respawnDelay = 0;
                        active = true;
                        if (animationKeys.ContainsKey("DESTRUCTION"))
                            GameLevel.getInstance().cam.ResetAnimation(animationKeys["DESTRUCTION"]);
                        launchPad.IsAvailable = false;
                        // People are removed from the planet only once the respawn fade finishes,
                        // not when it is requested.
                        GameLevel.getInstance().PeopleOnPlanet -= CAPACITY;
                    }
                }
                base.Update(gameTime, viewport);
                // CheckForScore and CheckForPenalty deactivate the rocket outside this method, so
                // only deactivation inside base.Update, by leaving the viewport, counts as lost
                // people.
                if (!active && wasActive)
                {
                    GameLevel.getInstance().BodyCount += CAPACITY;
                    GameLevel.getInstance().SoundBank.PlayCue("boo");
                }
            }
            else
            {
                if (launchPad.IsAvailable)
                {
                    if (gamePadState.DPad.Left == ButtonState.Pressed)
                        if (prevPadState.DPad.Left == ButtonState.Released)
                            if (GameLevel.getInstance().PeopleOnPlanet >= CAPACITY)
                                Respawn();
                }
            }
        }
        #endregion

        #region Checking Collision
        /// <summary>
        /// Check to see if the rocket collides with any of the given
        /// enemy sprites.  If a collision occurs, the target is inactivated, the
        /// rocket flight is "lost" and the rocket is also inactivated.
        /// </summary>
        /// <usage>
        /// foreach (Targets targets in Targets)
        /// {
        ///		CheckForScore(targets)
        /// }
        /// </usage>
        /// <param name="otherSprite"> the enemy target to check score for</param>
        public bool CheckForScore(Sprite otherSprite)
        {
            // A scoring hit frees the pad without setting crashed, so no destruction animation is
            // drawn.
            if (active && CollidesWith(otherSprite))
            {
                launched = false;
                active = false;
                launchPad.IsAvailable = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check to see if the rocket collides with any of the given
        /// enemy sprites.  If a collision occurs, the rocket is inactivated.
        /// </summary>
        /// <usage>
        /// foreach (Targets targets in Targets)
        /// {
        ///		CheckForPenalty(targets)
        /// }
        /// </usage>
        /// <param name="otherSprite"> the sprite to check for a collision</param>
        public bool CheckForPenalty(Sprite otherSprite)
        {
            if (active && CollidesWith(otherSprite))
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
