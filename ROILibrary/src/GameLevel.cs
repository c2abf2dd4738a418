/*
 * Runs one stage of the game as a single shared component. AdvanceToLevel resets the per-stage
 * state and reads a text map through the content pipeline. From that map it builds the star, the
 * evacuation planet, the rocket, the nuke, the target orbiters, the obstacles and the power-ups,
 * then starts the stage music. Each frame, Update drains the stage clock, updates every sprite,
 * applies scoring and penalties, and calls ProcessEnding once the planet is empty and the rocket
 * is inactive; ProcessEnding moves GameState on and adds the stage totals to static running
 * totals. Draw renders the backgrounds, the status text and all sprites in two sprite batches.
 * Sprites can read bullet time and inflation through BulletTimeFactor and ScaleFactor, which hold
 * their special values only while the target or obstacle loop in Update runs.
 */
#region Using Statements
using System;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XELibrary;
#endregion

namespace ROILibrary
{
    /// <summary>
    /// Only one instance exists, because the constructor is private. The three-argument getInstance
    /// must run once before the argument-free overload returns anything but null.
    /// </summary>
    public class GameLevel : GameComponent
    {
        #region Single Instance
        /// <summary>
        /// Shared instance created by the three-argument getInstance. Clear, Update and the
        /// Viewport property reach the stage state through it.
        /// </summary>
        private static GameLevel Instance;
        #endregion

        #region Fields
        
        /// <summary>
        /// Stays 1.0 except while the obstacle loop in Update runs during bullet time, when it
        /// holds BULLET_SPEED. The star, planet, rocket, nuke and targets therefore always see 1.0
        /// here.
        /// </summary>
        protected float bulletTimeFactor = 1.0f;
        /// <summary>
        /// Stays 1.0 except while the target loop in Update runs with scaleTimeRemaining above
        /// zero, when it holds INFLATE_SIZE. Obstacles always see 1.0.
        /// </summary>
        protected float scaleFactor = 1.0f;

        /// <summary>
        /// Number of the stage to load. It names the map file map_N, and AdvanceToLevel sets it
        /// before each load.
        /// </summary>
        protected int levelIndex = 1;
        /// <summary>
        /// Degrees per second of stage clock by which the floating background layer turns. The
        /// map's -1 line overwrites it.
        /// </summary>
        protected float floaterRotationFactor = 1.5f;

        /// <summary>
        /// Name of the cue that AdvanceToLevel plays. A -1 line with an empty eighth field resets
        /// it to "music".
        /// </summary>
        protected string musicCueName = "music";

        /// <summary>
        /// Used both as draw position and as texture origin for the background layers, so the point
        /// of each layer at these coordinates lands on this screen point.
        /// </summary>
        public static Vector2 SCREEN_CENTER = new Vector2(639.0f, 359.0f);
        /// <summary>
        /// Rate of the stage clock and of the time bonus during bullet time. With 0.25, one real
        /// second moves the clock by a quarter second.
        /// </summary>
        public static float BULLET_SPEED = 0.25f;
        /// <summary>
        /// Value that ScaleFactor takes while targets update during an inflate period.
        /// </summary>
        public static float INFLATE_SIZE = 1.5f;
        
        #endregion

        #region Combined Statistics

        /// <summary>
        /// Running totals over the stages. Clear leaves them alone, ProcessEnding adds each stage's
        /// score, target and death toll, LoadLevel adds the people at risk, and only
        /// ClearCombinedScores sets them back to zero.
        /// </summary>
        protected static int combinedScore = 0;
        protected static int combinedTargetScore = 0;
        protected static int combinedBodyCount = 0;
        protected static int combinedPeopleAtRisk = 0;

        #endregion

        /// <summary>
        /// Created together with the instance and reused for the maps, fonts and textures of every
        /// stage.
        /// </summary>
        public ContentManager content;

        private Viewport viewport;
        private SpriteFont font;
        protected Sprite star;
        protected Sprite evacPlanet;
        /// <summary>
        /// Holds plain obstacles, alien ships and power-ups alike. Map lines refer to entries by
        /// position, and CheckPenalty skips the PowerUp entries.
        /// </summary>
        protected List<Sprite> obstacles;
        /// <summary>
        /// Orbiters the rocket can score against. Map lines refer to entries by position, so an
        /// entry must be defined before any line that names its index.
        /// </summary>
        protected List<Sprite> targets;
        protected Rocket ship;
        protected Nuke nuke;
        protected Dictionary<string, Texture2D> textures;
        protected SoundBank soundBank;
        public CelAnimationManager cam;

        protected Texture2D backgroundLayer;
        protected Texture2D floatingLayer;

        /// <summary>
        /// targetScore is the score needed for a successful ending, currentScore the score
        /// delivered so far, bodyCount the deaths this stage, and peopleOnPlanet the people still
        /// on the evacuation planet.
        /// </summary>
        protected int targetScore;
        protected int currentScore;
        protected int bodyCount;
        protected int peopleOnPlanet;

        /// <summary>
        /// timeLimit comes from the map and timeOffset pads it; timeRemaining counts down from
        /// their sum. The two power-up timers count real seconds down to zero.
        /// </summary>
        protected float timeLimit;
        protected float timeOffset;
        protected float timeRemaining;
        protected float bulletTimeRemaining;
        protected float scaleTimeRemaining;

