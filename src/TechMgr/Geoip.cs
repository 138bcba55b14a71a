namespace TechMgr
{
    /// <summary>
    /// Country detection, handed on to the OGGeoip plugin that the start creates.
    /// </summary>
    public static class Geoip
    {
        internal static IOGGeoip plugin;

        public static void DetectCountry(OnCountryDetect onCountryDetect)
        {
            if (plugin == null)
            {
                onCountryDetect(false, string.Empty, string.Empty, null);
                return;
            }
            plugin.DetectCountry(onCountryDetect);
        }
    }
}
