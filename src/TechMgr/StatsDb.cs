namespace TechMgr
{
    /// <summary>
    /// App statistics, kept by Datastore with the other models.
    /// </summary>
    public class StatsDb
    {
        public double appTimeInSeconds;
    }
}
