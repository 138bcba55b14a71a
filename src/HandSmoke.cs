using UnityEngine;

/// <summary>
/// On the punching hand: the puff of smoke as the punch lands.
/// </summary>
public class HandSmoke : MonoBehaviour
{
    public ParticleSystem Smoke;

    public void CreateSmoke()
    {
        Smoke.Play();
    }
}
