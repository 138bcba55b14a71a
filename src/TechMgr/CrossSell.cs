namespace TechMgr
{
    /// <summary>
    /// Cross-sell, handed on to the OGCrossSell plugin that the start creates.
    /// </summary>
    public static class CrossSell
    {
        internal static OGCrossSell plugin;

        public static bool ShowFullAd()
        {
            return plugin != null && plugin.ShowFullAd();
        }
    }
}
