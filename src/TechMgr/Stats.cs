/*
 * Gives static access to the stored StatsDb model and fetches it from Datastore on every read.
 */
namespace TechMgr
{
    public static class Stats
    {
        public static StatsDb db
        {
            get { return Datastore.GetModel<StatsDb>(); }
        }
    }
}
