using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Listens for matches broadcast on the LAN and lists each one as a JoinButton.
/// </summary>
public class LanMatchDiscovery : NetworkDiscovery
{
    public JoinButton joinButtonPrefab;
    public Transform matchList;

    public override void OnReceivedBroadcast(string fromAddress, string data)
    {
        JoinButton button = Instantiate(joinButtonPrefab, Vector3.zero, Quaternion.identity);
        button.Initialize(new LanConnectionInfo(fromAddress, data), matchList);
    }
}
