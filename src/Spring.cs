/*
 * Removes a balloon pickup with an animation. shrink turns off its collider so nothing more can
 * hit it, then scales the bubble, the object itself and the first balloon image to zero over 0.5
 * s. When the balloon tween ends, it destroys the parent object.
 */
using UnityEngine;
using zip2_Common.Manager.Audio;

public class Spring : MonoBehaviour
{
	public static Spring instance;

	public GameObject TheCup;

	public GameObject[] BalloonImage;

	public GameObject Bubble;

	public GameObject[] EffectBar;

	private void Start()
	{
		instance = this;
	}

	public void shrink()
	{
		LeanTween.scale(Bubble, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack);
		base.transform.GetComponent<CircleCollider2D>().enabled = false;
		LeanTween.scale(base.transform.gameObject, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack);
		LeanTween.scale(BalloonImage[0], Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(delegate
		{
			if (base.transform.gameObject != null)
			{
				Object.Destroy(base.transform.parent.transform.gameObject);
			}
		});
	}
}
