#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ROILibrary;
#endregion

namespace ROILibrary
{
    /// <summary>
    /// A LaunchPad is a sprite that can have a missle object fixed to it.  
    /// LaunchPad defines an object that a Missle can fix itself to and rotate
    /// around.
    /// </summary>
    class DecayingOrbiter : Orbiter
    {
        /// <summary>
        /// Create a new LaunchPad.  The pad has its texture, scale, center, distance
        /// from its host and angular speed defined.  The angular speed simulates how many degrees
        /// per second the pad moves around its host.  The active flag is also
        /// set to active by default.
        /// </summary>
        /// <param name="texture">The sprite's texture</param>
        /// <param name="distance">The initial distance of the pad from its host</param>
        /// <param name="rotationSpeed">The angular speed of the pad</param>
        public DecayingOrbiter(Texture2D texture, float scale, Vector2? center, float distance, float rotationSpeed, Sprite host)
            : base(texture, scale, center, distance, rotationSpeed, host)
        {
            distanceFromHost = distance;
            this.rotationSpeed = rotationSpeed;
            this.host = host;
        }

        public DecayingOrbiter(Texture2D texture, float distance, float rotationSpeed, Sprite host)
            : this(texture, 1, Vector2.Zero, distance, rotationSpeed, host)
        {
        }

        protected float decayScale = 2;
        public float DecayScale { get { return decayScale; } set { decayScale = value; } }
        /// <summary>
        /// Update the launch pad.  Unless it has collided with its host, it is rotated
        /// based on its angular speed and the elapsed time since the last update, and
        /// its distance from the host decays with the level's remaining time.
        /// </summary>
        /// <remarks>
        /// The rotation of a launchpad is a rotation of its position around the 
        /// center of the game (actually, it rotates around some point).  Thus,
        /// if you consider the coordinate system to be centered at the center of
        /// the game, then its position is actually a vector from the launchpad's
        /// current position to said center.  Thus, to rotate the pad about that
        /// point, you rotate that vector.
        /// </remarks>
        /// <param name="gameTime">The current game time</param>
        /// <param name="viewport">The game's viewport.</param>
        public override void Update(GameTime gameTime, Viewport viewport)
        {
            // Once the pad touches its host it stops updating and stays where it is.
            if (CollidesWith(host))
                return;
            UpdateRotation(gameTime, viewport);
            GameLevel gameLevel = GameLevel.getInstance();
            if (gameLevel != null)
                distanceFromHost = gameLevel.TimeRemaining / MathHelper.Lerp(1, decayScale,
                    (gameLevel.TimeRemaining - gameLevel.TimeOffset) / (gameLevel.TimeLimit + gameLevel.TimeOffset));

            UpdatePosition(gameTime, viewport);
        }

        
    }
}