        protected PlayerIndex playerIndex;
        /// <summary>
        /// Once true, Update returns at its guard and the stage no longer advances.
        /// </summary>
        protected bool hasEnded = false;
        protected bool successfulEnd = false;

        protected Cue musicCue;

        /// <summary>
        /// Changes targetScore only while the map's -1 line is parsed, so it must be set before
        /// LoadLevel for that stage.
        /// </summary>
        protected bool highDifficulty;

        #region Constructor and Clear()

        private GameLevel(Game game)
            : base(game)
        {

        }

        public static GameLevel getInstance()
        {
            return Instance;
        }

        /// <summary>
        /// Only the first call creates the instance; later calls ignore their arguments and return
        /// the existing one. The soundBank and cam given first serve every stage.
        /// </summary>
        public static GameLevel getInstance(Game game, ref SoundBank soundBank, ref CelAnimationManager cam)
        {
            if (Instance == null)
            {
                Instance = new GameLevel(game);
                Instance.soundBank = soundBank;
                Instance.cam = cam;
                Instance.content = new ContentManager(game.Services);
            }

            return Instance;
        }

        /// <summary>
        /// Resets the per-stage state on the shared instance before a new map is read. The static
        /// counters of the time bonus, alien ships and power-ups also restart from zero before the
        /// map's objects are created. The combined totals, both factors, levelIndex, musicCueName,
        /// highDifficulty and the music cue stay untouched.
        /// </summary>
        private static void Clear()
        {
            Instance.targetScore = 0;
            Instance.currentScore = 0;
            Instance.bodyCount = 0;
            Instance.peopleOnPlanet = 0;
            Instance.timeLimit = 0.0f;
            Instance.timeOffset = 0.0f;
            Instance.timeRemaining = 0.0f;
            Instance.hasEnded = false;
            Instance.successfulEnd = false;
            Instance.star = null;
            Instance.evacPlanet = null;
            Instance.ship = null;
            Instance.nuke = null;
            Instance.obstacles = null;
            Instance.targets = null;
            Instance.backgroundLayer = null;
            Instance.floatingLayer = null;
            Instance.bulletTimeRemaining = 0.0f;
            Instance.scaleTimeRemaining = 0.0f;
            TimeBonusPowerUp.TimeBonus = 0.0f;
            AlienShip.AlienCount = 0;
            PowerUp.PowerUpCount = 0;

            //manually call the garbage collector
            //to clean up any unset references
            GC.Collect();
        }
        #endregion

