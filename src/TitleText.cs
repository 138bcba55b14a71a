/*
 * Turns the title's circle collider solid once the glass ball has left it.
 */
using UnityEngine;

public class TitleText : MonoBehaviour
{
	private void OnTriggerExit2D(Collider2D target)
	{
		if (target.tag == "GlassBall")
		{
			base.transform.GetComponent<CircleCollider2D>().isTrigger = false;
		}
	}
}
