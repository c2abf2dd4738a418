using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using ROILibrary;
using XELibrary;
using Xunit;

// The game's singletons, the stand-in's input and the console are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Revolutions.Tests
{
    /// <summary>
    /// Plays one game as Program does, on the stand-in's standard input. The script's lines are
    /// made while the game runs, so the script can look at what was printed before each line.
    /// </summary>
    public class Session : TextReader
    {
        private StringWriter output = new StringWriter();
        private IEnumerator<string> lines;
        private int screenStart = -1;
        private string screen = "", previousScreen = "";

        public static Session Play(Func<Session, IEnumerable<string>> script)
        {
            Session session = new Session();
            session.lines = script(session).GetEnumerator();
            PlayerManager players = PlayerManager.getInstance();
            while (players.Players.Count > 0)
                players.RemovePlayer(players.Players[0]);
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            Console.SetIn(session);
            Console.SetOut(session.output);
            try
            {
                using (Game1 game = new Game1())
                    game.Run();
            }
            finally
            {
                Console.SetIn(stdin);
                Console.SetOut(stdout);
                Guide.SimulateTrialMode = true;
            }
            return session;
        }

        public override string ReadLine()
        {
            if (screenStart >= 0)
            {
                previousScreen = screen;
                StringBuilder printed = output.GetStringBuilder();
                screen = printed.ToString(screenStart, printed.Length - screenStart);
                screenStart = -1;
            }
            if (!lines.MoveNext())
                return null;
            if (lines.Current == "screen")
                screenStart = output.GetStringBuilder().Length;
            return lines.Current;
        }

        /// <summary>Everything printed so far.</summary>
        public string Output { get { return output.ToString(); } }

        /// <summary>How much has been printed so far, for Since.</summary>
        public int Printed { get { return output.GetStringBuilder().Length; } }

        /// <summary>What was printed after Printed gave mark.</summary>
        public string Since(int mark)
        {
            return output.GetStringBuilder().ToString(mark, Printed - mark);
        }

        /// <summary>What the last "screen" line printed.</summary>
        public string Screen { get { return screen; } }

        public static GameLevel Level { get { return GameLevel.getInstance(); } }

        /// <summary>Where the last screen, or the one before, drew a texture.</summary>
        public List<Vector2> Find(string texture, bool previous = false)
        {
            return Drawn(previous ? previousScreen : screen).Where(sprite => sprite.Key == texture).Select(sprite => sprite.Value).ToList();
        }

        /// <summary>Each texture a screen drew, by name, with its position.</summary>
        private static IEnumerable<KeyValuePair<string, Vector2>> Drawn(string printed)
        {
            return Regex.Matches(printed, @"Textures\\(\w+) at (-?[\d.]+),(-?[\d.]+)")
                .Select(m => new KeyValuePair<string, Vector2>(m.Groups[1].Value, new Vector2(
                    float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture))));
        }

        /// <summary>Joins on pad One (stage 1), leaving the title screen.</summary>
        public static IEnumerable<string> Join(string buttons = "")
        {
            yield return "1";
            yield return "Start " + buttons;
            yield return "1";
        }

        /// <summary>
        /// Loads the rocket (DPadLeft) or the nuke (DPadRight) and waits for it to respawn.
        /// </summary>
        public static IEnumerable<string> Load(string button)
        {
            yield return button;
            yield return "65";
        }

        /// <summary>
        /// Turns the loaded rocket or nuke in steps of the stick until it points at where goal
        /// says the thing aimed at will be, then launches it with A; gives up if it is gone.
        /// </summary>
        public IEnumerable<string> Fire(string projectile, Func<Vector2?> goal)
        {
            for (int look = 0; look < 30; look++)
            {
                yield return "screen";
                yield return "1";
                yield return "screen";
                Vector2? to = goal();
                if (Find(projectile).Count == 0 || Find("home").Count == 0 || to == null)
                    yield break;
                Vector2 pad = Find("home")[0];
                int frames = (int)Math.Round(Turn(Find(projectile)[0] - pad, to.Value - pad) / 6);
                if (frames == 0)
                    break;
                yield return Math.Abs(frames) + (frames > 0 ? " StickRight" : " StickLeft");
            }
            yield return "A";
        }

        /// <summary>
        /// Where the index-th drawing of a texture will be when a projectile from the home
        /// planet reaches it, from its move between the last two screens, one frame apart.
        /// </summary>
        public Vector2? Lead(string texture, int index = 0)
        {
            if (Find(texture).Count <= index || Find(texture, true).Count <= index || Find("home").Count == 0)
                return null;
            Vector2 now = Find(texture)[index], step = now - Find(texture, true)[index], goal = now, pad = Find("home")[0];
            for (int i = 0; i < 4; i++)
                goal = now + step * (Vector2.Distance(goal, pad) / 400 * 60);
            return goal;
        }

        /// <summary>
        /// Waits for a clear line from the home planet to a drawing of the texture, then fires
        /// the loaded rocket or nuke at where that drawing will be; gives up if either is gone.
        /// </summary>
        public IEnumerable<string> Shoot(string projectile, string texture)
        {
            int goal = -1;
            for (int wait = 0; goal < 0; wait++)
            {
                Assert.True(wait < 300, "No clear shot at " + texture + "\n" + screen);
                yield return "screen";
                if (Find(texture).Count == 0 || Find("home").Count == 0)
                    yield break;
                goal = ClearShot(texture);
                if (goal < 0)
                    yield return "5";
            }
            foreach (string line in Fire(projectile, () => Lead(texture, goal)))
                yield return line;
        }

        /// <summary>
        /// The nearest drawing of the texture that is on screen, with nothing else drawn near the
        /// line from the home planet to it; -1 if there is none.
        /// </summary>
        private int ClearShot(string texture)
        {
            Vector2 pad = Find("home")[0];
            List<KeyValuePair<string, Vector2>> sprites = Drawn(screen).Where(sprite => !Unseen.Contains(sprite.Key)).ToList();
            List<Vector2> goals = Find(texture);
            int best = -1;
            for (int i = 0; i < goals.Count; i++)
            {
                // A shot stops 40 pixels short of the centre of what it hits.
                Vector2 goal = goals[i], hit = goal - (goal - pad) * (40 / Vector2.Distance(goal, pad));
                bool clear = goal.X > 30 && goal.X < 1250 && goal.Y > 30 && goal.Y < 690
                    && sprites.Where(sprite => sprite.Key != texture || Vector2.Distance(sprite.Value, goal) > 0)
                        .All(sprite => FromLine(pad, hit, sprite.Value) > (sprite.Key == "sun" ? 85 : 40));
                if (clear && (best < 0 || Vector2.Distance(pad, goal) < Vector2.Distance(pad, goals[best])))
                    best = i;
            }
            return best;
        }

        // What a shot passes through or leaves behind.
        private static readonly string[] Unseen = { "space", "stars", "home", "rocket", "nuke", "tractor_beam",
            "planet_explosion", "rocket_explosion", "nuke_explosion", "baby_boom", "bonus", "slow_mo", "xl_targets", "15_sec" };

        /// <summary>The distance of a point from the segment between two others.</summary>
        private static float FromLine(Vector2 start, Vector2 end, Vector2 point)
        {
            Vector2 line = end - start;
            float along = Math.Clamp(Vector2.Dot(point - start, line) / Vector2.Dot(line, line), 0, 1);
            return Vector2.Distance(start + line * along, point);
        }

        /// <summary>Steps frames one at a time and counts in Seen those that draw the texture.</summary>
        public IEnumerable<string> Watch(string texture, int frames)
        {
            Seen = 0;
            for (int i = 0; i < frames; i++)
            {
                yield return "1";
                yield return "screen";
                if (Find(texture).Count > 0)
                    Seen++;
            }
        }

        public int Seen { get; private set; }

        /// <summary>Ends the stage won: the target reached and no one left on the planet.</summary>
        public static IEnumerable<string> Win()
        {
            Level.Score = 30000;
            Level.PeopleOnPlanet = 0;
            yield return "1";
        }

        /// <summary>The turn in degrees from one direction to another, between -180 and 180.</summary>
        public static float Turn(Vector2 from, Vector2 to)
        {
            double turn = (Math.Atan2(to.Y, to.X) - Math.Atan2(from.Y, from.X)) * 180 / Math.PI;
            return (float)(turn - 360 * Math.Round(turn / 360));
        }
    }
}
