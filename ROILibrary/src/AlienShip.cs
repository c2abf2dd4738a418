using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ROILibrary
{
    /// <summary>
    /// Waits a random delay, flies from a screen corner to its target, then orbits at syphonRange
    /// and removes 2500 people every DEATH_COUNTER_LIMIT seconds, while the planet holds that many,
    /// until destroyed.
    /// </summary>
    class AlienShip : Sprite
    {
        //The orbiter for the alien to syphon energy from
        protected Orbiter target;

        //The speed at which to fly towards its target
        protected float flightSpeed;

        //The distance at which to syphon energy from its target
        protected float syphonRange = 150;

        //Is the alien near its target
        protected bool inRange;

        //How long will the alien syphon energy from the target before dying 
        public static float DEATH_COUNTER_LIMIT = 2.0f;

        //The orbital plane the alien will orbit around the target once in orbit
        protected Vector2 orbitVector;

        //A counter for how long the energy has been syphoning from the target
        protected float deathCounter;

        //The graphical representation of the light coming from the alien ship
        protected Texture2D tractorBeam;

        //The total alien count
        protected static int alienCount = 0;

        //Spawn Time
        protected float spawnTime;

        //Random Seed;
        protected static int seed = DateTime.Now.Millisecond;

        /// <summary>
        /// Initializes a new instance of an alien ship
        /// </summary>
        /// <param name="texture">The texture of the alien</param>
        /// <param name="scale">The scaling factor of the alien</param>
        /// <param name="center">The center to display the alien from, null for texture center</param>
        /// <param name="target">The planet around which the alien orbits</param>
        public AlienShip(Texture2D texture, float scale, Vector2? center, Orbiter target) : base(texture, scale, center, Vector2.Zero)
        {
            destructible = true;

            this.target = target;

            active = false;

            //Pick a random corner of the screen to spawn from
            Random rand = new Random(seed++);

            // NextDouble is in [0, 1), so each quarter of the range picks one corner with equal
            // chance.
            double quadrant = rand.NextDouble();

            if (quadrant >= 0 && quadrant < 0.25)
            {
                position = Vector2.Zero;
            }
            else if (quadrant >= 0.25 && quadrant < 0.5)
            {
                position = new Vector2(GameLevel.getInstance().Viewport.Width, 0);
            }
            else if (quadrant >= 0.5 && quadrant < 0.75)
            {
                position = new Vector2(0, GameLevel.getInstance().Viewport.Height);
            }
            else
            {
                position = new Vector2(GameLevel.getInstance().Viewport.Width, GameLevel.getInstance().Viewport.Height);
            }

            //Wait up to half the time limit to spawn
            spawnTime = GameLevel.getInstance().TimeLimit / 2 * (float)rand.NextDouble() + .01f;
        }


        /// <summary>
        /// Initializes a new instance of an alien ship
        /// </summary>
        /// <param name="texture">The texture of the alien</param>
        /// <param name="target">The planet around which the alien orbits</param>
        public AlienShip(Texture2D texture, Orbiter target) : this(texture, 1.0f, Vector2.Zero, target) { }

        public override void Update(GameTime gameTime, Viewport viewport)
        {
            // An inactive ship with spawnTime already at zero neither moves nor counts down again.
            if (active)
            {
                UpdatePosition(gameTime, viewport);

                //Syphon energy if in orbit around the planet
                if (inRange)
                {
                    // Orbit time is not scaled by BulletTimeFactor, so the syphon rate stays the
                    // same under bullet time.
                    deathCounter += (float)gameTime.ElapsedGameTime.TotalSeconds;

                    if (deathCounter >= DEATH_COUNTER_LIMIT
                        && GameLevel.getInstance().PeopleOnPlanet >= 2500)
                    {
                        // Reset rather than subtract the limit, so any overshoot past the limit is
                        // dropped.
                        deathCounter = 0;
                        GameLevel.getInstance().BodyCount += 2500;
                        GameLevel.getInstance().PeopleOnPlanet -= 2500;
                        GameLevel.getInstance().SoundBank.PlayCue("aliens");
                    }
                }
            }
            else if (spawnTime > 0)
            {
                spawnTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (spawnTime <= 0)
                {
                    // Only one alien is active at a time; a ship that comes due while another is
                    // active waits 10 more seconds and checks again.
                    if (alienCount == 0)
                    {
                        spawnTime = 0;
                        active = true;
                        AlienShip.alienCount++;
                        GameLevel.getInstance().SoundBank.PlayCue("aliens");
                    }
                    else
                    {
                        spawnTime += 10;    //Another alien is already active
                    }
                }
            }
        }

        /// <summary>
        /// While approaching, the ship never enters orbit in the same frame as a move step;
        /// switching to orbit uses one frame of its own.
        /// </summary>
        public void UpdatePosition(GameTime gameTime, Viewport viewport)
        {
            if (!inRange)
            {
                //If not in range fly towards the target
                if (Vector2.Distance(position, target.Position) > syphonRange)
                {
                    Vector2 direction = target.Position - position;
                    direction.Normalize();
                    position += direction * flightSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds * GameLevel.getInstance().BulletTimeFactor;
                    return;
                }

                // The orbit starts at the angle the ship arrived from, so it does not jump when it
                // switches to orbiting.
                orbitVector = position - target.Position;
                orbitVector.Normalize();

                inRange = true;

                //Slow the target down as it begins syphoning its energy
                target.RotationSpeed /= 2;

                return;
            }

            //Orbit the target
            orbitVector = Vector2.Transform(orbitVector, Matrix.CreateRotationZ(MathHelper.ToRadians(target.RotationSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds)));
            orbitVector.Normalize();
            position = target.Position + orbitVector * syphonRange;
        }

        /// <summary>
        /// Halving on arrival and doubling here pair up, so the target's speed is only doubled when
        /// this ship had halved it.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();

            if (inRange)
            {
                //If the alien was syphoning the target, resume its orbital speed
                target.RotationSpeed *= 2;
            } 
            
            // Decremented even for a ship that never became active, which would let the count drop
            // below zero.
            AlienShip.alienCount--;
        }

        public override void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (active)
            {
                base.Draw(gameTime, spriteBatch);

                if (inRange)
                {
                    //Draw the syphon light beam

                    //Find the angle of rotation
                    float rotation = (float)Math.Acos(Vector2.Dot(orbitVector, -1 * Vector2.UnitY));

                    // Acos only gives 0 to pi, so the sign is set from which side of the target
                    // the ship is on.
                    if (position.X < target.Position.X)
                    {
                        rotation *= -1;
                    }

                    //Rotate around 64 in x and 0 where the alien is coming out
                    Vector2 origin = new Vector2(64, 0);

                    //Get the scale so piece of this strectches from the alien to the target
                    float scale = (syphonRange - (target.ScaledWidth - 5) / 2) / TractorBeam.Height;

                    //Draws the alien sparkle from ship to target
                    spriteBatch.Draw(TractorBeam, position, null, Color.White, rotation, origin, scale, SpriteEffects.None, 0.8f);
                }
            }
        }

        public float FlightSpeed
        {
            get { return flightSpeed; }
            set { flightSpeed = value; }
        }

        public float SyphonRange
        {
            get { return syphonRange; }
            set { syphonRange = value; }
        }

        public Texture2D TractorBeam
        {
            get { return tractorBeam; }
            set { tractorBeam = value; }
        }

        public static int AlienCount
        {
            get { return alienCount; }
            set { alienCount = value; }
        }
    }
}
