using UnityEngine;
using UnityEngine.Networking;

namespace Prototype.NetworkLobby
{
    /// <summary>
    /// Called by the LobbyManager for each player when the game scene has loaded, to carry lobby choices over.
    /// </summary>
    public class LobbyHook : MonoBehaviour
    {
        public virtual void OnLobbyServerSceneLoadedForPlayer(NetworkManager manager, GameObject lobbyPlayer, GameObject gamePlayer)
        {
        }
    }
}
