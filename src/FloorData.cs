/*
 * Holds references for one floor, namely its cup, next cup, fake floor, texts and images, plus a
 * point value and a cup type.
 */
using UnityEngine;
using GameAnalyticsSDK;
using UnityEngine.UI;
using System.Xml.Schema;

public class FloorData : MonoBehaviour
{
    public GameObject Cup;
    public GameObject nextCup;
    public GameObject FakeFloor;
    public GameObject DoubleFloorText;
    public GameObject SpecialObj;

    public GameObject CupImage;
    public GameObject FloorImage;

    public Text FloorText;

    public int FloorPoint;
    public int cupType;

}
