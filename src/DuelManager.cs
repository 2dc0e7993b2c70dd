using System.Collections;
using System.Collections.Generic;
using Prototype.NetworkLobby;
using UnityEngine;

/// <summary>
/// Runs the duel: each round a random minigame, then the shoot; the first shot wins the round and the first
/// to firstTo rounds wins the game.
/// </summary>
public class DuelManager : MonoBehaviour
{
    public static DuelManager instance;

    public MiniGame[] miniGames;
    public int firstTo = 3;
    public float timeBetweenRounds = 2f;
    public ShootMG shootMG;
    public GameObject canvasDuel;
    public GameObject endPanel;

    [HideInInspector] public List<Player> players = new List<Player>();
    [HideInInspector] public Player player;
    [HideInInspector] public bool groupPlay;
    [HideInInspector] public bool aiPlay;
    [HideInInspector] public AIController aiPlayer;
    [HideInInspector] public MiniGame currentMG;

    List<Player> rematchVotes = new List<Player>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The local player shoots with its character's gun.
        shootMG.gun = Instantiate(CharInfo.instance.gunPrefabs[CharInfo.instance.GetGunIndex(player.charIndex)], transform.position, Quaternion.identity);
        ProgressBarManager.instance.SetupPGs();
        NewRound();
    }

    void NewRound()
    {
        ProgressBarManager.instance.ResetPB();

        // The gun leaves the old minigame before it is destroyed.
        shootMG.gun.transform.SetParent(transform);
        shootMG.gun.gameObject.SetActive(false);
        if (currentMG != null)
            Destroy(currentMG.gameObject);

        currentMG = Instantiate(miniGames[Random.Range(0, miniGames.Length)], Vector3.zero, Quaternion.identity);
    }

    public void FinishedCinematic()
    {
        currentMG.StartMiniGame();
    }

    public void MiniGameFinished()
    {
        shootMG.StartShoot();
    }

    public void WinRound(Player winner)
    {
        winner.roundsWon++;
        AdManager.instance.OnRoundEnd(winner.roundsWon, firstTo);

        // The losers stop where they are.
        if (winner != player)
        {
            currentMG.Died();
            shootMG.Stop();
        }
        if (aiPlay && winner != aiPlayer.player)
            aiPlayer.StopAllCoroutines();

        ProgressBarManager.instance.SetPGActive(false);

        if (winner.roundsWon < firstTo)
        {
            StartCoroutine(NextRound());
            return;
        }

        endPanel.SetActive(true);
        if (aiPlay)
            aiPlayer.End();
    }

    IEnumerator NextRound()
    {
        float start = Time.time + timeBetweenRounds;
        while (Time.time < start)
            yield return null;

        NewRound();
    }

    /// <summary>
    /// A vote at the end of the game: a new game once every player asked for one; a refusal takes everyone
    /// back to the menu.
    /// </summary>
    public void Restart(Player voter, bool restart)
    {
        if (!restart)
        {
            LobbyManager.s_Singleton.BackToMenu(player.roundsWon >= firstTo);
            return;
        }

        if (!rematchVotes.Contains(voter))
            rematchVotes.Add(voter);
        if (rematchVotes.Count < players.Count)
            return;

        rematchVotes.Clear();
        foreach (Player p in players)
            p.roundsWon = 0;
        endPanel.SetActive(false);
        NewRound();
    }

    /// <summary>
    /// The end panel's Rematch and Menu buttons.
    /// </summary>
    public void OnClickRestart(bool restart)
    {
        player.CallCmdRestart(restart);
    }

    public static void Vibrate()
    {
        Handheld.Vibrate();
    }
}
