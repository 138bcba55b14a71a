/*
 * Bobs the star up and down by 50 local units each second until StopStar ends the loop; a glass
 * ball falling onto it moves the star's parent under the ball's parent and shrinks the star away
 * in 0.2 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ComboStar : MonoBehaviour {

	/// <summary>
	/// Set in Start, so it holds whichever star started last.
	/// </summary>
	public static ComboStar instance;

	void Start() {
		instance = this;
		StartCoroutine("StarFloat");
	}
	void OnTriggerEnter2D(Collider2D target) {
		if (target.tag == "GlassBall") {
			// Rising balls pass through; only negative y velocity collects the star.
			if (target.transform.GetComponent<Rigidbody2D>().velocity.y < 0.0f) {
				transform.parent.transform.parent = target.transform.parent;
				LeanTween.scale(transform.gameObject, Vector3.zero, 0.2f).setEase(LeanTweenType.easeOutSine);
			}
		}
	}
	public void StopStar() {
		StopCoroutine("StarFloat");
	}
	public IEnumerator StarFloat() {
		yield return new WaitForEndOfFrame();
		while (true) {
			LeanTween.moveLocalY(transform.gameObject, transform.localPosition.y + 50f, 1.0f).setEase(LeanTweenType.easeOutSine);
			yield return new WaitForSeconds(1.0f);
			LeanTween.moveLocalY(transform.gameObject, transform.localPosition.y - 50f, 1.0f).setEase(LeanTweenType.easeOutSine);
			yield return new WaitForSeconds(1.0f);
		}
	}
}
