using UnityEngine;

/// <summary>
/// Base of the duel's minigames. DuelManager starts the game once the cinematic is over, and calls Died
/// when the round is lost.
/// </summary>
public class MiniGame : MonoBehaviour
{
    public Transform camHolder;

    protected virtual void Start()
    {
    }

    public virtual void StartMiniGame()
    {
        ProgressBarManager.instance.SetPGActive(true);
    }

    public virtual void Died()
    {
    }
}
