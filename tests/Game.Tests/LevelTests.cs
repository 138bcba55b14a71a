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
        GameWorld world;

        /// <summary>The map showing, then a level button pressed and the intro played.</summary>
        GlassBall Enter(int level, int unlockedLevel)
        {
            world = GameWorld.Build(unlockedLevel);
            Host.Seconds(1.5f);
            world.Canvus.CloseHome();
            Host.Seconds(2f);
            Host.Click(world.Scene.maps[Tuner.instance.thisButtonGroup(level)].GetComponent<MapGroup>().Buttons[Tuner.instance.thisButtonNumber(level)].GetComponent<Button>());
            Host.Seconds(3f);
            return GlassBall.instance;
        }

        /// <summary>What physics delivers when the ball falls on this object.</summary>
        static void Hit(GameObject target)
        {
            GlassBall.instance.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(target));
            Host.Seconds(0.5f);
        }

        /// <summary>The ball falls into this cup: it hits the cup's bottom.</summary>
        public static void Land(GameObject cup)
        {
            Hit(cup.GetComponentsInChildren<Transform>().First(part => part.tag.EndsWith("Buttom")).gameObject);
        }

        void Shoot()
        {
            Host.PointerDown(world.Scene.ShootButton.GetComponent<EventTrigger>());
            Host.Seconds(0.2f);
        }

        static GameObject Cup(int index)
        {
            return BuildFloors.instance.cupList[index];
        }

        [Fact]
        public void Entering_a_level_shows_its_number_builds_its_floors_and_drops_the_ball_in_the_first_cup()
        {
            GlassBall ball = Enter(4, 4);
            Assert.Equal(4, Datastore.GameDb.GameLevel);
            Assert.Equal(GameScene.StayInScene.Game, world.Scene.SceneStatus);
            Assert.Equal("关卡 : 5", world.Scene.TopLevelText.GetComponent<Text>().text);
            Assert.Equal("关卡 5", world.Level.LevelBlockText.GetComponent<Text>().text);
            Assert.Equal(4, BuildFloors.instance.cupList.Count);
            Assert.Equal(Tuner.UIColors[1][12], world.Scene.BGPanel.GetComponent<Image>().color);
            Assert.Equal(Tuner.instance.LevelList[4].BasicSpeed, Tuner.PlayerCupTime);
            Assert.Equal(Tuner.instance.LevelList[4].FastCupSpeed, Tuner.PlayerCupFastTime);
            Assert.False(GameScene.changing);
            Assert.False(GameScene.GameOver);

            Land(Cup(0));
            Assert.True(ball.inCup);
            Assert.Same(Cup(0), ball.TheCup);
        }

        [Fact]
        public void A_punch_launches_the_ball_by_its_cups_kind_and_each_new_cup_moves_the_tower_down()
        {
            GlassBall ball = Enter(4, 4);
            Land(Cup(0));
            int cupNumber = GlassBall.nowCupNumber;
            Shoot();
            Assert.False(ball.inCup);
            Assert.Equal(new Vector2(0f, Tuner.basicBallForce), ball.GetComponent<Rigidbody2D>().velocity);

            float worldY = ball.World.transform.position.y;
            Land(Cup(1));
            Assert.Equal(cupNumber - 1, GlassBall.nowCupNumber);
            Assert.Equal(worldY - 5.4f, ball.World.transform.position.y, 3);
            Assert.Equal(5, BuildFloors.instance.cupList.Count);
            Assert.Equal(Tuner.UIColors[1][13], Cup(1).GetComponentInParent<FloorData>().FloorImage.GetComponent<Image>().color);
            Assert.Equal(Tuner.UIColors[1][17], Cup(1).GetComponent<PlayerCup>().LevelText.GetComponent<Text>().color);

            Shoot();
            Land(Cup(1));
            Assert.Equal(cupNumber - 1, GlassBall.nowCupNumber);
            Assert.Contains(Cup(1).GetComponentsInChildren<Text>(), text => text.text == "幸运!");

            Shoot();
            Land(Cup(2));
            Assert.True(Cup(2).GetComponent<PlayerCup>().ifTilt);
            Shoot();
            Vector2 velocity = ball.GetComponent<Rigidbody2D>().velocity;
            Assert.Equal(Tuner.basicBallForce * Tuner.tileAngle / 90f, Mathf.Abs(velocity.x), 3);
            Assert.Equal(Tuner.basicBallForce, velocity.y);
        }

        [Fact]
        public void Landing_in_the_top_cup_wins_saves_the_records_and_after_level_one_shows_the_first_popup()
        {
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

            Host.Seconds(3f);
            Assert.Equal(1, Datastore.GameDb.GameLevel);
            Assert.Equal(1, Datastore.GameDb.UnlockedLevel);
            Assert.Equal(GameScene.StayInScene.JohnOrFB, world.Scene.SceneStatus);
            Assert.True(world.Canvus.JohnBoard.activeSelf);
        }
    }
}
