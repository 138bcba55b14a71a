/// <summary>
/// What this device keeps about one cross-sell app, saved with OGCrossSellDb.
/// </summary>
public class CsAppData
{
    public string sku;
    public CsAppStatus status;
    public int clickCount;
    public int impressionCount;
    public int currentRotationLimit;
    public string fullAdFilename;
    public string fullAdHash;

    public CsAppData()
    {
    }
}
