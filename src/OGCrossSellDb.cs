using System.Collections.Generic;

/// <summary>
/// The cross-sell model kept by TechMgr.Datastore. dbCrossSellDsVersion is the layout the saved
/// data has; LoadDb upgrades it step by step up to AppCrossSellDsVersion, this build's layout.
/// </summary>
public class OGCrossSellDb
{
    public int AppCrossSellDsVersion { get { return 3; } }
    public int dbCrossSellDsVersion;
    public List<CsAppData> appData = new List<CsAppData>();
    public string clickedYesStrings = string.Empty;
    public bool isDisableFullAd;
}
