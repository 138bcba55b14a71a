/*
 * Runs one floor's effects. A GlassBall entering its trigger turns off the cup colliders. Red
 * marker bars spawn at a glass or a given x and fade out after about a second, and the left and
 * right tile rows can drop away and be rebuilt. The fall and rebuild methods are coroutines the
 * caller must start.
 */
using UnityEngine;
using GameAnalyticsSDK;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Xml.Schema;

public class Floor : MonoBehaviour
{
    public GameObject[] CupCollidersBox;
    public GameObject[] CupCollidersCircle;
    public GameObject LeftFallFloorGroup;
    public GameObject RightFallFloorGroup;
    public GameObject[] LeftFallFloor;
    public GameObject[] RightFallFloor;
    public GameObject RedBar;

    void OnTriggerEnter2D(Collider2D target)
    {

        if (target.tag == "GlassBall")
        {
            foreach (var item in CupCollidersCircle)
            {
                item.transform.GetComponent<CircleCollider2D>().enabled = false;
            }
            foreach (var item in CupCollidersBox)
            {
                item.transform.GetComponent<BoxCollider2D>().enabled = false;
            }
        }
    }

    //click on the floor to create a bar
    public void CreateRedBar(GameObject glass)
    {
        GameObject redBar = Instantiate(RedBar, transform);
        redBar.transform.position = new Vector3(glass.transform.position.x, transform.position.y + 0.1f, transform.position.z);
        StartCoroutine(selfGrowAndDistruct(redBar));
    }
    //TutorialHand auto Create the bar
    public void CreateRedBar2(float glassPlace)
    {
        // Tutorial variant: spawns at the floor's rotation and height with no 0.1 lift, and grows
        // only to half width.
        GameObject redBar = Instantiate(RedBar, new Vector3(glassPlace, transform.position.y, transform.position.z), transform.rotation, transform);
        StartCoroutine(selfGrowAndDistruct2(redBar));
    }

    IEnumerator selfGrowAndDistruct(GameObject bar)
    {
        // Grows almost at once, stays for a second, then fades and is destroyed.
        LeanTween.scaleX(bar, 1f, 0.03f);
        yield return new WaitForSeconds(1);
        LeanTween.alpha(bar.transform.GetComponent<RectTransform>(), 0f, 0.3f);
        yield return new WaitForSeconds(0.3f);
        Destroy(bar);
    }

    IEnumerator selfGrowAndDistruct2(GameObject bar)
    {
        LeanTween.scaleX(bar, 0.5f, 0.05f);
        yield return new WaitForSeconds(1);
        LeanTween.alpha(bar.transform.GetComponent<RectTransform>(), 0f, 0.3f);
        yield return new WaitForSeconds(0.3f);
        Destroy(bar);
    }


    public IEnumerator leftFloorFall()
    {
        // Tiles drop from the last index to the first, each sliding 800 local units down over 1 s.
        // The 0.05 s pause comes only after a tile whose x*100 is right of -Tuner.screenAspect/2,
        // so a tile past that bound starts in the same frame as the next one.
        for (int i = LeftFallFloor.Length - 1; i >= 0; i--)
        {
            LeanTween.moveLocalY(LeftFallFloor[i], LeftFallFloor[i].transform.localPosition.y - 800, 1f).setEase(LeanTweenType.easeInSine);
            if (LeftFallFloor[i].transform.position.x * 100 > -Tuner.screenAspect / 2)
            {
                yield return new WaitForSeconds(0.05f);
            }
        }
    }
    public IEnumerator rightFloorFall()
    {
        for (int i = RightFallFloor.Length - 1; i >= 0; i--)
        {

            LeanTween.moveLocalY(RightFallFloor[i], RightFallFloor[i].transform.localPosition.y - 800, 1f).setEase(LeanTweenType.easeInSine);
            // Mirror of the left side: only tiles with x*100 left of Tuner.screenAspect/2 add the
            // pause.
            if (RightFallFloor[i].transform.position.x * 100 < Tuner.screenAspect / 2)
            {
                yield return new WaitForSeconds(0.05f);
            }

        }

    }

    public IEnumerator Rebuld()
    {
        // Loops on the left array's length for both sides, so RightFallFloor needs at least as
        // many entries. Cancelling first stops a running fall tween from moving a tile after it is
        // reset to the floor's y.
        for (int i = LeftFallFloor.Length - 1; i >= 0; i--)
        {
            LeanTween.cancel(LeftFallFloor[i]);
            LeanTween.cancel(RightFallFloor[i]);
            LeftFallFloor[i].transform.position = new Vector3(LeftFallFloor[i].transform.position.x, transform.position.y, LeftFallFloor[i].transform.position.z);
            RightFallFloor[i].transform.position = new Vector3(RightFallFloor[i].transform.position.x, transform.position.y, RightFallFloor[i].transform.position.z);
        }
        LeftFallFloorGroup.SetActive(true);
        RightFallFloorGroup.SetActive(true);

        // Each group is pushed 3 units outward. The tweens below read the shifted x and add back
        // 3, so both slide in to where they started with a bounce over 0.5 s.
        LeftFallFloorGroup.transform.Translate(-3, 0, 0);
        RightFallFloorGroup.transform.Translate(3f, 0f, 0f);

        LeanTween.moveX(LeftFallFloorGroup, LeftFallFloorGroup.transform.position.x + 3f, 0.5f).setEase(LeanTweenType.easeOutBounce);
        LeanTween.moveX(RightFallFloorGroup, RightFallFloorGroup.transform.position.x - 3f, 0.5f).setEase(LeanTweenType.easeOutBounce);
        yield return new WaitForEndOfFrame();
    }
}