        #region LoadLevel
        /// <summary>
        /// Loads the map from a file into the GameLevel class
        /// </summary>
        /// <param name="levelIndex">The index of the map to be
        /// used as a part of the level</param>
        public void LoadLevel(int levelIndex)
        {
            // The map file is named from the levelIndex field, which AdvanceToLevel assigns just
            // before calling. Map lines must follow what they refer to: the star comes before
            // anything that orbits it, the planet before the rocket, nuke and alien ships, and an
            // indexed target or obstacle before any line that names it.
            String levelContent;

            // An exception will be thrown if the map file doesn't exist
            // so we can't load the level
            try
            {
                // The whole map arrives as one string, which is then cut into lines below.
                levelContent = content.Load<String>("Content\\Maps\\map_" + this.levelIndex);
            }
            catch
            {
                // A missing map file means there are no stages left, so the run counts as a
                // victory and the lists and clock stay as Clear left them. Draw and AdvanceToLevel
                // both check for GameEnded so they never touch the null layers.
                GameState.State = GameStates.GameEnded;
                return;
            }

            // New lists are made for each successful load, so no entries carry over from the
            // previous stage.
            targets = new List<Sprite>();
            obstacles = new List<Sprite>();

            // Split the string by newlines
            List<String> lines = levelContent.Split('\n').ToList<String>();

            // Get splitting the string into parameters
            foreach (String line in lines)
            {
                // Clean off the garbage
                String lineClean = line.Trim();
                
                // Check for the comments
                if (lineClean.StartsWith("//") || lineClean.Length == 0)
                    continue;

                // Each line has already been trimmed, so a carriage return from CRLF line endings
                // cannot end up in the last field. Colons separate fields and commas separate
                // sub-fields. The first field selects the kind of object, and kinds without a
                // case, such as 7, are skipped.
                List<String> parameters = lineClean.Split(':').ToList<String>();

                // type:asset:radius:rotation:x,y:angleFromCenter:...
                switch (Int16.Parse(parameters[0]))
                {
                    // Level General Properties -1
                    case -1:
                        // A -1 line carries the font, the background texture, the floating texture
                        // with its turn rate written as "name,rate", the people on the planet, the
                        // target score, the time limit in seconds and the music cue name.
                        font = content.Load<SpriteFont>("Content\\Fonts\\" + parameters[1]);
                        backgroundLayer = content.Load<Texture2D>("Content\\Textures\\" + parameters[2]);
                        floatingLayer = content.Load<Texture2D>("Content\\Textures\\" + parameters[3].Split(',')[0]);
                        floaterRotationFactor = float.Parse(parameters[3].Split(',')[1], CultureInfo.InvariantCulture);
                        peopleOnPlanet = int.Parse(parameters[4]);
                        // People at risk are added to the run total here, at load time, not when
                        // the stage ends.
                        combinedPeopleAtRisk += peopleOnPlanet;
                        targetScore = int.Parse(parameters[5]);
                        // On high difficulty the target grows by 40% of its whole rocket loads,
                        // capped at the planet's population. Example: with 10 loads the target
                        // becomes 14 loads, unless 14 loads would reach peopleOnPlanet, in which
                        // case the target is peopleOnPlanet.
                        if (highDifficulty)
                        {
                            // Integer division counts the full rocket loads the target asks for
                            // and drops any remainder, so with 2 loads the 40% adds (int)0.8 = 0
                            // and the target becomes exactly 2 loads.
                            int topTargetMultiplier = targetScore / Rocket.CAPACITY;
                            if ((topTargetMultiplier
                                + (int)(topTargetMultiplier * 0.4f)) * Rocket.CAPACITY
                                < peopleOnPlanet)
                                targetScore = (topTargetMultiplier
                                    + (int)(topTargetMultiplier * 0.4f))
                                    * Rocket.CAPACITY;
                            else
                                targetScore = peopleOnPlanet;
                        }
                        // Parsed with the invariant culture, so the map must use a dot as the
                        // decimal separator.
                        timeLimit = float.Parse(parameters[6], CultureInfo.InvariantCulture);

                        // An empty eighth field, as in a line ending in ":", falls back to the
                        // default cue.
                        if (parameters[7].Length > 0)
                            musicCueName = parameters[7];
                        else
                            musicCueName = "music";
                        break;

                    // Star
                    case 0:
                        // Star line: texture, a float from the third field, and a position written
                        // as "x,y" in the fifth field. The fourth field is not read.
                        star = new Sprite(content.Load<Texture2D>("Content\\Textures\\" + parameters[1]),
                                            float.Parse(parameters[2], CultureInfo.InvariantCulture),
                                            null,
                                            new Vector2(float.Parse(parameters[4].Split(',')[0], CultureInfo.InvariantCulture),
                                                        float.Parse(parameters[4].Split(',')[1], CultureInfo.InvariantCulture)));
                        break;
                    // Evacuation Planet
                    case 1:
                        // The planet is built around star, so the star line must come earlier or
                        // the planet gets a null centre.
                        evacPlanet = new DecayingOrbiter(content.Load<Texture2D>("Content\\Textures\\" + parameters[1]),
                                                        float.Parse(parameters[2], CultureInfo.InvariantCulture), 
                                                        null,
                                                        float.Parse(parameters[4], CultureInfo.InvariantCulture),
                                                        float.Parse(parameters[5], CultureInfo.InvariantCulture), 
                                                        star);
                        // The planet can be destroyed, which CheckPenalty does when the star
                        // reaches it.
                        evacPlanet.IsDestructible = true;
                        ((DecayingOrbiter)evacPlanet).DecayScale = float.Parse(parameters[6], CultureInfo.InvariantCulture);
                        // The eighth field is "key,value,asset". The value is stored under the key
                        // in animationKeys and then registered with cam, together with the asset,
                        // as a 4 by 4 cel sheet.
                        evacPlanet.animationKeys.Add(parameters[7].Split(',')[0], parameters[7].Split(',')[1]);
                        cam.AddAnimation(evacPlanet.animationKeys[parameters[7].Split(',')[0]], parameters[7].Split(',')[2], new CelCount(4, 4), 16, false);
                        break;
                    // Target Star Generator
                    case 2:
                        // The first sub-field of the eighth field picks what the target orbits:
                        // "S" the star, "T,n" targets[n], "O,n" obstacles[n].
                        switch(parameters[7].Split(',')[0])
                        {
                            // Target Star
                            case "S":
                                targets.Add(new Orbiter(
                                            content.Load<Texture2D>("Content\\Textures\\" + parameters[1]),
                                            float.Parse(parameters[2], CultureInfo.InvariantCulture),
                                            null, 
                                            float.Parse(parameters[4], CultureInfo.InvariantCulture),
                                            float.Parse(parameters[5], CultureInfo.InvariantCulture), 
                                            star));
                                break;

                            // Target Star of Target Star
                            case "T":
                                // n indexes the targets already added, counting from 0 in the
                                // order of their lines.
                                targets.Add(new Orbiter(
                                            content.Load<Texture2D>("Content\\Textures\\" + parameters[1]), 
                                            float.Parse(parameters[2], CultureInfo.InvariantCulture),
                                            null,
                                            float.Parse(parameters[4], CultureInfo.InvariantCulture),
                                            float.Parse(parameters[5], CultureInfo.InvariantCulture), 
                                            targets[int.Parse(parameters[7].Split(',')[1])]));
                                break;

                            // Target Star of Obstacle
                            case "O":
                                // n indexes the obstacles already added, power-ups and alien ships
                                // included.
                                targets.Add(new Orbiter(
                                            content.Load<Texture2D>("Content\\Textures\\" + parameters[1]),
                                            float.Parse(parameters[2], CultureInfo.InvariantCulture),
                                            null,
                                            float.Parse(parameters[4], CultureInfo.InvariantCulture),
                                            float.Parse(parameters[5], CultureInfo.InvariantCulture), 
                                            obstacles[int.Parse(parameters[7].Split(',')[1])]));
                                break;
                            default:
                                break;
                        }
                        ((Orbiter)targets[targets.Count - 1]).RotationAngle = Vector2.Transform(new Vector2(0, -1), Matrix.CreateRotationZ(MathHelper.ToRadians(float.Parse(parameters[6], CultureInfo.InvariantCulture))));
                        break;
                    // Obstacle Generator
                    case 3:
                        // Same "S", "T,n", "O,n" choice as for targets, but the new orbiter joins
                        // obstacles.
                        switch(parameters[7].Split(',')[0])
                        {
                            // Obstacle Planet
                            case "S":
                                obstacles.Add(new Orbiter(
                                                content.Load<Texture2D>("Content\\Textures\\" + parameters[1]),
                                                float.Parse(parameters[2], CultureInfo.InvariantCulture),
                                                null,
                                                float.Parse(parameters[4], CultureInfo.InvariantCulture),
                                                float.Parse(parameters[5], CultureInfo.InvariantCulture), 
                                                star));
                                break;

                            // Obstacle of Target Star
                            case "T":
                                obstacles.Add(new Orbiter(
                                                content.Load<Texture2D>("Content\\Textures\\" + parameters[1]),
                                                float.Parse(parameters[2], CultureInfo.InvariantCulture),
                                                null,
                                                float.Parse(parameters[4], CultureInfo.InvariantCulture),
                                                float.Parse(parameters[5], CultureInfo.InvariantCulture), 
                                                targets[int.Parse(parameters[7].Split(',')[1])]));
                                break;

                            // Obstacle of Obstacle
                            case "O":
                                obstacles.Add(new Orbiter(
                                                content.Load<Texture2D>("Content\\Textures\\" + parameters[1]), 
                                                float.Parse(parameters[2], CultureInfo.InvariantCulture),
                                                null,
                                                float.Parse(parameters[4], CultureInfo.InvariantCulture),
                                                float.Parse(parameters[5], CultureInfo.InvariantCulture), 
                                                obstacles[int.Parse(parameters[7].Split(',')[1])]));
                                break;

                            default:
                                break;
                        }
                        ((Orbiter)obstacles[obstacles.Count - 1]).RotationAngle = Vector2.Transform(new Vector2(0, -1), Matrix.CreateRotationZ(MathHelper.ToRadians(float.Parse(parameters[6], CultureInfo.InvariantCulture))));
                        // The ninth field must read "True" or "False", in any letter case.
                        obstacles[obstacles.Count - 1].IsDestructible = Boolean.Parse(parameters[8]);
                        // The generator is seeded with the list length, so a given obstacle slot
                        // gets the same starting rotation, from 0 up to 360, on every load.
                        obstacles[obstacles.Count - 1].Rotation = (float)new Random(obstacles.Count).NextDouble() * 360;
                        break;
                    // Rocket
                    case 4:
                        // The rocket launches from the evacuation planet, so the planet line must
                        // come before this one.
                        ship = new Rocket(
                                    content.Load<Texture2D>("Content\\Textures\\" + parameters[1]),
                                    float.Parse(parameters[2], CultureInfo.InvariantCulture),
                                    null,
                                    (ILaunchPad)evacPlanet);
                        // The fourth field is "key,value,asset", handled as for the planet
                        // animation.
                        ship.animationKeys.Add(parameters[3].Split(',')[0], parameters[3].Split(',')[1]);
                        cam.AddAnimation(ship.animationKeys[parameters[3].Split(',')[0]], parameters[3].Split(',')[2], new CelCount(4, 4), 16, false);
                        break;
                    // Nuke
                    case 5:
                        // The nuke also launches from the planet and registers its animation the
                        // same way as the rocket.
                        nuke = new Nuke(
                                    content.Load<Texture2D>("Content\\Textures\\" + parameters[1]),
                                    float.Parse(parameters[2], CultureInfo.InvariantCulture),
                                    null,
                                    (ILaunchPad)evacPlanet);
                        nuke.animationKeys.Add(parameters[3].Split(',')[0], parameters[3].Split(',')[1]);
                        cam.AddAnimation(nuke.animationKeys[parameters[3].Split(',')[0]], parameters[3].Split(',')[2], new CelCount(4, 4), 16, false);
                        break;
                    // Decaying Obstacle Generator
                    case 6:
                        // Decaying obstacles use the same fields as case 3, plus a decay scale in
                        // the tenth field.
                        switch (parameters[7].Split(',')[0])
                        {
                            // Obstacle Planet
                            case "S":
                                obstacles.Add(new DecayingOrbiter(
                                                content.Load<Texture2D>("Content\\Textures\\" + parameters[1]),
                                                float.Parse(parameters[2], CultureInfo.InvariantCulture),
                                                null,
                                                float.Parse(parameters[4], CultureInfo.InvariantCulture),
                                                float.Parse(parameters[5], CultureInfo.InvariantCulture), 
                                                star));
                                break;

                            // Obstacle of Target Star
                            case "T":
                                obstacles.Add(new DecayingOrbiter(
                                                content.Load<Texture2D>("Content\\Textures\\" + parameters[1]),
                                                float.Parse(parameters[2], CultureInfo.InvariantCulture),
                                                null,
                                                float.Parse(parameters[4], CultureInfo.InvariantCulture),
                                                float.Parse(parameters[5], CultureInfo.InvariantCulture), 
                                                targets[int.Parse(parameters[7].Split(',')[1])]));
                                break;

                            // Obstacle of Obstacle
                            case "O":
                                obstacles.Add(new DecayingOrbiter(
                                                content.Load<Texture2D>("Content\\Textures\\" + parameters[1]),
                                                float.Parse(parameters[2], CultureInfo.InvariantCulture),
                                                null,
                                                float.Parse(parameters[4], CultureInfo.InvariantCulture),
                                                float.Parse(parameters[5], CultureInfo.InvariantCulture), 
                                                obstacles[int.Parse(parameters[7].Split(',')[1])]));
                                break;

                            default:
                                break;
                        }
                        ((DecayingOrbiter)obstacles[obstacles.Count - 1]).RotationAngle = Vector2.Transform(new Vector2(0, -1), Matrix.CreateRotationZ(MathHelper.ToRadians(float.Parse(parameters[6], CultureInfo.InvariantCulture))));
                        obstacles[obstacles.Count - 1].IsDestructible = Boolean.Parse(parameters[8]);
                        ((DecayingOrbiter)obstacles[obstacles.Count - 1]).DecayScale = float.Parse(parameters[9], CultureInfo.InvariantCulture);
                        break;
                    // Alien Ship Obstacle Generator
                    case 8:
                        // An alien ship needs the planet defined first. Its tractor-beam texture
                        // is fixed, and its fourth and fifth fields give flight speed and syphon
                        // range.
                        obstacles.Add(new AlienShip(
                                              content.Load<Texture2D>("Content\\Textures\\" + parameters[1]),
                                              float.Parse(parameters[2],CultureInfo.InvariantCulture),
                                              null,
                                              (Orbiter)evacPlanet));
                        ((AlienShip)obstacles[obstacles.Count-1]).TractorBeam = content.Load<Texture2D>("Content\\Textures\\tractor_beam");
                        ((AlienShip)obstacles[obstacles.Count-1]).FlightSpeed = float.Parse(parameters[3], CultureInfo.InvariantCulture);
                        ((AlienShip)obstacles[obstacles.Count-1]).SyphonRange = float.Parse(parameters[4], CultureInfo.InvariantCulture);
                        break;
                    // Power-Ups
                    case 9:
                        // Power-ups orbit star and are added to obstacles, so this line must
                        // follow the star line.
                        CreatePowerUps(int.Parse(parameters[1]));
                        break;
                    default:
                        break;
                }
            }

            // Both star and planet must be defined by now. The padding is added to the clock here
            // and subtracted again in GetStatusString, so the displayed time starts at timeLimit.
            // Example: widths 60 and 40 give an offset of 50.
            timeOffset = ((star.ScaledWidth + evacPlanet.ScaledWidth) / 2.0f);
            timeRemaining = timeLimit + timeOffset;
        }
        #endregion



