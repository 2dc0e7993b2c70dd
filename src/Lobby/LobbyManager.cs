/*
 * Awake stores this manager as s_Singleton and keeps its object across scene loads.
 * OnClickTraining stores the level, hides the main menu and loads the duel scene. A sceneLoaded
 * handler then marks the duel as an AI game and spawns the human and AI players through
 * SpawnPlayer. It registers the human with NetworkServer and gives the level to the AI as its
 * difficulty. BackToMenu reloads the lobby scene, shows the menu again and passes the result and
 * the stored level to GameManager.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace Prototype.NetworkLobby
{
    /// <summary>
    /// The lobby's network manager. It persists across scenes; training starts a duel against the AI.
    /// </summary>
    public class LobbyManager : NetworkManager
    {
        public static LobbyManager s_Singleton;

        public CharSelection charSelection;
        public LobbyHook lobbyHook;
        public GameObject mainMenu;
        public LobbyPlayer lobbyPlayer;
        public LobbyPlayer aiLobbyPlayer;
        public GameObject gamePlayerPrefab;
        public GameObject aiPlayerPrefab;
        public string lobbyScene = "Lobby";
        public string playScene = "Duel";

        int trainingLevel;

        void Awake()
        {
            s_Singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        public void OnClickTraining(int level)
        {
            trainingLevel = level;
            mainMenu.SetActive(false);
            // The handler is hooked before the load so it runs when the duel scene arrives. It
            // unhooks itself on that first call, so each training click fires it once.
            SceneManager.sceneLoaded += OnTrainingSceneLoaded;
            SceneManager.LoadScene(playScene);
        }

        /// <summary>
        /// The duel scene has loaded and woken: the players are spawned before DuelManager's Start.
        /// </summary>
        void OnTrainingSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            SceneManager.sceneLoaded -= OnTrainingSceneLoaded;
            DuelManager duel = DuelManager.instance;
            duel.aiPlay = true;
            duel.player = SpawnPlayer(gamePlayerPrefab, lobbyPlayer);
            NetworkServer.AddPlayerForConnection(duel.player.gameObject);

            duel.aiPlayer = SpawnPlayer(aiPlayerPrefab, aiLobbyPlayer).GetComponent<AIController>();
            duel.aiPlayer.difficulty = trainingLevel;
        }

        Player SpawnPlayer(GameObject prefab, LobbyPlayer lp)
        {
            GameObject gamePlayer = Instantiate(prefab);
            lobbyHook.OnLobbyServerSceneLoadedForPlayer(this, lp.gameObject, gamePlayer);

            Player player = gamePlayer.GetComponent<Player>();
            // Both numbers are the list's count before the add. With an empty list, the human is
            // spawned first and gets 0, and the AI gets 1.
            player.index = player.id = DuelManager.instance.players.Count;
            DuelManager.instance.players.Add(player);
            return player;
        }

        /// <summary>
        /// Back to the menu after a training game.
        /// </summary>
        public void BackToMenu(bool wonGame)
        {
            SceneManager.LoadScene(lobbyScene);
            mainMenu.SetActive(true);
            GameManager.instance.OnReturnGameEnd(wonGame, trainingLevel);
        }
    }
}
