/*
 * Joins a LAN match: the chosen match's address and port are given to the lobby manager, which
 * then starts a client.
 */
using UnityEngine;

namespace Prototype.NetworkLobby
{
    public class LobbyMainMenu : MonoBehaviour
    {
        public LobbyManager lobbyManager;

        public void OnClickJoin(LanConnectionInfo match)
        {
            lobbyManager.networkAddress = match.ipAddress;
            lobbyManager.networkPort = match.port;
            lobbyManager.StartClient();
        }
    }
}
