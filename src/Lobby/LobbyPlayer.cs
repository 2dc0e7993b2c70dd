using UnityEngine;

namespace Prototype.NetworkLobby
{
    /// <summary>
    /// A player in the lobby, with the character, suit, skin and colour chosen there.
    /// </summary>
    public class LobbyPlayer : MonoBehaviour
    {
        public GameObject characterMenu;
        public string playerName;
        public int charIndex;
        public int suitIndex;
        public int skinIndex;
        public Color playerColor = Color.white;

        void Start()
        {
            CharInfo.instance.SetCharNSkinLobby(this, charIndex, suitIndex, skinIndex);
        }
    }
}
