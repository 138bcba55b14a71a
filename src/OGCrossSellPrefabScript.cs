using UnityEngine;

/// <summary>
/// The component of the full-screen cross-sell ad view (the OGCrossSellAdPrefab resource).
/// </summary>
public class OGCrossSellPrefabScript : MonoBehaviour
{
}
