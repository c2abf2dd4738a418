#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ROILibrary;
#endregion

namespace ROILibrary
{
    /// <summary>
    /// A sprite that can be rotated about the point on that is stays fixed
    /// to a LaunchPad and that can be launched along a rotated vector.  The sprite
    /// may also be respawned once gone.
    /// </summary>
    public abstract class Projectile : Sprite, IProjectile, IControllable
    {
        #region Constructor(s)
        /// <summary>
        /// Projectiles start inactive and are placed on the pad's rim, offset along vector by both
        /// half-widths so the sprites just touch.
        /// </summary>
        public Projectile(Texture2D texture, float scale, Vector2? center, ILaunchPad launchPad)
            : base(texture, scale, center, Vector2.Zero)
        {
            active = false;
            this.launchPad = launchPad;
            position = launchPad.Position + vector * ((float)(width / 2) + (float)(launchPad.Width / 2));
        }

        public Projectile(Texture2D texture, ILaunchPad launchPad)
            : this(texture, 1, Vector2.Zero, launchPad)
        {
        }
        protected Vector2 vector = new Vector2(0, 1);
        protected float flightSpeed = 400f;
        protected float rotationSpeed = 360f;
        protected float respawnTime = 1f;
        protected GamePadState gamePadState;
        protected GamePadState prevPadState;
        protected float angle = 0;
        protected float respawnDelay;
        protected bool launched = false;
        protected bool crashed = false;
        protected ILaunchPad launchPad;
        #endregion

        #region Properties
        /// <summary>
        /// Setting the state shifts the previous one into prevPadState, so it must be set exactly
        /// once per frame for the press-edge checks to work.
        /// </summary>
        public GamePadState GamePadState { get { return gamePadState; } set { prevPadState = gamePadState; gamePadState = value; } }
        public bool IsLaunched { get { return launched; } }
        public float RespawnDelay { get { return respawnDelay; } }
        #endregion

        #region Update and Draw

        /// <summary>
        /// Update the rocket. If the rocket is active, the user is checked for input
        /// that would launch it into flight.  If the missle has been launched, then
        /// its position is updated to move in the direction it has been launched.Otherwise, 
        /// the user can adjust the rocket's angle.  If the missle goes outside of the bounds
        /// of the view port then by default it is inactivated.
        /// </summary>
        /// <param name="gameTime">The current game time</param>
        public override void Update(GameTime gameTime, Viewport viewport)
        {
            if (active)
            {
                if (gamePadState.Buttons.A == ButtonState.Pressed)
                {
                    // Launching needs A to go from released to pressed, so holding the button
                    // fires only once.
                    if (prevPadState.Buttons.A == ButtonState.Released)
                    {
                        launched = true;
                        GameLevel.getInstance().SoundBank.PlayCue("engine");
                    }
                }
            }
            UpdatePosition(gameTime, viewport);
        }

        /// <summary>
        /// Given a direction and speed update the rocket's position.  If the position
        /// is outside of the bounds of the given viewport, then the Rocket will be
        /// deactivated by default.
        /// </summary>
        /// <param name="gameTime">The current game time.</param>
        /// <param name="viewport">The game's viewport.</param>
        public void UpdatePosition(GameTime gameTime, Viewport viewport)
        {
            if (launched && active)
            {
                position += (vector * (flightSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds));

                // Leaving the viewport ends the flight and frees the pad for another respawn.
                if (position.X < 0 || position.X > viewport.Width
                    || position.Y < 0 || position.Y > viewport.Height)
                {
                    active = false;
                    launchPad.IsAvailable = true;
                }
            }
            else
                if (active || respawnDelay > 0)
                {
                    UpdateAngle(gamePadState.ThumbSticks.Left.X, (float)gameTime.ElapsedGameTime.TotalSeconds);
                }
        }

        /// <summary>
        /// Update the rocket's angle based on the given rotation factor by
        /// multiplying its rotation speed by the amount to rotate and the secons
        /// since the last update.
        /// </summary>
        /// <param name="rotationFactor">A factor of how much to rotate</param>
        /// <param name="seconds">The seconds since the last update.</param>
        public void UpdateAngle(float rotationFactor, float seconds)
        {
            // angle is kept within about one turn for drawing, while vector is rotated
            // incrementally by the same step, so the two stay in step only if both always change
            // together.
            angle += rotationSpeed * rotationFactor * seconds;

            if (angle > 360)
                angle -= 360;
            else if (angle < -360)
                angle += 360;

            vector = Vector2.Transform(vector,
                Matrix.CreateRotationZ(MathHelper.ToRadians(rotationSpeed * rotationFactor * seconds)));
            vector.Normalize();
            // The projectile is repositioned relative to the pad's current position, which makes
            // it follow the orbiting pad.
            position = launchPad.Position + vector * (width / 2f + launchPad.Width / 2f);
        }

        /// <summary>
        /// Draw the rocket (if active) with a sprite batch, its texture, position and rotation
        /// and use its scale and sprite effects.
        /// </summary>
        /// <param name="gameTime">The current game time.</param>
        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 positionOffset)
        {
            // After the level ends projectiles are not drawn at all, including crash animations.
            if (GameLevel.getInstance().HasEnded)
                return;

            float opaque = 1;
            if (respawnDelay > 0)
                opaque = (float)((respawnDelay * 10) % 2);
            if (crashed && animationKeys.ContainsKey("DESTRUCTION"))
            {
                spriteBatch.End();
                spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.BackToFront, SaveStateMode.SaveState);
                GameLevel.getInstance().cam.Draw(gameTime, animationKeys["DESTRUCTION"],
                    spriteBatch, position + positionOffset- centerOfRotation);
                spriteBatch.End();
                spriteBatch.Begin();
                // While crashed only the destruction animation is drawn, until Respawn clears
                // crashed.
                return;
            }
            if (active || respawnDelay > 0)
                spriteBatch.Draw(
                        texture,
                        position + positionOffset,
                        null,
                        new Color(1, 1, 1, opaque),
                        MathHelper.ToRadians(angle + 180),
                        centerOfRotation,
                        scale,
                        SpriteEffects.None,
                        z);
        }

        /// <summary>
        /// Respawn the Rocket if its respawn delay is zero and the LaunchPad is available
        /// </summary>
        public void Respawn()
        {
            if (respawnDelay == 0 && launchPad.IsAvailable)
            {
                crashed = false;
                launched = false;
                // A tiny positive delay starts the respawn countdown, which the subclasses' Update
                // advances until respawnTime.
                respawnDelay = .0001f;
                launchPad.IsAvailable = false;
                GameLevel.getInstance().SoundBank.PlayCue("respawn");
            }
        }
        #endregion
    }
}
