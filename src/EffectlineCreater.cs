/*
 * Spawns a ring effect on a given button and tints the ring's check image from a per-map color
 * table, with a separate color for boss buttons.
 */
using UnityEngine;
using GameAnalyticsSDK;
using UnityEngine.UI;
using System.Xml.Schema;
public class EffectlineCreater : MonoBehaviour
{
    public static EffectlineCreater instance;
    public GameObject EffectLineRing;
    void Start()
    {
        instance = this;
    }
    public void createEffect(GameObject targetButton, bool ifBoss)
    {
        gameObject.transform.position = targetButton.transform.position;
        // The creator was just moved to the button, so the new ring spawns at the button's
        // position, and SetParent keeps that world position.
        GameObject effectTemp = Instantiate(EffectLineRing, gameObject.transform);
        effectTemp.transform.SetParent(targetButton.transform);
        effectTemp.transform.SetSiblingIndex(99);
        if (ifBoss)
        {
            // Uses entry 10 for bosses and 9 otherwise, from the row for the current target map.
            effectTemp.GetComponent<EffecttRing>().Check.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][10];
        }
        else
        {
            effectTemp.GetComponent<EffecttRing>().Check.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][9];
        }
    }
}
