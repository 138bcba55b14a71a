/*
 * Drives the game's menu flows through a built GameWorld: the title, the map arrows and swipes,
 * the level buttons, the collection, the options board, the back key and the popups. Each test
 * builds a world, sometimes through OnTheMap, calls a UI action and lets time pass. It then
 * asserts on the scene status, on widget state and on the counters kept in Datastore.GameDb.
 * ButtonOf turns a level number into the matching Button on its map.
 */
using System.IO;
using System.Linq;
using StandIn;
using TechMgr;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : World
    {
        /// <summary>
        /// Holds the world of the current test. A test that starts a second run sets it to null
        /// before calling NewRun.
        /// </summary>
        GameWorld world;

        /// <summary>The game started with this progress, then the title tapped: the map is showing.</summary>
        GameWorld OnTheMap(int unlockedLevel)
        {
            world = GameWorld.Build(unlockedLevel);
            Host.Seconds(1.5f);
            world.Canvus.CloseHome();
            Host.Seconds(2f);
            return world;
        }

        static Button ButtonOf(GameWorld world, int level)
        {
            // The map index comes from Tuner.thisButtonGroup. The button index is the level minus
            // that map's first level in GameWorld.MapStarts, so if a map starts at level s, level
            // s+2 is its third button.
            int map = Tuner.instance.thisButtonGroup(level);
            return world.Scene.maps[map].GetComponent<MapGroup>().Buttons[level - GameWorld.MapStarts[map]].GetComponent<Button>();
        }

        [Fact]
        public void The_title_opens_on_the_map_of_the_unlocked_level_and_a_tap_shows_its_level_buttons()
        {
            world = GameWorld.Build(12);
            Host.Seconds(1.5f);
            // With level 12 unlocked, the title already targets map 2 and has that map active
            // behind it.
            Assert.Equal(2, Datastore.GameDb.targetMapID);
            Assert.Equal(GameScene.StayInScene.Home, world.Scene.SceneStatus);
            Assert.True(world.Scene.maps[2].activeSelf);

            world.Canvus.CloseHome();
            Host.Seconds(2f);
            Assert.Equal(GameScene.StayInScene.Map, world.Scene.SceneStatus);
            // The title tap is counted once. Level 12 is playable, level 13 is still locked, and
            // the current level's label takes colour 9 of map 2's colour set.
            Assert.Equal(1, Datastore.GameDb.clickTapToStart);
            Assert.True(GameScene.inMap);
            Assert.False(world.Canvus.TapText.activeSelf);
            Assert.True(ButtonOf(world, 12).interactable);
            Assert.False(ButtonOf(world, 13).interactable);
            Assert.Equal(Tuner.UIColors[2][9], ButtonOf(world, 12).GetComponentInChildren<Text>().color);
            Assert.Equal("11", world.Scene.maps[2].GetComponent<MapGroup>().Buttons[0].GetComponentInChildren<Text>().text);

            // OpenHome reverses CloseHome: the status goes back to Home and the title and tap text
            // show again.
            world.Canvus.OpenHome();
            Host.Seconds(2f);
            Assert.Equal(GameScene.StayInScene.Home, world.Scene.SceneStatus);
            Assert.True(world.Canvus.TitleText[0].activeSelf);
            Assert.True(world.Canvus.TapText.activeSelf);
        }

        [Fact]
        public void The_home_scene_moves_its_strips_while_shown_and_puts_them_back_when_hidden()
        {
            world = GameWorld.Build();
            Host.Frame();
            // The strips' parent is moved first. This checks that the strips keep a local y and z
            // of 0 wherever the parent is.
            world.Home.ColorObj[0].transform.parent.position = new Vector3(0f, 5f, 2f);
            world.Home.SetViewActive(true);
            Host.Seconds(1f);
            // After 1 second shown, strip 0 has scrolled left somewhere between -3054 and -1, and
            // World has moved to near x 0.
            Assert.InRange(world.Home.ColorObj[0].transform.localPosition.x, -3054f, -1f);
            Assert.InRange(world.Home.World.transform.position.x, -1f, 1f);
            // Both strips jump back once a cycle and keep their height under a moved parent.
            Host.Seconds(5.5f);
            foreach (GameObject strip in world.Home.ColorObj)
            {
                Assert.Equal(0f, strip.transform.localPosition.y);
                Assert.Equal(0f, strip.transform.localPosition.z);
            }

            // Once hidden, strip 0 is back at 0 and strip 1 is back at 3055, one strip width to
            // its right. World goes back to x 20.
            world.Home.SetViewActive(false);
            Host.Seconds(1f);
            Assert.Equal(0f, world.Home.ColorObj[0].transform.localPosition.x);
            Assert.Equal(3055f, world.Home.ColorObj[1].transform.localPosition.x);
            Assert.Equal(20f, world.Home.World.transform.position.x);
        }

        [Fact]
        public void The_arrows_change_maps_and_the_first_locked_map_shows_the_lock_board()
        {
            OnTheMap(12);
            // From map 2, MapDown goes to map 1 and shows that map's name on the board. Only arrow
            // presses add to clickChangeMap.
            world.Canvus.MapDown();
            Host.Seconds(0.5f);
            Assert.Equal(1, Datastore.GameDb.targetMapID);
            Assert.Equal("Tequila Sunrise", world.Canvus.BlockText.GetComponent<Text>().text);
            Assert.Equal(1, Datastore.GameDb.clickChangeMap);

            // Two presses go to map 2 and then map 3. Map 3 is the first map locked at level 12,
            // so the status becomes LockedMap, with the lock full size and the blank board shown.
            world.Canvus.MapUp();
            Host.Seconds(0.5f);
            world.Canvus.MapUp();
            Host.Seconds(1f);
            Assert.Equal(3, Datastore.GameDb.targetMapID);
            Assert.Equal(GameScene.StayInScene.LockedMap, world.Scene.SceneStatus);
            Assert.Equal("Pink Lady", world.Canvus.BlockText.GetComponent<Text>().text);
            Assert.Equal(Vector3.one, world.Canvus.BlockLock.transform.localScale);
            Assert.True(world.Canvus.BlandBoard.activeSelf);

            // MapToUnlockMap goes back to map 2, the last map that is open, and hides the lock
            // board.
            world.Canvus.MapToUnlockMap();
            Host.Seconds(1.5f);
            Assert.Equal(2, Datastore.GameDb.targetMapID);
            Assert.Equal(GameScene.StayInScene.Map, world.Scene.SceneStatus);
            Assert.False(world.Canvus.BlandBoard.activeSelf);
        }

        [Fact]
        public void A_left_swipe_goes_up_a_map_and_counts_as_a_swipe_and_the_arrows_hide_at_the_ends()
        {
            // Level 80 opens on map 8. At this end of the maps, LeftRightButton[1] is hidden.
            OnTheMap(80);
            Assert.Equal(8, Datastore.GameDb.targetMapID);
            Assert.False(world.Canvus.LeftRightButton[1].activeSelf);

            // The arrow moves to map 7. A touch moving 400 pixels left then brings it back to map
            // 8. That adds 1 to swapChangeMap and leaves clickChangeMap at its single arrow press.
            world.Canvus.MapDown();
            Host.Seconds(1f);
            Host.Touch(TouchPhase.Began, new Vector2(900, 800));
            Host.Frame();
            Host.Touch(TouchPhase.Ended, new Vector2(500, 900));
            Host.Frame();
            Host.Seconds(1f);
            Assert.Equal(8, Datastore.GameDb.targetMapID);
            Assert.Equal(1, Datastore.GameDb.swapChangeMap);
            Assert.Equal(1, Datastore.GameDb.clickChangeMap);

            // A 100-pixel drag to the right at the end map changes neither the map nor the swipe
            // count.
            Host.Touch(TouchPhase.Began, new Vector2(500, 800));
            Host.Frame();
            Host.Touch(TouchPhase.Ended, new Vector2(600, 800));
            Host.Frame();
            Assert.Equal(8, Datastore.GameDb.targetMapID);
            Assert.Equal(1, Datastore.GameDb.swapChangeMap);

            // A fresh run at level 0 opens on the first map. There LeftRightButton[0] is hidden
            // and LeftRightButton[1] is shown.
            world = null;
            NewRun();
            OnTheMap(0);
            Assert.False(world.Canvus.LeftRightButton[0].activeSelf);
            Assert.True(world.Canvus.LeftRightButton[1].activeSelf);
        }

        [Fact]
        public void A_level_button_enters_its_level()
        {
            OnTheMap(12);
            // Level 11 is open, so its button enters the level. Level 13 is beyond the unlocked
            // 12, so its click leaves GameLevel at 11.
            Host.Click(ButtonOf(world, 11));
            Assert.Equal(11, Datastore.GameDb.GameLevel);
            Assert.Equal(GameScene.StayInScene.Game, world.Scene.SceneStatus);
            Assert.False(GameScene.inMap);

            Host.Click(ButtonOf(world, 13));
            Assert.Equal(11, Datastore.GameDb.GameLevel);
        }

        [Fact]
        public void The_collection_shows_revealed_cocktails_and_reveals_newly_won_ones()
        {
            // Here 2 means revealed, 1 means won but not yet revealed, and 0 means not won. Entry
            // 0 shows its image. Entry 1 is counted on the red dot as "1". Entry 2 gets a blank
            // image and a disabled button.
            Datastore.GameDb.LiqueurOpen[0] = 2;
            Datastore.GameDb.LiqueurOpen[1] = 1;
            OnTheMap(12);
            Assert.True(world.Scene.LiqueurRedDot[0].activeSelf);
            Assert.Equal("1", world.Scene.LiqueurRedDotText[0].GetComponent<Text>().text);

            world.Collection.showLiqueurCollection();
            Host.Frame();
            Assert.Equal(GameScene.StayInScene.Collection, world.Scene.SceneStatus);
            Assert.Equal(1, Datastore.GameDb.intoCollectionTime);
            Assert.True(world.Collection.LiqueurImage[0].activeSelf);
            Assert.False(world.Collection.BlankLiqueurImage[1].activeSelf);
            Assert.False(world.Collection.LiqueurButton[2].GetComponent<Button>().interactable);
            Assert.True(world.Collection.BlankLiqueurImage[2].activeSelf);
            // On the first frame entry 1 is still at 1. After 1.5 seconds it is raised to 2 and
            // its image shows.
            Assert.Equal(1, Datastore.GameDb.LiqueurOpen[1]);

            Host.Seconds(1.5f);
            Assert.Equal(2, Datastore.GameDb.LiqueurOpen[1]);
            Assert.True(world.Collection.LiqueurImage[1].activeSelf);
            // Backdoor.IsKnobEnabled is on while the collection is open and off again after it
            // closes.
            Assert.True(Backdoor.IsKnobEnabled);
            Host.Seconds(0.5f);
            Assert.False(world.Scene.LiqueurRedDot[0].activeSelf);

            world.Collection.closeLiqueurCollection();
            Host.Seconds(1f);
            Assert.False(Backdoor.IsKnobEnabled);
            Assert.False(world.Collection.gameObject.activeSelf);
            Assert.Equal(GameScene.StayInScene.Map, world.Scene.SceneStatus);
        }

        [Fact]
        public void The_options_board_sets_the_volumes_scrolls_the_credits_and_opens_the_pages()
        {
            OnTheMap(0);
            world.Options.OpenBoard();
            Host.Seconds(1f);
            Assert.Equal(GameScene.StayInScene.OptionBoard, world.Scene.SceneStatus);
            Assert.True(world.Blur.enabled);
            Assert.Equal(1, Datastore.GameDb.clickOption);

            // Mute sets effect channel 3 to 0 and UnMute sets it to 1. MusicUnMute gives music
            // channel 0 back its 0.4, the level that PlayBgm uses.
            world.Options.Mute();
            Assert.Equal(0f, world.Mgr.Audios.AudioSources[3].volume);
            Assert.True(world.Options.MuteButton[1].activeSelf);
            Assert.False(world.Options.MuteButton[0].activeSelf);
            world.Options.UnMute();
            Assert.Equal(1f, world.Mgr.Audios.AudioSources[3].volume);
            world.Options.MusicMute();
            Assert.Equal(0f, world.Mgr.Audios.AudioSources[0].volume);
            world.Options.MusicUnMute();
            Assert.Equal(0.4f, world.Mgr.Audios.AudioSources[0].volume);
            Assert.True(world.Options.MusicMuteButton[0].activeSelf);

            // Each button counts one click, and RateUs opens the store link kept in OGKey.
            world.Options.FB();
            world.Options.RateUs();
            Assert.Equal(1, Datastore.GameDb.clickFB);
            Assert.Equal(1, Datastore.GameDb.clickRateUs);
            Assert.Contains(OGKey.GooglePlayLinkForAndroidDevice, Host.OpenedUrls);

            // The credits open at the top, where the normalized position is 1. After 3 seconds
            // they have scrolled partway down without reaching the end.
            world.Options.OpenCredit();
            Assert.Equal(1f, world.Options.CreditsPanel.GetComponent<ScrollRect>().verticalNormalizedPosition);
            Host.Seconds(3f);
            Assert.InRange(world.Options.CreditsPanel.GetComponent<ScrollRect>().verticalNormalizedPosition, 0.5f, 0.99f);
            world.Options.CloseCredit();
            Host.Seconds(1f);
            Assert.Equal(GameScene.StayInScene.OptionBoard, world.Scene.SceneStatus);

            world.Options.CloseBoard();
            Host.Seconds(1f);
            Assert.False(world.Blur.enabled);
            Assert.False(world.Options.TheBoard.activeSelf);
        }

        [Fact]
        public void The_back_key_takes_each_screen_its_own_way_back()
        {
            OnTheMap(0);
            // While GameScene.changing is set, the back key does nothing. The flag is cleared
            // afterwards so the rest of the test can run.
            GameScene.changing = true;
            Host.PressKey(KeyCode.Escape);
            Host.Frame();
            Assert.Equal(GameScene.StayInScene.Map, world.Scene.SceneStatus);
            GameScene.changing = false;

            // The options opened on the map close back to the map.
            world.Options.OpenBoard();
            Host.Seconds(1f);
            Host.PressKey(KeyCode.Escape);
            Host.Seconds(1f);
            Assert.False(world.Options.TheBoard.activeSelf);
            Assert.False(world.Blur.enabled);
            Assert.Equal(GameScene.StayInScene.Map, world.Scene.SceneStatus);
            Assert.True(GameScene.inMap);

            // The back key on the map leads to Home, where the tap text shows again.
            Host.PressKey(KeyCode.Escape);
            Host.Seconds(2f);
            Assert.Equal(GameScene.StayInScene.Home, world.Scene.SceneStatus);
            Assert.True(world.Canvus.TapText.activeSelf);

            // In a level, the back key opens the options, and closing them goes back to the level.
            world.Canvus.CloseHome();
            Host.Seconds(2f);
            Host.Click(ButtonOf(world, 0));
            // Waits up to 5 seconds for the level to start and any change to finish before
            // pressing back.
            Host.Until(() => !GameScene.GameOver && !GameScene.changing, 5f);
            Host.PressKey(KeyCode.Escape);
            Host.Seconds(1f);
            Assert.Equal(GameScene.StayInScene.OptionBoard, world.Scene.SceneStatus);
            world.Options.CloseBoard();
            Host.Seconds(1f);
            Assert.Equal(GameScene.StayInScene.Game, world.Scene.SceneStatus);
            Assert.False(GameScene.inMap);

            // With the status forced to Home, the back key asks to quit.
            world.Scene.SceneStatus = GameScene.StayInScene.Home;
            Host.PressKey(KeyCode.Escape);
            Host.Frame();
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void The_first_popup_closes_back_to_the_map_and_the_postcard_is_shared()
        {
            OnTheMap(3);
            // openJohnOrFB(0) shows the board with text 0 of Tuner.JohnOrFBText. The back key
            // closes it to the map.
            world.Canvus.StartCoroutine(world.Canvus.openJohnOrFB(0));
            Host.Seconds(2f);
            Assert.Equal(GameScene.StayInScene.JohnOrFB, world.Scene.SceneStatus);
            Assert.True(world.Canvus.JohnBoard.activeSelf);
            Assert.Equal(Tuner.JohnOrFBText[0], world.Canvus.JohnText.GetComponent<Text>().text);
            Host.PressKey(KeyCode.Escape);
            Host.Seconds(1f);
            Assert.False(world.Canvus.JohnBoard.activeSelf);
            Assert.Equal(GameScene.StayInScene.Map, world.Scene.SceneStatus);

            // FBPage and FB each open the same page and each add to clickFB, so both counts reach
            // 2.
            world.Canvus.FBPage();
            world.Canvus.FB();
            Assert.Equal(2, Datastore.GameDb.clickFB);
            Assert.Equal(2, Host.OpenedUrls.Count(url => url == "https://www.facebook.com/ExampleGameStudio/"));

            // Share writes postcard 1 as PNG to Screenshot.png in SaveFolder and passes that path
            // to the host. The shared path uses '/', so it is normalized before the compare.
            world.Canvus.Share();
            string screenshot = Path.Combine(SaveFolder, "Screenshot.png");
            Assert.Equal(world.Canvus.PostCardSprite[1].texture.EncodeToPNG(), File.ReadAllBytes(screenshot));
            Assert.Equal(screenshot, Host.Shares.Single().Replace("/", Path.DirectorySeparatorChar.ToString()));
            Assert.Equal(1, Datastore.GameDb.sharePostCard[1]);

            // MapPassAni holds the Share status at 0.5 seconds. After 3 more seconds it has moved
            // to map 2 and returned to the Map status.
            world.Canvus.StartCoroutine(world.Canvus.MapPassAni());
            Host.Seconds(0.5f);
            Assert.Equal(GameScene.StayInScene.Share, world.Scene.SceneStatus);
            Host.Seconds(3f);
            Assert.Equal(2, Datastore.GameDb.targetMapID);
            Assert.True(world.Scene.maps[2].activeSelf);
            Assert.Equal(GameScene.StayInScene.Map, world.Scene.SceneStatus);
        }
    }
}
