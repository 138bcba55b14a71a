/*
 * Moves a ball up a stack of cups, one punch at a time, and decides each level's outcome from what
 * the ball touches. Start makes ShootBallBasic the only handler on the shoot button, resets the
 * combo and cup counters, and runs BallBegin to size the ball and turn on gravity. A press runs
 * ShootAni, which frees the ball from its cup, launches it with a velocity chosen by the cup's
 * flags, and arms stuckBallExit. OnCollisionEnter2D branches on the collider tag: a cup bottom
 * snaps the ball in through intoCup, the top cup wins the level, and a floor loses it or offers a
 * revive. The statics comboCount, nowCupNumber, GameScene.GameOver and GameScene.changing are
 * shared with other scripts, while inCup and canPunch control when a shot is allowed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using TechMgr;

public class GlassBall : MonoBehaviour {

    /// <summary>
    /// Set in Start, so it points at whichever ball's Start ran last.
    /// </summary>
    public static GlassBall instance;

    /// <summary>
    /// Every entry needs an EffectBar component, because its EffectAni coroutine is started on each
    /// regular or top cup landing.
    /// </summary>
    public GameObject[] EffectBar;

    /// <summary>
    /// The cup the ball sits in or last left. It changes only when the ball lands on a different
    /// cup's bottom; landing back in the same cup counts as lucky.
    /// </summary>
    public GameObject TheCup;
    /// <summary>
    /// Scrolled down 5.4 units per normal climb and 10.8 when leaving a high cup, which keeps the
    /// current cup in view.
    /// </summary>
    public GameObject World;
    /// <summary>
    /// Shown only during a punch. ShootAni swings it to zero rotation, then slides it away, hides
    /// it and resets it to -90 degrees for the next shot.
    /// </summary>
    public GameObject Hand;
    public GameObject GJText;
    public GameObject StarPartical;
    public GameObject LuckyText;

    public GameObject GlassBallImage;

    /// <summary>
    /// Index 0 is scaled by cup height, and indices 0 to 4 fade on the top cup, so this needs at
    /// least five entries.
    /// </summary>
    public GameObject[] LightImage;
    public GameObject innerCube;

    /// <summary>
    /// Reset in Start and again when a landing happens while fly is set.
    /// </summary>
    public static int comboCount = 0;            //combo總次數

    /// <summary>
    /// Copied from the current cup's PlayerCup at the start of every shot.
    /// </summary>
    public static bool keepCombo = false;           //combo判斷

    /// <summary>
    /// Counts the cups still above the ball. It starts at FloorList.Count - 1 and drops by one per
    /// new cup; with 10 floors it starts at 9 and reaches 8 on the first climb.
    /// </summary>
    public static int nowCupNumber = 0;

    /// <summary>
    /// Recorded from Time.time when the level starts.
    /// </summary>
    public static float startTime = 0;

    /// <summary>
    /// True while the ball rests in a cup. Shots need it true, and every cup landing branch needs
    /// it false, so contact while seated is ignored.
    /// </summary>
    public bool inCup = false;

    /// <summary>
    /// Updated only by a landing on the first cup; a regular landing updates nextCupType alone.
    /// </summary>
    public static int nowCupType = 0;
    public static int nextCupType = 0;

    /// <summary>
    /// Cleared as a shot starts and set again on the next cup landing, which allows one punch per
    /// landing.
    /// </summary>
    public bool canPunch = true;

    /// <summary>
    /// When set, the next landing scrolls the World by 5.4 even from a high cup, then clears the
    /// flag and resets the combo.
    /// </summary>
    bool fly = false;

    /// <summary>
    /// Allows at most one revive for each ball instance.
    /// </summary>
    public bool canRevive = true;

    // Use this for initialization
    void Start () {

        GameScene.isInLevelMode = true;

        // Clearing the existing triggers before adding this one leaves ShootBallBasic as the only
        // PointerDown handler, so handlers added by earlier levels do not also fire.
        EventTrigger punchTrigger = GameScene.instance.ShootButton.GetComponent<EventTrigger>();
        punchTrigger.triggers.Clear();

        EventTrigger.Entry punchEntry = new EventTrigger.Entry();
        punchEntry.eventID = EventTriggerType.PointerDown;
        // PointerDown fires the shot on touch-down instead of on release.
        punchEntry.callback.AddListener((data) => { ShootBallBasic(); });
        punchTrigger.triggers.Add(punchEntry);

        startTime = Time.time;
        // The app time is stored only when retryFirstPass is 0, so retries keep the time of the
        // first entry into the level.
        if(TechMgr.Datastore.GameDb.levelList[TechMgr.Datastore.GameDb.GameLevel].retryFirstPass == 0)
        {
            TechMgr.Datastore.GameDb.levelList[TechMgr.Datastore.GameDb.GameLevel].enterLevelAppTime = (int)TechMgr.Stats.db.appTimeInSeconds;
        }

        instance = this;

        keepCombo = false;                   //關閉combo
        comboCount = 0;

        Hand.SetActive(false);
        inCup = false;

        // With N floors the ball starts on cup N - 1. This value is compared against N - 2 and N /
        // 2 in the landing and floor branches.
        nowCupNumber = Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].FloorList.Count - 1;

        GameScene.instance.NewHighText.SetActive(false);
        GameScene.instance.HeartGroup.SetActive(false);

        // Sizing and gravity are deferred to a coroutine, which lets the rest of the scene finish
        // setting up first.
        StartCoroutine(BallBegin());

    }

    public void ShootBallBasic()
    {
        // All four conditions must hold. Clearing canPunch at once stops a second press from
        // starting another ShootAni before the first one leaves the cup.
        if (inCup && !GameScene.GameOver && canPunch && !GameScene.changing)
        {
            canPunch = false;
            StartCoroutine("ShootAni");
        }
    }

    void OnCollisionEnter2D(Collision2D target)
    {
        // Landing on the starting cup never decrements nowCupNumber or scrolls the World, unlike
        // the CupButtom branch.
        if (target.transform.tag == "FirstCupButtom" && inCup == false)
        {
            // The ball has landed, so the three-second unstick timer armed by ShootAni is
            // cancelled.
            StopCoroutine("stuckBallExit");
            canPunch = true;

            if (TheCup != target.transform.parent.transform.gameObject)
            {
                TheCup = target.transform.parent.transform.gameObject;
                // The next cup's MovingCup is enabled only once the ball reaches the cup below it,
                // so a moving cup starts moving then.
                if(TheCup.GetComponentInParent<FloorData>().nextCup.GetComponent<MovingCup>() != null)
                {
                    TheCup.GetComponentInParent<FloorData>().nextCup.GetComponent<MovingCup>().enabled = true;
                }
                nowCupType = TheCup.GetComponentInParent<FloorData>().cupType;
                nextCupType = TheCup.GetComponentInParent<FloorData>().nextCup.GetComponentInParent<FloorData>().cupType;
                TheCup.GetComponent<PlayerCup>().enabled = true;
                if(TheCup.transform.position.x <= TheCup.GetComponentInParent<FloorData>().nextCup.transform.position.x)
                {
                    TheCup.GetComponent<PlayerCup>().toRight = true;
                }
            }
            else if(GameScene.GameOver == false)    //Lucky
            {
                // The ball fell back into the cup it left. The text is spawned under that cup,
                // popped in with an elastic scale, then faded and deactivated.
                GameObject newLuckyText = Instantiate(LuckyText, TheCup.transform);
                newLuckyText.GetComponent<UnityEngine.UI.Text>().text = "幸运!";
                LeanTween.scale(newLuckyText, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() => {
                    LeanTween.textAlpha(newLuckyText.GetComponent<RectTransform>(), 0f, 0.2f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() => {
                        newLuckyText.SetActive(false);
                    });
                });
            }
            // The floor's cup colliders are switched off while the ball rests, and ShootAni turns
            // them back on before the next launch.
            foreach (GameObject cupCollider in TheCup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().CupCollidersCircle)
            {
                cupCollider.GetComponent<CircleCollider2D>().enabled = false;
            }
            foreach (GameObject cupCollider in TheCup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().CupCollidersBox)
            {
                cupCollider.GetComponent<BoxCollider2D>().enabled = false;
            }

            // Zero gravity plus intoCup making the body static keeps the seated ball from sliding
            // out.
            GetComponent<Rigidbody2D>().gravityScale = 0f;
            inCup = true;
            intoCup();

        }
        else if (target.transform.tag == "CupButtom" && inCup == false)
        {
            // A regular cup bottom. If it belongs to a new cup, the code climbs a floor, retires
            // the old cup and sets up the new one; otherwise it shows the lucky text.
            StopCoroutine("stuckBallExit");
            canPunch = true;

            if (TheCup != target.transform.parent.transform.gameObject)
            {
                nowCupNumber--;
                // This matches only on the first climb: with 10 floors, 9 drops to 8, which equals
                // 10 - 2, and the special text fades.
                if(nowCupNumber == Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].FloorList.Count - 2)
                {
                    LeanTween.textAlpha(BuildFloors.instance.SpecialText.GetComponent<RectTransform>(), 0f, 0.5f).setEase(LeanTweenType.easeInOutSine);

                }
                // TheCup still refers to the cup being left at this point, so the block and height
                // checks below apply to the old cup.
                if (TheCup.GetComponent<PlayerCup>().ifBlock)
                {
                    LeanTween.alpha(TheCup.GetComponent<PlayerCup>().BlockItem.GetComponent<RectTransform>(), 0.2f, 0.5f).setEase(LeanTweenType.easeInOutSine);
                }
                // A high cup lifts the ball two steps, so the World moves 10.8, twice the normal
                // 5.4, unless fly is set.
                if (TheCup.GetComponent<PlayerCup>().ifHigh && fly == false)
                {
                    LeanTween.moveY(World, World.transform.position.y - 10.8f, 0.3f).setEase(LeanTweenType.easeInOutSine);
                }
                else
                {
                    LeanTween.moveY(World, World.transform.position.y - 5.4f, 0.3f).setEase(LeanTweenType.easeInOutSine);
                    if(fly == true)
                    {
                        comboCount = 0;
                        fly = false;
                    }
                }

                // Setting Stop on the old cup is checked by ShootAni before it tweens a cup, so
                // cups that have been left are no longer bumped or tilted.
                TheCup.GetComponent<PlayerCup>().Stop = true;

                TheCup = target.transform.parent.transform.gameObject;
                if (TheCup.GetComponentInParent<FloorData>().nextCup.GetComponent<MovingCup>() != null)
                {
                    TheCup.GetComponentInParent<FloorData>().nextCup.GetComponent<MovingCup>().enabled = true;
                }

                // Runs after TheCup has been reassigned, so the dark check sees the new current
                // cup.
                DarkAreaBar.instance.darkDetect();

                // Wind zones whose y is below one unit above the new cup are turned off, because
                // the ball has already passed them.
                foreach (GameObject windzone in BuildFloors.instance.windZoneList)
                {
                    if (windzone.transform.position.y < TheCup.transform.position.y + 1f)
                    {
                        windzone.SetActive(false);
                    }
                }

                // Builds one more floor each time the ball climbs, until the level's floor count
                // is reached.
                if (BuildFloors.nowFloorCount < Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].FloorList.Count)
                {
                    StartCoroutine(BuildFloors.instance.BuildFloor(1));
                }

                // The first light grows to 2.3 for a high cup and returns to 1.2 otherwise.
                if (TheCup.GetComponent<PlayerCup>().ifHigh == true)
                {
                    LeanTween.scale(LightImage[0], new Vector3(2.3f, 2.3f, 2.3f), 0.5f).setEase(LeanTweenType.easeInOutSine);
                }
                else
                {
                    LeanTween.scale(LightImage[0], new Vector3(1.2f, 1.2f, 1.2f), 0.5f).setEase(LeanTweenType.easeInOutSine);
                }

                // A moving cup is straightened, its parent's and its own tweens are cancelled, and
                // it is stopped, so it holds still with the ball inside.
                if (TheCup.GetComponent<MovingCup>() != null)
                {
                    TheCup.transform.parent.transform.gameObject.transform.eulerAngles = new Vector3(0f, 0f, 0f);
                    LeanTween.cancel(TheCup.transform.parent.gameObject);
                    LeanTween.cancel(TheCup);
                    TheCup.GetComponent<MovingCup>().Stop = true;
                }

                TheCup.GetComponent<PlayerCup>().enabled = true;

                // toRight is set only when the next cup is to the right, or at the same x.
                if (TheCup.transform.position.x <= TheCup.GetComponentInParent<FloorData>().nextCup.transform.position.x)
                {
                    TheCup.GetComponent<PlayerCup>().toRight = true;
                }
                nextCupType = TheCup.GetComponentInParent<FloorData>().nextCup.GetComponentInParent<FloorData>().cupType;

                // This and the recolouring below mark the floor as reached, using map palette
                // entries 13 and 14 for images and shadows and 17 for the level text.
                TheCup.GetComponent<PlayerCup>().EnableBar.SetActive(false);

                TheCup.GetComponentInParent<FloorData>().FloorImage.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][13];
                TheCup.GetComponentInParent<FloorData>().FloorImage.GetComponent<Shadow>().effectColor = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][14];

                // LeftFallFloor and RightFallFloor are indexed by the same i, so RightFallFloor
                // must be at least as long as LeftFallFloor.
                for (int i = 0; i < TheCup.transform.parent.GetComponentInChildren<Floor>().LeftFallFloor.Length; i++)
                {
                    TheCup.transform.parent.GetComponentInChildren<Floor>().LeftFallFloor[i].GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][13];
                    TheCup.transform.parent.GetComponentInChildren<Floor>().LeftFallFloor[i].GetComponent<Shadow>().effectColor = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][14];

                    TheCup.transform.parent.GetComponentInChildren<Floor>().RightFallFloor[i].GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][13];
                    TheCup.transform.parent.GetComponentInChildren<Floor>().RightFallFloor[i].GetComponent<Shadow>().effectColor = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][14];
                }

                TheCup.GetComponent<PlayerCup>().LevelText.GetComponent<Text>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][17];

            }
            else if(GameScene.GameOver == false)    //Lucky
            {
                GameObject newLuckyText = Instantiate(LuckyText, TheCup.transform);
                newLuckyText.GetComponent<UnityEngine.UI.Text>().text = "幸运!";
                LeanTween.scale(newLuckyText, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() => {
                    LeanTween.textAlpha(newLuckyText.GetComponent<RectTransform>(), 0f, 0.2f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() => {
                        newLuckyText.SetActive(false);
                    });
                });
            }
            // This runs for both the new-cup and lucky cases, so the current floor's cup colliders
            // are always off while the ball is seated.
            foreach (GameObject cupCollider in TheCup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().CupCollidersCircle)
            {
                cupCollider.GetComponent<CircleCollider2D>().enabled = false;
            }
            foreach (GameObject cupCollider in TheCup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().CupCollidersBox)
            {
                cupCollider.GetComponent<BoxCollider2D>().enabled = false;
            }

            // On a high cup, Spring[1] is swapped out for Spring[0].
            if (TheCup.GetComponent<PlayerCup>().ifHigh)
            {
                TheCup.GetComponent<PlayerCup>().Spring[1].SetActive(false);
                TheCup.GetComponent<PlayerCup>().Spring[0].SetActive(true);
            }

            // Random.Range with ints excludes the upper bound, so this picks Ice[0] to Ice[6], and
            // Ice needs at least seven clips.
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Ice[Random.Range(0, 7)]);

            GetComponent<Rigidbody2D>().gravityScale = 0f;
            inCup = true;
            intoCup();
            // Each effect bar's animation is restarted on every regular landing.
            foreach(GameObject Bar in EffectBar)
            {
                StartCoroutine(Bar.GetComponent<EffectBar>().EffectAni());
            }


        }
        else if (target.transform.tag == "TopCupButtom" && GameScene.GameOver == false && inCup == false)
        {
            // Top cup, handled only while the level is still running. All five light images fade
            // out, and only LightImage[0] is also deactivated when its fade ends.
            StopCoroutine("stuckBallExit");
            LeanTween.alpha(LightImage[0], 0f, 0.3f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() => {
                LightImage[0].SetActive(false);
            });
            LeanTween.alpha(LightImage[1], 0f, 0.3f).setEase(LeanTweenType.easeInOutSine);
            LeanTween.alpha(LightImage[2], 0f, 0.3f).setEase(LeanTweenType.easeInOutSine);
            LeanTween.alpha(LightImage[3], 0f, 0.3f).setEase(LeanTweenType.easeInOutSine);
            LeanTween.alpha(LightImage[4], 0f, 0.3f).setEase(LeanTweenType.easeInOutSine);
            transform.eulerAngles = Vector3.zero;

            if (TheCup.GetComponent<PlayerCup>().ifBlock)
            {
                LeanTween.alpha(TheCup.GetComponent<PlayerCup>().BlockItem.GetComponent<RectTransform>(), 0.2f, 0.5f);
            }

            // GameOver is set before the remaining steps, which makes ShootBallBasic and the Floor
            // branch ignore any later input or contact.
            GameScene.GameOver = true;
            if (TheCup != target.transform.parent.transform.gameObject)
            {
                // The old cup's tweens are cancelled and it is stopped before the World scrolls,
                // so it stays in place.
                LeanTween.cancel(TheCup);
                TheCup.GetComponent<PlayerCup>().Stop = true;
                if (TheCup.GetComponent<PlayerCup>().ifHigh && fly == false)
                {
                    LeanTween.moveY(World, World.transform.position.y - 10.8f, 0.3f).setEase(LeanTweenType.easeInOutSine);
                }
                else
                {
                    LeanTween.moveY(World, World.transform.position.y - 5.4f, 0.3f).setEase(LeanTweenType.easeInOutSine);
                    if (fly == true)
                    {
                        comboCount = 0;
                        fly = false;
                    }
                }

                TheCup = target.transform.parent.transform.gameObject;

                if (TheCup.GetComponent<MovingCup>() != null)
                {
                    LeanTween.cancel(TheCup);
                    TheCup.GetComponent<MovingCup>().Stop = true;
                }

                // The top floor's box collider stops being a trigger and becomes solid.
                TheCup.GetComponent<PlayerCup>().Floor.GetComponent<BoxCollider2D>().isTrigger = false;
                TheCup.GetComponentInParent<FloorData>().FloorImage.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][13];
                TheCup.GetComponentInParent<FloorData>().FloorImage.GetComponent<Shadow>().effectColor = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][14];
            }

            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Ice[Random.Range(0, 7)]);

            // Unlike a regular landing, which makes the body static, this takes the ball out of
            // the physics simulation entirely.
            GetComponent<Rigidbody2D>().simulated = false;
            inCup = true;
            intoTopCup();
            foreach (GameObject Bar in EffectBar)
            {
                StartCoroutine(Bar.GetComponent<EffectBar>().EffectAni());
            }
            // The hand is hidden, the top cup's own animation starts, and the win and retry
            // results are saved with true.
            Hand.SetActive(false);
            TheCup.GetComponent<TopAni>().StartAni();
            GameScene.instance.saveWinData();
            GameScene.instance.saveRetryData(true);
        }
        else if (target.transform.tag == "Floor")
        {
            // Any floor contact vibrates the device and slows the ball by 20 percent, for example
            // a velocity of (10, -20) becomes (8, -16).
            Handheld.Vibrate();
            StopCoroutine("stuckBallExit");
            GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity * 0.8f;
            // Only the first floor contact while the level is running ends it. Later bounces only
            // vibrate the device and slow the ball.
            if (GameScene.GameOver == false)
            {
                GameScene.instance.BGPanel.GetComponent<Image>().color = new Color(0.0901960784313726f, 0.0901960784313726f, 0.0901960784313726f);
                GameScene.instance.FadeImage.GetComponent<Image>().color = new Color(0.0901960784313726f, 0.0901960784313726f, 0.0901960784313726f);
                
                // Every built cup is greyed out to show the failure.
                foreach (GameObject cup in BuildFloors.instance.cupList)
                {
                    CupColor.instance.GrayScaleTheCup(cup.transform.parent.gameObject);
                }

                // Division by 2f keeps the half: with 9 floors the limit is 4.5, so a revive needs
                // nowCupNumber of 4 or less. The level index must also exceed 4, a revive must be
                // unused, and an ad video must be available.
                if(nowCupNumber < Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].FloorList.Count / 2f && TechMgr.Datastore.GameDb.GameLevel > 4 && canRevive && TechMgr.Ad.HasVideo())
                {
                    // Cleared first, so a second failure in the same run takes the game-over path.
                    canRevive = false;
                    Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Fail);
                    Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.TouchFloor);
                    GameScene.GameOver = true;
                    // The red bar is created on the floor that was hit, using the ball's position,
                    // before the revive animation starts.
                    target.transform.GetComponent<Floor>().CreateRedBar(gameObject);
                    StartCoroutine(CreateLevel.instance.CreateReviveAni());
                }
                else
                {

                    // Without a revive, the floor sound plays and GameOverAni saves the loss.
                    Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.TouchFloor);


                    GameScene.GameOver = true;
                    target.transform.GetComponent<Floor>().CreateRedBar(gameObject);
                    StartCoroutine(GameOverAni());
                }
            }
        }
        else if (target.transform.tag == "CupEdge")
        {
            // Cup edges only play a sound; the physics material handles the bounce.
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Ice[Random.Range(0, 7)]);
        }
        else if(target.transform.tag == "Wall")
        {
            // The star spawns at the ball, then is moved to the ball's parent so it stays where it
            // hit instead of following the ball. It is destroyed after 0.5 seconds.
            GameObject star = Instantiate(StarPartical, transform);
            star.transform.SetParent(transform.parent);
            StartCoroutine(selfDistruct(star));
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Ice[Random.Range(0, 7)]);
        }
    }

    /// <summary>
    /// ShootAni makes the ball's collider a trigger, so the ball passes through cups until it
    /// enters an EnableBar, which makes it solid again.
    /// </summary>
    void OnTriggerEnter2D(Collider2D target)
    {
        if(target.tag == "EnableBar")
        {
            GetComponent<CircleCollider2D>().isTrigger = false;
        }
        else if(target.tag == "Wall")
        {
            // A trigger produces no physical bounce, so the x velocity is mirrored by hand, for
            // example (7, 12) becomes (-7, 12).
            GetComponent<Rigidbody2D>().velocity = new Vector2(-GetComponent<Rigidbody2D>().velocity.x, GetComponent<Rigidbody2D>().velocity.y);
            GameObject star = Instantiate(StarPartical, transform);
            star.transform.SetParent(transform.parent);
            StartCoroutine(selfDistruct(star));
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.TouchFloor);
        }
    }

    /// <summary>
    /// Waits for the end of the first frame before reading the palette for the current level's
    /// button group, entry 12.
    /// </summary>
    IEnumerator BallBegin()
    {
        yield return new WaitForEndOfFrame();

        innerCube.GetComponent<Image>().color = Tuner.UIColors[Tuner.instance.thisButtonGroup(TechMgr.Datastore.GameDb.GameLevel)][12];

        // After a level-up the ball waits 0.8 seconds and grows over 0.5 seconds; otherwise a
        // zero-duration tween applies the size at once. Sizes below 1 are used as they are, and
        // anything else is capped at 1, so 0.8 stays 0.8 and 1.3 becomes 1.
        if (CreateLevel.ifLevelUpStall)
        {
            yield return new WaitForSeconds(0.8f);
            if(Tuner.PlayerCupSize < 1f)
            {
                LeanTween.scale(transform.gameObject, new Vector3(Tuner.PlayerCupSize, Tuner.PlayerCupSize, Tuner.PlayerCupSize), 0.5f).setEase(LeanTweenType.easeOutBack);
            }
            else
            {
                LeanTween.scale(transform.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
            }
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            if (Tuner.PlayerCupSize < 1f)
            {
                LeanTween.scale(transform.gameObject, new Vector3(Tuner.PlayerCupSize, Tuner.PlayerCupSize, Tuner.PlayerCupSize), 0f).setEase(LeanTweenType.easeOutBack);
            }
            else
            {
                LeanTween.scale(transform.gameObject, Vector3.one, 0f).setEase(LeanTweenType.easeOutBack);
            }
        }

        yield return new WaitForEndOfFrame();
        // The collider turns on only after sizing, so the first contacts use the final size.
        GetComponent<CircleCollider2D>().enabled = true;

        GameScene.GameOver = false;
        {
            // Clears the level-up flag and gives the ball an upward kick of 10 so it rises into
            // the starting cup.
            if (CreateLevel.ifLevelUpStall)
            {
                CreateLevel.ifLevelUpStall = false;
                GetComponent<Rigidbody2D>().velocity = new Vector3(0f, 10f, 0f);
            }

            // Base gravity for the opening fall. A cup landing sets it to 0, and each launch sets
            // it to 12.
            GetComponent<Rigidbody2D>().gravityScale = 6f;
        }
    }

    IEnumerator ShootAni()
    {
        // If nothing stops this timer within three seconds, it pushes the ball free. Every cup and
        // floor landing stops it by name.
        StartCoroutine("stuckBallExit");
        // Stays true until intoCup clears it, so ShootBallBasic refuses new shots while the ball
        // is in flight.
        GameScene.changing = true;
        keepCombo = TheCup.GetComponent<PlayerCup>().keepCombo;

        yield return new WaitForEndOfFrame();
        
        // Turns back on the current floor's cup colliders that were switched off on landing.
        foreach (GameObject cupCollider in TheCup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().CupCollidersCircle)
        {
            cupCollider.GetComponent<CircleCollider2D>().enabled = true;
        }
        foreach (GameObject cupCollider in TheCup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().CupCollidersBox)
        {
            cupCollider.GetComponent<BoxCollider2D>().enabled = true;
        }
        
        Hand.SetActive(true);
        LeanTween.rotateZ(Hand, 0, Tuner.PunchTime).setEase(LeanTweenType.easeInSine);

        // The wait equals the hand's swing time, so the sound and smoke happen as the hand reaches
        // zero rotation.
        yield return new WaitForSeconds(Tuner.PunchTime);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Punch);
        Hand.GetComponent<HandSmoke>().CreateSmoke();
        
        // A cup that is not stopped is bumped up 150 local units and tilted to a random whole
        // angle from -20 to 20.
        if (TheCup.GetComponent<PlayerCup>().Stop == false)
        {
            LeanTween.moveLocalY(TheCup, TheCup.transform.localPosition.y + 150f, 0.1f).setEase(LeanTweenType.easeOutSine);
            LeanTween.rotateZ(TheCup, Random.Range(-20, 21), 0.2f).setEase(LeanTweenType.easeInOutSine);
        }

        inCup = false;

        GetComponent<CircleCollider2D>().enabled = true;

        // The ball leaves the cup for the floor's parent and is placed just after the cup's floor
        // in sibling order, so it is drawn after that floor.
        transform.SetParent(TheCup.transform.parent.transform.parent);
        transform.SetSiblingIndex(TheCup.transform.parent.GetSiblingIndex() + 1);

        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        // Trigger mode lets the rising ball pass through cups until OnTriggerEnter2D sees an
        // EnableBar.
        GetComponent<CircleCollider2D>().isTrigger = true;

        yield return new WaitForEndOfFrame();
        // A high cup beats a narrow one. A tilted cup adds sideways speed force * tileAngle / 90,
        // negative for a left tilt; for example a force of 18 and an angle of 30 give x = ±6, y =
        // 18. Narrow cups use basicBallForce for x but narrowBallForce for y.
        if (TheCup.GetComponent<PlayerCup>().ifHigh)
        {
            if (TheCup.GetComponent<PlayerCup>().ifTilt)
            {
                if (TheCup.GetComponent<PlayerCup>().ifTiltLeft)
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector3(-Tuner.highBallForce * Tuner.tileAngle / 90f, Tuner.highBallForce, 0);
                }
                else
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector3(Tuner.highBallForce * Tuner.tileAngle / 90f, Tuner.highBallForce, 0);
                }
            }
            else
            {
                GetComponent<Rigidbody2D>().velocity = new Vector3(0, Tuner.highBallForce, 0);
            }
        }
        else if (TheCup.GetComponent<PlayerCup>().ifNarrow)
        {
            if (TheCup.GetComponent<PlayerCup>().ifTilt)
            {
                if (TheCup.GetComponent<PlayerCup>().ifTiltLeft)
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector3(-Tuner.basicBallForce * Tuner.tileAngle / 90f, Tuner.narrowBallForce, 0);
                }
                else
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector3(Tuner.basicBallForce * Tuner.tileAngle / 90f, Tuner.narrowBallForce, 0);
                }
            }
            else
            {
                GetComponent<Rigidbody2D>().velocity = new Vector3(0, Tuner.narrowBallForce, 0);
            }
        }
        else if (TheCup.GetComponent<PlayerCup>().ifTilt)
        {
            if (TheCup.GetComponent<PlayerCup>().ifTiltLeft)
            {
                GetComponent<Rigidbody2D>().velocity = new Vector3(-Tuner.basicBallForce * Tuner.tileAngle / 90f, Tuner.basicBallForce, 0);
            }
            else
            {
                GetComponent<Rigidbody2D>().velocity = new Vector3(Tuner.basicBallForce * Tuner.tileAngle / 90f, Tuner.basicBallForce, 0);
            }
        }
        else
        {
            GetComponent<Rigidbody2D>().velocity = new Vector3(0, Tuner.basicBallForce, 0);
        }
        // Gravity during flight is twice the opening fall's 6.
        GetComponent<Rigidbody2D>().gravityScale = 12f;

        yield return new WaitForSeconds(0.1f);

        // Undoes the earlier 150-unit bump with a 0.6-second bounce, skipped for a stopped cup.
        if (TheCup.GetComponent<PlayerCup>().Stop == false)
        {
            LeanTween.moveLocalY(TheCup, TheCup.transform.localPosition.y - 150f, 0.6f).setEase(LeanTweenType.easeOutBounce);
        }

        yield return new WaitForSeconds(0.1f);

        // Returns the cup to its resting angle: +tileAngle for a left tilt, -tileAngle for a right
        // tilt, 0 when untilted.
        if (TheCup.GetComponent<PlayerCup>().Stop == false)
        {
            if (TheCup.GetComponent<PlayerCup>().ifTilt)
            {
                if (TheCup.GetComponent<PlayerCup>().ifTiltLeft)
                {
                    LeanTween.rotateZ(TheCup, Tuner.tileAngle, 0.2f).setEase(LeanTweenType.easeInOutSine);
                }
                else
                {
                    LeanTween.rotateZ(TheCup, -Tuner.tileAngle, 0.2f).setEase(LeanTweenType.easeInOutSine);
                }
            }
            else
            {
                LeanTween.rotateZ(TheCup, 0f, 0.2f).setEase(LeanTweenType.easeInOutSine);
            }
        }
        // The hand slides away, then is hidden, reset to -90 degrees and shifted back 10 units for
        // the next punch.
        LeanTween.moveX(Hand, 20f, 0.3f).setEase(LeanTweenType.easeInExpo).setOnComplete(() => {
            Hand.SetActive(false);
            LeanTween.rotateZ(Hand, -90f, 0f);
            Hand.transform.Translate(-10f, 0, 0);
        });
    }

    IEnumerator stuckBallExit()
    {
        yield return new WaitForSeconds(3f);
        // Kicks the ball up and toward the centre: a ball left of x = 0 gets (15, 15), any other
        // gets (-15, 15).
        if(transform.position.x < 0)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector3(15f, 15f, 0f);
        }
        else
        {
            GetComponent<Rigidbody2D>().velocity = new Vector3(-15f, 15f, 0f);
        }
    }

    public IEnumerator GameOverAni()
    {
        // Waits a frame, then saves the loss and the retry result with false.
        yield return new WaitForEndOfFrame();

        GameScene.instance.saveLoseData();
        GameScene.instance.saveRetryData(false);

        yield return new WaitForEndOfFrame();
        // Both attempt counters go up once per failure, and the visible try count shows the
        // updated value.
        GameScene.oneStageAnyliticsAttempNumber++;
        GameScene.oneStageAttempNumber++;
        GameScene.instance.TopTryText.GetComponent<Text>().text = string.Format("Try : {0}", GameScene.oneStageAttempNumber);
            StartCoroutine(CreateLevel.instance.WhiteAni());

    }

    public void intoCup()
    {
        // Clearing changing re-enables shooting once the ball is seated.
        GameScene.changing = false;
        GetComponent<Rigidbody2D>().angularVelocity = 0;
        // Narrow is checked before high, so a cup flagged both sits the ball at +1.7. High uses
        // +1.3 and others +0.7, all at z = -1.
        if (TheCup.GetComponent<PlayerCup>().ifNarrow)
        {
            transform.position = new Vector3(TheCup.transform.position.x, TheCup.transform.position.y + 1.7f, -1f);
        }
        else if (TheCup.GetComponent<PlayerCup>().ifHigh)
        {
            transform.position = new Vector3(TheCup.transform.position.x, TheCup.transform.position.y + 1.3f, -1f);
        }
        else
        {
            transform.position = new Vector3(TheCup.transform.position.x, TheCup.transform.position.y + 0.7f, -1f);
        }
        // Parenting to the cup makes the static ball follow the cup's movement, tweens and tilt.
        transform.SetParent(TheCup.transform);
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        GetComponent<CircleCollider2D>().enabled = false;
    }

    void intoTopCup()
    {
        GetComponent<Rigidbody2D>().angularVelocity = 0;

        // On boss levels the height depends on CocktailType: 0 and 7 use +2, 3 and 6 use +1.9, 4
        // shifts x by 0.35 at +0.7, and the rest use +0.7. Any value outside 0 to 8 leaves the
        // ball where it hit.
        if (Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].isBoss)
        {
            switch (TheCup.GetComponent<TopAni>().CocktailType)
            {
                case 0:
                    transform.position = new Vector3(TheCup.transform.position.x, TheCup.transform.position.y + 2f, -1f);
                    break;
                case 1:
                    transform.position = new Vector3(TheCup.transform.position.x, TheCup.transform.position.y + 0.7f, -1f);
                    break;
                case 2:
                    transform.position = new Vector3(TheCup.transform.position.x, TheCup.transform.position.y + 0.7f, -1f);
                    break;
                case 3:
                    transform.position = new Vector3(TheCup.transform.position.x, TheCup.transform.position.y + 1.9f, -1f);
                    break;
                case 4:
                    transform.position = new Vector3(TheCup.transform.position.x + 0.35f, TheCup.transform.position.y + 0.7f, -1f);
                    break;
                case 5:
                    transform.position = new Vector3(TheCup.transform.position.x, TheCup.transform.position.y + 0.7f, -1f);
                    break;
                case 6:
                    transform.position = new Vector3(TheCup.transform.position.x, TheCup.transform.position.y + 1.9f, -1f);
                    break;
                case 7:
                    transform.position = new Vector3(TheCup.transform.position.x, TheCup.transform.position.y + 2f, -1f);
                    break;
                case 8:
                    transform.position = new Vector3(TheCup.transform.position.x, TheCup.transform.position.y + 0.7f, -1f);
                    break;
                default:
                    break;
            }
        }
        else
        {
            transform.position = new Vector3(TheCup.transform.position.x, TheCup.transform.position.y + 0.7f, -1f);
        }

        transform.SetParent(TheCup.transform);
        // The collider stays enabled here, since simulation was already turned off when the top
        // cup was reached.
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
    }

    /// <summary>
    /// Removes a spawned star particle half a second after a wall hit.
    /// </summary>
    IEnumerator selfDistruct(GameObject star)
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(star);
    }

    /// <summary>
    /// Hides the first light image.
    /// </summary>
    void tu()
    {
        LightImage[0].SetActive(false);
    }
}
