/*
 * Gives each cup image in endless mode the next colour of a fixed 16-entry list, cycling through
 * the list in order.
 */
using UnityEngine;
using UnityEngine.UI;

public class CupColorInfinity : MonoBehaviour {

	public static CupColorInfinity instance;
	/// <summary>
	/// Sixteen colours run round the hue wheel from red through pink, purple, blue, green and
	/// yellow to orange, so neighbouring cups shade into each other.
	/// </summary>
	private Color[] ColorList = new Color[]{
			new Color(255f / 255f, 90f / 255f, 90f / 255f, 1),
			new Color(255f / 255f, 102f / 255f, 139f / 255f, 1),
			new Color(255f / 255f, 95f / 255f, 206f / 255f, 1),
			new Color(214f / 255f, 115f / 255f, 255f / 255f, 1),
			new Color(182f / 255f, 113f / 255f, 255f / 255f, 1),
			new Color(128f / 255f, 110f / 255f, 255f / 255f, 1),
			new Color(105f / 255f, 127f / 255f, 255f / 255f, 1),
			new Color(85f / 255f, 150f / 255f, 255f / 255f, 1),
			new Color(57f / 255f, 232f / 255f, 255f / 255f, 1),
			new Color(51f / 255f, 255f / 255f, 177f / 255f, 1),
			new Color(42f / 255f, 232f / 255f, 42f / 255f, 1),
			new Color(160f / 255f, 255f / 255f, 49f / 255f, 1),
			new Color(255f / 255f, 241f / 255f, 110f / 255f, 1),
			new Color(255f / 255f, 199f / 255f, 59f / 255f, 1),
			new Color(255f / 255f, 154f / 255f, 62f / 255f, 1),
			new Color(255f / 255f, 113f / 255f, 64f / 255f, 1)};
	private int whichColorNow = 0;

	// Use this for initialization
	void Start () {
		instance = this;
	}

	public void ColorTheCup(GameObject Floor){
		// The colour depends on how many times this instance has been called, not on which floor
		// is passed: the third call uses index 2.
		Floor.GetComponent<FloorData>().CupImage.transform.GetComponent<Image>().color = ColorList[whichColorNow];
		whichColorNow += 1;
		// Wraps after the 16th colour, so the 17th cup gets the first colour again.
		whichColorNow %= ColorList.Length;
	}

}
