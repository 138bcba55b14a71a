/// <summary>
/// Contract for country detection that reports its result through an OnCountryDetect callback.
/// </summary>
public interface IOGGeoip
{
    void DetectCountry(OnCountryDetect onCountryDetect);
}