        /// <summary>
        /// Order matters. Stop the old music, apply the trial limit, clear, set the index, then
        /// load. Music starts only when a map was actually found.
        /// </summary>
        public void AdvanceToLevel(int levelIndex)
        {
            // Stops the previous stage's cue, if one is still playing, before the new one is
            // fetched.
            if ((musicCue != null)
                &&(musicCue.IsPlaying))
                musicCue.Stop(AudioStopOptions.AsAuthored);

            // In trial mode only stages 1, 5 and 9 are played. A request for 2 moves up to 5, a
            // request for 9 stays at 9, and a request for 10 ends the trial.
            if (Guide.IsTrialMode)
            {
                // figure out what the highest tutorial level there is based on how hard the levels get 
                List<int> tutorialLevels = new List<int> { 1, 5, 9 };
                while (!tutorialLevels.Contains(levelIndex)
                    &&(levelIndex <= tutorialLevels.Max()))
                    levelIndex++;
                if (levelIndex > tutorialLevels.Max())
                {
                    GameState.State = GameStates.TrialModeOver;
                    return;
                }
            }

            // Clear must come first so scores, timers and static counters start from zero before
            // the map creates its objects.
            Clear();
            this.levelIndex = levelIndex;
            LoadLevel(this.levelIndex);
            // A missing map has already set GameEnded inside LoadLevel, so no music starts and the
            // state is not overwritten with InPlay.
            if (GameState.State == GameStates.GameEnded)
                return;
            GameState.State = GameStates.InPlay;
            // The cue name comes from the map just loaded.
            musicCue = soundBank.GetCue(musicCueName);    
            musicCue.Play();
        }

