/*
 * Builds the endless mode's floors. Each floor is instantiated at this builder object's position,
 * and then the builder moves up one slot. Start reads the stored best score to set the rocket and
 * spring schedule and the boss timing. BuildFirst then lays a start floor and two plain floors,
 * and after one frame starts BuildFloors, which builds one floor per frame. Each new cup is
 * appended to cupList and linked as nextCup of the previous floor held in nowFloor. floorText
 * carries the running floor number through every step, and a boss stretch copies its dark, wind
 * and edge settings from the Tuner.instance.EndlessList entry onto every cup it builds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Acts as the moving spawn point: floors, rockets and springs are created as its children and then
/// moved to its parent, so they keep the world position the builder had when they were made.
/// </summary>
public class BuildInfinity : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it is null until this component has started; other code reaching
    /// BuildInfinity.instance before that gets nothing.
    /// </summary>
    public static BuildInfinity instance;

    public GameObject GlassBall;
    public GameObject DarkArea;

    /// <summary>
    /// Only indices 0, 1 and 2 are used, when a dark boss starts, so the array needs at least three
    /// entries.
    /// </summary>
    public GameObject[] DarkAreaImage;
    /// <summary>
    /// Indexed by bossCount while a wind boss is active, so it needs at least as many entries as
    /// the longest FloorList of any boss that sets ifWind.
    /// </summary>
    public GameObject[] TheWindZone;

    public GameObject FallFloorGroup;
    public GameObject Rocket;
    public GameObject Spring;
    /// <summary>
    /// Gets one cup per built floor, in build order, starting with the start floor's cup; nothing
    /// in this class removes entries.
    /// </summary>
    public List<GameObject> cupList = new List<GameObject>();

    /// <summary>
    /// The most recently built floor. Each new floor's cup is written into this floor's
    /// FloorData.nextCup before nowFloor moves on, which chains the cups bottom to top.
    /// </summary>
    public GameObject nowFloor;

    /// <summary>
    /// True from the floor where a boss starts until the iteration where bossCount drops below
    /// zero.
    /// </summary>
    private bool inBossArea;
    /// <summary>
    /// Counts bosses started so far; DecideBoss uses it to choose which band of boss indices to
    /// draw from.
    /// </summary>
    private int howManyBoss;
    /// <summary>
    /// Index into the current boss's FloorList. It starts at FloorList.Count - 1 and counts down by
    /// one per floor, so a boss's entries are used from last to first.
    /// </summary>
    private int bossCount;
    /// <summary>
    /// Index into Tuner.instance.EndlessList and createBossCount for the current boss, chosen by
    /// DecideBoss.
    /// </summary>
    private int bossType;
    /// <summary>
    /// The number the next built floor will carry. It goes up by one per floor, and by two for a
    /// double floor (type 3).
    /// </summary>
    private int floorText;

    /// <summary>
    /// Floor type of the last floor BuildFloors built. It steers the type-6 downgrade and the
    /// forced both-sides floor when edge falls are rolled.
    /// </summary>
    private int prevCupType;
    private int nowCupType;

    private int prevEnvironment;
    /// <summary>
    /// Flags for the current boss, reset to false outside boss areas. They are static and copied
    /// onto each new cup's PlayerCup.
    /// </summary>
    public static bool ifDark;
    public static bool ifWind;
    public static bool ifEdge;

    /// <summary>
    /// Sorted ascending floor numbers where a rocket or spring must appear. They stay empty unless
    /// decideWhereToButRocketAndSpring fills them, and the build loops shift entries upward as
    /// items are placed and as double floors take two numbers.
    /// </summary>
    private int[] RocketFloorArray = new int[] { };
    private int[] SpringFloorArray = new int[] { };

    private int restFloorStart;
    /// <summary>
    /// Number of plain floors between the end of one boss and the start of the next. Each time a
    /// boss ends it shrinks by 5, but only while it is above 5.
    /// </summary>
    private int howManyRestFloor;

    /// <summary>
    /// Floor number at which the next boss begins. It is set in Start, pinned to the current floor
    /// when a boss starts, and moved forward by howManyRestFloor when the boss ends.
    /// </summary>
    private int bossStartPlace;
    /// <summary>
    /// Resets the run state, fills the item schedule and starts building. The boss thresholds are
    /// written after StartCoroutine, but BuildFirst yields before building anything, so they are
    /// already set when floors are made.
    /// </summary>
    void Start()
    {
        // The score label starts at 0 and the best label shows the stored endless high score.
        GameScene.instance.TopLevelText.GetComponent<Text>().text = "SCORE: 0";
        GameScene.instance.TopTryText.GetComponent<Text>().text = "BEST: " + TechMgr.Datastore.GameDb.endlessHighestScore;
        // Assigned before any floor exists, so CupColorInfinity or other code reached from the
        // build coroutines can already use BuildInfinity.instance.
        instance = this;
        // Floor numbering starts at 1. The start floor shows "0" but records FloorPoint 1, and the
        // first looped floor also gets number 1.
        floorText = 1;
        // The statics keep their values across scene loads, so they are cleared here so a new run
        // does not inherit a previous boss's dark, wind or edge state.
        ifDark = false;
        ifWind = false;
        ifEdge = false;
        // The schedule must exist before BuildFirst and BuildFloors compare floorText against
        // RocketFloorArray and SpringFloorArray.
        decideWhereToButRocketAndSpring();
        // The coroutine runs to its first WaitForEndOfFrame and returns, so the rest of Start runs
        // before any floor is made.
        StartCoroutine(BuildFirst());
        // Better players reach bosses sooner and rest less between them. For example, with
        // BossStartAt 30 and a best of 60, the first boss starts at floor 20 and the rest stretch
        // is 25; with a best of 120 they are 15 and 25.
        if (TechMgr.Datastore.GameDb.endlessHighestScore < 25)
        {
            bossStartPlace = Tuner.BossStartAt;
            howManyRestFloor = Tuner.BossStartAt;
        }
        else if (TechMgr.Datastore.GameDb.endlessHighestScore < 50)
        {
            bossStartPlace = Tuner.BossStartAt - 5;
            howManyRestFloor = Tuner.BossStartAt;
        }
        else if (TechMgr.Datastore.GameDb.endlessHighestScore < 100)
        {
            bossStartPlace = Tuner.BossStartAt - 10;
            howManyRestFloor = Tuner.BossStartAt - 5;
        }
        else
        {
            bossStartPlace = Tuner.BossStartAt - 15;
            howManyRestFloor = Tuner.BossStartAt - 5;
        }
    }

    /// <summary>
    /// Lays the opening floors in one frame: a centred start floor of type 0, then two type-2
    /// floors. Only the second of these may carry a rocket or spring. It then starts BuildFloors
    /// with Tuner.infinityFloorCount.
    /// </summary>
    IEnumerator BuildFirst()
    {
        GameObject floor;
        int half;
        // Waits one frame so Start finishes and the other singletons used below
        // (CreateLevelInfinity, CupColorInfinity) are available before the first floor is made.
        yield return new WaitForEndOfFrame();
        // Instantiating under the builder puts the floor at the builder's current slot; the later
        // SetParent keeps that world position.
        floor = Instantiate(CreateLevelInfinity.instance.FloorPrefab[0], transform);
        cupList.Add(floor.GetComponent<FloorData>().Cup);
        // Only x is changed, to 0, so the start cup sits in the middle and keeps its prefab
        // height.
        floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(0, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
        floor.GetComponent<FloorData>().cupType = 0;
        // Moves the floor off the builder so it stays put when the builder translates up for the
        // next slot.
        floor.transform.SetParent(transform.parent);
        // Index 1 places floors near the front of the parent's child list, so in UI draw order
        // they render behind later siblings such as rockets and springs.
        floor.transform.SetSiblingIndex(1);
        // The start cup gets its own colour here instead of going through CupColorInfinity like
        // the later floors.
        floor.GetComponentInParent<FloorData>().CupImage.GetComponent<Image>().color = new Color32(255, 90, 90, 255);
        floor.GetComponent<FloorData>().FloorText.text = "0";
        floor.GetComponent<FloorData>().FloorPoint = floorText;
        nowFloor = floor;

        // 5.4 world units is one floor slot, and every floor moves the builder by it before the
        // next is created.
        transform.Translate(0, 5.4f, 0);
        
        // Both opening floors use type 2, so neither is a double floor and the extra translate and
        // number skip below never fire here.
        half = 2;
        for (int i = 0; i < 2; i++)
        {
            bool ifDefined = false;
            // Same spawn, reparent and link pattern as the start floor, but the cup gets a random
            // x and the shared cup colouring.
            floor = Instantiate(CreateLevelInfinity.instance.FloorPrefab[half], transform);
            cupList.Add(floor.GetComponent<FloorData>().Cup);
            floor.GetComponent<FloorData>().cupType = half;
            // Random.Range(-100, 101) gives an integer from -100 to 100. Scaled by (screenAspect -
            // cup width) / 200, this keeps the cup's centre within half the free width. For
            // example, with screenAspect 1080 and cup width 200 the factor is 4.4, so x falls
            // between -440 and 440.
            floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(-100, 101) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
            floor.transform.SetParent(transform.parent);
            floor.transform.SetSiblingIndex(1);
            CupColorInfinity.instance.ColorTheCup(floor);

            // Links the previous floor to this cup before nowFloor is replaced; reversing these
            // two lines would link the floor to itself.
            nowFloor.GetComponent<FloorData>().nextCup = floor.GetComponent<FloorData>().Cup;
            nowFloor = floor;
            // Skips the first looped floor (number 1), so only floor 2 can get an item here.
            // Scheduled entries start at 3, so floor 2 can only receive a random spring.
            if (i != 0)
            {
                // Below the best score the schedule is checked first; at or above it, rockets and
                // springs appear only by the fixed rates.
                if (floorText < TechMgr.Datastore.GameDb.endlessHighestScore)
                {
                    // A coin flip decides whether scheduled rockets or springs are checked first.
                    // Either order leaves at most one scheduled item on a floor, because placing
                    // one shifts the other list's entries at this floor upward.
                    if(Random.Range(0, 2) == 0)
                    {
                        for (int j = 0; j < RocketFloorArray.Length; j++)
                        {
                            // Compares the current floor number with each scheduled rocket floor.
                            // The array is sorted, and the shift below moves any duplicate of this
                            // value away, so this matches at most once per floor.
                            if (floorText == RocketFloorArray[j])
                            {
                                ifDefined = true;
                                // Spawned under the builder, so its world position starts at the
                                // current slot before it moves to the shared parent.
                                GameObject rocket = Instantiate(Rocket, transform);
                                rocket.transform.SetParent(transform.parent);
                                // A large index moves the rocket to the end of the parent's child
                                // list, so it draws over the floors that use index 1.
                                rocket.transform.SetSiblingIndex(999);
                                // Two-way link: the rocket knows its cup and the cup's PlayerCup
                                // knows its rocket.
                                rocket.GetComponentInChildren<Rocket>().TheCup = floor.GetComponent<FloorData>().Cup;
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().CupRocket = rocket;
                                // The rocket goes to the opposite side from the cup. A cup right
                                // of screenAspect/6 puts the rocket left, a cup left of
                                // -screenAspect/6 puts it right, and a cup between those bounds
                                // puts it near one of the far edges.
                                if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x > Tuner.screenAspect / 6)
                                {
                                    // Random.Range(-90, 0) yields -90 to -1, so the rocket lands
                                    // left of centre. Its y is 200 local units above the builder,
                                    // which has not yet moved past this floor.
                                    rocket.transform.localPosition = new Vector3(Random.Range(-90, 0) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                                else if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x < -Tuner.screenAspect / 6)
                                {
                                    // Random.Range(0, 91) yields 0 to 90, so the rocket lands at
                                    // or right of centre, opposite the cup on the left.
                                    rocket.transform.localPosition = new Vector3(Random.Range(0, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                                else if (Random.Range(0, 2) == 0)
                                {
                                    // A centred cup sends the item to the far left band, -91 to
                                    // -71 of the scale, or to the far right band below, 70 to 90,
                                    // chosen by a coin flip.
                                    rocket.transform.localPosition = new Vector3(Random.Range(-91, -70) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                                else
                                {
                                    rocket.transform.localPosition = new Vector3(Random.Range(70, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }

                                // Later scheduled rockets move 12 floors further up. For example,
                                // rockets [10, 15] with springs [12] become rockets [10, 27] and
                                // springs [24] once the rocket at 10 is placed.
                                for (int k = j + 1; k < RocketFloorArray.Length; k++)
                                    RocketFloorArray[k] += 12;
                                // Springs at or after this floor move 12 too. This also moves any
                                // spring scheduled for this exact floor, so the spring loop below
                                // cannot place a second item here.
                                for (int k = 0; k < SpringFloorArray.Length; k++)
                                {
                                    if (SpringFloorArray[k] >= RocketFloorArray[j])
                                        SpringFloorArray[k] += 12;
                                }
                            }
                        }

                        // Scheduled spring check, done after rockets in this order. Its placement
                        // copies the rocket's side rules but sets CupSpring and shifts later
                        // entries by 3.
                        for (int j = 0; j < SpringFloorArray.Length; j++)
                        {
                            if (floorText == SpringFloorArray[j])
                            {
                                ifDefined = true;
                                GameObject spring = Instantiate(Spring, transform);

                                spring.transform.SetParent(transform.parent);
                                spring.transform.SetSiblingIndex(999);
                                spring.GetComponentInChildren<Spring>().TheCup = floor.GetComponent<FloorData>().Cup;
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().CupSpring = spring;
                                if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x > Tuner.screenAspect / 6)
                                {
                                    spring.transform.localPosition = new Vector3(Random.Range(-90, 0) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                                else if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x < -Tuner.screenAspect / 6)
                                {
                                    spring.transform.localPosition = new Vector3(Random.Range(0, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                                else if (Random.Range(0, 2) == 0)
                                {
                                    spring.transform.localPosition = new Vector3(Random.Range(-91, -70) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                                else
                                {
                                    spring.transform.localPosition = new Vector3(Random.Range(70, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }

                                // Later springs move 3 floors up. For example, springs [8, 9]
                                // become [8, 12] after the spring at 8 is placed.
                                for (int k = j + 1; k < SpringFloorArray.Length; k++)
                                    SpringFloorArray[k] += 3;
                                for (int k = 0; k < RocketFloorArray.Length; k++)
                                {
                                    if (RocketFloorArray[k] >= SpringFloorArray[j])
                                        RocketFloorArray[k] += 3;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Spring-first order. A spring placed here shifts rockets at or above this
                        // floor by 3, so the rocket loop that follows cannot match the same floor.
                        for (int j = 0; j < SpringFloorArray.Length; j++)
                        {
                            if (floorText == SpringFloorArray[j])
                            {
                                ifDefined = true;
                                GameObject spring = Instantiate(Spring, transform);

                                spring.transform.SetParent(transform.parent);
                                spring.transform.SetSiblingIndex(999);
                                spring.GetComponentInChildren<Spring>().TheCup = floor.GetComponent<FloorData>().Cup;
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().CupSpring = spring;
                                if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x > Tuner.screenAspect / 6)
                                {
                                    spring.transform.localPosition = new Vector3(Random.Range(-90, 0) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                                else if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x < -Tuner.screenAspect / 6)
                                {
                                    spring.transform.localPosition = new Vector3(Random.Range(0, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                                else if (Random.Range(0, 2) == 0)
                                {
                                    spring.transform.localPosition = new Vector3(Random.Range(-91, -70) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                                else
                                {
                                    spring.transform.localPosition = new Vector3(Random.Range(70, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }

                                for (int k = j + 1; k < SpringFloorArray.Length; k++)
                                    SpringFloorArray[k] += 3;
                                for (int k = 0; k < RocketFloorArray.Length; k++)
                                {
                                    if (RocketFloorArray[k] >= SpringFloorArray[j])
                                        RocketFloorArray[k] += 3;
                                }
                            }
                        }

                        // Rocket check after springs, with the same placement and 12-floor
                        // shifting as the rocket-first branch.
                        for (int j = 0; j < RocketFloorArray.Length; j++)
                        {
                            if (floorText == RocketFloorArray[j])
                            {
                                ifDefined = true;
                                GameObject rocket = Instantiate(Rocket, transform);
                                rocket.transform.SetParent(transform.parent);
                                rocket.transform.SetSiblingIndex(999);
                                rocket.GetComponentInChildren<Rocket>().TheCup = floor.GetComponent<FloorData>().Cup;
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().CupRocket = rocket;
                                if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x > Tuner.screenAspect / 6)
                                {
                                    rocket.transform.localPosition = new Vector3(Random.Range(-90, 0) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                                else if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x < -Tuner.screenAspect / 6)
                                {
                                    rocket.transform.localPosition = new Vector3(Random.Range(0, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                                else if (Random.Range(0, 2) == 0)
                                {
                                    rocket.transform.localPosition = new Vector3(Random.Range(-91, -70) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                                else
                                {
                                    rocket.transform.localPosition = new Vector3(Random.Range(70, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }

                                for (int k = j + 1; k < RocketFloorArray.Length; k++)
                                    RocketFloorArray[k] += 12;
                                for (int k = 0; k < SpringFloorArray.Length; k++)
                                {
                                    if (SpringFloorArray[k] >= RocketFloorArray[j])
                                        SpringFloorArray[k] += 12;
                                }
                            }
                        }
                    }
                    
                    // Only a floor left empty by the schedule can roll for a random spring, at
                    // SpringRateUnderHigh percent. BuildFirst never rolls a random rocket here,
                    // whereas BuildFloors can.
                    if (!ifDefined)
                        if(Random.Range(0, 100) < Tuner.SpringRateUnderHigh)
                        {
                            GameObject spring = Instantiate(Spring, transform);

                            spring.transform.SetParent(transform.parent);
                            spring.transform.SetSiblingIndex(999);
                            spring.GetComponentInChildren<Spring>().TheCup = floor.GetComponent<FloorData>().Cup;
                            floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().CupSpring = spring;
                            if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x > Tuner.screenAspect / 6)
                            {
                                spring.transform.localPosition = new Vector3(Random.Range(-90, 0) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                            }
                            else if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x < -Tuner.screenAspect / 6)
                            {
                                spring.transform.localPosition = new Vector3(Random.Range(0, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                            }
                            else if (Random.Range(0, 2) == 0)
                            {
                                spring.transform.localPosition = new Vector3(Random.Range(-91, -70) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                            }
                            else
                            {
                                spring.transform.localPosition = new Vector3(Random.Range(70, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                            }
                        }
                }
                else
                {
                    // At or above the best score no schedule applies. A rocket gets RocketRate
                    // percent; if that fails, a second independent roll gives a spring SpringRate
                    // percent.
                    if (Random.Range(0, 100) < Tuner.RocketRate)
                    {
                        GameObject rocket = Instantiate(Rocket, transform);
                        rocket.transform.SetParent(transform.parent);
                        rocket.transform.SetSiblingIndex(999);
                        rocket.GetComponentInChildren<Rocket>().TheCup = floor.GetComponent<FloorData>().Cup;
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().CupRocket = rocket;
                        if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x > Tuner.screenAspect / 6)
                        {
                            rocket.transform.localPosition = new Vector3(Random.Range(-90, 0) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                        }
                        else if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x < -Tuner.screenAspect / 6)
                        {
                            rocket.transform.localPosition = new Vector3(Random.Range(0, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                        }
                        else if (Random.Range(0, 2) == 0)
                        {
                            rocket.transform.localPosition = new Vector3(Random.Range(-91, -70) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                        }
                        else
                        {
                            rocket.transform.localPosition = new Vector3(Random.Range(70, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                        }
                    }
                    else if(Random.Range(0, 100) < Tuner.SpringRate)
                    {
                        // Spring fallback after the rocket roll failed, placed with the same side
                        // rules.
                        GameObject spring = Instantiate(Spring, transform);

                        spring.transform.SetParent(transform.parent);
                        spring.transform.SetSiblingIndex(999);
                        spring.GetComponentInChildren<Spring>().TheCup = floor.GetComponent<FloorData>().Cup;
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().CupSpring = spring;
                        if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x > Tuner.screenAspect / 6)
                        {
                            spring.transform.localPosition = new Vector3(Random.Range(-90, 0) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                        }
                        else if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x < -Tuner.screenAspect / 6)
                        {
                            spring.transform.localPosition = new Vector3(Random.Range(0, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                        }
                        else if (Random.Range(0, 2) == 0)
                        {
                            spring.transform.localPosition = new Vector3(Random.Range(-91, -70) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                        }
                        else
                        {
                            spring.transform.localPosition = new Vector3(Random.Range(70, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                        }
                    }
                }
            }


            // Moves the builder to the next slot. A double floor (type 3) takes two slots, so it
            // moves twice.
            transform.Translate(0, 5.4f, 0);
            if (half == 3)
                    transform.Translate(0, 5.4f, 0);

            floor.GetComponent<FloorData>().FloorText.text = string.Format("{0}", floorText);
            floor.GetComponent<FloorData>().FloorPoint = floorText;

            // A double floor uses two numbers: the current one on FloorText and the next one on
            // DoubleFloorText.
            if (half == 3)
            {
                floorText++;
                floor.GetComponent<FloorData>().DoubleFloorText.GetComponent<Text>().text = string.Format("{0}", floorText);
                // Entries at or after the skipped number move up one, so nothing scheduled for it
                // is lost. For example, a double floor labelled 7 and 8 turns a spring scheduled
                // at 8 into 9, the next floor actually built.
                for(int j = 0; j < SpringFloorArray.Length; j++)
                {
                    if (SpringFloorArray[j] >= floorText)
                        SpringFloorArray[j]++;
                }
                for (int j = 0; j < RocketFloorArray.Length; j++)
                {
                    if (RocketFloorArray[j] >= floorText)
                        RocketFloorArray[j]++;
                }
            }
            // Advances to the next floor's number, after the optional extra step a double floor
            // takes.
            floorText++;

            if (i == 15)
                prevCupType = half;
        }

        // Waits one more frame before BuildFloors starts.
        yield return new WaitForEndOfFrame();
        StartCoroutine(BuildFloors(Tuner.infinityFloorCount));
        yield break;
    }

    /// <summary>
    /// Builds howManyFloors floors, one per frame, continuing from the current builder position,
    /// floorText, nowFloor and boss state. Each iteration updates the boss state, picks a floor
    /// type, places the cup, adds items (outside bosses), applies edge falls, special objects, wind
    /// zone and dark area, and then advances the builder and floor number.
    /// </summary>
    public IEnumerator BuildFloors(int howManyFloors)
    {
        for (int i = 0; i < howManyFloors; i++)
        {


            // Rest stretch before the next boss, so no environment flags apply.
            if(floorText < bossStartPlace)
            {
                ifDark = false;
                ifWind = false;
                ifEdge = false;
            }
            else if (floorText >= bossStartPlace && !inBossArea)
            {
                // Pins bossStartPlace to the current floor, in case floorText stepped past the
                // planned value on a double floor.
                bossStartPlace = floorText;
                inBossArea = true;
                // DecideBoss runs before howManyBoss is incremented, so the first boss is drawn
                // with a count of 0.
                bossType = DecideBoss();
                // Keeps a stored tally of how often each boss index was generated.
                TechMgr.Datastore.GameDb.createBossCount[bossType]++;
                ifDark = Tuner.instance.EndlessList[bossType].ifDark;
                ifWind = Tuner.instance.EndlessList[bossType].ifWind;
                ifEdge = Tuner.instance.EndlessList[bossType].ifEdge;
                // bossCount starts at the last FloorList index. This floor uses that entry and
                // each later floor counts down. For example, with Count 4 the entries used are 3,
                // 2, 1 and 0, and the fifth floor ends the boss.
                bossCount = Tuner.instance.EndlessList[bossType].FloorList.Count - 1;
                // Incremented after the choice, so the bands in DecideBoss switch after the 2nd,
                // 4th and 6th boss.
                howManyBoss++;
            }
            else
            {
                // This branch is only reached while inBossArea is true, because any floor at or
                // past bossStartPlace outside a boss starts a new one above.
                bossCount--;
                if (bossCount < 0 && inBossArea)
                {
                    // Rest stretches shrink by 5 per finished boss, stopping once they reach 5 or
                    // less. For example, starting from 25 the gaps are 20, 15, 10, 5, 5 and so on.
                    if(howManyRestFloor > 5)
                    {
                        howManyRestFloor -= 5;
                    }
                    // The floor that ends the boss is built as a plain floor. The next boss starts
                    // howManyRestFloor numbers later.
                    bossStartPlace = floorText + howManyRestFloor;
                    ifDark = false;
                    ifWind = false;
                    ifEdge = false;
                    inBossArea = false;
                }
            }
            
            // Yields once per floor, spreading the instantiation across frames.
            yield return new WaitForEndOfFrame();

            bool ifDefined = false;
            int half;
            // Outside bosses the type comes from DecideLevel. Inside a boss, the entry either asks
            // for a random type or fixes one in FloorType.
            if (!inBossArea)
                half = DecideLevel();
            else
            {
                if (Tuner.instance.EndlessList[bossType].FloorList[bossCount].ifRandomFloorType)
                    half = DecideLevel();
                else
                    half = Tuner.instance.EndlessList[bossType].FloorList[bossCount].FloorType;
            }
            // Up to Tuner.unleashTheEvilLevel, outside bosses, a type-6 floor turns into a plain
            // type-2 floor when it would follow a type 3, 4 or 5 floor.
            if (floorText <= Tuner.unleashTheEvilLevel && !inBossArea && half == 6)
            {
                if(prevCupType == 3 || prevCupType == 4 || prevCupType == 5 || ifWind)
                {
                    half = 2;
                }
            }

            // Uses the chosen type to index FloorPrefab, so every type produced by DecideLevel or
            // a boss entry needs a prefab at that index.
            GameObject floor = Instantiate(CreateLevelInfinity.instance.FloorPrefab[half], transform);
            cupList.Add(floor.GetComponent<FloorData>().Cup);
            floor.GetComponent<FloorData>().cupType = half;
            // Each cup keeps its own copy of the boss flags as they were when it was built.
            floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifDark = ifDark;
            floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifWind = ifWind;
            floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifEdge = ifEdge;

            floor.transform.SetParent(transform.parent);
            floor.transform.SetSiblingIndex(1);
            CupColorInfinity.instance.ColorTheCup(floor);
            nowFloor.transform.GetComponent<FloorData>().nextCup = floor.GetComponent<FloorData>().Cup;
            nowFloor = floor;

            // Plain floors get the same full-width random x as BuildFirst, with -100 to 100 scaled
            // by half the free width.
            if (!inBossArea)
                floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(-100, 101) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
            else
            {
                // Marks the cup as part of a boss stretch and records which boss it belongs to.
                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().inBoss = true;
                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().bossType = bossType;
                // A random boss cup spans the full width unless wind is on, which narrows it to
                // ±70, or ±60 for type 6. Otherwise the entry's place value uses the same scale.
                // For example, place 50 with a factor of 4.4 puts the cup at x 220.
                if (Tuner.instance.EndlessList[bossType].FloorList[bossCount].ifRandom)
                {
                    // Under wind the random range is narrowed from the full ±100: to ±60 of the
                    // scale for type 6 and ±70 for other types.
                    if (ifWind) {
                        if(half == 6)
                        {
                            floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(-60, 61) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                        }
                        else
                        {
                            floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(-70, 71) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                        }
                    }
                    else
                        floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(-100, 101) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                }
                else
                    floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Tuner.instance.EndlessList[bossType].FloorList[bossCount].place * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
            }

            // When this batch was requested with exactly Tuner.flyFloor floors, the floor three
            // before its end gets its cup under the glass ball's x. Its builder height is stored
            // in BuildPointY. This runs after the normal placement and overrides it.
            if (howManyFloors == Tuner.flyFloor && i == Tuner.flyFloor - 3) {
                floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(GlassBallInfinity.instance.transform.localPosition.x, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                // Stores the builder's world y for this floor slot on GlassBallInfinity.
                GlassBallInfinity.instance.BuildPointY = transform.position.y;
                // A moving cup has its LeanTween animations cancelled and Stop set, so it stays
                // where it was just placed.
                if (floor.GetComponent<FloorData>().Cup.GetComponent<MovingCup>() != null)
                {
                    LeanTween.cancel(floor.GetComponent<FloorData>().Cup);
                    floor.GetComponent<FloorData>().Cup.GetComponent<MovingCup>().Stop = true;
                }
            }
            else if (howManyFloors == Tuner.rocketFloor && i == Tuner.rocketFloor - 3)
            {
                floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(GlassBallInfinity.instance.transform.localPosition.x, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                GlassBallInfinity.instance.BuildPointY = transform.position.y;
                if (floor.GetComponent<FloorData>().Cup.GetComponent<MovingCup>() != null)
                {
                    LeanTween.cancel(floor.GetComponent<FloorData>().Cup);
                    floor.GetComponent<FloorData>().Cup.GetComponent<MovingCup>().Stop = true;
                }
            }
            // Rockets and springs are only added outside boss stretches; boss floors never get
            // items.
            if (!inBossArea)
            {
                // Same schedule-then-chance logic as in BuildFirst, plus the special case for the
                // fly or rocket target floor.
                if (floorText < TechMgr.Datastore.GameDb.endlessHighestScore)
                {
                    
                    // Coin flip between checking rockets first or springs first, as in BuildFirst.
                    if (Random.Range(0, 2) == 0)
                    {
                        for (int j = 0; j < RocketFloorArray.Length; j++)
                        {
                            if (floorText == RocketFloorArray[j])
                            {
                                ifDefined = true;
                                GameObject rocket = Instantiate(Rocket, transform);
                                rocket.transform.SetParent(transform.parent);
                                rocket.transform.SetSiblingIndex(999);
                                rocket.GetComponentInChildren<Rocket>().TheCup = floor.GetComponent<FloorData>().Cup;
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().CupRocket = rocket;
                                // On the target floor the rocket takes the ball's x, and the cup
                                // moves to the other side.
                                if ((howManyFloors == Tuner.rocketFloor && i == Tuner.rocketFloor - 3) || (howManyFloors == Tuner.flyFloor && i == Tuner.flyFloor - 3))
                                {
                                    // The item goes directly under the glass ball, 200 local units
                                    // above the builder's slot.
                                    rocket.transform.localPosition = new Vector3(GlassBallInfinity.instance.transform.localPosition.x, transform.localPosition.y + 200, transform.localPosition.z);
                                    if (rocket.transform.localPosition.x > 0)
                                    {
                                        // Random.Range(-90, -30) yields -90 to -31 and
                                        // Random.Range(30, 90) yields 30 to 89, so the cup ends at
                                        // least 30 scale steps from centre on the side away from
                                        // the item. This moves the cup away from the ball position
                                        // it was given earlier.
                                        floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(-90, -30) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                                    }
                                    else
                                    {
                                        floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(30, 90) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                                    }
                                }
                                else
                                {
                                    // Other floors use the same opposite-side rules as BuildFirst.
                                    if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x > Tuner.screenAspect / 6)
                                    {
                                        rocket.transform.localPosition = new Vector3(Random.Range(-90, 0) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                    }
                                    else if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x < -Tuner.screenAspect / 6)
                                    {
                                        rocket.transform.localPosition = new Vector3(Random.Range(0, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                    }
                                    else if (Random.Range(0, 2) == 0)
                                    {
                                        rocket.transform.localPosition = new Vector3(Random.Range(-91, -70) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                    }
                                    else
                                    {
                                        rocket.transform.localPosition = new Vector3(Random.Range(70, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                    }
                                }

                                // The same 12-floor shifts as before keep later entries from
                                // matching this floor again.
                                for (int k = j + 1; k < RocketFloorArray.Length; k++)
                                    RocketFloorArray[k] += 12;
                                for (int k = 0; k < SpringFloorArray.Length; k++)
                                {
                                    if (SpringFloorArray[k] >= RocketFloorArray[j])
                                        SpringFloorArray[k] += 12;
                                }
                            }
                        }

                        // Scheduled spring after rockets, with the same target-floor override and
                        // side rules.
                        for (int j = 0; j < SpringFloorArray.Length; j++)
                        {
                            if (floorText == SpringFloorArray[j])
                            {
                                ifDefined = true;
                                GameObject spring = Instantiate(Spring, transform);
                                spring.transform.SetParent(transform.parent);
                                spring.transform.SetSiblingIndex(999);
                                spring.GetComponentInChildren<Spring>().TheCup = floor.GetComponent<FloorData>().Cup;
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().CupSpring = spring;
                                if ((howManyFloors == Tuner.rocketFloor && i == Tuner.rocketFloor - 3) || (howManyFloors == Tuner.flyFloor && i == Tuner.flyFloor - 3))
                                {
                                    spring.transform.localPosition = new Vector3(GlassBallInfinity.instance.transform.localPosition.x, transform.localPosition.y + 200, transform.localPosition.z);
                                    if (spring.transform.localPosition.x > 0)
                                    {
                                        floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(-90, -30) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                                    }
                                    else
                                    {
                                        floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(30, 90) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                                    }
                                }
                                else
                                {
                                    if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x > Tuner.screenAspect / 6)
                                    {
                                        spring.transform.localPosition = new Vector3(Random.Range(-90, 0) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                    }
                                    else if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x < -Tuner.screenAspect / 6)
                                    {
                                        spring.transform.localPosition = new Vector3(Random.Range(0, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                    }
                                    else if (Random.Range(0, 2) == 0)
                                    {
                                        spring.transform.localPosition = new Vector3(Random.Range(-91, -70) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                    }
                                    else
                                    {
                                        spring.transform.localPosition = new Vector3(Random.Range(70, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                    }
                                }
                                // The same 3-floor shifts for springs.
                                for (int k = j + 1; k < SpringFloorArray.Length; k++)
                                    SpringFloorArray[k] += 3;
                                for (int k = 0; k < RocketFloorArray.Length; k++)
                                {
                                    if (RocketFloorArray[k] >= SpringFloorArray[j])
                                        RocketFloorArray[k] += 3;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Spring-first order, mirroring the branch above with the two checks
                        // swapped.
                        for (int j = 0; j < SpringFloorArray.Length; j++)
                        {
                            if (floorText == SpringFloorArray[j])
                            {
                                ifDefined = true;
                                GameObject spring = Instantiate(Spring, transform);

                                spring.transform.SetParent(transform.parent);
                                spring.transform.SetSiblingIndex(999);
                                spring.GetComponentInChildren<Spring>().TheCup = floor.GetComponent<FloorData>().Cup;
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().CupSpring = spring;
                                if ((howManyFloors == Tuner.rocketFloor && i == Tuner.rocketFloor - 3) || (howManyFloors == Tuner.flyFloor && i == Tuner.flyFloor - 3))
                                {
                                    spring.transform.localPosition = new Vector3(GlassBallInfinity.instance.transform.localPosition.x, transform.localPosition.y + 200, transform.localPosition.z);
                                    if (spring.transform.localPosition.x > 0)
                                    {
                                        floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(-90, -30) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                                    }
                                    else
                                    {
                                        floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(30, 90) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                                    }
                                }
                                else
                                {
                                    if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x > Tuner.screenAspect / 6)
                                    {
                                        spring.transform.localPosition = new Vector3(Random.Range(-90, 0) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                    }
                                    else if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x < -Tuner.screenAspect / 6)
                                    {
                                        spring.transform.localPosition = new Vector3(Random.Range(0, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                    }
                                    else if (Random.Range(0, 2) == 0)
                                    {
                                        spring.transform.localPosition = new Vector3(Random.Range(-91, -70) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                    }
                                    else
                                    {
                                        spring.transform.localPosition = new Vector3(Random.Range(70, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                    }
                                }

                                for (int k = j + 1; k < SpringFloorArray.Length; k++)
                                    SpringFloorArray[k] += 3;
                                for (int k = 0; k < RocketFloorArray.Length; k++)
                                {
                                    if (RocketFloorArray[k] >= SpringFloorArray[j])
                                        RocketFloorArray[k] += 3;
                                }
                            }
                        }

                        // Scheduled rocket after springs. A spring placed on this floor has
                        // already pushed matching rocket entries up by 3.
                        for (int j = 0; j < RocketFloorArray.Length; j++)
                        {
                            if (floorText == RocketFloorArray[j])
                            {
                                ifDefined = true;
                                GameObject rocket = Instantiate(Rocket, transform);
                                rocket.transform.SetParent(transform.parent);
                                rocket.transform.SetSiblingIndex(999);
                                rocket.GetComponentInChildren<Rocket>().TheCup = floor.GetComponent<FloorData>().Cup;
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().CupRocket = rocket;
                                if ((howManyFloors == Tuner.rocketFloor && i == Tuner.rocketFloor - 3) || (howManyFloors == Tuner.flyFloor && i == Tuner.flyFloor - 3))
                                {
                                    rocket.transform.localPosition = new Vector3(GlassBallInfinity.instance.transform.localPosition.x, transform.localPosition.y + 200, transform.localPosition.z);
                                    if (rocket.transform.localPosition.x > 0)
                                    {
                                        floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(-90, -30) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                                    }
                                    else
                                    {
                                        floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(30, 90) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                                    }
                                }
                                else
                                {
                                    if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x > Tuner.screenAspect / 6)
                                    {
                                        rocket.transform.localPosition = new Vector3(Random.Range(-90, 0) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                    }
                                    else if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x < -Tuner.screenAspect / 6)
                                    {
                                        rocket.transform.localPosition = new Vector3(Random.Range(0, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                    }
                                    else if (Random.Range(0, 2) == 0)
                                    {
                                        rocket.transform.localPosition = new Vector3(Random.Range(-91, -70) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                    }
                                    else
                                    {
                                        rocket.transform.localPosition = new Vector3(Random.Range(70, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                    }
                                }
                                for (int k = j + 1; k < RocketFloorArray.Length; k++)
                                    RocketFloorArray[k] += 12;
                                for (int k = 0; k < SpringFloorArray.Length; k++)
                                {
                                    if (SpringFloorArray[k] >= RocketFloorArray[j])
                                        SpringFloorArray[k] += 12;
                                }
                            }

                        }
                    }

                    // With nothing scheduled here, a random spring is tried first, at
                    // SpringRateUnderHigh percent. Only if that fails does a separate roll give a
                    // rocket at RocketRate percent. This order is the reverse of the above-best
                    // branch.
                    if (!ifDefined)
                    {
                        if (Random.Range(0, 100) < Tuner.SpringRateUnderHigh)
                        {
                            GameObject spring = Instantiate(Spring, transform);

                            spring.transform.SetParent(transform.parent);
                            spring.transform.SetSiblingIndex(999);
                            spring.GetComponentInChildren<Spring>().TheCup = floor.GetComponent<FloorData>().Cup;
                            floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().CupSpring = spring;
                            if ((howManyFloors == Tuner.rocketFloor && i == Tuner.rocketFloor - 3) || (howManyFloors == Tuner.flyFloor && i == Tuner.flyFloor - 3))
                            {
                                spring.transform.localPosition = new Vector3(GlassBallInfinity.instance.transform.localPosition.x, transform.localPosition.y + 200, transform.localPosition.z);
                                if (spring.transform.localPosition.x > 0)
                                {
                                    floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(-90, -30) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                                }
                                else
                                {
                                    floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(30, 90) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                                }
                            }
                            else
                            {
                                if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x > Tuner.screenAspect / 6)
                                {
                                    spring.transform.localPosition = new Vector3(Random.Range(-90, 0) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                                else if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x < -Tuner.screenAspect / 6)
                                {
                                    spring.transform.localPosition = new Vector3(Random.Range(0, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                                else if (Random.Range(0, 2) == 0)
                                {
                                    spring.transform.localPosition = new Vector3(Random.Range(-91, -70) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                                else
                                {
                                    spring.transform.localPosition = new Vector3(Random.Range(70, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                            }
                        }
                        else if (Random.Range(0, 100) < Tuner.RocketRate)
                        {
                            // Random rocket fallback below the best score. It uses the same
                            // target-floor override and side rules.
                            GameObject rocket = Instantiate(Rocket, transform);
                            rocket.transform.SetParent(transform.parent);
                            rocket.transform.SetSiblingIndex(999);
                            rocket.GetComponentInChildren<Rocket>().TheCup = floor.GetComponent<FloorData>().Cup;
                            floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().CupRocket = rocket;
                            if ((howManyFloors == Tuner.rocketFloor && i == Tuner.rocketFloor - 3) || (howManyFloors == Tuner.flyFloor && i == Tuner.flyFloor - 3))
                            {
                                rocket.transform.localPosition = new Vector3(GlassBallInfinity.instance.transform.localPosition.x, transform.localPosition.y + 200, transform.localPosition.z);
                                if (rocket.transform.localPosition.x > 0)
                                {
                                    floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(-90, -30) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                                }
                                else
                                {
                                    floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(30, 90) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                                }
                            }
                            else
                            {
                                if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x > Tuner.screenAspect / 6)
                                {
                                    rocket.transform.localPosition = new Vector3(Random.Range(-90, 0) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                                else if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x < -Tuner.screenAspect / 6)
                                {
                                    rocket.transform.localPosition = new Vector3(Random.Range(0, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                                else if (Random.Range(0, 2) == 0)
                                {
                                    rocket.transform.localPosition = new Vector3(Random.Range(-91, -70) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                                else
                                {
                                    rocket.transform.localPosition = new Vector3(Random.Range(70, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // At or above the best score a rocket is tried first, then a spring, each with
                    // its own roll.
                    if (Random.Range(0, 100) < Tuner.RocketRate)
                    {
                        GameObject rocket = Instantiate(Rocket, transform);
                        rocket.transform.SetParent(transform.parent);
                        rocket.transform.SetSiblingIndex(999);
                        rocket.GetComponentInChildren<Rocket>().TheCup = floor.GetComponent<FloorData>().Cup;
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().CupRocket = rocket;
                        // Target-floor override and side rules are identical to the scheduled
                        // cases.
                        if ((howManyFloors == Tuner.rocketFloor && i == Tuner.rocketFloor - 3) || (howManyFloors == Tuner.flyFloor && i == Tuner.flyFloor - 3))
                        {
                            rocket.transform.localPosition = new Vector3(GlassBallInfinity.instance.transform.localPosition.x, transform.localPosition.y + 200, transform.localPosition.z);
                            if (rocket.transform.localPosition.x > 0)
                            {
                                floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(-90, -30) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                            }
                            else
                            {
                                floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(30, 90) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                            }
                        }
                        else
                        {
                            if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x > Tuner.screenAspect / 6)
                            {
                                rocket.transform.localPosition = new Vector3(Random.Range(-90, 0) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                            }
                            else if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x < -Tuner.screenAspect / 6)
                            {
                                rocket.transform.localPosition = new Vector3(Random.Range(0, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                            }
                            else if (Random.Range(0, 2) == 0)
                            {
                                rocket.transform.localPosition = new Vector3(Random.Range(-91, -70) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                            }
                            else
                            {
                                rocket.transform.localPosition = new Vector3(Random.Range(70, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                            }
                        }
                    }
                    else if (Random.Range(0, 100) < Tuner.SpringRate)
                    {
                        // Spring fallback above the best score.
                        GameObject spring = Instantiate(Spring, transform);

                        spring.transform.SetParent(transform.parent);
                        spring.transform.SetSiblingIndex(999);
                        spring.GetComponentInChildren<Spring>().TheCup = floor.GetComponent<FloorData>().Cup;
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().CupSpring = spring;
                        if ((howManyFloors == Tuner.rocketFloor && i == Tuner.rocketFloor - 3) || (howManyFloors == Tuner.flyFloor && i == Tuner.flyFloor - 3))
                        {
                            spring.transform.localPosition = new Vector3(GlassBallInfinity.instance.transform.localPosition.x, transform.localPosition.y + 200, transform.localPosition.z);
                            if (spring.transform.localPosition.x > 0)
                            {
                                floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(-90, -30) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                            }
                            else
                            {
                                floor.GetComponent<FloorData>().Cup.transform.localPosition = new Vector3(Random.Range(30, 90) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, floor.GetComponent<FloorData>().Cup.transform.localPosition.y, floor.GetComponent<FloorData>().Cup.transform.localPosition.z);
                            }
                        }
                        else
                        {
                            if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x > Tuner.screenAspect / 6)
                            {
                                spring.transform.localPosition = new Vector3(Random.Range(-90, 0) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                            }
                            else if (floor.GetComponent<FloorData>().Cup.transform.localPosition.x < -Tuner.screenAspect / 6)
                            {
                                spring.transform.localPosition = new Vector3(Random.Range(0, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                            }
                            else if (Random.Range(0, 2) == 0)
                            {
                                spring.transform.localPosition = new Vector3(Random.Range(-91, -70) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                            }
                            else
                            {
                                spring.transform.localPosition = new Vector3(Random.Range(70, 91) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, transform.localPosition.y + 200, transform.localPosition.z);
                            }
                        }
                    }
                }
            }

            // ifEdge is only true inside a boss stretch, so bossType and bossCount index a valid
            // entry here. The floor is narrowed to 70% width and marked fallable.
            if (ifEdge)
            {
                // Only the x scale changes, so the floor keeps its height and depth.
                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.transform.localScale = new Vector3(0.7f, 1, 1);
                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().fallable = true;
                // A random-fall entry rolls which side groups are missing; otherwise the entry's
                // fallType fixes it.
                if (Tuner.instance.EndlessList[bossType].FloorList[bossCount].ifRandomFall)
                {
                    // Right after a double floor, or on a type-5 floor, both fall groups stay
                    // active and LeftRightFallable is 0, so no side is missing.
                    if (prevCupType == 3 || half == 5)
                    {
                        if (floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().fallable)
                        {
                            floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().LeftRightFallable = 0;
                            floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().LeftFallFloorGroup.SetActive(true);
                            floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().RightFallFloorGroup.SetActive(true);
                        }
                    }
                    else
                    {
                        if (floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().fallable)
                        {
                            // The roll is stored on the cup, then compared against cumulative
                            // bands: DoubleNoFloorRate, then adding LeftNoFloorRate, then
                            // RightNoFloorRate. Above all three, neither side is missing.
                            floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().LeftRightFallableRate = Random.Range(0, 100);
                            // For example, with rates 10, 20 and 20, a roll of 5 gives 3 (both
                            // sides missing), 25 gives 2 (left missing), 45 gives 1 (right
                            // missing), and 70 gives 0.
                            if (floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().LeftRightFallableRate < Tuner.DoubleNoFloorRate)
                            {
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().LeftRightFallable = 3;
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifLeftFalled = true;
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifRightFalled = true;
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().LeftFallFloorGroup.SetActive(false);
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().RightFallFloorGroup.SetActive(false);
                            }
                            else if (floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().LeftRightFallableRate < Tuner.DoubleNoFloorRate + Tuner.LeftNoFloorRate)
                            {
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().LeftRightFallable = 2;
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifLeftFalled = true;
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifRightFalled = false;
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().LeftFallFloorGroup.SetActive(false);
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().RightFallFloorGroup.SetActive(true);
                            }
                            else if (floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().LeftRightFallableRate < Tuner.DoubleNoFloorRate + Tuner.LeftNoFloorRate + Tuner.RightNoFloorRate)
                            {
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().LeftRightFallable = 1;
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifLeftFalled = false;
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifRightFalled = true;
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().LeftFallFloorGroup.SetActive(true);
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().RightFallFloorGroup.SetActive(false);
                            }
                            else
                            {
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().LeftRightFallable = 0;
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().LeftFallFloorGroup.SetActive(true);
                                floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().RightFallFloorGroup.SetActive(true);
                            }
                        }
                    }
                }
                else
                {
                    // Fixed mapping with the same codes: 0 shows both groups, 1 hides the right
                    // group, 2 hides the left group, and 3 hides both. The ifLeftFalled and
                    // ifRightFalled flags are set to match. A fallType outside 0 to 3 leaves the
                    // defaults untouched.
                    if (Tuner.instance.EndlessList[bossType].FloorList[bossCount].fallType == 0)
                    {
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().LeftRightFallable = 0;
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().LeftFallFloorGroup.SetActive(true);
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().RightFallFloorGroup.SetActive(true);
                    }
                    else if (Tuner.instance.EndlessList[bossType].FloorList[bossCount].fallType == 1)
                    {
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().LeftRightFallable = 1;
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifLeftFalled = false;
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifRightFalled = true;
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().LeftFallFloorGroup.SetActive(true);
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().RightFallFloorGroup.SetActive(false);
                    }
                    else if (Tuner.instance.EndlessList[bossType].FloorList[bossCount].fallType == 2)
                    {
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().LeftRightFallable = 2;
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifLeftFalled = true;
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifRightFalled = false;
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().LeftFallFloorGroup.SetActive(false);
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().RightFallFloorGroup.SetActive(true);
                    }
                    else if (Tuner.instance.EndlessList[bossType].FloorList[bossCount].fallType == 3)
                    {
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().LeftRightFallable = 3;
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifLeftFalled = true;
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifRightFalled = true;
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().LeftFallFloorGroup.SetActive(false);
                        floor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().RightFallFloorGroup.SetActive(false);
                    }
                }
            }

            // Type-8 floors carry a SpecialObj that is positioned and then detached from the
            // floor.
            if (half == 8)
            {
                if (!inBossArea)
                {
                    // Outside bosses it takes a random x. Random.Range(0, 2) puts its y at 150 or
                    // 690 local units.
                    floor.GetComponent<FloorData>().SpecialObj.transform.localPosition = new Vector3(Random.Range(-100, 101) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, 540 * Random.Range(0, 2) + 150, floor.GetComponent<FloorData>().SpecialObj.transform.localPosition.z);
                }
                else if (Tuner.instance.EndlessList[bossType].FloorList[bossCount].specialIfRandom)
                {
                    // A random boss placement fixes the height from the entry's nextFloor as 540 ×
                    // nextFloor + 150, keeping x random.
                    floor.GetComponent<FloorData>().SpecialObj.transform.localPosition = new Vector3(Random.Range(-100, 101) * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, 540 * Tuner.instance.EndlessList[bossType].FloorList[bossCount].nextFloor + 150, floor.GetComponent<FloorData>().SpecialObj.transform.localPosition.z);
                }
                else
                {
                    // A fixed boss placement uses specialPlace on the same ±100 scale as the cup
                    // x.
                    floor.GetComponent<FloorData>().SpecialObj.transform.localPosition = new Vector3(Tuner.instance.EndlessList[bossType].FloorList[bossCount].specialPlace * (Tuner.screenAspect - floor.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, 540 * Tuner.instance.EndlessList[bossType].FloorList[bossCount].nextFloor + 150, floor.GetComponent<FloorData>().SpecialObj.transform.localPosition.z);
                }
                // Moves the object to the shared parent, keeping its world position, so it no
                // longer follows the floor.
                floor.GetComponent<FloorData>().SpecialObj.transform.SetParent(transform.parent);
                // Index 99 places it between the floors at index 1 and the items sent to the end
                // of the list.
                floor.GetComponent<FloorData>().SpecialObj.transform.SetSiblingIndex(99);
            }

            // Each wind boss floor activates the wind zone matching its bossCount and centres it
            // on this floor.
            if (ifWind)
            {
                TheWindZone[bossCount].SetActive(true);
                TheWindZone[bossCount].transform.position = floor.transform.position;
            }

            // Advances the builder one slot, or two for a double floor, as in BuildFirst.
            transform.Translate(0, 5.4f, 0);
            if (half == 3)
                transform.Translate(0, 5.4f, 0);
            // On a dark boss's first floor (bossCount still at its starting value), the dark area
            // is placed at the builder's new position, which is the slot just above this floor.
            if(ifDark && bossCount == Tuner.instance.EndlessList[bossType].FloorList.Count - 1)
            {
                // Placed after the translate above, so its position depends on that order.
                DarkArea.transform.position = transform.position;
                // Static flags on DarkAreaBar mark the area as present and not fading.
                DarkAreaBar.darkAreaExist = true;
                DarkAreaBar.fading = false;
                // A zero duration sets the alphas at once: 240/255 on the first two images and
                // fully opaque on the third.
                LeanTween.alpha(DarkAreaImage[0].GetComponent<RectTransform>(), 240 / 255f, 0);
                LeanTween.alpha(DarkAreaImage[1].GetComponent<RectTransform>(), 240 / 255f, 0);
                LeanTween.alpha(DarkAreaImage[2].GetComponent<RectTransform>(), 1, 0);
            }
            // Labels the floor and stores its number as FloorPoint.
            floor.GetComponent<FloorData>().FloorText.text = string.Format("{0}", floorText);
            floor.GetComponent<FloorData>().FloorPoint = floorText;


            // Double-floor numbering and schedule shifting, as in BuildFirst.
            if (half == 3)
            {
                floorText++;
                floor.GetComponent<FloorData>().DoubleFloorText.GetComponent<Text>().text = string.Format("{0}", floorText);
                for (int j = 0; j < SpringFloorArray.Length; j++)
                {
                    if (SpringFloorArray[j] >= floorText)
                        SpringFloorArray[j]++;
                }
                for (int j = 0; j < RocketFloorArray.Length; j++)
                {
                    if (RocketFloorArray[j] >= floorText)
                        RocketFloorArray[j]++;
                }
            }
            // Next floor's number.
            floorText++;

            // Recorded for the next iteration's type-6 downgrade and edge-fall check.
            prevCupType = half;
        }
        yield break;
    }

    /// <summary>
    /// Picks a floor type for non-scripted floors from fresh rolls in order. A SpecialCupRate roll,
    /// once floorText reaches LevelUpPoint[endlessABTestType1][1], gives type 5 up to point [2], 5
    /// or 6 up to [3], and 5 to 8 beyond that. Otherwise a DoubleFloorRate roll, doubled below the
    /// best score, gives 3. Otherwise Random.Range(0, AllFastWheelFloor) &lt; floorText gives 4:
    /// with AllFastWheelFloor 200 at floor 50, that is a 25% chance, certain from floor 200 on.
    /// Anything else is 2.
    /// </summary>
    int DecideLevel()
    {
        // Each condition draws its own random number, so a failed special roll does not affect the
        // chance of a double floor.
        if (Random.Range(0, 100) < Tuner.SpecialCupRate && floorText >= TechMgr.Datastore.GameDb.LevelUpPoint[TechMgr.Datastore.GameDb.endlessABTestType1][1])
        {
            // The integer Random.Range excludes its upper bound, so (5, 7) yields 5 or 6 and (5,
            // 9) yields 5 through 8.
            if (floorText <= TechMgr.Datastore.GameDb.LevelUpPoint[TechMgr.Datastore.GameDb.endlessABTestType1][2])
                return 5;
            else if (floorText <= TechMgr.Datastore.GameDb.LevelUpPoint[TechMgr.Datastore.GameDb.endlessABTestType1][3])
                return Random.Range(5, 7);
            else
                return Random.Range(5, 9);
        }
        else if (Random.Range(0, 100) < Tuner.DoubleFloorRate * (floorText >= TechMgr.Datastore.GameDb.endlessHighestScore ? 1 : 2))
            return 3;
        else if (Random.Range(0, Tuner.AllFastWheelFloor) < floorText)
            return 4;
        else
            return 2;
    }

    /// <summary>
    /// Chooses the boss index by how many bosses have started: 0–5 for the first two, 6–11 for the
    /// next two, 12–17 for the two after, then any of 0–17. EndlessList and createBossCount
    /// therefore need at least 18 entries.
    /// </summary>
    int DecideBoss()
    {
        if (howManyBoss < 2)
            return Random.Range(0, 6);
        else if (howManyBoss < 4)
            return Random.Range(6, 12);
        else if (howManyBoss < 6)
            return Random.Range(12, 18);
        else
            return Random.Range(0, 18);
    }

    /// <summary>
    /// Turns part of the distance to the best score into a sorted schedule of rocket and spring
    /// floors. It only runs when the current gamePoint is below the best; otherwise both arrays
    /// stay empty.
    /// </summary>
    void decideWhereToButRocketAndSpring()
    {
        int num;
        // Both counts stay 0 unless the gamePoint check passes.
        int rocketCount = 0;
        int springCount = 0;
        if(GlassBallInfinity.gamePoint < TechMgr.Datastore.GameDb.endlessHighestScore)
        {
            // The gap to the best, minus 3, scaled by endlessGiftRate and truncated toward zero.
            // For example, best 100, gamePoint 0 and rate 0.6 give 97 × 0.6 = 58.2, which becomes
            // 58.
            num = (int)((TechMgr.Datastore.GameDb.endlessHighestScore - GlassBallInfinity.gamePoint - 3) * TechMgr.Datastore.GameDb.endlessGiftRate);

            // Rockets take as many whole rocketFloor chunks as fit, and springs take whole
            // springFloor chunks from the rest. For example, with rocketFloor 12 and springFloor
            // 3, 58 gives 4 rockets (48) and a remainder of 10, so 3 springs.
            rocketCount = num / Tuner.rocketFloor;
            num = num - rocketCount * Tuner.rocketFloor;
            springCount = num / Tuner.springFloor;
            // Integer division of a negative num can give a negative spring count, and this clamps
            // it before it sizes an array.
            if (springCount < 0) springCount = 0;
            // The upper bound for scheduled floors leaves room below best − 3 for the shifts each
            // placed item adds. For example, 97 − 48 − 9 = 40, so entries are drawn from 3 to 39.
            int floorNum = TechMgr.Datastore.GameDb.endlessHighestScore - 3 - rocketCount * Tuner.rocketFloor - springCount * Tuner.springFloor;

            int[] tempRocket = new int[rocketCount];
            int[] tempSpring = new int[springCount];

            for (int i = 0; i < rocketCount; i++)
            {
                // Random.Range excludes floorNum, and entries start at 3, above the floor numbers
                // BuildFirst assigns to its first two looped floors.
                tempRocket[i] = Random.Range(3, floorNum);
            }
            for (int i = 0; i < springCount; i++)
            {
                tempSpring[i] = Random.Range(3, floorNum);
            }
            // Sorting lets the build loops shift only the entries after a match and rely on
            // ascending order. Duplicates may remain but are separated by those shifts.
            System.Array.Sort(tempRocket);
            System.Array.Sort(tempSpring);
            // Replaces the empty defaults with the new schedules.
            RocketFloorArray = tempRocket;
            SpringFloorArray = tempSpring;
        }
    }
}
