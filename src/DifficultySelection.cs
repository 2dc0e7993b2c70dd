/*
 * Drives a difficulty menu. Awake wires each button to start a lobby training game at its index,
 * and SetupButtons redraws locked, open and beaten states from a progress value. After a match,
 * OnReturnGameEnd may raise and save GameManager's difficulty and set flags. CheckUnlockButton
 * reads those flags to play the unlock effect or show the victory screen, then clears them, so it
 * must run after OnReturnGameEnd.
 */
using Prototype.NetworkLobby;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class DifficultySelection : MonoBehaviour
{
    private DifficultyButtons[] buttons;

    public int nbrDif;

    [HideInInspector]
    public bool returnedFromGame;
    private bool wonLastGame;
    private bool unlockedDifficulty;

    public GameObject victoryScreen;
    public GameObject buttonsPanel;

    public Color beatPanel, unbeatPanel, beatPortrait;

    void Awake()
    {
        var buttonsTemp = new System.Collections.Generic.List<DifficultyButtons>();
        for (int i = 0; i < nbrDif; i++)
        {
            buttonsTemp.Add(transform.GetChild(0).GetChild(i).GetComponent<DifficultyButtons>());

            // Copying the index gives each lambda its own value; capturing i directly would hand
            // every button the loop's final value.
            int tempint = i;
            buttonsTemp[i].button.onClick.AddListener(() => OnClickDif(tempint));
        }

        buttons = buttonsTemp.ToArray();
    }

    public void SetupButtons(int difficulty)
    {
        Debug.Log(difficulty);
        buttonsPanel.SetActive(true);
        victoryScreen.SetActive(false);
        for (int i = 0; i < nbrDif; i++)
        {
            // With difficulty 2, buttons 0 and 1 show as beaten, 2 is open but unbeaten, and 3
            // onward are locked. Once difficulty reaches nbrDif, no button shows as beaten.
            bool unlocked = i <= difficulty;
            bool killed = i < difficulty && difficulty < nbrDif;

            buttons[i].button.interactable = unlocked;
            buttons[i].locked.gameObject.SetActive(!unlocked);

            buttons[i].panel.color = killed ? beatPanel : unbeatPanel;
            var t = killed ? beatPortrait : Color.white;
            buttons[i].text.color = t;
            buttons[i].portrait.color = t;

            buttons[i].dead.SetActive(killed);
        }
    }


    void OnClickDif(int dif)
    {
        LobbyManager.s_Singleton.OnClickTraining(dif);
    }

    public void OnReturnGameEnd(bool wonGame, int dif)
    {
        Debug.Log("onretun game ed");
        returnedFromGame = true;
        wonLastGame = wonGame;
        var g = GameManager.instance;
        Debug.Log(dif + " " + nbrDif);
        // Progress advances only when the won level is the highest unlocked one, so winning an
        // earlier level again unlocks nothing.
        if (wonGame && dif == g.difficulty && dif < nbrDif)
        {
            g.difficulty++;
            ZPlayerPrefs.SetInt("Difficulty", GameManager.instance.difficulty);
            unlockedDifficulty = true;
        }
    }

    public void CheckUnlockButton()
    {
        if (wonLastGame && unlockedDifficulty)
        {
            var g = GameManager.instance;
            if (g.difficulty == 8)
            {
                victoryScreen.SetActive(true);
                buttonsPanel.SetActive(false);
            }
            else
            {
                int newDif = g.difficulty;

                buttons[newDif].UnlockAnim();

                // The button just below the newly unlocked one is the level that was just beaten.
                buttons[newDif - 1].panel.color = beatPanel;
                buttons[newDif - 1].portrait.color = beatPortrait;
                buttons[newDif - 1].text.color = beatPortrait;

                buttons[newDif - 1].dead.SetActive(true);
            }
        }
        // The flags are cleared on every call, so a later visit does not replay the unlock.
        returnedFromGame = wonLastGame = unlockedDifficulty = false;
    }

    public void OnClickThanks()
    {
        SetupButtons(GameManager.instance.difficulty);

        AdManager.instance.UnlockACharacter();
    }
}
