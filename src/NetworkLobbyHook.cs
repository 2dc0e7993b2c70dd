/*
 * When the server loads the game scene for a player, copies that lobby player's chosen name,
 * character, suit, skin and color onto the in-game Player component.
 */
using UnityEngine;
using UnityEngine.Networking;
using Prototype.NetworkLobby;

public class NetworkLobbyHook : Prototype.NetworkLobby.LobbyHook
{
    public override void OnLobbyServerSceneLoadedForPlayer(NetworkManager manager, GameObject lobbyPlayer, GameObject gamePlayer)
    {
        LobbyPlayer lobby = lobbyPlayer.GetComponent<LobbyPlayer>();
        Player player = gamePlayer.GetComponent<Player>();

        player.NetworkplayerName = lobby.playerName;
        player.NetworkcharIndex = lobby.charIndex;
        player.NetworksuitIndex = lobby.suitIndex;
        player.NetworkskinIndex = lobby.skinIndex;
        player.Networkcolor = lobby.playerColor;

        Debug.Log(lobby.charIndex);
    }
}
