/*
 * Plays a rocket's launch effects with LeanTween: RocketAni shows two fire objects, jiggles them
 * with smoke, then hides them; shrink scales it all to zero and destroys the parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rocket : MonoBehaviour {

	/// <summary>
	/// Assigned in Start, so it holds the last Rocket to start.
	/// </summary>
	public static Rocket instance;
	public GameObject TheCup;
	public GameObject[] Fire;
	public GameObject Bubble;
	public ParticleSystem Smoke;

	public GameObject[] EffectBar;

	// Use this for initialization
	void Start () {
		instance = this;
		Smoke.Stop ();
	}

	public void shrink(){
		// Turning off the collider first stops further 2D contacts during the shrink.
		GetComponent<CircleCollider2D> ().enabled = false;
		LeanTween.scale (Bubble, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack);
		LeanTween.scale (gameObject, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack);
		LeanTween.scale (Fire[0], Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack);
		// Only this tween carries the callback; all four last 0.5s, so destruction waits for them
		// together.
		LeanTween.scale (Fire[1], Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete (()=>{
			if (this.gameObject != null) {
				Destroy (this.transform.parent.transform.gameObject);
			}
		});
	}

	public IEnumerator RocketAni(){
		Fire [0].SetActive (true);
		Fire [1].SetActive (true);

		LeanTween.moveLocalY (Fire [0], Fire [0].transform.localPosition.y - 4f, 0.1f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.moveLocalY (Fire [1], Fire [0].transform.localPosition.y - 64f, 0.1f).setEase(LeanTweenType.easeInOutSine);

		yield return new WaitForSeconds (0.1f);
		Smoke.Play ();

		// Three down-and-back cycles of 0.3s each make the run about 0.1 + 0.9 + 0.15 = 1.15s.
		for(int i=0; i<3; i++){
			// Each wait matches its tween's duration, so the next move reads a settled
			// localPosition.
			LeanTween.moveLocalY (Fire [0], Fire [0].transform.localPosition.y - 60f, 0.15f).setEase(LeanTweenType.easeInOutSine);
			LeanTween.moveLocalY (Fire [1], Fire [1].transform.localPosition.y + 60f, 0.15f).setEase(LeanTweenType.easeInOutSine);

			yield return new WaitForSeconds (0.15f);

			LeanTween.moveLocalY (Fire [0], Fire [0].transform.localPosition.y + 60f, 0.15f).setEase(LeanTweenType.easeInOutSine);
			LeanTween.moveLocalY (Fire [1], Fire [1].transform.localPosition.y - 60f, 0.15f).setEase(LeanTweenType.easeInOutSine);

			yield return new WaitForSeconds (0.15f);
		}

		LeanTween.moveLocalY (Fire [0], Fire [0].transform.localPosition.y + 4f, 0.15f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.moveLocalY (Fire [1], Fire [1].transform.localPosition.y + 64f, 0.15f).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds (0.15f);


		Fire [0].SetActive (false);
		Fire [1].SetActive (false);
		Smoke.Stop ();

		yield break;
	}
}
