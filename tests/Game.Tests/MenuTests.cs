/*
 * Tests drive the Lobby menu through Run, which performs scripted steps such as clicks, waits and
 * ad outcomes, and read the result from the GameManager.instance singleton. They cover level
 * unlocking, the final victory screen, characters unlocked by the reward offer, and how lobby
 * players are shown. Tests that check saving call StandIn.Quit and then Run.New("Lobby"), so the
 * asserted values must come back from stored prefs. Run.FreshPrefs resets those prefs before tests
 * that count unlocks.
 */
using System.Collections.Generic;
using System.Linq;
using Prototype.NetworkLobby;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Buttons are found by object name, so Level(1) looks up "Level1".
    /// </summary>
    static DifficultyButtons Level(int i) => Run.Get<DifficultyButtons>("Level" + i);
    static GameManager Game => GameManager.instance;
    /// <summary>
    /// Counts the true flags; after fresh prefs the tests expect 1, and each unlock adds one.
    /// </summary>
    static int Unlocked => Game.player.unlockedChar.Count(u => u);

    /// <summary>Wins a training game at this level (one round) and comes back to the menu.</summary>
    static void WinTraining(int level)
    {
        DuelTests.Train(level, "LockPick");
        // With the target at one round, the single PickLock and Shoot below end the match.
        DuelManager.instance.firstTo = 1;
        DuelTests.PickLock();
        DuelTests.Shoot();
        Run.Do("click Menu");
    }

    [Fact]
    public void WinAtTheHighestLevelUnlocksTheNextOneAndSavesIt()
    {
        WinTraining(0);
        // Closing the offer is what refreshes the level buttons, so the checks below come after
        // it.
        Run.Do("click CloseOffer");

        DifficultyButtons next = Level(1);
        Assert.True(next.anim.enabled);
        Assert.False(next.button.interactable);
        // The unlock animation keeps the next button non-interactive until this wait is over.
        Run.Do("wait 1.1");
        Assert.True(next.button.interactable);
        Assert.False(next.locked.activeSelf);
        Assert.True(Level(0).dead.activeSelf);
        Assert.Equal(Game.difficultySelectionPanel.beatPanel, Level(0).panel.color);

        // Reloading proves difficulty 1 and the button states were saved, not only held in memory.
        StandIn.Quit();
        Run.New("Lobby");
        Assert.Equal(1, Game.difficulty);
        Assert.True(Level(1).button.interactable);
        Assert.False(Level(2).button.interactable);
        Assert.True(Level(0).dead.activeSelf);
        Assert.False(Level(1).dead.activeSelf);
    }

    [Fact]
    public void BeatingTheLastLevelShowsTheVictoryScreenWhoseThanksUnlocksACharacter()
    {
        WinTraining(7);
        Run.Do("click CloseOffer");
        // Level 7 is the last, so winning it gives difficulty 8, and the victory screen takes the
        // place of the buttons panel.
        Assert.Equal(8, Game.difficulty);
        Assert.True(Game.difficultySelectionPanel.victoryScreen.activeSelf);
        Assert.False(Game.difficultySelectionPanel.buttonsPanel.activeSelf);

        Run.Do("click Thanks");
        Assert.False(Game.difficultySelectionPanel.victoryScreen.activeSelf);
        Assert.True(Level(7).button.interactable);
        Assert.Equal(2, Unlocked);
        Assert.True(Run.Get<Transform>("RewardPanel").gameObject.activeSelf);
    }

    [Fact]
    public void FinishedRewardedAdUnlocksARandomCharacterShownOnTheRewardPanel()
    {
        Run.FreshPrefs();
        Run.New("Lobby");
        // Reports a won game at level 0 without playing it, so the offer can be opened directly.
        Game.difficultySelectionPanel.OnReturnGameEnd(true, 0);
        Game.proposeRewardPanel.SetActive(true);

        Run.Do("click WatchAd", "wait 0.1");
        Assert.False(Game.proposeRewardPanel.activeSelf);
        Assert.Equal(2, Unlocked);
        Assert.Equal("2 / 32", Game.nbrUnlockedChar.text);
        // Single throws unless exactly one of indices 1 to 31 is unlocked, which finds the random
        // pick.
        int unlocked = Enumerable.Range(1, 31).Single(i => Game.player.unlockedChar[i]);
        // The reward camera renders once, showing the picked model while its parent object stays
        // hidden.
        Assert.Equal(1, MenuReference.instance.rewardCam.renderCount);
        Assert.True(MenuReference.instance.rewardCharacter.transform.GetChild(unlocked).gameObject.activeSelf);
        Assert.False(MenuReference.instance.rewardCharacter.activeSelf);

        // Continue closes the panel and refreshes the level buttons: the won level unlocks.
        Assert.False(Level(1).anim.enabled);
        Run.Do("click Continue");
        Assert.False(Run.Get<Transform>("RewardPanel").gameObject.activeSelf);
        Assert.True(Level(1).anim.enabled);

        StandIn.Quit();
        Run.New("Lobby");
        Assert.True(Game.player.unlockedChar[unlocked]);
        Assert.Equal(2, Unlocked);
    }

    [Fact]
    public void SkippedFailedOrClosedOffersUnlockNothingButRefreshTheButtons()
    {
        Run.FreshPrefs();
        Run.New("Lobby");
        // Each way runs at its own level: 0 skipped, 1 failed, 2 closed, and each must still
        // unlock level + 1.
        string[][] ways = { new[] { "ad skipped", "click WatchAd" }, new[] { "ad failed", "click WatchAd" }, new[] { "click CloseOffer" } };
        for (int level = 0; level < ways.Length; level++)
        {
            Game.difficultySelectionPanel.OnReturnGameEnd(true, level);
            Game.proposeRewardPanel.SetActive(true);
            Run.Do(ways[level]);
            Assert.True(Level(level + 1).anim.enabled);
            Assert.False(Game.proposeRewardPanel.activeSelf);
        }
        Assert.Equal(1, Unlocked);
        Assert.False(Run.Get<Transform>("RewardPanel").gameObject.activeSelf);
    }

    [Fact]
    public void WithEveryCharacterUnlockedNoMoreIs()
    {
        Run.New("Lobby");
        // With every flag set, WatchAd has nothing left to grant, so the count stays 32 and no
        // reward panel opens.
        for (int i = 0; i < 32; i++) Game.player.unlockedChar[i] = true;
        Game.proposeRewardPanel.SetActive(true);
        Run.Do("click WatchAd");
        Assert.Equal(32, Unlocked);
        Assert.False(Run.Get<Transform>("RewardPanel").gameObject.activeSelf);
    }

    [Fact]
    public void TheLobbyShowsEachPlayersCharacterSuitAndSkin()
    {
        Run.New("Lobby");
        // Both the human and the AI lobby player are checked.
        foreach (LobbyPlayer lp in new[] { LobbyManager.s_Singleton.lobbyPlayer, LobbyManager.s_Singleton.aiLobbyPlayer })
        {
            Transform shown = lp.characterMenu.transform.GetChild(lp.charIndex);
            Assert.True(shown.gameObject.activeSelf);
            Assert.Equal(1, lp.characterMenu.transform.Cast<Transform>().Count(c => c.gameObject.activeSelf));
            // The renderer must use the very material stored at suitSkinAr[suit, skin].
            Assert.Same(CharInfo.instance.suitSkinAr[lp.suitIndex, lp.skinIndex], shown.GetComponent<Renderer>().sharedMaterial);
        }
    }
}
