// Stand-in for the KWS water system, which no registry serves: it counts the cubemap refreshes that an
// Update makes while the refresh is forced.
using UnityEngine;

namespace KWS
{
    public class WaterSystemSettings
    {
        public bool ForceUpdateCubemap;
    }

    public class WaterSystem : MonoBehaviour
    {
        public readonly WaterSystemSettings Settings = new();
        public int CubemapUpdates;

        public void Update()
        {
            if (Settings.ForceUpdateCubemap)
                CubemapUpdates++;
        }
    }
}
