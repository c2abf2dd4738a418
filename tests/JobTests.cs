/*
 * End-to-end tests that each play one game through Session.Play, feeding Game1 a script of input
 * lines from a local iterator. Code between two yields runs only when the game asks for its next
 * line, so each assertion sees the state left by the lines before it. Assertions read the game's
 * singletons (GameState, GameLevel through Session.Level, PlayerManager), the output printed so
 * far, and the sprites captured by the last "screen" line. Play turns trial mode back on when each
 * session ends, so a script that needs the full game sets Guide.SimulateTrialMode to false itself.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using XELibrary;
using Xunit;

namespace Revolutions.Tests
{
    /// <summary>
    /// One test a job of the game, played through Game1 on the stand-in's pad input.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void TitleShowsSplashAndYShowsControlsUntilB()
        {
            Session.Play(Script);
            IEnumerable<string> Script(Session s)
            {
                yield return "1";
                // A "screen" line marks where the output stands, and the next read keeps
                // everything printed since then as s.Screen, so the next assertion sees what the
                // game drew for that line.
                yield return "screen";
                Assert.Contains("splashscreen", s.Screen);
                yield return "Y";
                yield return "screen";
                Assert.Contains("controls", s.Screen);
                Assert.DoesNotContain("splashscreen", s.Screen);
                yield return "B";
                yield return "screen";
                Assert.Contains("splashscreen", s.Screen);
            }
        }

        [Fact]
        public void StartJoinsAndLoadsStageOne()
        {
            Session.Play(Script);
            IEnumerable<string> Script(Session s)
            {
                // Join yields "1", "Start " and "1": a frame on the title, Start pressed on pad
                // One, then one more frame.
                foreach (string line in Session.Join())
                    yield return line;
                yield return "screen";
                Assert.Equal(GameStates.InPlay, GameState.State);
                Assert.Equal(1, Session.Level.LevelIndex);
                // The leading quote matches the opening of a printed string, so this is the whole
                // status text: no score yet toward a target of 10000, and 20000 people at home.
                Assert.Contains("\"Score: 0 / 10000\nDeath Toll: 0\nOn Planet: 20000", s.Screen);
                Assert.Contains("\"Stage 1\"", s.Screen);
                // Stage 1 draws two targets, as in the map table in RuleTests.
                Assert.Equal(2, s.Find("target").Count);
                Assert.Contains("cue success play", s.Output);
                Assert.Contains("cue music play", s.Output);
            }
        }

        [Fact]
        public void JoiningWithBothShouldersRaisesTheTarget()
        {
            Session.Play(Script);
            IEnumerable<string> Script(Session s)
            {
                foreach (string line in Session.Join("LeftShoulder RightShoulder"))
                    yield return line;
                // 10000 is 4 rescues; 4 + 40% of 4, truncated, is 5: 12500.
                Assert.StartsWith("Score: 0 / 12500", Session.Level.GetStatusString());
                Assert.Contains("cue aliens play", s.Output);
            }
        }

        [Fact]
        public void RocketsRescuePeopleOrLoseThem()
        {
            Session.Play(Script);
            IEnumerable<string> Script(Session s)
            {
                foreach (string line in Session.Join())
                    yield return line;
                // DPadLeft loads the rocket. After 30 frames no one has boarded yet, and after 35
                // more frames 2500 people have, leaving 20000 - 2500 = 17500.
                yield return "DPadLeft";
                yield return "30";
                Assert.Equal(20000, Session.Level.PeopleOnPlanet);
                yield return "35";
                Assert.Equal(17500, Session.Level.PeopleOnPlanet);
                // When the rocket reaches a target, its 2500 passengers become score, and the
                // death toll stays at 0.
                foreach (string line in s.Shoot("rocket", "target"))
                    yield return line;
                yield return "90";
                Assert.Equal(2500, Session.Level.Score);
                Assert.Equal(0, Session.Level.BodyCount);

                // Straight out from the sun, off the screen.
                foreach (string line in Session.Load("DPadLeft"))
                    yield return line;
                // home * 2 - sun is home plus (home - sun), a point beyond the home planet
                // directly away from the sun. For example, a sun at (640,360) and home at
                // (840,360) give (1040,360). The lambda is evaluated on every look, so the aim
                // follows the moving planet.
                foreach (string line in s.Fire("rocket", () => s.Find("home")[0] * 2 - s.Find("sun")[0]))
                    yield return line;
                yield return "90";
                // Passengers lost off screen join the death toll, so it becomes 2500, and the boo
                // cue plays.
                Assert.Equal(2500, Session.Level.BodyCount);
                Assert.Contains("cue boo play", s.Output);

                foreach (string line in Session.Load("DPadLeft"))
                    yield return line;
                foreach (string line in s.Shoot("rocket", "sun"))
                    yield return line;
                yield return "90";
                // A rocket lost in the sun adds another 2500 deaths, for 5000, and leaves the
                // score unchanged.
                Assert.Equal(5000, Session.Level.BodyCount);
                Assert.Equal(2500, Session.Level.Score);
                Assert.Contains("cue failure play", s.Output);
            }
        }

        [Fact]
        public void NukeDestroysWhatCanBeDestroyedAndCostsScoreOnATarget()
        {
            Session.Play(Script);
            IEnumerable<string> Script(Session s)
            {
                foreach (string line in Session.Join())
                    yield return line;
                // Stage 5 is the first map with both asteroids and a dead planet.
                Session.Level.AdvanceToLevel(5);
                foreach (string target in new[] { "asteroid", "dead_planet" })
                {
                    yield return "1";
                    yield return "screen";
                    // The number of drawings before the shot is compared 60 frames after it: one
                    // asteroid is gone, but the dead planet is still there.
                    int before = s.Find(target).Count;
                    foreach (string line in Session.Load("DPadRight"))
                        yield return line;
                    foreach (string line in s.Shoot("nuke", target))
                        yield return line;
                    yield return "60";
                    yield return "screen";
                    Assert.Equal(target == "asteroid" ? before - 1 : before, s.Find(target).Count);
                }

                foreach (string line in Session.Load("DPadRight"))
                    yield return line;
                foreach (string line in s.Shoot("nuke", "sun"))
                    yield return line;
                yield return "20";
                yield return "screen";
                // A nuke that hits the sun still shows exactly one explosion 20 frames later.
                Assert.Single(s.Find("nuke_explosion"));

                // 20% of 7500 moves to the death toll.
                Session.Level.Score = 7500;
                foreach (string line in Session.Load("DPadRight"))
                    yield return line;
                foreach (string line in s.Shoot("nuke", "target"))
                    yield return line;
                yield return "60";
                // No rocket has been lost in this test, so the whole toll of 1500 comes from this
                // shot: 7500 - 1500 = 6000.
                Assert.Equal(6000, Session.Level.Score);
                Assert.Equal(1500, Session.Level.BodyCount);
            }
        }

        [Fact]
        public void NukedPowerUpsApplyTheirEffects()
        {
            // applied collects each power-up kind whose effect was confirmed, and it is checked
            // after Play returns that all five were seen. Being a set, a kind collected twice
            // counts once.
            HashSet<string> applied = new HashSet<string>();
            Session.Play(Script);
            Assert.Equal(5, applied.Count);
            IEnumerable<string> Script(Session s)
            {
                // The flag is set again inside every script that needs it, because Play turns
                // trial mode back on at the end of each session.
                Guide.SimulateTrialMode = false;
                foreach (string line in Session.Join())
                    yield return line;
                string[] kinds = { "bonus_pu", "bullet_pu", "inflate_pu", "clock_pu", "babyboom_pu" };
                // The loop ends once every kind has been confirmed, or after 3000 looks.
                for (int look = 0; look < 3000 && applied.Count < kinds.Length; look++)
                {
                    // When the stage has ended, the loop jumps back to stage 5, so the search for
                    // power-ups can go on.
                    if (GameState.State != GameStates.InPlay)
                        Session.Level.AdvanceToLevel(5);
                    yield return "screen";
                    string kind = kinds.FirstOrDefault(k => s.Find(k).Count > 0);
                    // With no power-up drawn, the script waits 30 frames. When more than 100
                    // seconds of the stage have passed, it skips 1200 frames rather than shoot.
                    if (kind == null || Session.Level.GetElapsedTime() > 100)
                    {
                        yield return kind == null ? "30" : "1200";
                        continue;
                    }
                    // These are snapshots taken before the shot, for comparing the bonus and
                    // baby-boom effects afterwards.
                    int score = Session.Level.Score, people = Session.Level.PeopleOnPlanet;
                    foreach (string line in Session.Load("DPadRight"))
                        yield return line;
                    foreach (string line in s.Shoot("nuke", kind))
                        yield return line;
                    int fired = s.Printed;
                    // The nuke is followed 10 frames at a time, for at most 200 frames, until it
                    // is no longer drawn.
                    for (int flight = 0; flight < 20 && s.Find("nuke").Count > 0; flight++)
                    {
                        yield return "10";
                        yield return "screen";
                    }
                    // Without a collect cue, the shot missed or the power-up left, so the script
                    // looks again.
                    if (!s.Since(fired).Contains("cue collect play"))
                        continue;
                    // TimeRemaining is read after the pickup, and then 60 more frames run. Bonus
                    // adds 5000 to the score. Bullet time and inflate leave between 18 and 20
                    // seconds of effect. The clock power-up keeps the time from falling over those
                    // frames, to within 0.01. Baby boom adds 10000 people.
                    float time = Session.Level.TimeRemaining;
                    yield return "60";
                    switch (kind)
                    {
                        case "bonus_pu": Assert.Equal(score + 5000, Session.Level.Score); break;
                        case "bullet_pu": Assert.InRange(Session.Level.BulletTimeRemaining, 18, 20); break;
                        case "inflate_pu": Assert.InRange(Session.Level.ScaleTimeRemaining, 18, 20); break;
                        case "clock_pu": Assert.Equal(time, Session.Level.TimeRemaining, 0.01f); break;
                        case "babyboom_pu": Assert.Equal(people + 10000, Session.Level.PeopleOnPlanet); break;
                    }
                    applied.Add(kind);
                }
            }
        }

        [Fact]
        public void AlienShipTakesPeopleUntilNuked()
        {
            Session.Play(Script);
            IEnumerable<string> Script(Session s)
            {
                foreach (string line in Session.Join())
                    yield return line;
                // The alien ship is checked on stage 9. The script waits up to 200 times 30 frames
                // for its tractor beam to be drawn.
                Session.Level.AdvanceToLevel(9);
                for (int wait = 0; s.Find("tractor_beam").Count == 0; wait++)
                {
                    Assert.True(wait < 200, "The alien ship never reached the planet.");
                    yield return "30";
                    yield return "screen";
                }
                Assert.Contains("cue aliens play", s.Output);
                int deaths = Session.Level.BodyCount;
                // While the beam holds, 150 frames take 2500 people into the death toll, and 120
                // frames more take another 2500.
                yield return "150";
                Assert.Equal(deaths + 2500, Session.Level.BodyCount);
                yield return "120";
                Assert.Equal(deaths + 5000, Session.Level.BodyCount);

                // Fewer than 2500 people left: the ship takes no one.
                Session.Level.PeopleOnPlanet = 1000;
                yield return "250";
                Assert.Equal(1000, Session.Level.PeopleOnPlanet);
                Assert.Equal(deaths + 5000, Session.Level.BodyCount);
                // The planet is refilled, so later takings would show up again.
                Session.Level.PeopleOnPlanet = 20000;

                // Up to five nukes are fired until no alien is drawn. After that, 300 frames add
                // no deaths.
                for (int shot = 0; s.Find("alien").Count > 0; shot++)
                {
                    Assert.True(shot < 5, "The alien ship was not destroyed.");
                    foreach (string line in Session.Load("DPadRight"))
                        yield return line;
                    foreach (string line in s.Shoot("nuke", "alien"))
                        yield return line;
                    yield return "30";
                    yield return "screen";
                }
                deaths = Session.Level.BodyCount;
                yield return "300";
                Assert.Equal(deaths, Session.Level.BodyCount);
            }
        }

        [Fact]
        public void HomePlanetFallsIntoTheSunWhenTimeRunsOut()
        {
            Session.Play(Script);
            IEnumerable<string> Script(Session s)
            {
                foreach (string line in Session.Join())
                    yield return line;
                yield return "screen";
                // The distance from the home planet to the sun is compared 60 seconds (3600
                // frames) later: it is shorter, but play goes on. After 3700 more frames, 7300 in
                // all, the game is over, with all 20000 people dead.
                float start = Vector2.Distance(s.Find("home")[0], s.Find("sun")[0]);
                yield return "3600";
                yield return "screen";
                Assert.True(Vector2.Distance(s.Find("home")[0], s.Find("sun")[0]) < start);
                Assert.Equal(GameStates.InPlay, GameState.State);
                yield return "3700";
                yield return "screen";
                Assert.Equal(GameStates.GameOver, GameState.State);
                Assert.Equal(20000, Session.Level.BodyCount);
                Assert.Equal(0, Session.Level.PeopleOnPlanet);
                Assert.Contains("cue failure play", s.Output);
                Assert.Contains("\"Game Over\"", s.Screen);
            }
        }

        [Fact]
        public void ReachingTheTargetShowsSuccessAndAGoesOn()
        {
            Session.Play(Script);
            IEnumerable<string> Script(Session s)
            {
                Guide.SimulateTrialMode = false;
                foreach (string line in Session.Join())
                    yield return line;
                // Each round loads 2500 people and shoots them at a target until the planet is
                // empty, so the score reaches at least the 10000 target even if some rockets are
                // lost.
                while (Session.Level.PeopleOnPlanet > 0)
                {
                    foreach (string line in Session.Load("DPadLeft"))
                        yield return line;
                    foreach (string line in s.Shoot("rocket", "target"))
                        yield return line;
                    yield return "70";
                }
                yield return "screen";
                Assert.Equal(GameStates.BetweenLevels, GameState.State);
                Assert.True(Session.Level.Score >= 10000);
                Assert.Contains("\"Success\"", s.Screen);
                Assert.Contains("cue hooray play", s.Output);
                // A on the Success screen starts stage 2 in play.
                yield return "A";
                Assert.Equal(2, Session.Level.LevelIndex);
                Assert.Equal(GameStates.InPlay, GameState.State);
            }
        }

        [Fact]
        public void GameOverTogglesScoreRetriesAndQuits()
        {
            Session.Play(Script);
            IEnumerable<string> Script(Session s)
            {
                foreach (string line in Session.Join())
                    yield return line;
                // 7300 frames of waiting end stage 1 in game over, as in the test above. There, Y
                // shows the total score and death toll, and X retries stage 1.
                yield return "7300";
                yield return "Y";
                yield return "screen";
                Assert.Contains("\"Total Score: 0 / 10000\nDeath Toll: 20000 / 20000\"", s.Screen);
                yield return "X";
                Assert.Equal(GameStates.InPlay, GameState.State);
                Assert.Equal(1, Session.Level.LevelIndex);
                yield return "7300";
                Assert.Equal(GameStates.GameOver, GameState.State);
                // Back on the game-over screen returns to the title.
                yield return "Back";
                yield return "screen";
                Assert.Equal(GameStates.StartMenu, GameState.State);
                Assert.Contains("splashscreen", s.Screen);
            }
        }

        [Fact]
        public void PauseResumesShowsControlsAndQuits()
        {
            Session.Play(Script);
            IEnumerable<string> Script(Session s)
            {
                foreach (string line in Session.Join())
                    yield return line;
                // The same pause is done twice: once resumed with Start and once with B. Each
                // pause prints a music pause cue and each resume a music resume cue.
                foreach (string resume in new[] { "Start", "B" })
                {
                    yield return "Start";
                    Assert.EndsWith("cue music pause\n", s.Output);
                    yield return "screen";
                    Assert.Equal(GameStates.Paused, GameState.State);
                    Assert.Contains("\"Paused\"", s.Screen);
                    yield return "1";
                    yield return resume;
                    Assert.Equal(GameStates.InPlay, GameState.State);
                    Assert.EndsWith("cue music resume\n", s.Output);
                    yield return "1";
                }
                // The frame that reads Start still moves the clock by 1/60 s, and the 60 paused
                // frames after it don't move it at all.
                float time = Session.Level.TimeRemaining;
                yield return "Start";
                yield return "60";
                Assert.Equal(time - 1 / 60f, Session.Level.TimeRemaining, 0.001f);
                // Y in the pause menu shows the controls, and B goes back to Paused. Back quits,
                // stops the music and returns to the title.
                yield return "Y";
                yield return "screen";
                Assert.Contains("controls", s.Screen);
                yield return "B";
                Assert.Equal(GameStates.Paused, GameState.State);
                yield return "Back";
                Assert.EndsWith("cue music stop\n", s.Output);
                yield return "screen";
                Assert.Equal(GameStates.StartMenu, GameState.State);
                Assert.Contains("splashscreen", s.Screen);
            }
        }

        [Fact]
        public void CreditsFollowTheLastStageThenTheTitle()
        {
            Session.Play(Script);
            IEnumerable<string> Script(Session s)
            {
                Guide.SimulateTrialMode = false;
                foreach (string line in Session.Join())
                    yield return line;
                // Win sets the score to 30000 and empties the planet on stage 9. After A and 1790
                // frames the credits show that total against the target of 20000, and 20 frames
                // later the title is back with every player removed.
                Session.Level.AdvanceToLevel(9);
                foreach (string line in Session.Win())
                    yield return line;
                yield return "A";
                yield return "1790";
                yield return "screen";
                Assert.Contains("credits", s.Screen);
                Assert.Contains("\"Total Score: 30000 / 20000", s.Screen);
                yield return "20";
                yield return "screen";
                Assert.Contains("splashscreen", s.Screen);
                Assert.Empty(PlayerManager.getInstance().Players);
            }
        }

        [Fact]
        public void TrialPlaysStagesOneFiveNineThenSellsTheGame()
        {
            // stillRunning is true only between the script's last two reads, so it stays true only
            // if the game stops reading during those final 20 frames.
            bool stillRunning = false;
            Session.Play(Trial);
            // Capped runs in trial mode, because Play turned it back on when Trial ended.
            Session.Play(Capped);
            Assert.False(stillRunning);

            IEnumerable<string> Trial(Session s)
            {
                foreach (string line in Session.Join())
                    yield return line;
                // In trial mode, winning a stage and pressing A moves on from stage 1 to 5 and
                // then to 9, and after stage 9 comes the upsell screen.
                foreach (int stage in new[] { 1, 5, 9 })
                {
                    Assert.Equal(stage, Session.Level.LevelIndex);
                    foreach (string line in Session.Win())
                        yield return line;
                    yield return "A";
                    yield return "1";
                }
                yield return "screen";
                Assert.Equal(GameStates.TrialModeOver, GameState.State);
                Assert.Contains("upsell", s.Screen);
                // Clearing trial mode stands for buying the game: the next frame leaves the upsell
                // for the title.
                Guide.SimulateTrialMode = false;
                yield return "1";
                yield return "screen";
                Assert.Equal(GameStates.StartMenu, GameState.State);
                Assert.Contains("splashscreen", s.Screen);
            }

            IEnumerable<string> Capped(Session s)
            {
                foreach (string line in Session.Join())
                    yield return line;
                // Left alone for 25190 frames in trial, the game is over, and 20 frames later it
                // shows the upsell. X there prints a marketplace request for pad One.
                yield return "25190";
                Assert.Equal(GameStates.GameOver, GameState.State);
                yield return "20";
                Assert.Equal(GameStates.TrialModeOver, GameState.State);
                yield return "X";
                Assert.EndsWith("marketplace One\n", s.Output);
                yield return "3590";
                stillRunning = true;
                yield return "20";
                stillRunning = false;
            }
        }
    }
}
