using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// A duel player, human or AI. The CallCmd methods are the commands a client sends to the server; with the
/// host as server they run at once.
/// </summary>
public class Player : NetworkBehaviour
{
    public string playerName;
    public int charIndex;
    public int suitIndex;
    public int skinIndex;
    public Color color = Color.white;
    public bool isAI;

    [HideInInspector] public Slider progressBar;
    [HideInInspector] public HorsePlayer horse;
    [HideInInspector] public int id;
    [HideInInspector] public int index;
    [HideInInspector] public int roundsWon;

    public string NetworkplayerName { get { return playerName; } set { playerName = value; } }
    public int NetworkcharIndex { get { return charIndex; } set { charIndex = value; } }
    public int NetworksuitIndex { get { return suitIndex; } set { suitIndex = value; } }
    public int NetworkskinIndex { get { return skinIndex; } set { skinIndex = value; } }
    public Color Networkcolor { get { return color; } set { color = value; } }

    public void CallCmdSetProgress(float progress)
    {
        progressBar.value = progress;
    }

    /// <summary>
    /// The local player's horse was boosted already when the button was pressed.
    /// </summary>
    public void CallCmdOnBoost()
    {
        if (!isLocalPlayer)
            horse.Boost();
    }

    public void CallCmdWinRound()
    {
        DuelManager.instance.WinRound(this);
    }

    public void CallCmdRestart(bool restart)
    {
        DuelManager.instance.Restart(this, restart);
    }
}
