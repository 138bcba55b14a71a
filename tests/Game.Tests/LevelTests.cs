/*
 * Plays levels end to end on the world GameWorld.Build makes. The tests cover entering, landing,
 * punching, winning, losing and reviving, plus boss, wind, dark, high and falling cups. Enter
 * builds the world with the level unlocked, closes home, clicks the level's map button and waits
 * for the intro to release the ball. Land, Shoot, Climb and HitTheFloor then deliver what physics
 * and touch would. Most of the state checked is static (GlassBall.instance, BuildFloors.instance,
 * GameScene flags, Datastore.GameDb), so a test that enters again calls NewRun first.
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
    public class LevelTests : World
    {
        /// <summary>
        /// Set by Enter and used by the helpers and assertions that follow it.
        /// </summary>
        GameWorld world;

        /// <summary>The map showing, then a level button pressed and the intro played.</summary>
        GlassBall Enter(int level, int unlockedLevel)
        {
            // Waits 1.5 s after the build, closes home, then waits 2 s before clicking the map
            // button.
            world = GameWorld.Build(unlockedLevel);
            Host.Seconds(1.5f);
            world.Canvus.CloseHome();
            Host.Seconds(2f);
            // Tuner turns the level index into a map index and a button index within that map's
            // MapGroup.
            Host.Click(world.Scene.maps[Tuner.instance.thisButtonGroup(level)].GetComponent<MapGroup>().Buttons[Tuner.instance.thisButtonNumber(level)].GetComponent<Button>());
            Host.Frame();
            // The ball is let go at the end of its intro and falls into the first cup.
            Host.Until(() => !GameScene.GameOver, 5f);
            // The ball of the level that was just built.
            return GlassBall.instance;
        }

        static void Land(GameObject cup)
        {
            GameWorld.Land(GlassBall.instance, cup);
        }

        void Shoot()
        {
            world.Shoot(0.2f);
        }

        /// <summary>
        /// Cups by build order in cupList, where 0 is the first cup.
        /// </summary>
        static GameObject Cup(int index)
        {
            return BuildFloors.instance.cupList[index];
        }

        [Fact]
        public void Entering_a_level_shows_its_number_builds_its_floors_and_drops_the_ball_in_the_first_cup()
        {
            // Index 4 is displayed as 5 in both level texts, and four cups are built at the start.
            GlassBall ball = Enter(4, 4);
            Assert.Equal(4, Datastore.GameDb.GameLevel);
            Assert.Equal(GameScene.StayInScene.Game, world.Scene.SceneStatus);
            Assert.Equal("关卡 : 5", world.Scene.TopLevelText.GetComponent<Text>().text);
            Assert.Equal("关卡 5", world.Level.LevelBlockText.GetComponent<Text>().text);
            Assert.Equal(4, BuildFloors.instance.cupList.Count);
            Assert.Equal(Tuner.UIColors[1][12], world.Scene.BGPanel.GetComponent<Image>().color);
            // Cup speeds come from LevelList at this level's index.
            Assert.Equal(Tuner.instance.LevelList[4].BasicSpeed, Tuner.PlayerCupTime);
            Assert.Equal(Tuner.instance.LevelList[4].FastCupSpeed, Tuner.PlayerCupFastTime);
            Assert.False(GameScene.GameOver);

            Land(Cup(0));
            Assert.True(ball.inCup);
            Assert.Same(Cup(0), ball.TheCup);
            // After another second, no scene change is in progress.
            Host.Seconds(1f);
            Assert.False(GameScene.changing);
        }

        [Fact]
        public void A_punch_launches_the_ball_by_its_cups_kind_and_each_new_cup_moves_the_tower_down()
        {
            GlassBall ball = Enter(4, 4);
            Land(Cup(0));
            // nowCupNumber drops by one for each new cup reached.
            int cupNumber = GlassBall.nowCupNumber;
            Shoot();
            Assert.False(ball.inCup);
            // From an ordinary cup the punch goes straight up at basicBallForce.
            Assert.Equal(new Vector2(0f, Tuner.basicBallForce), ball.GetComponent<Rigidbody2D>().velocity);

            float worldY = ball.World.transform.position.y;
            Land(Cup(1));
            Assert.Equal(cupNumber - 1, GlassBall.nowCupNumber);
            // A new cup moves World down 5.4 units and adds one cup to the list, from 4 to 5.
            Assert.Equal(worldY - 5.4f, ball.World.transform.position.y, 3);
            Assert.Equal(5, BuildFloors.instance.cupList.Count);
            Assert.Equal(Tuner.UIColors[1][13], Cup(1).GetComponentInParent<FloorData>().FloorImage.GetComponent<Image>().color);
            Assert.Equal(Tuner.UIColors[1][17], Cup(1).GetComponent<PlayerCup>().LevelText.GetComponent<Text>().color);

            // Landing back in the same cup leaves nowCupNumber unchanged and shows a text on that
            // cup.
            Shoot();
            Land(Cup(1));
            Assert.Equal(cupNumber - 1, GlassBall.nowCupNumber);
            Assert.Contains(Cup(1).GetComponentsInChildren<Text>(), text => text.text == "幸运!");

            Shoot();
            Land(Cup(2));
            Assert.True(Cup(2).GetComponent<PlayerCup>().ifTilt);
            Shoot();
            Vector2 velocity = ball.GetComponent<Rigidbody2D>().velocity;
            // A tilted cup also pushes sideways: |x| = basicBallForce × tileAngle / 90, with y
            // unchanged.
            Assert.Equal(Tuner.basicBallForce * Tuner.tileAngle / 90f, Mathf.Abs(velocity.x), 3);
            Assert.Equal(Tuner.basicBallForce, velocity.y);
        }

        [Fact]
        public void Landing_in_the_top_cup_wins_saves_the_records_and_after_level_one_shows_the_first_popup()
        {
            // Level 0 is climbed through cups 1 to 4, with cup 4 as the top.
            GlassBall ball = Enter(0, 0);
            Land(Cup(0));
            for (int i = 1; i <= 3; i++)
            {
                Shoot();
                Land(Cup(i));
            }
            Shoot();
            Land(Cup(4));
            Assert.True(GameScene.GameOver);
            Assert.Equal(1, Datastore.GameDb.levelList[0].passedCount);
            Assert.Equal("WIN", Datastore.GameDb.retrySessionList.Last().reachCupTop);
            Assert.False(Datastore.GameDb.retrySessionList.Last().isFail);
            Assert.Equal("太棒了", ball.GJText.GetComponent<Text>().text);

            // After 3 s the game has moved to and unlocked level 1 and opened the JohnBoard popup.
            Host.Seconds(3f);
            Assert.Equal(1, Datastore.GameDb.GameLevel);
            Assert.Equal(1, Datastore.GameDb.UnlockedLevel);
            Assert.Equal(GameScene.StayInScene.JohnOrFB, world.Scene.SceneStatus);
            Assert.True(world.Canvus.JohnBoard.activeSelf);
        }
    
        /// <summary>Punched up from the current cup and landed in each of these, in order.</summary>
        void Climb(int from, int to)
        {
            for (int i = from; i <= to; i++)
            {
                Shoot();
                Land(Cup(i));
            }
        }

        /// <summary>Punched up, the ball misses the next cup and falls on its floor.</summary>
        void HitTheFloor()
        {
            Shoot();
            // The next cup is the one after the current cup in cupList. Its Floor is hit with no
            // wait, so the state is read right after the hit.
            GameObject next = Cup(BuildFloors.instance.cupList.IndexOf(GlassBall.instance.TheCup) + 1);
            GameWorld.Hit(GlassBall.instance, next.GetComponent<PlayerCup>().Floor, 0f);
        }

        [Fact]
        public void Hitting_a_floor_greys_the_cups_records_the_loss_and_rebuilds_the_level()
        {
            Enter(0, 0);
            Land(Cup(0));
            GameObject oldLevel = CreateLevel.CurrentLevel;
            int tries = GameScene.oneStageAttempNumber;
            HitTheFloor();
            Host.Frame();
            // The background is greyed to 23/255 on each channel (0.0902 × 255).
            Assert.Equal(new Color(0.09019608f, 0.09019608f, 0.09019608f), world.Scene.BGPanel.GetComponent<Image>().color);
            Assert.NotEqual(Tuner.UIColors[0][13], Cup(0).GetComponentInParent<FloorData>().FloorImage.GetComponent<Image>().color);
            Assert.Equal(1, Datastore.GameDb.levelList[0].retryFirstPass);
            GameDb.retrySession loss = Datastore.GameDb.retrySessionList.Single();
            Assert.True(loss.isFail);
            // The loss records the cup number the ball had reached.
            Assert.Equal(GlassBall.nowCupNumber, loss.reachFloorNumber);
            Host.Frame(3);
            Assert.Equal("Try : " + (tries + 1), world.Scene.TopTryText.GetComponent<Text>().text);

            Host.Seconds(2f);
            // The old level is reported destroyed, and a new one is built with four cups.
            Assert.True(oldLevel == null);
            Assert.NotNull(CreateLevel.CurrentLevel);
            Assert.Equal(4, BuildFloors.instance.cupList.Count);
            Assert.False(GameScene.GameOver);
            Land(Cup(0));
            Assert.True(GlassBall.instance.inCup);
        }

        [Fact]
        public void A_loss_high_in_a_later_level_offers_a_revive_and_the_video_reward_puts_the_ball_back()
        {
            Enter(5, 5);
            // A loaded video is needed for the revive to be offered.
            TechMgr.Ad.LoadVideo();
            Land(Cup(0));
            Climb(1, 3);
            // Cup 3 in level 5 is a moving cup, reporting Stop once the ball is in it.
            Assert.True(Cup(3).GetComponent<MovingCup>().Stop);
            GameObject cup = GlassBall.instance.TheCup;
            HitTheFloor();
            Host.Seconds(1.5f);
            Assert.True(world.Canvus.ReviveGroup.activeSelf);
            Assert.True(GameScene.GameOver);

            // The reward puts the ball back in the cup it left, adds one revive, and records no
            // loss.
            world.Level.reviveButton();
            Host.Seconds(2.5f);
            Assert.Equal(1, Datastore.GameDb.reviveCount);
            Assert.False(world.Canvus.ReviveGroup.activeSelf);
            Assert.True(GlassBall.instance.inCup);
            Assert.Same(cup, GlassBall.instance.TheCup);
            Assert.False(GameScene.GameOver);
            Assert.Empty(Datastore.GameDb.retrySessionList);
        }

        [Fact]
        public void Declining_the_revive_by_button_back_key_or_waiting_ends_as_a_loss()
        {
            // Declines with the no button, the back key, or by letting 11 s pass. The lambdas read
            // world when called, so each uses the world that Enter builds in that pass.
            foreach (System.Action decline in new System.Action[] { () => world.Level.noReviveButton(), () => Host.PressKey(KeyCode.Escape), () => Host.Seconds(11f) })
            {
                NewRun();
                Enter(5, 5);
                TechMgr.Ad.LoadVideo();
                Land(Cup(0));
                Climb(1, 3);
                HitTheFloor();
                Host.Seconds(1.5f);
                Assert.True(world.Canvus.ReviveGroup.activeSelf);
                // Counted just before declining, so only the decline's own loss is measured.
                int losses = Datastore.GameDb.retrySessionList.Count;
                Assert.Equal(GameScene.StayInScene.Revive, world.Scene.SceneStatus);
                decline();
                Host.Seconds(2f);
                Assert.Equal(losses + 1, Datastore.GameDb.retrySessionList.Count);
                Assert.True(Datastore.GameDb.retrySessionList.Last().isFail);
                Assert.False(world.Canvus.ReviveGroup.activeSelf);
                Assert.Equal(GameScene.StayInScene.Game, world.Scene.SceneStatus);
            }
        }

        [Fact]
        public void Winning_the_first_boss_opens_its_cocktail_then_the_map_pass_unlocks_the_next_map()
        {
            // Level 2 is the first boss, shown with banner #01 and the boss UI.
            Enter(2, 2);
            Assert.Equal("#01", world.Scene.BossBannerObj[3].GetComponent<Text>().text);
            Assert.True(world.Scene.BossLevelUIGroup.activeSelf);
            Land(Cup(0));
            Host.Seconds(1.5f);
            Assert.Same(world.Mgr.Audios.BossBGM, world.Mgr.Audios.AudioSources[0].clip);
            Climb(1, 6);
            // Reaching the top cup opens cocktail 0.
            Assert.Equal(1, Datastore.GameDb.LiqueurOpen[0]);
            Host.Seconds(6f);
            Assert.Equal(GameScene.StayInScene.JohnOrFB, world.Scene.SceneStatus);
            Assert.True(world.Canvus.FakeFloor.activeSelf);

            // Closing the popup runs the map pass: level 3 is unlocked, map 1 becomes the target
            // and is shown, and the scene returns to the map.
            world.Canvus.closeJohnOrFB();
            Host.Seconds(8f);
            Assert.Equal(3, Datastore.GameDb.UnlockedLevel);
            Assert.Equal(1, Datastore.GameDb.targetMapID);
            Assert.True(world.Scene.maps[1].activeSelf);
            Assert.Equal(GameScene.StayInScene.Map, world.Scene.SceneStatus);
        }

        [Fact]
        public void Leaving_a_level_goes_back_to_the_map_with_map_music_and_asks_for_an_interstitial()
        {
            Enter(0, 0);
            Land(Cup(0));
            world.Scene.GoMenuOrHome();
            Host.Seconds(2f);
            Assert.Equal(GameScene.StayInScene.Map, world.Scene.SceneStatus);
            Assert.True(GameScene.inMap);
            Assert.Same(world.Mgr.Audios.MapBGM, world.Mgr.Audios.AudioSources[0].clip);
            Assert.True(world.Mgr.Audios.AudioSources[0].isPlaying);
            // Leaving also requests an interstitial and destroys the level.
            Assert.True(TechMgr.Ad.HasInterstitial());
            Assert.True(CreateLevel.CurrentLevel == null);
        }

        [Fact]
        public void The_cheat_buttons_win_and_lose_the_level_as_play_does()
        {
            Enter(5, 5);
            // FastWin moves on to level 6 (shown as 7). FastLose below adds a try and rebuilds
            // without changing the level.
            world.Level.FastWin();
            Host.Seconds(4f);
            Assert.Equal(6, Datastore.GameDb.GameLevel);
            Assert.Equal(6, Datastore.GameDb.UnlockedLevel);
            Assert.Equal("关卡 : 7", world.Scene.TopLevelText.GetComponent<Text>().text);

            GameObject level = CreateLevel.CurrentLevel;
            int tries = GameScene.oneStageAttempNumber;
            world.Level.FastLose();
            Host.Seconds(1f);
            Assert.Equal("Try : " + (tries + 1), world.Scene.TopTryText.GetComponent<Text>().text);
            Assert.True(level == null);
            Assert.Equal(6, Datastore.GameDb.GameLevel);
        }
    
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        [InlineData(5)]
        [InlineData(6)]
        [InlineData(7)]
        [InlineData(8)]
        public void Each_boss_cocktail_plays_its_routine_to_the_end(int map)
        {
            // BossPlace gives the boss level for each map. The loop stops once the last cup landed
            // in has TopAni, which means the ball is in the top cup.
            int boss = Datastore.GameDb.BossPlace[map];
            Enter(boss, boss);
            Land(Cup(0));
            for (int i = 1; BuildFloors.instance.cupList[i - 1].GetComponent<TopAni>() == null; i++)
            {
                Shoot();
                Land(Cup(i));
            }
            Assert.Equal(map, GlassBall.instance.TheCup.GetComponent<TopAni>().CocktailType);
            Assert.Equal(1, Datastore.GameDb.LiqueurOpen[map]);
            Host.Seconds(15f);
            // After 15 s the next level is unlocked, capped at 89, the last map's end.
            Assert.Equal(System.Math.Min(boss + 1, 89), Datastore.GameDb.UnlockedLevel);
            Assert.False(GameScene.changing);
        }
    
        [Fact]
        public void Wind_pushes_the_ball_a_dark_level_lights_it_and_a_high_cup_lifts_the_tower_two_floors()
        {
            // Wind in level 36: one OnTriggerStay2D adds 0.5 to x, toward the zone's side.
            GlassBall ball = Enter(36, 36);
            WindZoneScript wind = BuildFloors.instance.windZoneList.First().GetComponent<WindZoneScript>();
            Land(Cup(0));
            Shoot();
            Vector2 before = ball.GetComponent<Rigidbody2D>().velocity;
            wind.gameObject.SendMessage("OnTriggerStay2D", ball.GetComponent<CircleCollider2D>());
            Assert.Equal(before.x + (wind.toLeft ? -0.5f : 0.5f), ball.GetComponent<Rigidbody2D>().velocity.x, 3);

            NewRun();
            // Level 53 starts its darkness at cup 1, where the ball's light turns on.
            ball = Enter(53, 53);
            Assert.True(Cup(1).GetComponent<PlayerCup>().levelDarkStartHere);
            Land(Cup(0));
            Assert.False(ball.LightImage[0].activeSelf);
            Shoot();
            Land(Cup(1));
            Assert.True(ball.LightImage[0].activeSelf);

            NewRun();
            ball = Enter(12, 12);
            Land(Cup(0));
            Climb(1, 4);
            Assert.True(ball.TheCup.GetComponent<PlayerCup>().ifHigh);
            Shoot();
            // A high cup punches at highBallForce and lands two floors up: 2 × 5.4 = 10.8.
            Assert.Equal(Tuner.highBallForce, ball.GetComponent<Rigidbody2D>().velocity.y);
            float worldY = ball.World.transform.position.y;
            Land(Cup(5));
            Assert.Equal(worldY - 10.8f, ball.World.transform.position.y, 3);
        }

        [Fact]
        public void A_fallable_cups_floor_falls_at_its_sides_and_then_the_cup_drops_the_ball_as_a_loss()
        {
            // In level 61, cup 1 is fallable. Both sides fall within 6 s and sink below y -10, and
            // then the cup drops the ball as a first-pass loss.
            GlassBall ball = Enter(61, 61);
            Land(Cup(0));
            Shoot();
            Land(Cup(1));
            PlayerCup cup = Cup(1).GetComponent<PlayerCup>();
            Assert.True(cup.fallable);
            Floor floor = cup.Floor.GetComponent<Floor>();
            Assert.True(Host.Until(() => cup.ifLeftFalled && cup.ifRightFalled, 6f));
            Host.Seconds(0.2f);
            Assert.True(System.Math.Min(floor.LeftFallFloor.Last().transform.localPosition.y, floor.RightFallFloor.Last().transform.localPosition.y) < -10f);

            Host.Until(() => Datastore.GameDb.retrySessionList.Count == 1, 10f);
            Assert.True(Datastore.GameDb.retrySessionList.Single().isFail);
            Assert.Equal(1, Datastore.GameDb.levelList[61].retryFirstPass);
        }
    
        [Fact]
        public void A_cup_that_falls_with_the_ball_high_in_a_later_level_offers_a_revive_that_puts_the_cup_back()
        {
            GlassBall ball = Enter(61, 61);
            TechMgr.Ad.LoadVideo();
            Land(Cup(0));
            // Climbing to cup 6 makes the falling cup's loss high enough for a revive to be
            // offered.
            Climb(1, 6);
            GameObject cup = ball.TheCup;
            Assert.True(Host.Until(() => world.Canvus.ReviveGroup.activeSelf, 10f));
            Assert.Equal(GameScene.StayInScene.Revive, world.Scene.SceneStatus);
            Host.Seconds(1.5f);

            world.Level.reviveButton();
            Host.Seconds(3f);
            Assert.Same(cup, ball.TheCup);
            Assert.True(ball.inCup);
            Assert.False(GameScene.GameOver);
            Assert.Empty(Datastore.GameDb.retrySessionList);
        }
    }
}
