/*
 * Runs the ball in an endless cup-climbing mode. A pointer-down on the shared shoot button punches
 * the ball out of its current cup, and physics carries it until it lands in a later cup, touches a
 * balloon or rocket pickup, or hits the floor. A landing seats the ball under the cup with a
 * static body, scrolls World down, asks BuildInfinity for new floors, sets the score from the
 * floor, and advances the combo meter, which can grant up to three extra lives. A floor hit with
 * lives left runs the revive animation; with none, it greys the cups, saves endless stats and the
 * best score, and restarts through CreateLevelInfinity. Static fields and the instance set in
 * Start carry shared state, and canPunch plus inCup let one punch start per landing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GlassBallInfinity : MonoBehaviour
{
    /// <summary>
    /// Cleared when a shot begins. It is set again on any cup landing or at the end of a revive, so
    /// repeated taps during one flight are ignored.
    /// </summary>
    public bool canPunch = true;
    /// <summary>
    /// Assigned in Start. The revive coroutines and the balloon and rocket flights read TheCup and
    /// BuildPointY through it.
    /// </summary>
    public static GlassBallInfinity instance;
    /// <summary>
    /// Every element must carry an EffectBar component. Its EffectAni coroutine runs after each
    /// landing in a later cup and during revive.
    /// </summary>
    public GameObject[] EffectBar;
    public GameObject[] ComboObj;
    /// <summary>
    /// TheCup is the cup the ball sits in or last took as its own. World is the container scrolled
    /// down by LeanTween.moveY as the ball climbs. Hand is the punching hand, kept hidden until
    /// BallBegin finishes.
    /// </summary>
    public GameObject TheCup, World, Hand;
    public GameObject AttemptText;
    public GameObject ComboText;
    public GameObject StarPartical;
    public GameObject LuckyText;
    /// <summary>
    /// Placed 2 units above the ball and popped up by ComboAni, then shrunk back to zero scale.
    /// </summary>
    public GameObject ComboTextOnBall;
    public GameObject TheComboStar, TheComboStarImage;
    public GameObject ComboStarGroup;
    public GameObject LightImage;
    public GameObject GlassBallImage;
    /// <summary>
    /// Subtracted from World's y, together with an extra 2.88, when a balloon or rocket lifts the
    /// ball several floors at once.
    /// </summary>
    public float BuildPointY;
    /// <summary>
    /// Counts consecutive combo landings toward Tuner.comboNumber. It is reset to zero when a life
    /// is granted, when a combo breaks, and after every revive.
    /// </summary>
    public static int comboCount;
    /// <summary>
    /// Copied from the launching cup's PlayerCup.keepCombo at the start of each shot. A landing
    /// reads it to decide whether the combo survives.
    /// </summary>
    public static bool keepCombo;
    public static float startTime;
    /// <summary>
    /// Both cup types are re-read from FloorData on every landing: one for the cup the ball is in,
    /// one for that cup's nextCup.
    /// </summary>
    public static int nowCupType;
    public static int nextCupType;
    /// <summary>
    /// Stays within 0 to 3. GetLife only adds while below 3, and each revive coroutine takes one
    /// away before restoring play.
    /// </summary>
    public static int extraLife;
    /// <summary>
    /// Set to the landed floor's FloorPoint rather than incremented. A balloon or rocket pickup
    /// then adds the extra floors it skips.
    /// </summary>
    public static int gamePoint;
    /// <summary>
    /// fly is set while a balloon or rocket carries the ball. At the next landing it forces the
    /// short 5.4-unit World scroll and is then cleared.
    /// </summary>
    public bool inCup, fly, rocket, spring;
    /// <summary>
    /// Run totals passed to saveEndlessData at game over. howManyCombo counts extra lives earned.
    /// </summary>
    public int rocketCount, balloonCount, howManyCombo;
    /// <summary>
    /// Makes the new-best animation start at most once per run.
    /// </summary>
    bool overHigh;
    /// <summary>
    /// Becomes 1 on the first floor touch with no lives left, so later floor contacts cannot start
    /// a second game over.
    /// </summary>
    int once;
    void Start()
    {
        // Resets the run's statics and UI, then binds the shoot button to this ball. The collider
        // and gravity stay off until BallBegin enables them a frame later.
        GameScene.isInLevelMode = false;
        gamePoint = 0;
        extraLife = 0;
        EventTrigger trigger = GameScene.instance.ShootButton.GetComponent<EventTrigger>();
        // Drops any entries already on the button's EventTrigger, so a pointer-down only reaches
        // this ball's ShootBallBasic.
        trigger.triggers.Clear();
        EventTrigger.Entry eventType = new EventTrigger.Entry();
        eventType.eventID = EventTriggerType.PointerDown;
        eventType.callback.AddListener((eventData) => { ShootBallBasic(); });
        trigger.triggers.Add(eventType);
        startTime = Time.time;
        // Stores the app time on entering the current level entry only while its retryFirstPass is
        // still 0.
        if (TechMgr.Datastore.GameDb.levelList[TechMgr.Datastore.GameDb.GameLevel].retryFirstPass == 0)
        {
            TechMgr.Datastore.GameDb.levelList[TechMgr.Datastore.GameDb.GameLevel].enterLevelAppTime = (int)TechMgr.Stats.db.appTimeInSeconds;
        }
        instance = this;
        keepCombo = false;
        comboCount = 0;
        GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount = 0;
        Hand.SetActive(false);
        inCup = false;

        // A zero x scale collapses the new-best highlight. ShowNewHigh can bring it back once the
        // run's score passes the stored best.
        GameScene.instance.NewHighLight.transform.localScale = new Vector3(0, 1, 1);
        GameScene.instance.NewHighText.transform.localScale = new Vector3(1, 1, 1);
        GameScene.instance.NewHighText.GetComponent<Text>().text = "BEST: " + TechMgr.Datastore.GameDb.endlessHighestScore.ToString();
        GameScene.instance.NewHighText.SetActive(true);
        GameScene.instance.HeartGroup.SetActive(true);
        GameScene.instance.TopTryText.SetActive(false);
        // Starts the intro. GameOver is only cleared and the hand only shown once BallBegin has
        // run.
        StartCoroutine(BallBegin());
    }
    /// <summary>
    /// Picks the shot by the current cup's shape. The high check comes first, so a cup flagged both
    /// high and narrow uses the high shot. Nothing happens while the ball is out of a cup, after
    /// game over, or while a previous punch is still pending.
    /// </summary>
    public void ShootBallBasic()
    {
        if (inCup && !GameScene.GameOver && canPunch)
        {
            canPunch = false;
            if (TheCup.GetComponent<PlayerCup>().ifHigh)
            {
                StartCoroutine("ShootHighAni");
            }
            else if (TheCup.GetComponent<PlayerCup>().ifNarrow)
            {
                StartCoroutine("ShootNarrowAni");
            }
            else
            {
                StartCoroutine("ShootBasicAni");
            }
        }
    }
    /// <summary>
    /// Dispatches on the tag of the hit object. Both cup-bottom branches act only while the ball is
    /// not already seated, so a second contact in the same cup is ignored.
    /// </summary>
    void OnCollisionEnter2D(Collision2D target)
    {
        // The first cup: unlike later cups, this landing does not scroll World, build floors, set
        // the score, or touch the combo.
        if (target.transform.tag == "FirstCupButtom" && !inCup) //第一次打到杯子
        {
            canPunch = true;
            // The cup-bottom's parent is the cup itself. An equal reference means the ball fell
            // back into the cup it was punched from, which only shows the lucky text.
            if (TheCup != target.transform.parent.transform.gameObject)
            {
                Tuner.instance.CupSpeedInfinity();
                TheCup = target.transform.parent.transform.gameObject;
                nowCupType = TheCup.GetComponentInParent<FloorData>().cupType;
                // Requires FloorData.nextCup to be assigned on the landed floor, since its
                // FloorData is dereferenced directly.
                nextCupType = TheCup.GetComponentInParent<FloorData>().nextCup.GetComponentInParent<FloorData>().cupType;
                ((PlayerCup)TheCup.GetComponent("PlayerCup")).enabled = true;

                // Sets toRight when this cup is left of, or level with, the next cup. Here it is
                // only ever set to true, never cleared; the revive paths set both ways.
                if (TheCup.transform.position.x <= TheCup.GetComponentInParent<FloorData>().nextCup.transform.position.x)
                {
                    TheCup.GetComponent<PlayerCup>().toRight = true;
                }
            }
            else
            {
                if (!GameScene.GameOver)
                {
                    // The text is parented to the cup so it follows it. It scales to one with an
                    // elastic ease over 0.7 s, fades its text alpha over 0.2 s, and is then
                    // deactivated rather than destroyed.
                    GameObject newLuckyText = Instantiate(LuckyText, TheCup.transform);
                    newLuckyText.GetComponent<Text>().text = "幸运!";
                    LeanTween.scale(newLuckyText, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() =>
                    {
                        LeanTween.textAlpha(newLuckyText.GetComponent<RectTransform>(), 0, 0.2f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
                        {
                            newLuckyText.SetActive(false);
                        });
                    });
                }
            }
            // Restores the resting spring graphic (Spring[0] on, Spring[1] off) that ShootHighAni
            // swapped at punch time.
            if (TheCup.GetComponent<PlayerCup>().ifHigh)
            {
                TheCup.GetComponent<PlayerCup>().Spring[1].SetActive(false);
                TheCup.GetComponent<PlayerCup>().Spring[0].SetActive(true);
            }
            // Integer Random.Range excludes its upper bound, so this picks one of Ice[0] to
            // Ice[6].
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Ice[Random.Range(0, 7)]);
            // Gravity is turned off before intoCup makes the body static and parents it to the
            // cup, so the ball moves with the cup's tweens.
            gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
            inCup = true;
            intoCup();
        }
        else
        if (target.transform.tag == "CupButtom" && !inCup) //後續杯子
        {
            // Landing ends any balloon or rocket flight, so both flight flags are cleared before
            // anything else reads them.
            spring = false;
            rocket = false;
            canPunch = true;
            if (TheCup != target.transform.parent.transform.gameObject)
            {
                Tuner.instance.CupSpeedInfinity();
                if (TheCup != null)
                {
                    if (TheCup.GetComponent<PlayerCup>().ifBlock)
                    {
                        LeanTween.alpha(TheCup.GetComponent<PlayerCup>().BlockItem.GetComponent<RectTransform>(), 0.2f, 0.5f).setEase(LeanTweenType.easeInOutSine);
                    }
                    // Stops the old cup's tweens and movement once the ball has left it for good.
                    LeanTween.cancel(TheCup);
                    // Worked scroll: leaving a high cup by a normal shot moves World from y 0 to
                    // -10.8 over 0.3 s. Every other case, including a high cup left by balloon or
                    // rocket (fly true), moves it to -5.4 and clears fly.
                    if (TheCup.GetComponent<PlayerCup>().ifHigh && !fly)
                    {
                        LeanTween.moveY(World, World.transform.position.y - 10.8f, 0.3f).setEase(LeanTweenType.easeInOutSine);
                    }
                    else
                    {
                        fly = false;
                        LeanTween.moveY(World, World.transform.position.y - 5.4f, 0.3f).setEase(LeanTweenType.easeInOutSine);
                    }
                    TheCup.GetComponent<PlayerCup>().Stop = true;
                }
                else
                {
                    // With no previous cup there is nothing to stop, so only the standard 5.4-unit
                    // scroll runs.
                    fly = false;
                    LeanTween.moveY(World, World.transform.position.y - 5.4f, 0.3f).setEase(LeanTweenType.easeInOutSine);
                }
                if (TheCup != null)
                {
                    // Moves the old floor under World, so later World scrolls carry it down with
                    // the rest of the stage.
                    TheCup.transform.parent.transform.SetParent(World.transform);
                }
                TheCup = target.transform.parent.transform.gameObject;
                DarkAreaBar.instance.darkDetect();
                // The score is the landed floor's own FloorPoint, so skipping floors by pickup
                // still shows the right floor number.
                gamePoint = TheCup.GetComponentInParent<FloorData>().FloorPoint;
                // A normal landing adds exactly one floor. Balloon and rocket flights request more
                // floors in their own coroutines.
                StartCoroutine(BuildInfinity.instance.BuildFloors(1));
                // Shrinks any balloon or rocket pickup attached to the cup being entered.
                if (TheCup.GetComponent<PlayerCup>().CupRocket != null)
                {
                    TheCup.GetComponent<PlayerCup>().CupRocket.GetComponentInChildren<Rocket>().shrink();
                }
                if (TheCup.GetComponent<PlayerCup>().CupSpring != null)
                {
                    TheCup.GetComponent<PlayerCup>().CupSpring.GetComponentInChildren<Spring>().shrink();
                }
                // Disables every wind zone lower than 1 unit above the new cup, so zones already
                // passed no longer act on the ball.
                foreach (GameObject obj in BuildInfinity.instance.TheWindZone)
                {
                    if (obj.transform.position.y < TheCup.transform.position.y + 1f)
                    {
                        obj.SetActive(false);
                    }
                }
                // The light image is scaled to 2 for high cups and back to 1 otherwise, over 0.5 s
                // each time.
                if (TheCup.GetComponent<PlayerCup>().ifHigh)
                {
                    LeanTween.scale(LightImage, new Vector3(2, 2, 2), 0.5f).setEase(LeanTweenType.easeInOutSine);
                }
                else
                {
                    LeanTween.scale(LightImage, Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutSine);
                }
                GameScene.instance.TopLevelText.GetComponent<Text>().text = "SCORE: " + gamePoint.ToString();
                // The first time the score passes the stored endless best, the new-high animation
                // starts; overHigh keeps it from repeating.
                if (gamePoint > TechMgr.Datastore.GameDb.endlessHighestScore && !overHigh)
                {
                    overHigh = true;
                    StartCoroutine(GameScene.instance.ShowNewHigh());
                }
                nowCupType = TheCup.GetComponentInParent<FloorData>().cupType;
                // The combo breaks only when the shot's cup did not keep combos and the count is
                // below comboNumber - 1. Worked: with comboNumber 5, a count of 2 resets to 0,
                // while a count of 4 survives and GetCombo lifts it to 5, which grants a life. At
                // three lives, neither reset nor GetCombo runs.
                if (!keepCombo && comboCount < Tuner.comboNumber - 1)
                {
                    comboCount = 0;
                    // At three lives the meter is left as is; otherwise it is drained to 0 over 1
                    // s with an elastic ease.
                    if (extraLife != 3)
                    {
                        LeanTween.value(GameScene.instance.ExtraLifeCircleRainbow, score => { GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount = score; }, GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount, 0, 1).setEase(LeanTweenType.easeOutElastic);
                    }
                }
                else if (extraLife < 3)
                {
                    GetCombo(true);
                }
                // A moving cup stops sliding once the ball is seated in it.
                if (TheCup.GetComponent<MovingCup>() != null)
                {
                    LeanTween.cancel(TheCup);
                    TheCup.GetComponent<MovingCup>().Stop = true;
                }
                ((PlayerCup)TheCup.GetComponent("PlayerCup")).enabled = true;

                if (TheCup.transform.position.x <= TheCup.GetComponentInParent<FloorData>().nextCup.transform.position.x)
                {
                    TheCup.GetComponent<PlayerCup>().toRight = true;
                }
                // Refreshes the next cup type from the new cup's nextCup, which must be assigned.
                nextCupType = TheCup.GetComponentInParent<FloorData>().nextCup.GetComponentInParent<FloorData>().cupType;

                // Outside dark floors the light image fades to zero alpha over 0.5 s and is then
                // deactivated.
                if (!TheCup.GetComponent<PlayerCup>().ifDark)
                {
                    LeanTween.alpha(LightImage, 0, 0.5f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
                    {
                        LightImage.gameObject.SetActive(false);
                    });
                }
                // Marks the floor as reached: its enable bar is hidden, the floor and any
                // fall-floor pieces are set to white, and the level label turns half white.
                TheCup.GetComponent<PlayerCup>().EnableBar.SetActive(false);
                TheCup.GetComponent<PlayerCup>().Floor.GetComponent<Image>().color = Color.white;
                if (TheCup.GetComponent<PlayerCup>().fallable)
                {
                    foreach (GameObject obj in TheCup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().LeftFallFloor)
                    {
                        obj.GetComponent<Image>().color = Color.white;
                    }
                    foreach (GameObject obj in TheCup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().RightFallFloor)
                    {
                        obj.GetComponent<Image>().color = Color.white;
                    }
                }
                TheCup.GetComponent<PlayerCup>().LevelText.GetComponent<Text>().color = GameScene.halfWhite;
            }
            else
            {
                if (!GameScene.GameOver)
                {
                    GameObject newLuckyText = Instantiate(LuckyText, TheCup.transform);
                    newLuckyText.GetComponent<Text>().text = "幸运!";
                    LeanTween.scale(newLuckyText, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() =>
                    {
                        LeanTween.textAlpha(newLuckyText.GetComponent<RectTransform>(), 0, 0.2f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
                        {
                            newLuckyText.SetActive(false);
                        });
                    });
                }
            }
            if (TheCup.GetComponent<PlayerCup>().ifHigh)
            {
                TheCup.GetComponent<PlayerCup>().Spring[1].SetActive(false);
                TheCup.GetComponent<PlayerCup>().Spring[0].SetActive(true);
            }
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Ice[Random.Range(0, 7)]);
            gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
            // Unlike the first cup, the collider is disabled while seated here. Each shot
            // coroutine re-enables it when the ball is released.
            gameObject.GetComponent<CircleCollider2D>().enabled = false;
            inCup = true;
            intoCup();
            // Every effect bar replays its animation on each new-cup landing.
            foreach (GameObject obj in EffectBar)
            {
                StartCoroutine(obj.GetComponent<EffectBar>().EffectAni());
            }
        }
        else
        if (target.transform.tag == "Floor")
        {
            // Floor contact with no spare life ends the run. The once guard stops later bounces
            // from repeating this.
            if (extraLife == 0)
            {
                if (once == 0)
                {
                    // Damps the bounce. Worked: a velocity of (0, -10) becomes (0, -8).
                    GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity * 0.8f;
                    if (!GameScene.GameOver)
                    {
                        GameScene.GameOver = true;

                    }
                    // The red bar is created at the ball's contact before GameOverAni2 freezes the
                    // cups and saves the results.
                    target.transform.GetComponent<Floor>().CreateRedBar(gameObject);
                    Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.TouchFloor);
                    once = 1;
                    StartCoroutine(GameOverAni2());

                }
            }
            else if (extraLife > 0)
            {
                // With a spare life, the red bar and sound still play, and then revive spends the
                // life and re-seats the ball in TheCup.
                target.transform.GetComponent<Floor>().CreateRedBar(gameObject);
                Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.TouchFloor);
                LeanTween.cancel(GameScene.instance.ExtraLifeHeart);
                if (TheCup.GetComponent<PlayerCup>().ifHigh)
                {
                    TheCup.GetComponent<PlayerCup>().Spring[1].SetActive(false);
                    TheCup.GetComponent<PlayerCup>().Spring[0].SetActive(true);
                }
                StartCoroutine(revive());
            }
        }
        else
        if (target.transform.tag == "CupEdge")
        {
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Ice[Random.Range(0, 7)]);
        }
        else
        if (target.transform.tag == "Wall")
        {
            // The star particle is spawned at the ball and then moved under the ball's parent, so
            // it stays put as the ball flies on. It is destroyed after 0.5 s.
            GameObject star = Instantiate(StarPartical, transform);
            star.transform.SetParent(transform.parent);
            StartCoroutine(selfDistruct(star));
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Ice[Random.Range(0, 7)]);
        }
    }

    /// <summary>
    /// These contacts occur while the ball's collider is a trigger, as set by each shot. Touching
    /// an EnableBar turns it back into a solid collider so the next cup bottom can register a
    /// collision.
    /// </summary>
    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "EnableBar")
        {
            gameObject.GetComponent<CircleCollider2D>().isTrigger = false;
        }
        if (target.tag == "Wall")
        {
            // Mirrors the horizontal speed off the wall. Worked: a velocity of (3, 5) becomes (-3,
            // 5).
            GetComponent<Rigidbody2D>().velocity = new Vector2(-GetComponent<Rigidbody2D>().velocity.x, GetComponent<Rigidbody2D>().velocity.y);
            GameObject star = Instantiate(StarPartical, transform);
            star.transform.SetParent(transform.parent);
            StartCoroutine(selfDistruct(star));
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.TouchFloor);
        }
        else if (target.transform.tag == "ComboStar")
        {
            // A combo star only plays its effect and score sound while the ball is falling,
            // meaning its y velocity is below 0.
            if (GetComponent<Rigidbody2D>().velocity.y < 0)
            {
                GameObject star = Instantiate(StarPartical, transform);
                star.transform.SetParent(star.transform.parent);
                StartCoroutine(selfDistruct(star));
                Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Score);
            }

        }
        else if (target.transform.tag == "Spring")
        {
            // A balloon pickup counts as reaching its cup. It adopts that cup, sets the score and
            // updates the combo like a landing, but without the combo popup, then hands off to
            // SpringAni.
            TheCup = target.GetComponent<Spring>().TheCup;
            TheCup.GetComponent<PlayerCup>().LevelText.GetComponent<Text>().color = GameScene.halfWhite;
            gamePoint = TheCup.GetComponentInParent<FloorData>().FloorPoint;
            GameScene.instance.TopLevelText.GetComponent<Text>().text = "SCORE: " + gamePoint.ToString();
            DarkAreaBar.instance.darkDetect();
            if (!keepCombo && comboCount < Tuner.comboNumber - 1)
            {
                comboCount = 0;
                if (extraLife != 3)
                {
                    LeanTween.value(GameScene.instance.ExtraLifeCircleRainbow, score => { GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount = score; }, GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount, 0, 1).setEase(LeanTweenType.easeOutElastic);
                }
            }
            else if (extraLife < 3)
            {
                GetCombo(false);
            }
            if (!TheCup.GetComponent<PlayerCup>().ifDark)
            {
                LeanTween.alpha(LightImage, 0, 0.5f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
                {
                    LightImage.gameObject.SetActive(false);
                });
            }
            StartCoroutine(SpringAni(target.transform.gameObject));
        }
        else if (target.transform.tag == "Rocket")
        {
            // A rocket pickup gets the same cup, score and combo handling as the balloon, then
            // RocketAni carries the ball up.
            TheCup = target.GetComponent<Rocket>().TheCup;
            TheCup.GetComponent<PlayerCup>().LevelText.GetComponent<Text>().color = GameScene.halfWhite;
            gamePoint = TheCup.GetComponentInParent<FloorData>().FloorPoint;
            GameScene.instance.TopLevelText.GetComponent<Text>().text = "SCORE: " + gamePoint.ToString();
            DarkAreaBar.instance.darkDetect();
            if (!keepCombo && comboCount < Tuner.comboNumber - 1)
            {
                comboCount = 0;
                if (extraLife != 3)
                {
                    LeanTween.value(GameScene.instance.ExtraLifeCircleRainbow, score => { GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount = score; }, GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount, 0, 1).setEase(LeanTweenType.easeOutElastic);
                }
            }
            else if (extraLife < 3)
            {
                GetCombo(false);
            }
            if (!TheCup.GetComponent<PlayerCup>().ifDark)
            {
                LeanTween.alpha(LightImage, 0, 0.5f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
                {
                    LightImage.gameObject.SetActive(false);
                });
            }
            StartCoroutine(RocketAni(target.transform.gameObject));
        }
    }
    /// <summary>
    /// Advances the combo and tweens the meter to comboCount / comboNumber. Worked: with
    /// comboNumber 5, a count of 2 shows 0.4. The popup appears only from the second step, and only
    /// when ifAni is true. At the full count the meter is tweened to 1, the count resets to 0, and
    /// a life is granted.
    /// </summary>
    void GetCombo(bool ifAni)
    {
        comboCount++;
        if (comboCount > 0)
        {
            LeanTween.value(GameScene.instance.ExtraLifeCircleRainbow, score => { GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount = score; }, GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount, (float)comboCount / Tuner.comboNumber, 1).setEase(LeanTweenType.easeOutElastic);
        }


        // ComboAni runs before the reset below, so on the step that reaches comboNumber it shows
        // the life message instead of a count.
        if (comboCount > 1)
        {
            if (ifAni)
            {
                ComboAni();
            }
        }
        if (comboCount == Tuner.comboNumber)
        {
            LeanTween.value(GameScene.instance.ExtraLifeCircleRainbow, score => { GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount = score; }, GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount, (float)comboCount / Tuner.comboNumber, 1).setEase(LeanTweenType.easeOutElastic);
            comboCount = 0;
            GetLife();
        }
    }
    /// <summary>
    /// Redraws the three small hearts: the first extraLife of them are white and the rest black.
    /// Worked: extraLife 2 gives white, white, black. Each branch also pulses heart 0 to 0.75 scale
    /// and back to 0.5. Values outside 0 to 3 leave the hearts as they are.
    /// </summary>
    void checkLife()
    {
        if (extraLife == 3)
        {
            LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.75f, 0.75f, 0.75f), 0.2f).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
            {
                LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.5f, 0.5f, 0.5f), 0.2f).setEase(LeanTweenType.easeOutSine);
            });
            LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.75f, 0.75f, 0.75f), 0.2f).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
            {
                LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.5f, 0.5f, 0.5f), 0.2f).setEase(LeanTweenType.easeOutSine);
            });
            LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.75f, 0.75f, 0.75f), 0.2f).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
            {
                LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.5f, 0.5f, 0.5f), 0.2f).setEase(LeanTweenType.easeOutSine);
            });
            GameScene.instance.ExtraLifeLittleHeart[0].GetComponent<Image>().color = Color.white;
            GameScene.instance.ExtraLifeLittleHeart[1].GetComponent<Image>().color = Color.white;
            GameScene.instance.ExtraLifeLittleHeart[2].GetComponent<Image>().color = Color.white;
        }
        else if (extraLife == 2)
        {
            LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.75f, 0.75f, 0.75f), 0.2f).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
            {
                LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.5f, 0.5f, 0.5f), 0.2f).setEase(LeanTweenType.easeOutSine);
            });
            LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.75f, 0.75f, 0.75f), 0.2f).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
            {
                LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.5f, 0.5f, 0.5f), 0.2f).setEase(LeanTweenType.easeOutSine);
            });
            LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.75f, 0.75f, 0.75f), 0.2f).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
            {
                LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.5f, 0.5f, 0.5f), 0.2f).setEase(LeanTweenType.easeOutSine);
            });
            GameScene.instance.ExtraLifeLittleHeart[0].GetComponent<Image>().color = Color.white;
            GameScene.instance.ExtraLifeLittleHeart[1].GetComponent<Image>().color = Color.white;
            GameScene.instance.ExtraLifeLittleHeart[2].GetComponent<Image>().color = Color.black;
        }
        else if (extraLife == 1)
        {
            LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.75f, 0.75f, 0.75f), 0.2f).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
            {
                LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.5f, 0.5f, 0.5f), 0.2f).setEase(LeanTweenType.easeOutSine);
            });
            LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.75f, 0.75f, 0.75f), 0.2f).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
            {
                LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.5f, 0.5f, 0.5f), 0.2f).setEase(LeanTweenType.easeOutSine);
            });
            LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.75f, 0.75f, 0.75f), 0.2f).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
            {
                LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.5f, 0.5f, 0.5f), 0.2f).setEase(LeanTweenType.easeOutSine);
            });
            GameScene.instance.ExtraLifeLittleHeart[0].GetComponent<Image>().color = Color.white;
            GameScene.instance.ExtraLifeLittleHeart[1].GetComponent<Image>().color = Color.black;
            GameScene.instance.ExtraLifeLittleHeart[2].GetComponent<Image>().color = Color.black;
        }
        else if (extraLife == 0)
        {
            LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.75f, 0.75f, 0.75f), 0.2f).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
            {
                LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.5f, 0.5f, 0.5f), 0.2f).setEase(LeanTweenType.easeOutSine);
            });
            LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.75f, 0.75f, 0.75f), 0.2f).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
            {
                LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.5f, 0.5f, 0.5f), 0.2f).setEase(LeanTweenType.easeOutSine);
            });
            LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.75f, 0.75f, 0.75f), 0.2f).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
            {
                LeanTween.scale(GameScene.instance.ExtraLifeLittleHeart[0], new Vector3(0.5f, 0.5f, 0.5f), 0.2f).setEase(LeanTweenType.easeOutSine);
            });
            GameScene.instance.ExtraLifeLittleHeart[0].GetComponent<Image>().color = Color.black;
            GameScene.instance.ExtraLifeLittleHeart[1].GetComponent<Image>().color = Color.black;
            GameScene.instance.ExtraLifeLittleHeart[2].GetComponent<Image>().color = Color.black;
        }
    }
    /// <summary>
    /// Shows the combo popup 2 units above the ball with its rotation cleared. Below comboNumber it
    /// reads "COMBO X" plus the count at scale 1; otherwise it reads "LIFE+1" at scale 1.2. After
    /// 0.7 s it shrinks to zero.
    /// </summary>
    void ComboAni()
    {
        GameObject cup = TheCup;
        Color cupColor = cup.GetComponentInParent<FloorData>().CupImage.GetComponent<Image>().color;

        ComboTextOnBall.transform.position = new Vector3(transform.position.x, transform.position.y + 2f, transform.position.z);
        ComboTextOnBall.transform.eulerAngles = Vector2.zero;
        if (comboCount < Tuner.comboNumber)
        {
            LeanTween.scale(ComboTextOnBall, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() =>
            {
                LeanTween.scale(ComboTextOnBall, Vector3.zero, 0.1f).setEase(LeanTweenType.easeInOutSine);
            });
            ComboTextOnBall.GetComponent<Text>().text = "COMBO X" + string.Format("{0}", comboCount);
        }
        else
        {
            LeanTween.scale(ComboTextOnBall, new Vector3(1.2f, 1.2f, 1.2f), 0.7f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() =>
            {
                LeanTween.scale(ComboTextOnBall, Vector3.zero, 0.1f).setEase(LeanTweenType.easeInOutSine);
            });
            ComboTextOnBall.GetComponent<Text>().text = "LIFE+1";
        }
    }
    /// <summary>
    /// Does nothing at three lives. Otherwise it counts the earned life for the end-of-run stats,
    /// redraws the hearts, and grows the big heart over 1.2 s.
    /// </summary>
    void GetLife()
    {
        if (extraLife < 3)
        {
            howManyCombo++;
            extraLife++;
            checkLife();
            LeanTween.scale(GameScene.instance.ExtraLifeHeart, Vector3.one, 1.2f).setEase(LeanTweenType.easeOutElastic);
        }
    }
    /// <summary>
    /// Spends one life after a floor hit and puts the ball back into TheCup. The stored heart
    /// position is restored at the end, because the heart is flown to the ball during the
    /// animation. The whole sequence takes about 1.3 s plus frame waits, and canPunch is only
    /// restored near its end.
    /// </summary>
    public IEnumerator revive()
    {
        Vector3 originHeart = GameScene.instance.ExtraLifeHeart.transform.position;
        LeanTween.cancel(GameScene.instance.ExtraLifeHeart);
        if (TheCup.GetComponent<PlayerCup>().ifHigh)
        {
            TheCup.GetComponent<PlayerCup>().Spring[1].SetActive(false);
            TheCup.GetComponent<PlayerCup>().Spring[0].SetActive(true);
        }
        // Counts a boss death at the current cup's bossType, or else at the next cup's when only
        // that one is a boss cup. The bossType must be a valid index into dieInBossCount.
        if (instance.TheCup.transform.GetComponent<PlayerCup>().inBoss)
        {
            List<int> dieInBossCount;

            dieInBossCount = TechMgr.Datastore.GameDb.dieInBossCount;
            int index = instance.TheCup.transform.GetComponent<PlayerCup>().bossType;

            
            dieInBossCount[index] = dieInBossCount[index] + 1;
        }
        else if (instance.TheCup.GetComponentInParent<FloorData>().nextCup.GetComponent<PlayerCup>().inBoss)
        {

            var dieInBossCount = TechMgr.Datastore.GameDb.dieInBossCount;
            int index = instance.TheCup.GetComponentInParent<FloorData>().nextCup.GetComponent<PlayerCup>().bossType;

            

            dieInBossCount[index] = dieInBossCount[index] + 1;
        }
        yield return new WaitForEndOfFrame();
        extraLife -= 1;
        checkLife();
        TheCup.GetComponent<PlayerCup>().stopCup();
        TheCup.GetComponent<PlayerCup>().Stop = true;
        LeanTween.cancel(TheCup);
        Vector3 pos = TheCup.transform.position;
        // Recomputes toRight in both directions, because the cup may have moved since it was last
        // set.
        if (pos.x <= TheCup.GetComponentInParent<FloorData>().nextCup.transform.position.x)
        {
            TheCup.GetComponent<PlayerCup>().toRight = true;
        }
        else
        {
            TheCup.GetComponent<PlayerCup>().toRight = false;
        }
        // The ball rises 3 units with physics simulation off, so the floor and gravity cannot act
        // on it while the revive plays.
        LeanTween.moveY(gameObject, transform.position.y + 3, 0.3f).setEase(LeanTweenType.easeOutSine);
        gameObject.GetComponent<Rigidbody2D>().simulated = false;
        // Fills the meter to 1 over 0.2 s before the ring spins, grows to 3x and fades.
        LeanTween.value(GameScene.instance.ExtraLifeCircleRainbow,
                 score => { GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount = score; },
                 GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount, 1, 0.2f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(0.3f);
        LeanTween.rotateZ(GameScene.instance.ExtraLifeCircle, 180, 0.6f).setOnComplete(() =>
        {
            LeanTween.rotateZ(GameScene.instance.ExtraLifeCircle, 360, 0.6f);
        });
        LeanTween.scale(GameScene.instance.ExtraLifeCircle, new Vector3(3, 3, 3), 0.6f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.alpha(GameScene.instance.ExtraLifeCircleRainbow.GetComponent<RectTransform>(), 0, 0.6f).setEase(LeanTweenType.easeInOutSine);
        LeanTween.alpha(GameScene.instance.ExtraLifeCircle.GetComponent<RectTransform>(), 0, 0.6f).setEase(LeanTweenType.easeInOutSine);
        LeanTween.scale(GameScene.instance.ExtraLifeHeart, new Vector3(2.5f, 2.5f, 2.5f), 0.5f).setEase(LeanTweenType.easeOutSine);
        LeanTween.moveX(GameScene.instance.ExtraLifeHeart, transform.position.x, 0.5f);
        LeanTween.moveY(GameScene.instance.ExtraLifeHeart, transform.position.y, 0.5f).setEase(LeanTweenType.easeOutCubic);
        // Rebuilds the floor the ball struck and clears both fall flags, so fall floors start
        // whole again.
        StartCoroutine(TheCup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().Rebuld());
        if (TheCup.GetComponent<PlayerCup>().fallable)
        {
            TheCup.GetComponent<PlayerCup>().ifLeftFalled = false;
            TheCup.GetComponent<PlayerCup>().ifRightFalled = false;
        }
        yield return new WaitForSeconds(0.5f);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Revive);
        // The ball image shrinks to zero over 0.3 s, hiding the jump back into the cup that
        // intoCup performs below.
        LeanTween.scale(GlassBallImage, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack);
        LeanTween.scale(GameScene.instance.ExtraLifeHeart, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack);
        yield return new WaitForSeconds(0.2f);
        foreach (GameObject Bar in EffectBar)
        {
            StartCoroutine(Bar.GetComponent<EffectBar>().EffectAni());
        }
        yield return new WaitForSeconds(0.2f);
        // Resets the life ring's scale, alpha and fill in one frame, so it is ready for the next
        // combo run.
        LeanTween.scale(GameScene.instance.ExtraLifeCircle, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutSine);
        LeanTween.scale(GameScene.instance.ExtraLifeEmptyHeart, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutSine);
        GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount = 0;
        LeanTween.alpha(GameScene.instance.ExtraLifeCircle.GetComponent<RectTransform>(), 1, 0);
        LeanTween.alpha(GameScene.instance.ExtraLifeCircleRainbow.GetComponent<RectTransform>(), 1, 0);
        GameScene.instance.ExtraLifeHeart.transform.position = originHeart;
        // Physics is re-enabled before intoCup, which then makes the body static. The collider
        // stays off while seated, as in a normal landing.
        gameObject.GetComponent<Rigidbody2D>().simulated = true;
        inCup = true;
        gameObject.GetComponent<CircleCollider2D>().enabled = false;
        intoCup();
        canPunch = true;
        TheCup.GetComponent<PlayerCup>().startCup();
        comboCount = 0;
        // Clears the combo and drains the meter to 0 over 1 s before the ball image grows back in
        // after a further 0.1 s.
        LeanTween.value(GameScene.instance.ExtraLifeCircleRainbow,
                       score => { GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount = score; },
                       GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount, 0, 1).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.1f);
        LeanTween.scale(GlassBallImage, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
    }
    /// <summary>
    /// A revive variant that also resets the cup. It saves the cup's local height, blocks punches
    /// and stops physics, logs any boss death, and spends a life. It then hides the cup and ball,
    /// re-places the cup 200 local units above its old height with a random tilt, and pops both
    /// back in before dropping the cup 2 units and straightening it.
    /// </summary>
    public IEnumerator fallRevive()
    {
        Vector3 origin = GameScene.instance.ExtraLifeHeart.transform.position;
        float nowHight = TheCup.transform.localPosition.y;
        canPunch = false;
        gameObject.GetComponent<Rigidbody2D>().simulated = false;
        if (instance.TheCup.transform.GetComponent<PlayerCup>().inBoss)
        {

            var dieInBossCount = TechMgr.Datastore.GameDb.dieInBossCount;
            int index = instance.TheCup.transform.GetComponent<PlayerCup>().bossType;
            dieInBossCount[index] = dieInBossCount[index] + 1;
        }
        else if (instance.TheCup.GetComponentInParent<FloorData>().nextCup.GetComponent<PlayerCup>().inBoss)
        {
            var dieInBossCount = TechMgr.Datastore.GameDb.dieInBossCount;
            int index = instance.TheCup.GetComponentInParent<FloorData>().nextCup.GetComponent<PlayerCup>().bossType;
            dieInBossCount[index] = dieInBossCount[index] + 1;

        }
        // After 0.1 s the meter fills over 0.2 s while the ring shrinks to 0.8, and the life is
        // taken after 0.3 s more.
        yield return new WaitForSeconds(0.1f);
        LeanTween.value(GameScene.instance.ExtraLifeCircleRainbow,
                       score => { GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount = score; },
                       GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount, 1, 0.2f).setEase(LeanTweenType.easeInOutSine);
        LeanTween.scale(GameScene.instance.ExtraLifeCircle, new Vector3(0.8f, 0.8f, 0.8f), 0.2f).setEase(LeanTweenType.easeOutSine);
        yield return new WaitForSeconds(0.3f);
        LeanTween.cancel(GameScene.instance.ExtraLifeHeart);

        extraLife -= 1;
        checkLife();
        TheCup.GetComponent<PlayerCup>().stopCup();
        TheCup.GetComponent<PlayerCup>().Stop = true;
        LeanTween.rotateZ(GameScene.instance.ExtraLifeCircle, 180, 0.6f).setOnComplete(() =>
        {
            LeanTween.rotateZ(GameScene.instance.ExtraLifeCircle, 360, 0.6f);
        });
        LeanTween.scale(GameScene.instance.ExtraLifeCircle, new Vector3(3, 3, 3), 0.6f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.alpha(GameScene.instance.ExtraLifeCircleRainbow.GetComponent<RectTransform>(), 0, 0.6f).setEase(LeanTweenType.easeInOutSine);
        LeanTween.alpha(GameScene.instance.ExtraLifeCircle.GetComponent<RectTransform>(), 0, 0.6f).setEase(LeanTweenType.easeInOutSine);
        LeanTween.moveX(GameScene.instance.ExtraLifeHeart, transform.position.x, 0.6f).setEase(LeanTweenType.easeOutCubic);
        // The heart flies to 5 units below the ball over 0.6 s while the ring spins out and fades.
        LeanTween.moveY(GameScene.instance.ExtraLifeHeart, transform.position.y - 5, 0.6f);
        yield return new WaitForSeconds(0.6f);
        StartCoroutine(TheCup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().Rebuld());
        if (TheCup.GetComponent<PlayerCup>().fallable)
        {
            TheCup.GetComponent<PlayerCup>().ifLeftFalled = false;
            TheCup.GetComponent<PlayerCup>().ifRightFalled = false;
        }
        TheCup.transform.localScale = Vector3.zero;
        transform.localScale = Vector3.zero;
        LeanTween.cancel(gameObject);
        LeanTween.cancel(TheCup);
        // The cup returns 200 local units above its saved height. Integer Random.Range(-21, 20)
        // gives a tilt from -21 to 19 degrees.
        TheCup.transform.localPosition = new Vector3(0, nowHight + 200, 0);
        TheCup.transform.eulerAngles = new Vector3(0, 0, Random.Range(-21, 20));
        Vector3 pos = TheCup.transform.position;
        if (pos.x <= TheCup.GetComponentInParent<FloorData>().nextCup.transform.position.x)
        {
            TheCup.GetComponent<PlayerCup>().toRight = true;
        }
        else
        {
            TheCup.GetComponent<PlayerCup>().toRight = false;
        }
        // The heart is hidden here and again after the drop, and its stored position is put back
        // before play resumes.
        GameScene.instance.ExtraLifeHeart.transform.localScale = Vector3.zero;
        yield return new WaitForEndOfFrame();
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Revive);
        // The ball and the cup regrow together with an elastic ease over 0.8 s. The cup then
        // bounces down 2 units and rotates back to 0 over 0.5 s.
        LeanTween.scale(gameObject, Vector3.one, 0.8f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scale(TheCup.transform.gameObject, Vector3.one, 0.8f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.2f);

        LeanTween.scale(GameScene.instance.ExtraLifeCircle, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutSine);
        LeanTween.scale(GameScene.instance.ExtraLifeEmptyHeart, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutSine);
        GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount = 0;
        LeanTween.alpha(GameScene.instance.ExtraLifeCircle.GetComponent<RectTransform>(), 1, 0);
        LeanTween.alpha(GameScene.instance.ExtraLifeCircleRainbow.GetComponent<RectTransform>(), 1, 0);
        LeanTween.moveY(TheCup, TheCup.transform.position.y - 2, 0.5f).setEase(LeanTweenType.easeOutBounce);
        LeanTween.rotateZ(TheCup, 0, 0.5f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(0.5f);
        // Puts the high cup's spring back to its resting graphic before punching is allowed again.
        if (instance.TheCup.GetComponent<PlayerCup>().ifHigh)
        {
            instance.TheCup.GetComponent<PlayerCup>().Spring[1].SetActive(false);
            instance.TheCup.GetComponent<PlayerCup>().Spring[0].SetActive(true);
        }
        GameScene.instance.ExtraLifeHeart.transform.position = origin;
        GameScene.instance.ExtraLifeHeart.transform.localScale = Vector3.zero;
        gameObject.GetComponent<Rigidbody2D>().simulated = true;
        canPunch = true;
        comboCount = 0;
        LeanTween.value(GameScene.instance.ExtraLifeCircleRainbow,
                       score => { GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount = score; },
                       GameScene.instance.ExtraLifeCircleRainbow.GetComponent<Image>().fillAmount, 0, 1).setEase(LeanTweenType.easeOutElastic);
        TheCup.GetComponent<PlayerCup>().startCup();
    }
    /// <summary>
    /// Balloon flight. Worked score: on a high cup with FloorPoint 10 and springFloor 5, gamePoint
    /// becomes 10 - 1 + 4 = 13. World's running scroll is cancelled so the 2 s climb below sets its
    /// final position. Tuner.flyFloor new floors are requested.
    /// </summary>
    IEnumerator SpringAni(GameObject TargetSpring)
    {
        balloonCount++;
        if (TheCup.GetComponent<PlayerCup>().ifHigh)
        {
            gamePoint -= 1;
        }
        gamePoint += (Tuner.springFloor - 1);
        LeanTween.cancel(World);
        yield return new WaitForEndOfFrame();
        fly = true;
        inCup = false;
        gameObject.GetComponent<CircleCollider2D>().enabled = true;
        // Detaches the ball from the cup to the cup's grandparent. Physics stays off until the
        // very end of the flight.
        transform.SetParent(TheCup.transform.parent.transform.parent);
        GetComponent<CircleCollider2D>().enabled = false;
        GetComponent<Rigidbody2D>().simulated = false;
        yield return new WaitForEndOfFrame();
        // Disables the pickup's collider so the ball cannot trigger it again, then pops its bubble
        // over 0.4 s.
        TargetSpring.GetComponentInChildren<CircleCollider2D>().enabled = false;
        LeanTween.scale(TargetSpring.GetComponentInChildren<Spring>().Bubble, Vector3.zero, 0.4f).setEase(LeanTweenType.easeInBack);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.BubbleBreak);
        LeanTween.moveY(transform.gameObject, TargetSpring.transform.position.y + 1f, 0.2f).setEase(LeanTweenType.easeOutSine);
        LeanTween.moveX(transform.gameObject, TargetSpring.transform.parent.transform.position.x, 0.3f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(0.2f);
        // Collapses the first balloon graphic and brings in the second, which is then parented to
        // the ball as its first child so it travels with it.
        LeanTween.scaleX(TargetSpring.GetComponentInChildren<Spring>().BalloonImage[0], 0, 0.2f).setEase(LeanTweenType.easeInSine);
        LeanTween.moveY(transform.gameObject, TargetSpring.transform.position.y, 0.2f).setEase(LeanTweenType.easeInSine);
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(BuildInfinity.instance.BuildFloors(Tuner.flyFloor));
        foreach (GameObject Bar in TargetSpring.GetComponentInChildren<Spring>().EffectBar)
        {
            StartCoroutine(Bar.GetComponent<EffectBar>().EffectAni());
        }
        yield return new WaitForSeconds(0.1f);
        LeanTween.scaleX(TargetSpring.GetComponentInChildren<Spring>().BalloonImage[1], 1, 0.2f).setEase(LeanTweenType.easeOutSine);
        LeanTween.moveY(TargetSpring.GetComponentInChildren<Spring>().BalloonImage[1], TargetSpring.GetComponentInChildren<Spring>().BalloonImage[1].transform.position.y - 0.5f, 0.5f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.moveY(transform.gameObject, TargetSpring.transform.position.y - 1.5f, 0.5f).setEase(LeanTweenType.easeOutCirc);
        TargetSpring.GetComponentInChildren<Spring>().BalloonImage[1].transform.SetParent(transform);
        TargetSpring.GetComponentInChildren<Spring>().BalloonImage[1].transform.SetSiblingIndex(0);
        yield return new WaitForSeconds(0.5f);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Balloon);
        // The ball's current parent is saved and restored after the climb. For 2 s the ball sits
        // one level higher while it moves to y 0 and World drops by BuildPointY + 2.88. Worked:
        // from y -20 with BuildPointY 10, World ends at -32.88.
        GameObject wind = transform.parent.transform.gameObject;
        transform.SetParent(transform.parent.parent);
        LeanTween.moveY(transform.gameObject, 0, 2f).setEase(LeanTweenType.easeInSine);
        LeanTween.moveY(World, World.transform.position.y - GlassBallInfinity.instance.BuildPointY - 2.88f, 2f).setEase(LeanTweenType.easeInOutSine);
        GetComponent<Rigidbody2D>().angularVelocity = 0f;
        yield return new WaitForSeconds(2f);
        transform.SetParent(wind.transform);
        // The carried balloon is released and drifts left or right by screenAspect / 150 and up to
        // Screen.height / 250 over 2 s. It is then destroyed if it still exists.
        TargetSpring.GetComponentInChildren<Spring>().BalloonImage[1].transform.SetParent(transform.parent.transform.parent);
        if (Random.Range(0, 2) == 0)
        {
            LeanTween.moveX(TargetSpring.GetComponentInChildren<Spring>().BalloonImage[1], Tuner.screenAspect / 150, 2f).setEase(LeanTweenType.easeInSine);
        }
        else
        {
            LeanTween.moveX(TargetSpring.GetComponentInChildren<Spring>().BalloonImage[1], -Tuner.screenAspect / 150, 2f).setEase(LeanTweenType.easeInSine);
        }
        LeanTween.moveY(TargetSpring.GetComponentInChildren<Spring>().BalloonImage[1], Screen.height / 250f, 2f).setEase(LeanTweenType.easeOutSine).setOnComplete(() =>
        {
            if (TargetSpring.GetComponentInChildren<Spring>().BalloonImage[1] != null)
            {
                Destroy(TargetSpring.GetComponentInChildren<Spring>().BalloonImage[1]);
            }
        });
        // The ball is launched upward at 10 with gravity 6. Its next landing clears spring and
        // fly.
        rocket = false;
        spring = true;
        GetComponent<CircleCollider2D>().enabled = true;
        GetComponent<Rigidbody2D>().simulated = true;
        transform.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 10, 0);
        transform.gameObject.GetComponent<Rigidbody2D>().gravityScale = 6;
    }
    /// <summary>
    /// Rocket flight. The score is adjusted as for the balloon but with rocketFloor, and
    /// Tuner.rocketFloor floors are requested. The ball hops onto the rocket, and the rocket
    /// squashes to 1.2 x 0.5 and springs back before its own RocketAni starts. The ball and the
    /// rocket's parent then rise while World scrolls for 1.3 s.
    /// </summary>
    IEnumerator RocketAni(GameObject TargetRocket)
    {
        rocketCount++;
        if (TheCup.GetComponent<PlayerCup>().ifHigh)
        {
            gamePoint -= 1;
        }
        gamePoint += (Tuner.rocketFloor - 1);
        LeanTween.cancel(World);
        yield return new WaitForEndOfFrame();
        fly = true;
        spring = false;
        rocket = true;
        inCup = false;
        transform.SetParent(TheCup.transform.parent.transform.parent);
        gameObject.GetComponent<CircleCollider2D>().enabled = true;
        // The body is made dynamic here, but the collider and physics are switched off a few lines
        // later and only restored at the end of the flight.
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        TargetRocket.GetComponentInChildren<CircleCollider2D>().enabled = false;
        LeanTween.scale(TargetRocket.GetComponentInChildren<Rocket>().Bubble, Vector3.zero, 0.4f).setEase(LeanTweenType.easeInBack);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.BubbleBreak);
        GetComponent<CircleCollider2D>().enabled = false;
        GetComponent<Rigidbody2D>().simulated = false;
        LeanTween.moveY(transform.gameObject, TargetRocket.transform.position.y + 2, 0.2f).setEase(LeanTweenType.easeOutSine);
        LeanTween.moveX(transform.gameObject, TargetRocket.transform.parent.transform.position.x, 0.3f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(0.2f);
        LeanTween.moveY(transform.gameObject, transform.position.y - 1, 0.2f).setEase(LeanTweenType.easeInSine);
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(BuildInfinity.instance.BuildFloors(Tuner.rocketFloor));
        foreach (GameObject Bar in TargetRocket.GetComponentInChildren<Rocket>().EffectBar)
        {
            StartCoroutine(Bar.GetComponent<EffectBar>().EffectAni());
        }
        LeanTween.moveY(TargetRocket.transform.parent.transform.gameObject, TargetRocket.transform.parent.transform.position.y - 2.163f, 0.7f).setEase(LeanTweenType.easeOutBounce);
        LeanTween.scale(TargetRocket, Vector3.one, 0.7f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(0.1f);
        LeanTween.moveY(transform.gameObject, TargetRocket.transform.position.y - 0.17f, 0.7f).setEase(LeanTweenType.easeOutBounce);
        yield return new WaitForSeconds(0.7f);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.RocketReady);
        LeanTween.move(transform.gameObject, new Vector3(TargetRocket.transform.position.x, transform.position.y - 0.65f, transform.position.z), 0.2f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.scale(TargetRocket, new Vector3(1.2f, 0.5f, 1f), 0.2f).setEase(LeanTweenType.easeOutCirc);
        yield return new WaitForSeconds(0.2f);
        LeanTween.scale(TargetRocket, Vector3.one, 0.2f).setEase(LeanTweenType.easeInOutSine);
        LeanTween.move(transform.gameObject, new Vector3(TargetRocket.transform.position.x, transform.position.y + 0.65f, transform.position.z), 0.1f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(0.2f);
        StartCoroutine(TargetRocket.GetComponentInChildren<Rocket>().RocketAni());
        // As in SpringAni, the ball's parent is saved and both the ball and the rocket's container
        // are moved one level up for the climb. Over 1.3 s the container goes to y -2.2 and the
        // ball to y 0.
        GameObject wind = transform.parent.transform.gameObject;
        transform.SetParent(transform.parent.parent);
        TargetRocket.transform.parent.transform.SetParent(transform.parent.parent);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Rocket);
        LeanTween.moveY(TargetRocket.transform.parent.transform.gameObject, -2.2f, 1.3f).setEase(LeanTweenType.easeOutSine);
        LeanTween.moveY(transform.gameObject, 0, 1.3f).setEase(LeanTweenType.easeOutSine);
        LeanTween.moveY(World, World.transform.position.y - GlassBallInfinity.instance.BuildPointY - 2.88f, 1.3f).setEase(LeanTweenType.easeOutSine);
        yield return new WaitForSeconds(1.3f);
        transform.SetParent(wind.transform);
        // After the climb the rocket container falls 20 units and is destroyed when that tween
        // completes. The rocket tilts to a random whole angle from -50 to 49.
        LeanTween.moveY(TargetRocket.transform.parent.transform.gameObject, TargetRocket.transform.position.y - 20, 0.7f).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
        {
            Destroy(TargetRocket.transform.parent.gameObject);
        });
        LeanTween.rotateZ(TargetRocket, Random.Range(-50, 50), 0.7f).setEase(LeanTweenType.easeOutSine);
        spring = false;
        rocket = true;
        GetComponent<CircleCollider2D>().enabled = true;
        GetComponent<Rigidbody2D>().simulated = true;
        // Launches the ball upward at speed 10 with gravity 6, the same hand-off as the balloon.
        transform.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 10, 0);
        transform.gameObject.GetComponent<Rigidbody2D>().gravityScale = 6;
    }
    /// <summary>
    /// Intro before control starts. After a level-up stall the ball grows to PlayerCupSize (if
    /// below 1) or to 1 over 0.5 s; otherwise the scale is applied at once. Only the full-size
    /// stall branch waits for the tween.
    /// </summary>
    IEnumerator BallBegin()
    {
        yield return new WaitForEndOfFrame();
        if (CreateLevelInfinity.ifLevelUpStall)
        {
            yield return new WaitForSeconds(0.3f);
            if (Tuner.PlayerCupSize < 1)
            {
                LeanTween.scale(transform.gameObject, new Vector3(Tuner.PlayerCupSize, Tuner.PlayerCupSize, Tuner.PlayerCupSize), 0.5f).setEase(LeanTweenType.easeOutBack);
            }
            else
            {
                LeanTween.scale(transform.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
                yield return new WaitForSeconds(0.5f);
            }
        }
        else
        {
            if (Tuner.PlayerCupSize < 1)
            {
                LeanTween.scale(transform.gameObject, new Vector3(Tuner.PlayerCupSize, Tuner.PlayerCupSize, Tuner.PlayerCupSize), 0).setEase(LeanTweenType.easeOutBack);
            }
            else
            {
                LeanTween.scale(transform.gameObject, Vector3.one, 0).setEase(LeanTweenType.easeOutBack);
            }
        }
        yield return new WaitForEndOfFrame();
        // Enabling the collider and clearing GameOver here is what lets the first cup landing and
        // the shoot button take effect.
        gameObject.GetComponent<CircleCollider2D>().enabled = true;
        GameScene.GameOver = false;
        Hand.SetActive(true);
        // A level-up stall also launches the ball upward at 10 and clears the flag. Every path
        // ends with gravity 6.
        if (CreateLevelInfinity.ifLevelUpStall)
        {
            CreateLevelInfinity.ifLevelUpStall = false;
            transform.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 10, 0);
        }
        transform.gameObject.GetComponent<Rigidbody2D>().gravityScale = 6;
    }
    /// <summary>
    /// Basic punch. The hand swings over PunchTime, the cup jumps 150 local units with a random
    /// tilt of -20 to 20, and the ball is freed as a dynamic trigger body under the cup's
    /// grandparent. The cup bounces back down over 0.6 s, the hand leaves to x 20 and is reset with
    /// a -90 rotation.
    /// </summary>
    IEnumerator ShootBasicAni()
    {
        // keepCombo is copied before the flight, so the next landing judges the combo by the cup
        // the ball was punched from.
        keepCombo = TheCup.GetComponent<PlayerCup>().keepCombo;

        yield return new WaitForEndOfFrame();
        LeanTween.rotateZ(Hand, 0, Tuner.PunchTime).setEase(LeanTweenType.easeInSine);
        yield return new WaitForSeconds(Tuner.PunchTime);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Punch);
        Hand.GetComponent<HandSmoke>().CreateSmoke();
        LeanTween.moveLocalY(TheCup, TheCup.transform.localPosition.y + 150, 0.1f).setEase(LeanTweenType.easeOutSine);
        LeanTween.rotateZ(TheCup, Random.Range(-20, 21), 0.2f).setEase(LeanTweenType.easeInOutSine);
        inCup = false;
        gameObject.GetComponent<CircleCollider2D>().enabled = true;
        transform.SetParent(TheCup.transform.parent.transform.parent);
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        GetComponent<CircleCollider2D>().isTrigger = true;
        yield return new WaitForEndOfFrame();
        // Worked launch: with basicBallForce 20 and tileAngle 30, a tilted cup gives a velocity of
        // (±6.67, 20), negative for a left tilt; an untilted cup gives (0, 20). Gravity 12 then
        // applies.
        if (TheCup.GetComponent<PlayerCup>().ifTilt)
        {
            if (TheCup.GetComponent<PlayerCup>().ifTiltLeft)
            {
                transform.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(-Tuner.basicBallForce * Tuner.tileAngle / 90, Tuner.basicBallForce, 0);
            }
            else
            {
                transform.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(Tuner.basicBallForce * Tuner.tileAngle / 90, Tuner.basicBallForce, 0);
            }
        }
        else
        {
            transform.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(0, Tuner.basicBallForce, 0);
        }
        transform.gameObject.GetComponent<Rigidbody2D>().gravityScale = 12;
        yield return new WaitForSeconds(0.1f);
        LeanTween.moveLocalY(TheCup, TheCup.transform.localPosition.y - 150, 0.6f).setEase(LeanTweenType.easeOutBounce);
        yield return new WaitForSeconds(0.1f);
        // The cup's resting tilt is restored: +tileAngle for a left tilt, -tileAngle for a right
        // tilt, and 0 otherwise.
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
            LeanTween.rotateZ(TheCup, 0, 0.2f).setEase(LeanTweenType.easeInOutSine);
        }
        LeanTween.moveX(Hand, 20, 0.3f).setEase(LeanTweenType.easeInExpo);
        yield return new WaitForSeconds(0.3f);
        LeanTween.rotateZ(Hand, -90, 0);
        yield return new WaitForEndOfFrame();
        // Translate uses the hand's own axes, so after the -90 rotation this moves it along its
        // rotated x direction.
        Hand.transform.Translate(-10, 0, 0);
    }
    /// <summary>
    /// The narrow punch follows ShootBasicAni step for step. The vertical speed comes from
    /// narrowBallForce, while the tilt's horizontal part still uses basicBallForce. Worked: basic
    /// 20, tileAngle 30, narrow 25 gives (±6.67, 25).
    /// </summary>
    IEnumerator ShootNarrowAni()
    {
        keepCombo = TheCup.GetComponent<PlayerCup>().keepCombo;

        yield return new WaitForEndOfFrame();
        LeanTween.rotateZ(Hand, 0, Tuner.PunchTime).setEase(LeanTweenType.easeInSine);
        yield return new WaitForSeconds(Tuner.PunchTime);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Punch);
        Hand.GetComponent<HandSmoke>().CreateSmoke();
        LeanTween.moveLocalY(TheCup, TheCup.transform.localPosition.y + 150, 0.1f).setEase(LeanTweenType.easeOutSine);
        LeanTween.rotateZ(TheCup, Random.Range(-20, 21), 0.2f).setEase(LeanTweenType.easeInOutSine);
        inCup = false;
        gameObject.GetComponent<CircleCollider2D>().enabled = true;
        transform.SetParent(TheCup.transform.parent.transform.parent);
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        GetComponent<CircleCollider2D>().isTrigger = true;
        yield return new WaitForEndOfFrame();
        if (TheCup.GetComponent<PlayerCup>().ifTilt)
        {
            if (TheCup.GetComponent<PlayerCup>().ifTiltLeft)
            {
                transform.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(-Tuner.basicBallForce * Tuner.tileAngle / 90, Tuner.narrowBallForce, 0);
            }
            else
            {
                transform.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(Tuner.basicBallForce * Tuner.tileAngle / 90, Tuner.narrowBallForce, 0);
            }
        }
        else
        {
            transform.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(0, Tuner.narrowBallForce, 0);
        }
        transform.gameObject.GetComponent<Rigidbody2D>().gravityScale = 12;
        yield return new WaitForSeconds(0.1f);
        LeanTween.moveLocalY(TheCup, TheCup.transform.localPosition.y - 150, 0.6f).setEase(LeanTweenType.easeOutBounce);
        yield return new WaitForSeconds(0.1f);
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
            LeanTween.rotateZ(TheCup, 0, 0.2f).setEase(LeanTweenType.easeInOutSine);
        }
        LeanTween.moveX(Hand, 20, 0.3f).setEase(LeanTweenType.easeInExpo);
        yield return new WaitForSeconds(0.3f);
        LeanTween.rotateZ(Hand, -90, 0);
        yield return new WaitForEndOfFrame();
        Hand.transform.Translate(-10, 0, 0);
    }
    /// <summary>
    /// The high punch swaps the cup's spring to its compressed graphic at impact. The landing code
    /// or a revive swaps it back. It uses highBallForce for both the vertical speed and the tilt's
    /// horizontal part.
    /// </summary>
    IEnumerator ShootHighAni()
    {
        keepCombo = TheCup.GetComponent<PlayerCup>().keepCombo;

        yield return new WaitForEndOfFrame();
        LeanTween.rotateZ(Hand, 0, Tuner.PunchTime).setEase(LeanTweenType.easeInSine);
        yield return new WaitForSeconds(Tuner.PunchTime);
        TheCup.GetComponent<PlayerCup>().Spring[0].SetActive(false);
        TheCup.GetComponent<PlayerCup>().Spring[1].SetActive(true);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Punch);
        Hand.GetComponent<HandSmoke>().CreateSmoke();
        LeanTween.moveLocalY(TheCup, TheCup.transform.localPosition.y + 150, 0.1f).setEase(LeanTweenType.easeOutSine);
        LeanTween.rotateZ(TheCup, Random.Range(-20, 21), 0.2f).setEase(LeanTweenType.easeInOutSine);
        inCup = false;
        gameObject.GetComponent<CircleCollider2D>().enabled = true;
        transform.SetParent(TheCup.transform.parent.transform.parent);
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        GetComponent<CircleCollider2D>().isTrigger = true;
        yield return new WaitForEndOfFrame();
        if (TheCup.GetComponent<PlayerCup>().ifTilt)
        {
            if (TheCup.GetComponent<PlayerCup>().ifTiltLeft)
            {
                transform.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(-Tuner.highBallForce * Tuner.tileAngle / 90, Tuner.highBallForce, 0);
            }
            else
            {
                transform.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(Tuner.highBallForce * Tuner.tileAngle / 90, Tuner.highBallForce, 0);
            }
        }
        else
        {
            transform.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector3(0, Tuner.highBallForce, 0);
        }
        transform.gameObject.GetComponent<Rigidbody2D>().gravityScale = 12;
        yield return new WaitForSeconds(0.1f);
        LeanTween.moveLocalY(TheCup, TheCup.transform.localPosition.y - 150, 0.6f).setEase(LeanTweenType.easeOutBounce);
        yield return new WaitForSeconds(0.1f);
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
            LeanTween.rotateZ(TheCup, 0, 0.2f).setEase(LeanTweenType.easeInOutSine);
        }
        LeanTween.moveX(Hand, 20, 0.3f).setEase(LeanTweenType.easeInExpo);
        yield return new WaitForSeconds(0.3f);
        LeanTween.rotateZ(Hand, -90, 0);
        yield return new WaitForEndOfFrame();
        Hand.transform.Translate(-10, 0, 0);
    }
    IEnumerator GameOverAni()
    {
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// Ends the run. The current floor and the ball are moved under World. Every non-null cup in
    /// cupList is turned grey with the 0.3 / 0.59 / 0.11 luminance weights, its tweens are
    /// cancelled, and it is stopped. The results are then saved and the level restarted.
    /// </summary>
    IEnumerator GameOverAni2()
    {
        yield return new WaitForEndOfFrame();
        TheCup.transform.parent.transform.SetParent(World.transform);
        transform.SetParent(World.transform);
        for (int i = 0; i < BuildInfinity.instance.cupList.Count; i++)
        {
            if (BuildInfinity.instance.cupList[i] != null)
            {
                Color cupColor = BuildInfinity.instance.cupList[i].GetComponentInParent<FloorData>().CupImage.GetComponent<Image>().color;
                if (BuildInfinity.instance.cupList[i].GetComponent<PlayerCup>().ifHigh)
                {
                    // Worked grey value: a cup colour of (1, 0.5, 0) becomes 0.3 + 0.295 + 0 =
                    // 0.595 on all three channels. High cups grey their special object the same
                    // way.
                    BuildInfinity.instance.cupList[i].GetComponentInParent<FloorData>().SpecialObj.GetComponent<Image>().color = new Color(cupColor.r * 0.3f + cupColor.g * 0.59f + cupColor.b * 0.11f, cupColor.r * 0.3f + cupColor.g * 0.59f + cupColor.b * 0.11f, cupColor.r * 0.3f + cupColor.g * 0.59f + cupColor.b * 0.11f);
                }
                BuildInfinity.instance.cupList[i].GetComponentInParent<FloorData>().CupImage.GetComponent<Image>().color = new Color(cupColor.r * 0.3f + cupColor.g * 0.59f + cupColor.b * 0.11f, cupColor.r * 0.3f + cupColor.g * 0.59f + cupColor.b * 0.11f, cupColor.r * 0.3f + cupColor.g * 0.59f + cupColor.b * 0.11f);
                LeanTween.cancel(BuildInfinity.instance.cupList[i]);
                BuildInfinity.instance.cupList[i].GetComponent<PlayerCup>().Stop = true;
            }
        }
        yield return new WaitForEndOfFrame();
        // A new best is stored and saved with flag true. The gift rate is then set to 0.7 minus
        // 0.02 per retry-session entry, or 0.3 at 20 or more entries. Worked: 5 entries give 0.6.
        if (gamePoint > TechMgr.Datastore.GameDb.endlessHighestScore)
        {
            TechMgr.Datastore.GameDb.endlessHighestScore = gamePoint;
            GameScene.instance.saveEndlessData(true, howManyCombo, rocketCount, balloonCount);
            if (TechMgr.Datastore.GameDb.endlessRetrySessionList.Count < 20)
            {
                TechMgr.Datastore.GameDb.endlessGiftRate = 0.7f - (0.02f * (float)TechMgr.Datastore.GameDb.endlessRetrySessionList.Count);
            }
            else
            {
                TechMgr.Datastore.GameDb.endlessGiftRate = 0.3f;
            }
        }
        else
        {
            // Without a new best, the stats are saved with flag false, and the gift rate grows by
            // 0.05 only while it is below 0.7, for example 0.6 to 0.65.
            GameScene.instance.saveEndlessData(false, howManyCombo, rocketCount, balloonCount);
            if (TechMgr.Datastore.GameDb.endlessGiftRate < 0.7f)
            {
                TechMgr.Datastore.GameDb.endlessGiftRate += 0.05f;
            }
        }
        yield return new WaitForEndOfFrame();
        // The restart runs one frame after the save calls.
        CreateLevelInfinity.instance.RestartLevel();
    }
    /// <summary>
    /// Seats the ball. Spin is cleared, and the ball is placed above the cup centre at z -1: 1.7
    /// for narrow cups, 1.3 for high cups, 0.7 otherwise. It is then parented to the cup with a
    /// static body so the cup's tweens move it. Narrow is checked before high here, the reverse of
    /// ShootBallBasic's order.
    /// </summary>
    void intoCup()
    {
        GetComponent<Rigidbody2D>().angularVelocity = 0;
        if (TheCup.GetComponent<PlayerCup>().ifNarrow)
        {
            transform.position = new Vector3(TheCup.transform.position.x, TheCup.transform.position.y + 1.7f, -1);
        }
        else if (TheCup.GetComponent<PlayerCup>().ifHigh)
        {
            transform.position = new Vector3(TheCup.transform.position.x, TheCup.transform.position.y + 1.3f, -1);
        }
        else
        {
            transform.position = new Vector3(TheCup.transform.position.x, TheCup.transform.position.y + 0.7f, -1);
        }
        transform.SetParent(TheCup.transform);
        transform.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;


    }
    /// <summary>
    /// Destroys a spawned star particle 0.5 s after it is created.
    /// </summary>
    IEnumerator selfDistruct(GameObject star)
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(star);
    }
}
