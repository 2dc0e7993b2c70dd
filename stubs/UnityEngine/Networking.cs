// Stands in for Unity's UNet (NetworkBehaviour, NetworkManager, NetworkDiscovery) and Unity Ads.
// Not Unity: there is no real network; the client start is printed, broadcasts come from the host (StandIn.Broadcast),
// and an ad "shows" at once and reports what the host set (finished unless told skipped or failed).
using System;

namespace UnityEngine.Networking
{
    public class NetworkWriter { }
    public class NetworkReader { }

    public class NetworkBehaviour : MonoBehaviour
    {
        [NonSerialized] internal bool localPlayer;
        public bool isLocalPlayer => localPlayer;
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }
    }

    public static class NetworkServer
    {
        /// <summary>Makes this object the local client's player (its NetworkBehaviours report isLocalPlayer).</summary>
        public static bool AddPlayerForConnection(GameObject player)
        {
            foreach (NetworkBehaviour b in player.GetComponents<NetworkBehaviour>()) b.localPlayer = true;
            return true;
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public string networkAddress = "localhost";
        public int networkPort = 7777;
        [NonSerialized] public bool isNetworkActive;

        public virtual void StartClient()
        {
            isNetworkActive = true;
            Debug.Log("[Network] client would connect to " + networkAddress + ":" + networkPort);
        }
    }

    public class NetworkDiscovery : MonoBehaviour
    {
        public virtual void OnReceivedBroadcast(string fromAddress, string data) { }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[Ads] showing " + placementId + ": " + StandIn.adResult);
            options?.resultCallback?.Invoke(StandIn.adResult);
        }
    }
}
