/*
 * Plays the win animation for a finished level and then moves the game on. StartAni is the entry
 * point: it raises the shared win-streak counter, activates every Item object, and starts
 * NormalAni for ordinary levels or one of nine boss coroutines chosen by CocktailType. Each boss
 * coroutine marks its LiqueurOpen slot, tints the cup, fades the glass ball, and feeds liqueur
 * fill from a LeanTween.value callback into a LerpLiqueurFill helper. It then tweens the Item
 * objects in a timed sequence and shows LiqueurText and fireworks. Last, it clears
 * GameScene.changing and either builds the next level or, for Martini, starts
 * NoBlurCanvus.openJohnOrFB.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// As a MonoBehaviour it can run the coroutines below only while its GameObject is active. The
/// public fields can be assigned in the Inspector, and each boss routine assumes the arrays hold
/// enough entries for the indexes it uses.
/// </summary>
public class TopAni : MonoBehaviour
{
    /// <summary>
    /// Picks the boss routine in StartAni (0 to 8) and is also the index into GameDb.LiqueurOpen
    /// that the routine sets to 1. Any other value starts no coroutine on a boss level.
    /// </summary>
    public int CocktailType;
    /// <summary>
    /// Its RectTransform colour is tweened to white at the start of every routine, and PinkLady
    /// also squashes and restores its scale.
    /// </summary>
    public GameObject CupImage;
    public GameObject LiqueurText;
    /// <summary>
    /// Must carry a ParticleSystem, because every boss routine calls
    /// GetComponent&lt;ParticleSystem&gt;().Play() on it.
    /// </summary>
    public GameObject FireWork;
    /// <summary>
    /// Images whose fillAmount the LerpLiqueurFill helpers drive. Most helpers write both entries
    /// [0] and [1], while the B52Stratofortress helpers write only [0].
    /// </summary>
    public GameObject[] Liqueur;
    /// <summary>
    /// Props animated per cocktail. Every entry is activated in StartAni, so the routines reveal
    /// them with scale or alpha tweens. MaiTai needs seven entries, DeepseaBomb, BloodyMary and
    /// BlueHawaii need five, TequilaSunrise needs four, Martini needs three, and PinkLady and
    /// KingValle need one.
    /// </summary>
    public GameObject[] Item;

    /// <summary>
    /// Entry point for the win sequence. It reads the boss flag of the current level from
    /// Tuner.instance.LevelList, indexed by GameDb.GameLevel, so that index must be within the
    /// list.
    /// </summary>
    public void StartAni()
    {
        // The counter is raised before branching, so ordinary and boss levels both add to the
        // streak.
        GameScene.straightWinNumber++;
        // All items are switched on up front so the later tweens act on visible objects. No tween
        // is cancelled here, so calling StartAni twice overlaps two sequences.
        foreach (GameObject go in Item)
        {
            go.SetActive(true);
        }
        if (!Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].isBoss)
        {
            StartCoroutine(NormalAni());
        }
        else
        {
            // Each case starts one coroutine on this component. Timings differ per cocktail, but
            // every routine ends by clearing GameScene.changing.
            switch (CocktailType)
            {
                case 0:
                    StartCoroutine(Martini());
                    break;
                case 1:
                    StartCoroutine(TequilaSunrise());
                    break;
                case 2:
                    StartCoroutine(B52Stratofortress());
                    break;
                case 3:
                    StartCoroutine(PinkLady());
                    break;
                case 4:
                    StartCoroutine(DeepseaBomb());
                    break;
                case 5:
                    StartCoroutine(BloodyMary());
                    break;
                case 6:
                    StartCoroutine(BlueHawaii());
                    break;
                case 7:
                    StartCoroutine(KingValle());
                    break;
                case 8:
                    StartCoroutine(MaiTai());
                    break;
            }
        }
    }
    /// <summary>
    /// Short win feedback for ordinary levels: cup tint, pass sound and the GJText popup. After 1
    /// second it builds the next level, and unlike the boss routines it neither unlocks a liqueur
    /// nor stops the background music.
    /// </summary>
    IEnumerator NormalAni()
    {
        // Waiting for the end of frame lets the objects activated in StartAni take part in layout
        // before any tween reads them.
        yield return new WaitForEndOfFrame();
        LeanTween.color(CupImage.transform.GetComponent<RectTransform>(), Color.white, 0.5f);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Pass);
        GlassBall.instance.GJText.SetActive(true);
        // GJText is reused from the GlassBall singleton, so its text is overwritten with this
        // fixed string on every normal win.
        GlassBall.instance.GJText.GetComponent<Text>().text = "太棒了";
        // Scales the popup to one with an elastic overshoot. Its starting scale comes from the
        // scene, not from this code.
        LeanTween.scale(GlassBall.instance.GJText, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(1f);
        // The flag is cleared just before createLevel so it changes state in the same frame that
        // the next level is requested.
        GameScene.changing = false;
        CreateLevel.instance.createLevel();
    }
    /// <summary>
    /// Boss routine for CocktailType 1. The waits add up to 0.5+0.5+0.1+0.2+0.1+1.8 = 3.2 seconds
    /// after the first frame before the next level is built.
    /// </summary>
    IEnumerator TequilaSunrise()
    {
        // The slot is set to 1 only when it is 0, so any other stored value is left as it is.
        if (TechMgr.Datastore.GameDb.LiqueurOpen[CocktailType] == 0)
        {
            TechMgr.Datastore.GameDb.LiqueurOpen[CocktailType] = 1;
        }
        // The shared opening of every boss routine follows: wait one frame, tint the cup white
        // over 0.5s, play the Pass sound, wait 0.5s, then fade GlassBallImage to alpha 0 over
        // 0.3s.
        yield return new WaitForEndOfFrame();
        LeanTween.color(CupImage.transform.GetComponent<RectTransform>(), Color.white, 0.5f);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Pass);
        yield return new WaitForSeconds(0.5f);
        LeanTween.alpha(GlassBall.instance.GlassBallImage.transform.GetComponent<RectTransform>(), 0f, 0.3f);
        // LeanTween.value calls LerpLiqueurFill every frame with a value moving from 0 to 0.95
        // over 3s. Because easeOutElastic overshoots, fillAmount may briefly pass 0.95 before it
        // settles.
        LeanTween.value(gameObject, b => LerpLiqueurFill(b), 0, 0.95f, 3f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.alpha(Item[0].transform.GetComponent<RectTransform>(), 1f, 0.3f);
        LeanTween.alpha(Item[1].transform.GetComponent<RectTransform>(), 1f, 0.3f);
        // The target is the current local y plus 130, read when this line runs, so any earlier
        // offset already applied to the item is added to.
        LeanTween.moveLocalY(Item[0], Item[0].transform.localPosition.y + 130f, 3f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.moveLocalY(Item[1], Item[1].transform.localPosition.y + 130f, 3f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.5f);
        LeanTween.scale(Item[2], Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.1f);
        LeanTween.scale(Item[3], Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.2f);
        // Item[2] and Item[3] pop in by scale first, then drop 60 units. The 0.1s gap between them
        // staggers the two drops.
        LeanTween.moveLocalY(Item[2], Item[2].transform.localPosition.y - 60f, 2f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.1f);
        LeanTween.moveLocalY(Item[3], Item[3].transform.localPosition.y - 60f, 2f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scale(LiqueurText, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutElastic);
        // FireWork plays together with the LiqueurText popup. No Stop call follows, so the
        // particle system runs on its own settings.
        FireWork.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(1.8f);
        GameScene.changing = false;
        // Background music is stopped before the next level is created.
        Singleton<GameMgr>.Instance.Audios.StopBgm();
        CreateLevel.instance.createLevel();
    }

    /// <summary>
    /// Boss routine for CocktailType 0. It is the only one that ends by starting
    /// NoBlurCanvus.openJohnOrFB(1, 0) instead of creating a level, and it does not stop the music.
    /// Its waits add up to 4.0 seconds.
    /// </summary>
    IEnumerator Martini()
    {
        if (TechMgr.Datastore.GameDb.LiqueurOpen[CocktailType] == 0)
        {
            TechMgr.Datastore.GameDb.LiqueurOpen[CocktailType] = 1;
        }
        yield return new WaitForEndOfFrame();
        LeanTween.color(CupImage.transform.GetComponent<RectTransform>(), Color.white, 0.5f);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Pass);
        yield return new WaitForSeconds(0.5f);
        LeanTween.alpha(GlassBall.instance.GlassBallImage.transform.GetComponent<RectTransform>(), 0f, 0.3f);
        // Fills both liqueur images from 0 to 1 in 1s. The 0.8s wait below lets Item[0] appear
        // shortly before the fill completes.
        LeanTween.value(gameObject, b => LerpLiqueurFill_pos(b), 0, 1f, 1f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(0.8f);
        LeanTween.scale(Item[0], Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.1f);
        LeanTween.scale(Item[1], Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.1f);
        LeanTween.scale(Item[2], Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.1f);
        // This sets an absolute local x of 70, not an offset. The following 0.3s wait matches the
        // tween duration, so Item[2] has arrived before anything is attached to it.
        LeanTween.moveLocalX(Item[2], 70f, 0.3f).setEase(LeanTweenType.easeInSine);
        yield return new WaitForSeconds(0.3f);
        // Items 0 and 1 become children of Item[2], so the later rise to y 275 and the 15-degree
        // tilt carry them along. Unity's SetParent keeps their world position by default, so they
        // do not jump when reparented.
        Item[0].transform.SetParent(Item[2].transform);
        Item[1].transform.SetParent(Item[2].transform);
        yield return new WaitForSeconds(0.1f);
        // Both values are absolute targets in Item[2]'s parent space: local y 275 over 2s and z
        // rotation 15 degrees over 1s.
        LeanTween.moveLocalY(Item[2], 275f, 2f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.rotateZ(Item[2], 15f, 1f).setEase(LeanTweenType.easeInOutSine);
        LeanTween.scale(LiqueurText, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutElastic);
        FireWork.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(2f);
        GameScene.changing = false;
        StartCoroutine(NoBlurCanvus.instance.openJohnOrFB(1, 0));
    }

    /// <summary>
    /// Boss routine for CocktailType 2, which fills only Liqueur[0] in three pours. Each pour
    /// carries on from where the previous one ended (0 to 0.44, 0.44 to 0.75, 0.75 to 1), so the
    /// fill never jumps back. The waits add up to 4.2 seconds.
    /// </summary>
    IEnumerator B52Stratofortress()
    {
        if (TechMgr.Datastore.GameDb.LiqueurOpen[CocktailType] == 0)
        {
            TechMgr.Datastore.GameDb.LiqueurOpen[CocktailType] = 1;
        }
        yield return new WaitForEndOfFrame();
        LeanTween.color(CupImage.transform.GetComponent<RectTransform>(), Color.white, 0.5f);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Pass);
        yield return new WaitForSeconds(0.5f);
        LeanTween.alpha(GlassBall.instance.GlassBallImage.transform.GetComponent<RectTransform>(), 0f, 0.3f);
        // Each pour lasts 0.2s while Liqueur[0] squashes to 0.6 in y. The bounce back to 1 then
        // takes 0.8s, and the next pour waits for it, making each pour cycle 1.0s.
        LeanTween.value(gameObject, b => LerpLiqueurFill_He(b), 0, 0.44f, 0.2f).setEase(LeanTweenType.easeInSine);
        LeanTween.scaleY(Liqueur[0], 0.6f, 0.2f).setEase(LeanTweenType.easeOutSine);
        yield return new WaitForSeconds(0.2f);
        LeanTween.scaleY(Liqueur[0], 1f, 0.8f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.8f);
        LeanTween.value(gameObject, b => LerpLiqueurFill_Court(b), 0.44f, 0.75f, 0.2f).setEase(LeanTweenType.easeInSine);
        LeanTween.scaleY(Liqueur[0], 0.6f, 0.2f).setEase(LeanTweenType.easeOutSine);
        yield return new WaitForSeconds(0.2f);
        LeanTween.scaleY(Liqueur[0], 1f, 0.8f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.8f);
        // The last pour reaches a fill of 1. The bounce back to full height is not waited on
        // before the text and fireworks start.
        LeanTween.value(gameObject, b => LerpLiqueurFill_SU(b), 0.75f, 1f, 0.2f).setEase(LeanTweenType.easeInSine);
        LeanTween.scaleY(Liqueur[0], 0.6f, 0.2f).setEase(LeanTweenType.easeOutSine);
        yield return new WaitForSeconds(0.2f);
        LeanTween.scaleY(Liqueur[0], 1f, 0.8f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scale(LiqueurText, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutElastic);
        FireWork.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(1.5f);
        GameScene.changing = false;
        Singleton<GameMgr>.Instance.Audios.StopBgm();
        CreateLevel.instance.createLevel();
    }
    /// <summary>
    /// Boss routine for CocktailType 3. The waits add up to 0.5+0.7+0.6+0.5+0.35+0.35+2 = 5.0
    /// seconds.
    /// </summary>
    IEnumerator PinkLady()
    {
        if (TechMgr.Datastore.GameDb.LiqueurOpen[CocktailType] == 0)
        {
            TechMgr.Datastore.GameDb.LiqueurOpen[CocktailType] = 1;
        }
        yield return new WaitForEndOfFrame();
        LeanTween.color(CupImage.transform.GetComponent<RectTransform>(), Color.white, 0.5f);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Pass);
        yield return new WaitForSeconds(0.5f);
        LeanTween.alpha(GlassBall.instance.GlassBallImage.transform.GetComponent<RectTransform>(), 0f, 0.3f);
        LeanTween.value(gameObject, b => LerpLiqueurFill_F(b), 0, 1f, 1f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(0.7f);
        LeanTween.scale(Item[0], Vector3.one, 0.6f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.6f);
        // Cup and both liqueurs are squashed to a y scale of 0.8, and the liqueurs are lowered to
        // local y 180, all over 0.5s, while Item[0] rises to 290. Because the timings match, the
        // glass compresses as a single piece.
        LeanTween.scale(CupImage, new Vector3(1f, 0.8f, 1f), 0.5f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.moveLocalY(Item[0], 290f, 0.5f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.moveLocalY(Liqueur[0], 180f, 0.5f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.moveLocalY(Liqueur[1], 180f, 0.5f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.scale(Liqueur[0], new Vector3(1f, 0.8f, 1f), 0.5f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.scale(Liqueur[1], new Vector3(1f, 0.8f, 1f), 0.5f).setEase(LeanTweenType.easeOutCirc);
        yield return new WaitForSeconds(0.5f);
        LeanTween.scale(LiqueurText, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutElastic);
        FireWork.GetComponent<ParticleSystem>().Play();
        // The cup springs back to scale one and the liqueurs return to local y 213.5. That value
        // is assumed to be their resting height, since the routine does not read their earlier
        // position.
        LeanTween.scale(CupImage, new Vector3(1f, 1f, 1f), 0.8f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.moveLocalY(Liqueur[0], 213.5f, 0.8f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.moveLocalY(Liqueur[1], 213.5f, 0.8f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scale(Liqueur[0], Vector3.one, 0.8f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scale(Liqueur[1], Vector3.one, 0.8f).setEase(LeanTweenType.easeOutElastic);
        // Item[0] is launched in an arc: y rises to 600 in 0.35s, falls to 330 in 0.35s, then
        // settles at 310. Meanwhile a single 0.7s tween moves x to 72, so the horizontal travel
        // spans both halves of the arc.
        LeanTween.moveLocalY(Item[0], 600f, 0.35f).setEase(LeanTweenType.easeOutSine);
        LeanTween.moveLocalX(Item[0], 72f, 0.7f).setEase(LeanTweenType.easeOutSine);
        yield return new WaitForSeconds(0.35f);
        LeanTween.moveLocalY(Item[0], 330f, 0.35f).setEase(LeanTweenType.easeInSine);
        yield return new WaitForSeconds(0.35f);
        LeanTween.moveLocalY(Item[0], 310f, 0.7f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(2f);
        GameScene.changing = false;
        Singleton<GameMgr>.Instance.Audios.StopBgm();
        CreateLevel.instance.createLevel();
    }
    /// <summary>
    /// Boss routine for CocktailType 4, and public unlike the other boss routines. It moves Item[3]
    /// with moveY, which uses world coordinates, so its offsets of 2 and 1.2 are world units, not
    /// canvas pixels. The waits add up to 4.9 seconds.
    /// </summary>
    public IEnumerator DeepseaBomb()
    {
        if (TechMgr.Datastore.GameDb.LiqueurOpen[CocktailType] == 0)
        {
            TechMgr.Datastore.GameDb.LiqueurOpen[CocktailType] = 1;
        }
        yield return new WaitForEndOfFrame();
        LeanTween.color(CupImage.transform.GetComponent<RectTransform>(), Color.white, 0.5f);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Pass);
        yield return new WaitForSeconds(0.5f);
        LeanTween.alpha(GlassBall.instance.GlassBallImage.transform.GetComponent<RectTransform>(), 0f, 0.3f);
        // Martini_LerpFill writes both liqueur images, just as the Martini routine's own helper
        // does.
        LeanTween.value(gameObject, b => Martini_LerpFill(b), 0, 1f, 1f).setEase(LeanTweenType.easeOutSine);
        yield return new WaitForSeconds(0.7f);
        LeanTween.scale(Item[0], Vector3.one, 0.5f).setEase(LeanTweenType.easeOutSine);
        yield return new WaitForSeconds(0.5f);
        LeanTween.scale(Item[3], Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.5f);
        // The first drop starts from the current world y minus 2. easeInBack pulls back slightly
        // before falling.
        LeanTween.moveY(Item[3], Item[3].transform.position.y - 2f, 0.7f).setEase(LeanTweenType.easeInBack);
        yield return new WaitForSeconds(0.7f);
        LeanTween.scale(Item[1], Vector3.one, 1f).setEase(LeanTweenType.easeOutElastic);
        // This position is read after the 0.7s wait, so it already includes the first drop. If
        // Item[3] started at world y 5, it reaches 3 and then 1.8 here, a total fall of 3.2.
        LeanTween.moveY(Item[3], Item[3].transform.position.y - 1.2f, 2f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.rotateZ(Item[3], -30f, 2f).setEase(LeanTweenType.easeInOutSine);
        // Item[4] fades to alpha 0 over 1.2s while Item[3] sinks and tilts to -30 degrees.
        LeanTween.alpha(Item[4].transform.GetComponent<RectTransform>(), 0f, 1.2f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(0.2f);
        LeanTween.scale(Item[2], Vector3.one, 0.6f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.scale(LiqueurText, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutElastic);
        FireWork.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(1.8f);
        GameScene.changing = false;
        Singleton<GameMgr>.Instance.Audios.StopBgm();
        CreateLevel.instance.createLevel();
    }
    /// <summary>
    /// Boss routine for CocktailType 5. It follows the TequilaSunrise pattern with a higher rise
    /// and three falling items. The waits add up to 3.6 seconds.
    /// </summary>
    IEnumerator BloodyMary()
    {
        if (TechMgr.Datastore.GameDb.LiqueurOpen[CocktailType] == 0)
        {
            TechMgr.Datastore.GameDb.LiqueurOpen[CocktailType] = 1;
        }
        yield return new WaitForEndOfFrame();
        LeanTween.color(CupImage.transform.GetComponent<RectTransform>(), Color.white, 0.5f);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Pass);
        yield return new WaitForSeconds(0.5f);
        LeanTween.alpha(GlassBall.instance.GlassBallImage.transform.GetComponent<RectTransform>(), 0f, 0.3f);
        // LerpLiqueurFill_L fills both images from 0 toward 0.95 over 3s with an elastic ease.
        LeanTween.value(gameObject, b => LerpLiqueurFill_L(b), 0, 0.95f, 3f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.alpha(Item[0].transform.GetComponent<RectTransform>(), 1f, 0.3f);
        LeanTween.alpha(Item[1].transform.GetComponent<RectTransform>(), 1f, 0.3f);
        // Items 0 and 1 rise 150 from wherever they sit when this line runs.
        LeanTween.moveLocalY(Item[0], Item[0].transform.localPosition.y + 150f, 3f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.moveLocalY(Item[1], Item[1].transform.localPosition.y + 150f, 3f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.5f);
        LeanTween.scale(Item[2], Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.1f);
        LeanTween.scale(Item[3], Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.1f);
        LeanTween.scale(Item[4], Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.2f);
        // Items 2 to 4 each drop 60 from their own current height, started 0.1s apart so they land
        // in sequence.
        LeanTween.moveLocalY(Item[2], Item[2].transform.localPosition.y - 60f, 2f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.1f);
        LeanTween.moveLocalY(Item[3], Item[3].transform.localPosition.y - 60f, 2f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.1f);
        LeanTween.moveLocalY(Item[4], Item[4].transform.localPosition.y - 60f, 2f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scale(LiqueurText, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutElastic);
        FireWork.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(2f);
        GameScene.changing = false;
        Singleton<GameMgr>.Instance.Audios.StopBgm();
        CreateLevel.instance.createLevel();
    }
    /// <summary>
    /// Boss routine for CocktailType 6. It fades in and raises three items by 90, then drops two
    /// more by different amounts. The waits add up to 3.0 seconds.
    /// </summary>
    IEnumerator BlueHawaii()
    {
        if (TechMgr.Datastore.GameDb.LiqueurOpen[CocktailType] == 0)
        {
            TechMgr.Datastore.GameDb.LiqueurOpen[CocktailType] = 1;
        }
        yield return new WaitForEndOfFrame();
        LeanTween.color(CupImage.transform.GetComponent<RectTransform>(), Color.white, 0.5f);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Pass);
        yield return new WaitForSeconds(0.5f);
        LeanTween.alpha(GlassBall.instance.GlassBallImage.transform.GetComponent<RectTransform>(), 0f, 0.3f);
        LeanTween.value(gameObject, b => LerpLiqueurFill_S(b), 0, 0.95f, 3f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.alpha(Item[0].transform.GetComponent<RectTransform>(), 1f, 0.3f);
        LeanTween.alpha(Item[1].transform.GetComponent<RectTransform>(), 1f, 0.3f);
        LeanTween.alpha(Item[2].transform.GetComponent<RectTransform>(), 1f, 0.3f);
        LeanTween.moveLocalY(Item[0], Item[0].transform.localPosition.y + 90f, 3f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.moveLocalY(Item[1], Item[1].transform.localPosition.y + 90f, 3f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.moveLocalY(Item[2], Item[2].transform.localPosition.y + 90f, 3f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.3f);
        LeanTween.scale(Item[3], Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.2f);
        LeanTween.scale(Item[4], Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.1f);
        // Item[3] falls 200 while Item[4] falls only 20. Both offsets are taken from the local y
        // at the moment each tween starts.
        LeanTween.moveLocalY(Item[3], Item[3].transform.localPosition.y - 200f, 2f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.1f);
        LeanTween.moveLocalY(Item[4], Item[4].transform.localPosition.y - 20f, 2f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scale(LiqueurText, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutElastic);
        FireWork.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(1.8f);
        GameScene.changing = false;
        Singleton<GameMgr>.Instance.Audios.StopBgm();
        CreateLevel.instance.createLevel();
    }
    /// <summary>
    /// Boss routine for CocktailType 7. After the fill it moves Item[0] to a fixed local point and
    /// flips it with SelfRotate. The waits add up to 4.5 seconds plus two frame waits.
    /// </summary>
    IEnumerator KingValle()
    {
        if (TechMgr.Datastore.GameDb.LiqueurOpen[CocktailType] == 0)
        {
            TechMgr.Datastore.GameDb.LiqueurOpen[CocktailType] = 1;
        }
        yield return new WaitForEndOfFrame();
        LeanTween.color(CupImage.transform.GetComponent<RectTransform>(), Color.white, 0.5f);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Pass);
        yield return new WaitForSeconds(0.5f);
        LeanTween.alpha(GlassBall.instance.GlassBallImage.transform.GetComponent<RectTransform>(), 0f, 0.3f);
        // Fill reaches 1 over 1s, and the following 1s wait lets it finish before Item[0] moves.
        LeanTween.value(gameObject, b => LerpLiqueurFill_T(b), 0, 1f, 1f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(1f);
        // The target (105, 290, 0) is absolute in Item[0]'s parent space, so the starting position
        // does not affect where it ends.
        LeanTween.moveLocal(Item[0], new Vector3(105f, 290f, 0f), 1.5f).setEase(LeanTweenType.easeOutSine);
        yield return new WaitForEndOfFrame();
        // SelfRotate runs as its own coroutine and takes about 2 seconds. The 3-second wait below
        // lets all five flips finish before the next level is created.
        StartCoroutine(SelfRotate(Item[0]));
        LeanTween.scale(LiqueurText, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutElastic);
        FireWork.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(3f);
        GameScene.changing = false;
        Singleton<GameMgr>.Instance.Audios.StopBgm();
        CreateLevel.instance.createLevel();
    }
    /// <summary>
    /// Boss routine for CocktailType 8. It fades in and raises five items, then drops Item[5] and
    /// Item[6]. The waits add up to 0.5+0.12+0.5+0.1+0.2+0.1+2 = 3.52 seconds.
    /// </summary>
    IEnumerator MaiTai()
    {
        if (TechMgr.Datastore.GameDb.LiqueurOpen[CocktailType] == 0)
        {
            TechMgr.Datastore.GameDb.LiqueurOpen[CocktailType] = 1;
        }
        yield return new WaitForEndOfFrame();
        LeanTween.color(CupImage.transform.GetComponent<RectTransform>(), Color.white, 0.5f);
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Pass);
        yield return new WaitForSeconds(0.5f);
        LeanTween.alpha(GlassBall.instance.GlassBallImage.transform.GetComponent<RectTransform>(), 0f, 0.3f);
        LeanTween.value(gameObject, b => LerpLiqueurFill_M(b), 0, 0.95f, 3f).setEase(LeanTweenType.easeOutElastic);
        // All five rising items fade in together, then their rises start 0.03s apart, giving a
        // ripple over 0.12s.
        LeanTween.alpha(Item[0].transform.GetComponent<RectTransform>(), 1f, 0.3f);
        LeanTween.alpha(Item[1].transform.GetComponent<RectTransform>(), 1f, 0.3f);
        LeanTween.alpha(Item[2].transform.GetComponent<RectTransform>(), 1f, 0.3f);
        LeanTween.alpha(Item[3].transform.GetComponent<RectTransform>(), 1f, 0.3f);
        LeanTween.alpha(Item[4].transform.GetComponent<RectTransform>(), 1f, 0.3f);
        LeanTween.moveLocalY(Item[0], Item[0].transform.localPosition.y + 130f, 3f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.03f);
        LeanTween.moveLocalY(Item[1], Item[1].transform.localPosition.y + 130f, 3f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.03f);
        LeanTween.moveLocalY(Item[2], Item[2].transform.localPosition.y + 130f, 3f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.03f);
        LeanTween.moveLocalY(Item[3], Item[3].transform.localPosition.y + 130f, 3f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.03f);
        LeanTween.moveLocalY(Item[4], Item[4].transform.localPosition.y + 130f, 3f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.5f);
        LeanTween.scale(Item[5], Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.1f);
        LeanTween.scale(Item[6], Vector3.one, 0.5f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.2f);
        // Items 5 and 6 drop 60 from their current local y after popping in, 0.1s apart.
        LeanTween.moveLocalY(Item[5], Item[5].transform.localPosition.y - 60f, 2f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(0.1f);
        LeanTween.moveLocalY(Item[6], Item[6].transform.localPosition.y - 60f, 2f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scale(LiqueurText, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutElastic);
        FireWork.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(2f);
        GameScene.changing = false;
        Singleton<GameMgr>.Instance.Audios.StopBgm();
        CreateLevel.instance.createLevel();
    }
    /// <summary>
    /// Fakes a spin by tweening the x scale between -1 and 1. It runs five tweens of 0.4s, each
    /// started after the previous one's duration, about 2.0s in total. The last tween targets -1,
    /// so the object ends mirrored.
    /// </summary>
    IEnumerator SelfRotate(GameObject target)
    {
        // The shared duration keeps each wait equal to its tween, so no two scaleX tweens overlap.
        float rotate_time = 0.4f;
        yield return new WaitForEndOfFrame();
        LeanTween.scaleX(target, -1f, rotate_time).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(rotate_time);
        LeanTween.scaleX(target, 1f, rotate_time).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(rotate_time);
        LeanTween.scaleX(target, -1f, rotate_time).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(rotate_time);
        LeanTween.scaleX(target, 1f, rotate_time).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(rotate_time);
        LeanTween.scaleX(target, -1f, rotate_time).setEase(LeanTweenType.easeInOutSine);
    }
    /// <summary>
    /// Called every frame by LeanTween.value with the tweened float and writes it to both liqueur
    /// images. Unity clamps fillAmount to 0–1, so an elastic overshoot above 1 has no visible
    /// effect, and the image shows partial fill only when its type is Filled.
    /// </summary>
    void LerpLiqueurFill(float fill)
    {
        Liqueur[0].transform.GetComponent<Image>().fillAmount = fill;
        Liqueur[1].transform.GetComponent<Image>().fillAmount = fill;
    }
    /// <summary>
    /// Used by Martini. It writes the same value to both images.
    /// </summary>
    void LerpLiqueurFill_pos(float fill)
    {
        Liqueur[0].transform.GetComponent<Image>().fillAmount = fill;
        Liqueur[1].transform.GetComponent<Image>().fillAmount = fill;
    }
    /// <summary>
    /// Used by BlueHawaii and writes both images.
    /// </summary>
    void LerpLiqueurFill_S(float fill)
    {
        Liqueur[0].transform.GetComponent<Image>().fillAmount = fill;
        Liqueur[1].transform.GetComponent<Image>().fillAmount = fill;
    }
    /// <summary>
    /// Used by PinkLady and writes both images.
    /// </summary>
    void LerpLiqueurFill_F(float fill)
    {
        Liqueur[0].transform.GetComponent<Image>().fillAmount = fill;
        Liqueur[1].transform.GetComponent<Image>().fillAmount = fill;
    }
    /// <summary>
    /// Used by DeepseaBomb and writes both images.
    /// </summary>
    void Martini_LerpFill(float fill)
    {
        Liqueur[0].transform.GetComponent<Image>().fillAmount = fill;
        Liqueur[1].transform.GetComponent<Image>().fillAmount = fill;
    }
    /// <summary>
    /// First B52 pour. It writes only Liqueur[0], so Liqueur[1] keeps whatever fill it already has.
    /// </summary>
    void LerpLiqueurFill_He(float fill)
    {
        Liqueur[0].transform.GetComponent<Image>().fillAmount = fill;
    }
    /// <summary>
    /// Second B52 pour. It receives values from 0.44 to 0.75 and writes only Liqueur[0].
    /// </summary>
    void LerpLiqueurFill_Court(float fill)
    {
        Liqueur[0].transform.GetComponent<Image>().fillAmount = fill;
    }
    /// <summary>
    /// Third B52 pour. It receives values from 0.75 to 1 and writes only Liqueur[0].
    /// </summary>
    void LerpLiqueurFill_SU(float fill)
    {
        Liqueur[0].transform.GetComponent<Image>().fillAmount = fill;
    }
    /// <summary>
    /// Used by BloodyMary and writes both images.
    /// </summary>
    void LerpLiqueurFill_L(float fill)
    {
        Liqueur[0].transform.GetComponent<Image>().fillAmount = fill;
        Liqueur[1].transform.GetComponent<Image>().fillAmount = fill;
    }
    /// <summary>
    /// Used by KingValle and writes both images.
    /// </summary>
    void LerpLiqueurFill_T(float fill)
    {
        Liqueur[0].transform.GetComponent<Image>().fillAmount = fill;
        Liqueur[1].transform.GetComponent<Image>().fillAmount = fill;
    }
    /// <summary>
    /// Used by MaiTai and writes both images.
    /// </summary>
    void LerpLiqueurFill_M(float fill)
    {
        Liqueur[0].transform.GetComponent<Image>().fillAmount = fill;
        Liqueur[1].transform.GetComponent<Image>().fillAmount = fill;
    }
}
