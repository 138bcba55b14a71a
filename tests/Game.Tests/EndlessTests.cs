/*
 * Tests endless mode through a built game world: starting it, scoring and combos, extra lives,
 * rocket and balloon carriers, bosses, and how a run ends or is left. StartEndless reaches the
 * mode the way a player would and keeps the world for the other helpers; Land, Climb and Shoot
 * then move the ball along BuildInfinity's cup list, one index up per climb. Results are read from
 * the static state of GlassBallInfinity, GameScene and Tuner, from the texts shown and from the
 * saved GameDb.
 */
using System.Linq;
using StandIn;
using TechMgr;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class EndlessTests : World
    {
        /// <summary>
        /// Set by StartEndless; every other helper and test uses it afterwards.
        /// </summary>
        GameWorld world;

        /// <summary>The map showing, then the endless button pressed: the scene switches CreateEndlessPoint on.</summary>
        GlassBallInfinity StartEndless(int best)
        {
            // Stored before the build so the mode shows and compares against it as the best score.
            Datastore.GameDb.endlessHighestScore = best;
            world = GameWorld.Build(12);
            // The timed waits let each screen settle before the next step; the tower is read only
            // after the last one.
            Host.Seconds(1.5f);
            world.Canvus.CloseHome();
            Host.Seconds(2f);
            world.Scene.CreateEndlessPoint.SetActive(true);
            Host.Seconds(2f);
            return GlassBallInfinity.instance;
        }

        /// <summary>
        /// Half a second of landing unless a caller asks for less, as Climb does.
        /// </summary>
        static void Land(GameObject cup, float seconds = 0.5f)
        {
            GameWorld.Land(GlassBallInfinity.instance, cup, seconds);
        }

        void Shoot()
        {
            world.Shoot(0.3f);
        }

        static GameObject Cup(int index)
        {
            return BuildInfinity.instance.cupList[index];
        }

        [Fact]
        public void Starting_endless_builds_the_tower_shows_the_best_score_and_the_hearts()
        {
            GlassBallInfinity ball = StartEndless(42);
            Assert.False(GameScene.isInLevelMode);
            Assert.Equal("BEST: 42", world.Scene.NewHighText.GetComponent<Text>().text);
            Assert.True(world.Scene.HeartGroup.activeSelf);
            Assert.True(BuildInfinity.instance.cupList.Count >= 3 + Tuner.infinityFloorCount);
            Land(Cup(0));
            Assert.True(ball.inCup);
            Assert.Same(Cup(0), ball.TheCup);
        }
    
        /// <summary>Punched up from the current cup into the next one, quickly, as a player chaining combos does.</summary>
        void Climb()
        {
            world.Shoot(0.15f);
            Land(Cup(BuildInfinity.instance.cupList.IndexOf(GlassBallInfinity.instance.TheCup) + 1), 0.05f);
        }

        /// <summary>Climbs until a combo run has filled an extra life; the texts shown on the ball on the way.</summary>
        System.Collections.Generic.List<string> ClimbToALife()
        {
            System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();
            // At most 20 climbs: a run that never fills a life stops there, and the caller's
            // assertions then fail.
            for (int i = 0; i < 20 && GlassBallInfinity.extraLife == 0; i++)
            {
                Climb();
                shown.Add(GlassBallInfinity.instance.ComboTextOnBall.GetComponent<Text>().text);
            }
            return shown;
        }

        [Fact]
        public void Each_new_cup_scores_combos_fill_a_life_and_the_cups_speed_up()
        {
            // A saved record whose speed-up table reduces the crossing time (the example of Tuner.CupSpeedInfinity).
            Datastore.GameDb.SpeedupReduceLimit[Datastore.GameDb.endlessABTestType2] = 0.8f;
            GlassBallInfinity ball = StartEndless(0);
            Land(Cup(0));
            // The cup count before a new cup is reached; reaching one adds exactly one cup.
            int cups = BuildInfinity.instance.cupList.Count;
            Shoot();
            Land(Cup(1));
            // Worked: Cup(0) scored nothing, so landing in Cup(1), the first cup not reached
            // before, gives 1 point.
            Assert.Equal(1, GlassBallInfinity.gamePoint);
            Assert.Equal("SCORE: 1", world.Scene.TopLevelText.GetComponent<Text>().text);
            Assert.Equal(cups + 1, BuildInfinity.instance.cupList.Count);
            // The crossing time before the combos; with the speed-up table set above it must be
            // lower once they have run.
            float time = Tuner.PlayerCupTime;

            System.Collections.Generic.List<string> shown = ClimbToALife();
            Assert.Equal(1, GlassBallInfinity.extraLife);
            Assert.Contains("COMBO X2", shown);
            // The climb that fills the life shows LIFE+1 in place of a combo count.
            Assert.Equal("LIFE+1", shown.Last());
            Assert.True(Tuner.PlayerCupTime < time);

            Host.Seconds(0.5f);
            Shoot();
            // Landing back in the cup the ball left, after the combo run, puts a text on that cup.
            Land(ball.TheCup);
            Assert.Contains(ball.TheCup.GetComponentsInChildren<Text>(), text => text.text == "幸运!");
        }

        [Fact]
        public void A_rocket_and_a_balloon_carry_the_ball_up_their_floors()
        {
            GlassBallInfinity ball = StartEndless(0);
            Land(Cup(0));
            Climb();
            foreach (string kind in new[] { "Rocket", "Spring" })
            {
                int point = GlassBallInfinity.gamePoint;
                GameObject next = Cup(BuildInfinity.instance.cupList.IndexOf(ball.TheCup) + 1);
                // Placed under the next cup's parent and tied to that cup; the Spring carrier is
                // the one counted in balloonCount.
                GameObject carrier = Object.Instantiate(kind == "Rocket" ? BuildInfinity.instance.Rocket : BuildInfinity.instance.Spring, next.transform.parent);
                Collider2D body = carrier.GetComponentInChildren<CircleCollider2D>();
                if (kind == "Rocket") body.GetComponent<Rocket>().TheCup = next;
                else body.GetComponent<Spring>().TheCup = next;
                Shoot();
                // The trigger is delivered by hand, as the ball would get it on touching the
                // carrier.
                ball.gameObject.SendMessage("OnTriggerEnter2D", body);
                Host.Seconds(1f);
                int floors = kind == "Rocket" ? Tuner.rocketFloor : Tuner.springFloor;
                // Worked: with the next cup on floor point 4 and a carrier of 3 floors, the score
                // becomes 4 + 3 - 1 = 6.
                Assert.Equal(next.GetComponentInParent<FloorData>().FloorPoint + floors - 1, GlassBallInfinity.gamePoint);
            }
            Assert.Equal(1, ball.rocketCount);
            Assert.Equal(1, ball.balloonCount);
        }

        [Fact]
        public void Bosses_come_from_the_endless_list_once_the_tower_is_high_enough()
        {
            StartEndless(0);
            Land(Cup(0));
            // BossStartAt + 2 climbs, enough for a boss cup to be among those built.
            for (int i = 0; i < Tuner.BossStartAt + 2; i++) Climb();
            PlayerCup boss = BuildInfinity.instance.cupList.Select(cup => cup.GetComponent<PlayerCup>()).First(cup => cup.inBoss);
            Assert.InRange(boss.bossType, 0, Tuner.instance.EndlessList.Count - 1);
            // Boss creation is counted per type in the saved record.
            Assert.True(Datastore.GameDb.createBossCount[boss.bossType] >= 1);
        }

        [Fact]
        public void A_floor_hit_with_no_life_left_ends_the_run_with_the_result_and_a_new_best()
        {
            StartEndless(1);
            Land(Cup(0));
            Climb();
            Climb();
            Shoot();
            // Worked: the best was 1; Cup(0) scores nothing and the two climbs reach cups 1 and 2
            // for a score of 2, so hitting cup 3's floor with no life ends the run with a new best
            // of 2.
            GameWorld.Hit(GlassBallInfinity.instance, Cup(3).GetComponent<PlayerCup>().Floor, 1f);
            // The final score is shown wrapped in a size tag.
            Assert.Equal("<size= 420>2</size>", world.Endless.GameOverPoint.GetComponent<Text>().text);
            Assert.Equal("BEST: 2", world.Endless.HighPoint.GetComponent<Text>().text);
            Assert.True(world.Endless.ResultButton.activeSelf);
            Assert.Equal(2, Datastore.GameDb.endlessHighestScore);
            GameDb.endlessRetrySession run = Datastore.GameDb.endlessRetrySessionList.Single();
            Assert.True(run.newHigh);
            Assert.Equal(2, run.score);
        }

        [Fact]
        public void With_a_life_left_a_floor_hit_spends_it_and_play_goes_on()
        {
            GlassBallInfinity ball = StartEndless(0);
            Land(Cup(0));
            ClimbToALife();
            Assert.Equal(1, GlassBallInfinity.extraLife);
            Host.Seconds(0.5f);
            Shoot();
            // Three seconds after the hit let the spent life's recovery play out before the
            // checks.
            GameWorld.Hit(ball, Cup(BuildInfinity.instance.cupList.IndexOf(ball.TheCup) + 1).GetComponent<PlayerCup>().Floor, 3f);
            Assert.Equal(0, GlassBallInfinity.extraLife);
            Assert.True(ball.inCup);
            Assert.False(GameScene.GameOver);
            // No run is recorded while play goes on.
            Assert.Empty(Datastore.GameDb.endlessRetrySessionList);
        }

        [Fact]
        public void Leaving_endless_records_the_run_and_shows_home()
        {
            StartEndless(5);
            Land(Cup(0));
            Climb();
            // Leaving mid-run: the one climb scored 1, below the best of 5, so the record has no
            // new high and the best stays.
            world.Scene.GoMenuOrHome();
            Host.Seconds(1f);
            GameDb.endlessRetrySession run = Datastore.GameDb.endlessRetrySessionList.Single();
            Assert.False(run.newHigh);
            Assert.Equal(1, run.score);
            Assert.Equal(5, Datastore.GameDb.endlessHighestScore);
            Assert.True(world.Home.m_canvas.activeSelf);
            Assert.False(world.Scene.m_canvas.activeSelf);
        }
    }
}
