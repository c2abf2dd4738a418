#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using ROILibrary;
#endregion

namespace ROILibrary
{
    /// <summary>
    /// A LaunchPad is a sprite that can have a missle object fixed to it.  
    /// LaunchPad defines an object that a Missle can fix itself to and rotate
    /// around.
    /// </summary>
    public class Orbiter : Sprite, ILaunchPad
    {
        /// <summary>
        /// Unit direction from the host to the pad; its length is restored after each rotation so
        /// the orbit radius stays distanceFromHost.
        /// </summary>
        protected Vector2 rotationAngle = new Vector2(0, 1);
        protected float rotationSpeed;
        protected float distanceFromHost;
        protected Sprite host;
        protected bool launchPadAvailable = true;
        protected float tmpScale = 0;
        /// <summary>
        /// Create a new LaunchPad.  The pad has its texture, scale, center, distance
        /// from its host and angular speed defined.  The angular speed simulates how many degrees
        /// per second the pad moves around its host.  The active flag is also
        /// set to active by default.
        /// </summary>
        /// <param name="texture">The sprite's texture</param>
        /// <param name="distance">The distance of the pad from its host</param>
        /// <param name="rotationSpeed">The angular speed of the pad</param>
        /// <param name="host">The sprite around which this orbiter orbits</param>
        public Orbiter(Texture2D texture, float scale, Vector2? center,
            float distance, float rotationSpeed, Sprite host)
            : base(texture, scale, center, Vector2.Zero)
        {
            distanceFromHost = distance;
            this.rotationSpeed = rotationSpeed;
            this.host = host;
        }

        public Orbiter(Texture2D texture, float distance, float rotationSpeed, Sprite host)
            : this(texture, 1, Vector2.Zero, distance, rotationSpeed, host)
        {
        }

        public Vector2 RotationAngle { get { return rotationAngle; } set { rotationAngle = value; } }
        public float RotationSpeed { get { return rotationSpeed; } set { rotationSpeed = value; } }
        public float DistanceFromHost { get { return distanceFromHost; } set { distanceFromHost = value; } }
        public bool IsAvailable { get { return launchPadAvailable; } set { launchPadAvailable = value; } }

        /// <summary>
        /// Update the launch pad.  While the level's scale time remains, the pad is enlarged
        /// by the level's scale factor.  If the launch pad is active, its position is updated
        /// based on its angular speed and the elapsed time since the last update.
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
            if (GameLevel.getInstance().ScaleTimeRemaining > 0)
            {
                // tmpScale of zero means the normal scale is not stored; the scale is enlarged
                // once when the inflate time starts and restored when it ends.
                if (tmpScale == 0)
                {
                    tmpScale = scale;
                    scale *= GameLevel.getInstance().ScaleFactor;
                }
            }
            else if (tmpScale != 0)
            {
                scale = tmpScale;
                tmpScale = 0;
            }
            UpdateRotation(gameTime, viewport);
            UpdatePosition(gameTime, viewport);
        }

        public void UpdateRotation(GameTime gameTime, Viewport viewport)
        {
            rotationAngle = Vector2.Transform(rotationAngle,
                Matrix.CreateRotationZ(MathHelper.ToRadians(rotationSpeed * (float)(gameTime.ElapsedGameTime.TotalSeconds
                    * GameLevel.getInstance().BulletTimeFactor))));
            rotationAngle.Normalize();
        }

        public void UpdatePosition(GameTime gameTime, Viewport viewport)
        {
            if (active)
            {
                // The position is recomputed from the host every frame, so it follows a moving
                // host.
                position = rotationAngle * distanceFromHost;
                position += host.Position;
            }
        }
    }
}
