using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The component of the full-screen cross-sell ad view (the OGCrossSellAdPrefab resource): it shows
/// the ad's image, and its tick and cross buttons answer the OGCrossSell it sits under and hide it.
/// </summary>
public class OGCrossSellPrefabScript : MonoBehaviour
{
    /// <summary>
    /// The ad's picture; its object is the ad that shows and hides.
    /// </summary>
    public Image adImage;

    public void ShowAd(Sprite adSprite)
    {
        adImage.sprite = adSprite;
        adImage.gameObject.SetActive(true);
    }

    public void TickButton()
    {
        gameObject.GetComponentInParent<OGCrossSell>().TickButtonClicked();
        adImage.gameObject.SetActive(false);
    }

    public void CrossButton()
    {
        gameObject.GetComponentInParent<OGCrossSell>().CrossButtonClicked();
        adImage.gameObject.SetActive(false);
    }
}
