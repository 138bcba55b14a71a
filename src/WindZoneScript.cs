/*
 * Pushes the glass ball sideways while it stays in this trigger, adding 0.5 to its horizontal
 * velocity on each physics callback, leftward when toLeft is set. There is no push while the ball
 * is in a cup. In endless mode there is also none while GlassBallInfinity.instance.fly is set.
 */
using UnityEngine;

public class WindZoneScript : MonoBehaviour
{
	
	public bool toLeft;

	void OnTriggerStay2D (Collider2D target)
	{
		if (target.tag == "GlassBall") {
			if (GameScene.isInLevelMode) {
				if (!target.transform.GetComponent<GlassBall> ().inCup) {
					if (toLeft)
						target.transform.GetComponent<Rigidbody2D> ().velocity += new Vector2 (-0.5f, 0f);
					else
						target.transform.GetComponent<Rigidbody2D> ().velocity += new Vector2 (0.5f, 0f);
				}
			} else {
				if (!target.transform.GetComponent<GlassBallInfinity> ().inCup && !GlassBallInfinity.instance.fly) {
					if (toLeft)
						target.transform.GetComponent<Rigidbody2D> ().velocity += new Vector2 (-0.5f, 0f);
					else
						target.transform.GetComponent<Rigidbody2D> ().velocity += new Vector2 (0.5f, 0f);
				}
			}
		}
	}
}
