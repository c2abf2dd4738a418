/*
 * A power-up waits inactive for a random spawn delay, then flies from a random viewport corner
 * toward its target sprite. The static powerUpCount lets only one be in flight at a time: if
 * another is active when a power-up's timer expires, that power-up retries 10 seconds later.
 * Reaching the target deactivates it and decrements the count. Collection through Destroy also
 * decrements the count and plays the collection cue, and subclasses apply their effect after
 * calling base.Destroy.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using ROILibrary;
#endregion

namespace ROILibrary
{
    class PowerUp : Sprite
    {
        #region Attributes
        // The sprite that is the target of the missle
        protected Sprite target;
        /// <summary>
        /// This is incremented per construction, so power-ups created together still get different
        /// random corners and spawn times.
        /// </summary>
        protected static int seed = DateTime.Now.Millisecond;
        protected static int powerUpCount = 0;
        /// <summary>
        /// This is incremented before a subclass constructor body runs, and subclasses append it to
        /// make unique animation keys.
        /// </summary>
        protected static int powerInstances = 0;
        protected float spawnTime;
        protected float flightSpeed;
        protected string collectionCue = "collect";
        #endregion
        #region Constructor(s)
        public PowerUp(Texture2D texture, float scale, Vector2? center, Sprite target)
            : base(texture, scale, center, Vector2.Zero)
        {
            powerInstances++;
            // The speed is 30 to 60 plus twice the level index; for example, a random value of 0.5
            // on level 3 gives 45 + 6 = 51.
            flightSpeed = MathHelper.Lerp(30, 60, (float)new Random().NextDouble()) + GameLevel.getInstance().LevelIndex * 2;
            destructible = true;
            this.target = target;
            active = false;

            Random rand = new Random(seed++);
            double randD = rand.NextDouble();
            // Each quarter of the random range picks one viewport corner.
            if (randD >= 0 && randD < .25)
                position = Vector2.Zero;
            else if (randD >= .25 && randD < .5)
                position = new Vector2(GameLevel.getInstance().Viewport.Width, 0);
            else if (randD >= .5 && randD < .75)
                position = new Vector2(0, GameLevel.getInstance().Viewport.Height);
            else
                position = new Vector2(GameLevel.getInstance().Viewport.Width,
                    GameLevel.getInstance().Viewport.Height);

            // The .01 keeps the delay positive so the countdown in Update runs; with a TimeLimit
            // of 60 and a random value of 0.5, the delay is 15.01 seconds.
            spawnTime = (GameLevel.getInstance().TimeLimit / 2) * (float)rand.NextDouble() + .01f;
        }

        public PowerUp(Texture2D texture, Sprite target)
            : this(texture, 1, Vector2.Zero, target)
        {
        }

        #endregion

        #region Properties
        public float FlightSpeed { get { return flightSpeed; } set { flightSpeed = value; } }
        public static int PowerUpCount { get { return powerUpCount; } set { powerUpCount = value; } }
        #endregion

        #region Update
        public override void Update(GameTime gameTime, Viewport viewport)
        {
            if (active)
            {
                UpdatePosition(gameTime, viewport);
                if (CollidesWith(target))
                {
                    active = false;
                    PowerUpCount--;
                }
            }
            else
            {
                if (spawnTime > 0)
                {
                    spawnTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                    if (spawnTime <= 0)
                    {
                        if (powerUpCount == 0)
                        {
                            // Zeroing the delay means the countdown branch no longer runs, so this
                            // power-up does not spawn again after it is deactivated.
                            spawnTime = 0;
                            active = true;
                            powerUpCount++;
                        }
                        else
                            spawnTime += 10;
                    }
                }
            }
        }

        public void UpdatePosition(GameTime gameTime, Viewport viewport)
        {
            Vector2 direction = target.Position - position;
            direction.Normalize();
            // The step is scaled by the level's BulletTimeFactor; at speed 50, 0.5 seconds elapsed
            // and a factor of 1, it moves 50 * 0.5 * 1 = 25 units.
            position += direction * flightSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds * GameLevel.getInstance().BulletTimeFactor;
        }
        #endregion

        #region Destroy
        public override void Destroy()
        {
            base.Destroy();
            powerUpCount--;
            GameLevel.getInstance().SoundBank.PlayCue(collectionCue);
        }
        #endregion
    }
}
