using System.Xml.Serialization;

/// <summary>
/// One app of the server's cross-sell config (a csAppConfig element).
/// </summary>
[XmlType("csAppConfig")]
public class CsAppConfig
{
    public string sku;
    public string appTitle;
    public string itunesAppId;
    public string androidPackage;
    public string deepLinkScheme;
    public string deepLinkSchemeIOS9Index;
    public int rotationLimit;
    public string fullAdPortraitUrl;
    public string fullAdLandscapeUrl;
    public string fullAdPortraitHash;
    public string fullAdLandscapeHash;
}
