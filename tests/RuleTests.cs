/*
 * Checks the finer rules under the scenarios in JobTests, with the same kind of Session scripts:
 * the objects and cues each map loads, the difficulty cap on the target, the status text, joining
 * and leaving, the upsell before anyone joins, and how often the destruction animations play.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using XELibrary;
using Xunit;

namespace Revolutions.Tests
{
    /// <summary>
    /// The rules that the jobs rest on, played through Game1 as in JobTests.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Stages are listed in order from 1. The first string pairs a texture with how many are
        /// drawn. Each later string names a child drawing by texture and index, its parent the same
        /// way, and their distance. For example, "moon 0 target 0 70" means the first moon lies
        /// about 70 pixels from the first target.
        /// </summary>
        [Fact]
        public void EveryMapLoadsItsObjectsAroundTheirParents()
        {
            // For each stage: how many of each texture are drawn, and a parent code's child,
            // its parent and their distance in the map (texture index texture index distance).
            string[][] stages =
            {
                new[] { "target 2" },
                new[] { "target 2 moon 1", "moon 0 target 0 70" },
                new[] { "target 3" },
                new[] { "target 2 moon 1", "moon 0 target 0 60" },
                new[] { "target 2 moon 1 dead_planet 1 asteroid 2", "moon 0 asteroid 0 85", "asteroid 1 dead_planet 0 55" },
                new[] { "target 2 moon 1 dead_planet 1 asteroid 1", "moon 0 target 1 65", "asteroid 0 target 0 75" },
                new[] { "target 2 moon 1 dead_planet 1 asteroid 2", "moon 0 dead_planet 0 90", "asteroid 0 dead_planet 0 55" },
                new[] { "target 3 dead_planet 1 asteroid 1" },
                new[] { "target 2 moon 2 dead_planet 1 comet 3", "moon 0 target 0 70", "moon 1 dead_planet 0 60" },
            };
            Session.Play(Script);
            IEnumerable<string> Script(Session s)
            {
                Guide.SimulateTrialMode = false;
                foreach (string line in Session.Join())
                    yield return line;
                for (int stage = 1; stage <= stages.Length; stage++)
                {
                    int loaded = s.Printed;
                    Session.Level.AdvanceToLevel(stage);
                    // Only stage 9 starts the finale music; the other stages start the normal
                    // music.
                    Assert.EndsWith(stage == 9 ? "cue finale play\n" : "cue music play\n", s.Since(loaded));
                    // Two frames let the new map be drawn before the screen is captured.
                    yield return "2";
                    yield return "screen";
                    Assert.Contains("\"Stage " + stage + "\"", s.Screen);
                    Assert.Single(s.Find("sun"));
                    Assert.Single(s.Find("home"));
                    string[] counts = stages[stage - 1][0].Split(' ');
                    for (int i = 0; i < counts.Length; i += 2)
                        Assert.Equal(int.Parse(counts[i + 1]), s.Find(counts[i]).Count);
                    foreach (string parent in stages[stage - 1].Skip(1))
                    {
                        string[] p = parent.Split(' ');
                        float distance = Vector2.Distance(s.Find(p[0])[int.Parse(p[1])], s.Find(p[2])[int.Parse(p[3])]);
                        // Distances may be off by up to 2 pixels.
                        Assert.Equal(float.Parse(p[4]), distance, 2f);
                    }
                }
            }
        }

        [Fact]
        public void HighDifficultyTargetIsCappedAtThePeopleOnThePlanet()
        {
            Session.Play(Script);
            IEnumerable<string> Script(Session s)
            {
                Guide.SimulateTrialMode = false;
                foreach (string line in Session.Join("LeftShoulder RightShoulder"))
                    yield return line;
                // Stage 8: 20000 is 8 rescues, 8 + 3 is 27500, more than the 25000 people.
                Session.Level.AdvanceToLevel(8);
                Assert.StartsWith("Score: 0 / 25000\n", Session.Level.GetStatusString());
            }
        }

        [Fact]
        public void StatusShowsTheClockAndCountsARocketOnThePad()
        {
            Session.Play(Script);
            IEnumerable<string> Script(Session s)
            {
                foreach (string line in Session.Join())
                    yield return line;
                // Right after joining, the clock reads just under two minutes.
                Assert.EndsWith("Time: 1:59.98", Session.Level.GetStatusString());

                // People who boarded the loaded rocket are already taken out of PeopleOnPlanet
                // (17500), but the status still counts them as on the planet until A launches the
                // rocket.
                yield return "DPadLeft";
                yield return "30";
                Assert.Contains("On Planet: 20000", Session.Level.GetStatusString());
                yield return "35";
                Assert.Equal(17500, Session.Level.PeopleOnPlanet);
                Assert.Contains("On Planet: 20000", Session.Level.GetStatusString());
                yield return "A";
                Assert.Contains("On Planet: 17500", Session.Level.GetStatusString());

                // The status clock shows TimeRemaining minus TimeOffset, so 65.5 reads 1:05.5. At
                // zero, it shows dashes.
                Session.Level.TimeRemaining = Session.Level.TimeOffset + 65.5f;
                Assert.EndsWith("Time: 1:05.5", Session.Level.GetStatusString());
                Session.Level.TimeRemaining = Session.Level.TimeOffset;
                Assert.EndsWith("Time: --.--", Session.Level.GetStatusString());
            }
        }

        [Fact]
        public void PlayersJoinOnceLeaveWithBackAndRejoinInTheSameFrame()
        {
            Session.Play(Script);
            IEnumerable<string> Script(Session s)
            {
                // Back with no one joined changes nothing.
                yield return "Back";
                Assert.Empty(PlayerManager.getInstance().Players);
                // Start held for ten frames still joins pad One only once.
                yield return "10 Start";
                Assert.Equal(new[] { PlayerIndex.One }, PlayerManager.getInstance().Players);
                yield return "1";
                yield return "Start";
                Assert.Equal(GameStates.Paused, GameState.State);
                // The leave is seen first, so the held Start fills the freed place again.
                yield return "Back Start";
                Assert.Equal(new[] { PlayerIndex.One }, PlayerManager.getInstance().Players);
                Assert.Equal(GameStates.Paused, GameState.State);
                // When the last player leaves with Back, the game returns to the start menu.
                yield return "Back";
                Assert.Empty(PlayerManager.getInstance().Players);
                Assert.Equal(GameStates.StartMenu, GameState.State);
            }
        }

        [Fact]
        public void UpsellOpensTheMarketplaceForASignedInPadThatHasNotJoined()
        {
            Session.Play(Script);
            IEnumerable<string> Script(Session s)
            {
                // No pad has joined in this script, yet after 25201 frames the trial is over and X
                // opens the marketplace for pad One.
                yield return "25201";
                Assert.Equal(GameStates.TrialModeOver, GameState.State);
                yield return "X";
                Assert.EndsWith("marketplace One\n", s.Output);
            }
        }

        [Fact]
        public void DestructionAnimationsPlayOnceAndAgainAfterAResetOrAReload()
        {
            Session.Play(Script);
            IEnumerable<string> Script(Session s)
            {
                foreach (string line in Session.Join())
                    yield return line;
                // 16 cels at 16 a second: 60 frames.
                for (int crash = 0; crash < 2; crash++)
                {
                    foreach (string line in Session.Load("DPadLeft"))
                        yield return line;
                    foreach (string line in s.Shoot("rocket", "sun"))
                        yield return line;
                    foreach (string line in s.Watch("rocket_explosion", 90))
                        yield return line;
                    // The rocket's explosion is drawn for exactly 60 of the 90 frames watched,
                    // both the first time and the second.
                    Assert.Equal(60, s.Seen);
                }
                for (int retry = 0; retry < 2; retry++)
                {
                    // This steps whatever frames remain until 7150 frames of the stage have
                    // passed. For example, 10 seconds elapsed gives 7150 - 600 = 6550 frames.
                    // After that, watching 150 frames ends the game with the planet's explosion
                    // drawn in 60 of them.
                    yield return (7150 - (int)(Session.Level.GetElapsedTime() * 60)).ToString();
                    foreach (string line in s.Watch("planet_explosion", 150))
                        yield return line;
                    Assert.Equal(GameStates.GameOver, GameState.State);
                    Assert.Equal(60, s.Seen);
                    // X retries the stage, so the second pass checks that the explosion plays
                    // again after the reload.
                    yield return "X";
                }
            }
        }
    }
}