        /// <summary>
        /// Adds count randomly chosen power-ups to obstacles, each orbiting the star and drawn at
        /// scale 0.25. With a count of 0 nothing is added.
        /// </summary>
        public void CreatePowerUps(int count)
        {
            // The seed mixes the count, the stage number and the current millisecond, so the mix
            // of power-ups differs between loads.
            Random rand = new Random(count + this.LevelIndex + DateTime.Now.Millisecond);
            int i;
            for (i = 0; i < count; i++)
            {
                float randomRoll = (float)rand.NextDouble();
                // A roll in [0,1) falls into five bands of width 0.2. Example: 0.35 gives bullet
                // time and 0.9 gives baby boom.
                if (randomRoll <= 0.2f)
                {
                    // Create People Rescue Power-Up
                    RescuePowerUp powerUp = new RescuePowerUp(
                        content.Load<Texture2D>("Content\\Textures\\bonus_pu"),
                        0.25f,
                        null,
                        star);
                    obstacles.Add(powerUp);
                }
                else if (randomRoll <= 0.4f)
                {
                    // Create Bullet Time Power-Up
                    BulletTimePowerUp powerUp = new BulletTimePowerUp(
                        content.Load<Texture2D>("Content\\Textures\\bullet_pu"),
                        0.25f,
                        null,
                        star);
                    obstacles.Add(powerUp);
                }
                else if (randomRoll <= 0.6f)
                {
                    // Create Inflate Power-Up
                    InflatePowerUp powerUp = new InflatePowerUp(
                        content.Load<Texture2D>("Content\\Textures\\inflate_pu"),
                        0.25f,
                        null,
                        star);
                    obstacles.Add(powerUp);
                }
                else if (randomRoll <= 0.8f)
                {
                    // Create Time Bonus Power-Up
                    TimeBonusPowerUp powerUp = new TimeBonusPowerUp(
                        content.Load<Texture2D>("Content\\Textures\\clock_pu"),
                        0.25f,
                        null,
                        star);
                    obstacles.Add(powerUp);
                }
                else
                {
                    // Create Baby Boom Power-Up
                    BabyBoomPowerUp powerUp = new BabyBoomPowerUp(
                        content.Load<Texture2D>("Content\\Textures\\babyboom_pu"),
                        0.25f,
                        null,
                        star);
                    obstacles.Add(powerUp);
                }
            }
        }

