/// <summary>
/// Where a cross-sell app stands; the order counts: a status below PreparingAd goes back to
/// Configured after a download pass.
/// </summary>
public enum CsAppStatus
{
    Configured,
    PreparingAd,
    ReadyToServe,
    LimitReached,
    Installed
}
