using System.IO;
using System.Xml.Serialization;

/// <summary>
/// The server's cross-sell config, read by XmlSerializer. crossPriorities holds "sku:a,b,c"
/// pairings ("*" for every sku). Two configs are equal when their content is.
/// </summary>
public class OGCrossSellConfig
{
    public int configVersion;
    public string configSource;
    public string[] crossPriorities;
    public CsAppConfig[] appConfigs;

    public override bool Equals(object obj)
    {
        OGCrossSellConfig other = obj as OGCrossSellConfig;
        return ReferenceEquals(this, other) || (other != null && ToXml() == other.ToXml());
    }

    public override int GetHashCode()
    {
        // Not from the XML: XmlSerializer itself hashes the object while writing it.
        return configVersion;
    }

    private string ToXml()
    {
        StringWriter text = new StringWriter();
        new XmlSerializer(typeof(OGCrossSellConfig)).Serialize(text, this);
        return text.ToString();
    }
}