        #region Pause and Unpause
        /// <summary>
        /// Needs a prior successful AdvanceToLevel, since musicCue is assigned only there.
        /// </summary>
        public void Pause()
        {
            musicCue.Pause();
        }

        public void Unpause()
        {
            musicCue.Resume();
        }
        #endregion

        #region Initialization

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Only this method zeroes the run totals; Clear does not.
        /// </summary>
        public static void ClearCombinedScores()
        {
            combinedBodyCount = 0;
            combinedPeopleAtRisk = 0;
            combinedScore = 0;
            combinedTargetScore = 0;
        }

        #endregion

        #region Update
        /// <summary>
        /// One frame of play: clock, sprite updates, scoring, penalties and the ending check, in
        /// that order.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            List<PlayerIndex> players = PlayerManager.getInstance().Players;
            // Nothing advances without a player, after the stage has ended, or outside InPlay.
            if (players.Count == 0 || hasEnded || GameState.State != GameStates.InPlay)
                return;

            #region Time Check
            // During bullet time the clock drains at BULLET_SPEED. Example: a 0.016 s frame
            // removes 0.004 s.
            if (bulletTimeRemaining > 0)
                timeRemaining -= (float)gameTime.ElapsedGameTime.TotalSeconds * (GameLevel.BULLET_SPEED);
            else
                timeRemaining -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            // While a time bonus is positive, each frame adds back what the clock just lost, at
            // the same bullet-time rate, so the clock stands still while the bonus counts down in
            // real seconds. A negative bonus is reset to zero.
            if (TimeBonusPowerUp.TimeBonus != 0)
            {
                if (TimeBonusPowerUp.TimeBonus > 0)
                {
                    if (BulletTimeRemaining <= 0)
                        TimeRemaining += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    else
                        TimeRemaining += (float)gameTime.ElapsedGameTime.TotalSeconds * GameLevel.BULLET_SPEED;
                    TimeBonusPowerUp.TimeBonus -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
                else
                { TimeBonusPowerUp.TimeBonus = 0; }
            }
            #endregion
            #region Updates
            // The star and planet update while both factors are still 1.0.
            star.Update(gameTime, Instance.viewport);
            evacPlanet.Update(gameTime, Instance.viewport);
            #region Obstacles and Targets
            if (players.Count > 0)
            {
                // The rocket and nuke both read the first player's gamepad.
                ship.GamePadState = GamePad.GetState(players.ElementAt(0));
                nuke.GamePadState = GamePad.GetState(players.ElementAt(0));
            }
            ship.Update(gameTime, Instance.viewport);
            nuke.Update(gameTime, Instance.viewport);

            // The special factor values are set only around the target and obstacle loops below,
            // so only those sprites can read them.
            if (bulletTimeRemaining > 0)
                bulletTimeFactor = BULLET_SPEED;
            if (scaleTimeRemaining > 0)
                scaleFactor = INFLATE_SIZE;
            foreach (Sprite target in targets)
            {
                target.Update(gameTime, Instance.viewport);
            }
            // scaleFactor is back to 1.0 before the obstacles update. Its timer then counts down
            // in real seconds and stops at zero.
            scaleFactor = 1.0f;
            scaleTimeRemaining -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (scaleTimeRemaining < 0)
                scaleTimeRemaining = 0.0f;
            foreach (Sprite obstacle in obstacles)
            {
                obstacle.Update(gameTime, Instance.viewport);
            }
            // The bullet-time timer counts down in real seconds, even though it slows the clock.
            bulletTimeFactor = 1.0f;
            bulletTimeRemaining -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (bulletTimeRemaining < 0)
                bulletTimeRemaining = 0.0f;

            nuke.CollidesWith(star);
            #endregion

            // Scoring runs before penalties, and both run before the ending check, so a rocket
            // lost this frame is already inactive when the check runs.
            CheckScoring();
            CheckPenalty();
            // The stage ends only when the planet is empty and the rocket is not active.
            if ((peopleOnPlanet == 0) && !ship.IsActive)
            {
                ProcessEnding();
            }
            #endregion

            base.Update(gameTime);
        }

