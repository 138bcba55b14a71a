using UnityEngine;

namespace TechMgr
{
    /// <summary>
    /// The object under which NOGCloudData.Request makes its requests; made on first use.
    /// </summary>
    public static class CloudData
    {
        private static GameObject s_gameObject;

        public static bool LogEnabled
        {
            get { return OGKey.EnableTechLogs; }
        }

        public static GameObject gameObject
        {
            get
            {
                if (s_gameObject == null)
                {
                    s_gameObject = new GameObject();
                    s_gameObject.name = "OGCloudData";
                }
                return s_gameObject;
            }
        }
    }
}
