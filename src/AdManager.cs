/*
 * Runs the ad and reward-panel flow. A finished rewarded ad unlocks a random locked character. A
 * skip or a failure leads to OnAdOver, as do closing the offer and continuing. OnAdOver refreshes
 * the difficulty panel's unlock button. An ad is shown only if its placement reports ready;
 * otherwise nothing further happens. Other scripts reach it through the static instance assigned
 * in Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using TMPro;

using UnityEngine.Networking;

public class AdManager : NetworkBehaviour
{
    public static AdManager instance;

    private void Start()
    {
        instance = this;
    }


    public void OnRoundEnd(int winnerRounds, int firstTo)
    {
        if (Mathf.CeilToInt(firstTo/2f) == winnerRounds)
        {
        }
    }

    public void OnClickX()
    {
        GameManager.instance.proposeRewardPanel.SetActive(false);
        // Closing the offer is treated as a finished ad, so the flow continues without a reward.
        OnAdOver(ShowResult.Finished);
    }
    public void ShowIntVidAd()
    {
        if (Advertisement.IsReady("video"))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = OnAdOver;
            Advertisement.Show("video", options);
        }
    } 

    public void ShowRewardedAd()
    {
        GameManager.instance.proposeRewardPanel.SetActive(false);
        // The panel is hidden before the readiness check, so it closes even when no ad can play.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;

            Advertisement.Show("rewardedVideo", options);
        }
    }
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                UnlockACharacter();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                OnAdOver(result);
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                OnAdOver(result);
                break;
        }
    }

    public void UnlockACharacter()
    {
        int[] charToUnlock = GetCharacterLeftToUnlock();

        // Counts the character about to be unlocked: 5 locked shows 28 / 32 (27 plus this one).
        // With none locked, Max keeps the result at 32.
        GameManager.instance.nbrUnlockedChar.text = (33 - Mathf.Max(charToUnlock.Length, 1)).ToString() + " / 32";

        if (charToUnlock.Length == 0)
        {
            Debug.Log("ta toute gros con");
            OnAdOver(ShowResult.Finished);
            return;
        }

        // Integer Range excludes the upper bound, so every locked index can be drawn and none
        // beyond it.
        int index = UnityEngine.Random.Range(0, charToUnlock.Length);

        Prototype.NetworkLobby.LobbyManager.s_Singleton.charSelection.UnlockCharacter(charToUnlock[index]);
    }

    private int[] GetCharacterLeftToUnlock()
    {
        // Indices whose unlockedChar flag is false, collected in ascending order.
        bool[] unlocked = GameManager.instance.player.unlockedChar;
        List<int> lockIndexes = new List<int>();


        for (int i = 0; i < unlocked.Length; i++)
        {
            if (!unlocked[i])
                lockIndexes.Add(i);
        }

        return lockIndexes.ToArray();
    }

    public void OnClickContinue(GameObject panel)
    {
        panel.SetActive(false);
        OnAdOver(ShowResult.Finished);
    }

    private void OnAdOver(ShowResult result)
    {
        GameManager.instance.difficultySelectionPanel.CheckUnlockButton();
    }


    //--------------
    //U-NET SHIT
    //--------------
    private void UNetVersion() { }
    /// <summary>
    /// Returning false reports no state change and writes nothing. OnDeserialize correspondingly
    /// reads nothing.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        return false;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
    }
    
}