        /// <summary>
        /// A launched, active rocket scores a full load for each target it reaches. Otherwise a
        /// launched nuke destroys the obstacles it touches. The fanfare plays once, on the frame
        /// the score first reaches the target.
        /// </summary>
        public void CheckScoring()
        {
            bool prevNotAchieved = false, achieved;
            if (currentScore < targetScore)
                prevNotAchieved = true;

            // Because this is an else-if, nuke hits on obstacles are not checked here while the
            // rocket is in flight.
            if (ship.IsActive && ship.IsLaunched)
            {
                foreach (Sprite target in targets)
                {
                    if (ship.CheckForScore(target))
                    {
                        // 2500 points per score!
                        currentScore += Rocket.CAPACITY;
                        soundBank.PlayCue("success");
                    }
                }
            }
            else if (nuke.IsActive && nuke.IsLaunched)
            {
                foreach (Sprite obstacle in obstacles)
                {
                    if (nuke.CollidesWith(obstacle))
                    {
                        obstacle.Destroy();
                    }
                }
            }

            // prevNotAchieved was taken before this frame's scoring, so the cue sounds only on the
            // crossing frame.
            achieved = (currentScore >= targetScore);
            if (prevNotAchieved && achieved)
                getInstance().SoundBank.PlayCue("fanfare");
        }

        /// <summary>
        /// Turns crashes into deaths. An active rocket that hits the star, or any non-power-up
        /// obstacle, costs one full load, counted at most once per frame. A nuke hitting a target
        /// moves 20% of the score into the death toll. A star hitting the planet kills everyone
        /// still on it.
        /// </summary>
        public void CheckPenalty()
        {
            if (ship.IsActive)
            {
                // The star is checked first. Obstacles are checked only when the star was missed,
                // and the loop breaks on the first hit.
                if (ship.CheckForPenalty(star))
                {
                    // 2500 bodies per death!
                    bodyCount += Rocket.CAPACITY;
                }
                else
                {
                    foreach (Sprite obstacle in obstacles)
                    {
                        if (!(obstacle is PowerUp))
                        {
                            // 2500 bodies per death!
                            if (ship.CheckForPenalty(obstacle))
                            {
                                bodyCount += Rocket.CAPACITY;
                                break;
                            }
                        }
                    }
                }
            }

            // Example: a score of 10000 adds 2000 deaths and leaves a score of 8000. Only the
            // first target hit in a frame counts.
            foreach (Sprite target in targets)
            {
                if (nuke.CollidesWith(target))
                {
                    bodyCount += (int)(currentScore * 0.2f);
                    currentScore -= (int)(currentScore * 0.2f);
                    break;
                }
            }

            // Planet explodes if hit by the star!
            if (evacPlanet.CollidesWith(star))
            {
                // Everyone still on the planet is counted dead, and peopleOnPlanet becomes 0.
                evacPlanet.Destroy();
                bodyCount += peopleOnPlanet;
                peopleOnPlanet = 0;
                soundBank.PlayCue("failure");
                // Both branches below leave peopleOnPlanet at zero with the rocket inactive, so
                // the check in Update calls ProcessEnding in the same frame.
                if (!ship.IsActive && !nuke.IsActive)
                    hasEnded = true;
                // A rocket still waiting on the destroyed planet is lost with its full load.
                if (ship.IsActive && !ship.IsLaunched)
                {
                    bodyCount += Rocket.CAPACITY;
                    ship.IsActive = false;
                    hasEnded = true;
                }
            }
        }
        #endregion

