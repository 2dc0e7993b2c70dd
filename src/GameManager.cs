using TMPro;
using UnityEngine;

/// <summary>
/// The menu's state: the training level reached and the characters unlocked, both saved.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    [HideInInspector] public int difficulty;
    [HideInInspector] public PlayerData player = new PlayerData();

    public GameObject proposeRewardPanel;
    public TextMeshProUGUI nbrUnlockedChar;
    public DifficultySelection difficultySelectionPanel;
    public VolumeController volumeController;

    void Awake()
    {
        instance = this;

        difficulty = ZPlayerPrefs.GetInt("Difficulty");
        for (int i = 0; i < player.unlockedChar.Length; i++)
        {
            // The first character is the one every player starts with.
            player.unlockedChar[i] = ZPlayerPrefs.GetInt("Character" + i, i == 0 ? 1 : 0) == 1;
        }
    }

    void Start()
    {
        difficultySelectionPanel.SetupButtons(difficulty);
        volumeController.SetSliders(PlayerPrefs.GetFloat("SFXVolume", 1), PlayerPrefs.GetFloat("MusicVolume", 1));
    }

    public void OnClickOpenClosePanel(GameObject panel, bool open)
    {
        panel.SetActive(open);
    }

    /// <summary>
    /// Back from a training game: the level may unlock, and a reward ad is offered.
    /// </summary>
    public void OnReturnGameEnd(bool wonGame, int dif)
    {
        difficultySelectionPanel.OnReturnGameEnd(wonGame, dif);
        proposeRewardPanel.SetActive(true);
    }
}

[System.Serializable]
public class PlayerData
{
    public bool[] unlockedChar = new bool[32];
}
