using UnityEngine;

/// <summary>
/// Unlocks characters won with rewarded ads, saves them and shows the new one on the reward panel.
/// </summary>
public class CharSelection : MonoBehaviour
{
    public GameObject rewardPanel;

    public void UnlockCharacter(int index)
    {
        GameManager.instance.player.unlockedChar[index] = true;
        ZPlayerPrefs.SetInt("Character" + index, 1);

        rewardPanel.SetActive(true);
        CharInfo.instance.GetUnlockedCharSnapShot(index, 0, 0);
    }
}