        #region Draw
        /// <summary>
        /// Draws two sprite batches: the background layers with the status text, then the game
        /// objects.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Once the game has ended no map is loaded, so the layers and sprites are null.
            if (GameState.State == GameStates.GameEnded)
                return;
            #region Background Layers
            // The first batch alpha-blends the background layers and text.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.BackToFront, SaveStateMode.None);
            spriteBatch.Draw(backgroundLayer, SCREEN_CENTER, null, Color.White, 0, SCREEN_CENTER, 1f, SpriteEffects.None, 0);
            // The floating layer turns with elapsed clock time, so it slows in bullet time and
            // stops under a time bonus. Example: a rate of 1.5 at 20 seconds gives 30 degrees.
            spriteBatch.Draw(floatingLayer, SCREEN_CENTER, null, Color.White, MathHelper.ToRadians(floaterRotationFactor * GetElapsedTime()), SCREEN_CENTER, 2.5f, SpriteEffects.None, 0.1f);
            if (GameState.State == GameStates.InPlay)
            {
                // The title-safe top-right corner is scaled by 0.7 on both axes to place the
                // status text.
                spriteBatch.DrawString(font, GetStatusString(), new Vector2(viewport.TitleSafeArea.Right, viewport.TitleSafeArea.Top) * 0.7f, Color.White, 0, Vector2.Zero, 0.35f, SpriteEffects.None, 0.1f);
                // The stage banner shows during the first 15 seconds of clock time.
                if (GetElapsedTime() <= 15.0f)
                {
                    spriteBatch.DrawString(font, "Stage " + levelIndex, new Vector2(viewport.TitleSafeArea.Center.X, viewport.TitleSafeArea.Bottom * 0.9f), Color.White, 0, font.MeasureString("Stage " + levelIndex) / 2, 0.4f, SpriteEffects.None, 0.1f);
                }
            }
            spriteBatch.End();
            #endregion
            #region Game Objects
            // The game objects are drawn with additive blending.
            spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.BackToFront, SaveStateMode.None);
            star.Draw(gameTime, spriteBatch);
            evacPlanet.Draw(gameTime, spriteBatch);
            ship.Draw(gameTime, spriteBatch);
            nuke.Draw(gameTime, spriteBatch);
            foreach (Sprite target in targets)
            {
                target.Draw(gameTime, spriteBatch);
            }
            foreach (Sprite obstacle in obstacles)
            {
                obstacle.Draw(gameTime, spriteBatch);
            }
            spriteBatch.End();
            #endregion
        }

        /// <summary>
        /// Clock time used so far, counted from the padded start. Example: a start of 170 with 150
        /// remaining gives 20.
        /// </summary>
        public float GetElapsedTime()
        {
            return ((timeLimit + timeOffset) - timeRemaining);
        }

        /// <summary>
        /// Builds the four-line status panel. The displayed time excludes the padding offset.
        /// </summary>
        public string GetStatusString()
        {
            String timeString;
            int modifiedPeopleOnPlanet = peopleOnPlanet;
            // Format the time
            if ((timeRemaining - timeOffset) <= 0.0f)
            {
                // Once the unpadded time reaches zero, the time shows as dashes instead of a
                // negative value.
                timeString = "--.--";
            }
            else
            {
                // Example: 75.5 seconds left after the offset gives 1 minute and 15.5 seconds,
                // shown as "1:15.5".
                int minutes = (int)((timeRemaining - timeOffset) / 60);
                float seconds = (timeRemaining - timeOffset) % 60;
                timeString = String.Format("" + minutes + ":{0:0#.##}", seconds);
            }
            // A loaded rocket still on an intact planet is shown as part of the planet's
            // population, in this display only.
            if (ship.IsActive && !ship.IsLaunched && ship.RespawnDelay == 0 && evacPlanet.IsActive)
                modifiedPeopleOnPlanet += Rocket.CAPACITY;
            return "Score: " + currentScore
                    + " / " + targetScore 
                    + "\nDeath Toll: " + bodyCount 
                    + "\nOn Planet: " + modifiedPeopleOnPlanet 
                    + "\nTime: " + timeString;
        }
        /// <summary>
        /// Death toll is shown against all people at risk in the stages loaded so far.
        /// </summary>
        public static string CombinedScoreString()
        {
            return "Total Score: " + combinedScore
                    + " / " + combinedTargetScore
                    + "\nDeath Toll: " + combinedBodyCount
                    + " / " + combinedPeopleAtRisk;
        }

        /// <summary>
        /// Tie up loose ends and prepare for reporting on the ending screens
        /// </summary>
        public void ProcessEnding()
        {
            // Setting hasEnded first stops further Update frames from calling this again.
            hasEnded = true;
            if (currentScore >= targetScore)
            {
                successfulEnd = true;
                GameState.State = GameStates.BetweenLevels;
                soundBank.PlayCue("hooray");
            }
            else
            {
                GameState.State = GameStates.GameOver;
                soundBank.PlayCue("boo");
            }
            // Stage totals are added whether the stage was won or lost.
            combinedScore += currentScore;
            combinedTargetScore += targetScore;
            combinedBodyCount += bodyCount;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Whether or not the player has finished the level
        /// </summary>
        public bool HasEnded
        {
            get { return hasEnded; }
        }

        /// <summary>
        /// Number of people on the planet at the start of the level,
        /// if nobody has been launched
        /// </summary>
        public int PeopleOnPlanet
        {
            get { return peopleOnPlanet; }
            set { peopleOnPlanet = value; }
        }

        /// <summary>
        /// The number of people lost
        /// </summary>
        public int BodyCount
        {
            get { return bodyCount; }
            set { bodyCount = value; }
        }

        public int Score
        {
            get { return currentScore; }
            set { currentScore = value; }
        }

        public float TimeLimit
        {
            get { return timeLimit; }
        }

        public float TimeOffset
        {
            get { return timeOffset; }
        }

        /// <summary>
        /// Public so other code can change the clock; Update adds the time bonus through this
        /// setter.
        /// </summary>
        public float TimeRemaining
        {
            get { return timeRemaining; }
            set { timeRemaining = value; }
        }

        /// <summary>
        /// Setting a positive value starts bullet time, which Update counts down in real seconds.
        /// </summary>
        public float BulletTimeRemaining
        {
            get { return bulletTimeRemaining; }
            set { bulletTimeRemaining = value; }
        }

        public float BulletTimeFactor
        {
            get { return bulletTimeFactor; }
        }

        /// <summary>
        /// Setting a positive value starts an inflate period, which Update counts down in real
        /// seconds.
        /// </summary>
        public float ScaleTimeRemaining
        {
            get { return scaleTimeRemaining; }
            set { scaleTimeRemaining = value; }
        }

        public float ScaleFactor
        {
            get { return scaleFactor; }
        }

        public Cue MusicCue
        {
            get { return musicCue; }
        }

        public bool HighDifficulty
        {
            get { return highDifficulty; }
            set { highDifficulty = value; }
        }

        public Dictionary<string, Texture2D> Textures
        {
            get { return textures; }
        }
        
        public SoundBank SoundBank
        {
            get { return soundBank; }
        }

        public int LevelIndex
        {
            get { return levelIndex; }
        }

        /// <summary>
        /// Reads and writes the shared instance's field, the same value that Update passes to each
        /// sprite.
        /// </summary>
        public Viewport Viewport
        {
            get { return Instance.viewport; }
            set { Instance.viewport = value; }
        }

        /// <summary>
        /// Stored only. Update reads input from PlayerManager's first player instead.
        /// </summary>
        public PlayerIndex PlayerIndex
        {
            get { return playerIndex; }
            set { playerIndex = value; }
        }
        #endregion
    }
}
