/*
 * Holds a single instance and gives every player in DuelManager.instance.players a slider. The
 * local human player gets the scene bar tinted with their color; all others get a hidden,
 * see-through copy of the prefab. ResetPB and SetPGActive use each player's progressBar, which
 * SetupPGs assigns.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarManager : MonoBehaviour
{
    public static ProgressBarManager instance;

    public Slider playerProgressBar;
    public Image playerProgressBarImage;
    public Slider progressBarPrefab;
    public float sliderAlpha;

    void Awake()
    {
        instance = this;
    }

    public void SetupPGs()
    {
        foreach (Player p in DuelManager.instance.players)
        {
            if (p.isLocalPlayer == true && p.isAI == false)
            {
                p.progressBar = playerProgressBar;
                playerProgressBarImage.color = p.color;
            }
            else
            {
                p.progressBar = Instantiate(progressBarPrefab, progressBarPrefab.transform.position, progressBarPrefab.transform.rotation);
                // Passing false keeps the prefab's local layout under the duel canvas instead of
                // its world position.
                p.progressBar.transform.SetParent(DuelManager.instance.canvasDuel.transform, false);
                // The first Image found under the slider gets the player's color, with sliderAlpha
                // as its alpha.
                p.progressBar.GetComponentInChildren<Image>().color = new Color(p.color.r, p.color.g, p.color.b, sliderAlpha); // Color slider img
                p.progressBar.gameObject.SetActive(false);
            }
        }
    }


    public void ResetPB()
    {
        foreach (Player p in DuelManager.instance.players)
        {
            p.progressBar.value = 0f;
        }
    }

    public void SetPGActive(bool active)
    {
        foreach (Player p in DuelManager.instance.players)
        {
            // Showing the bars also shows the local player's scene bar.
            p.progressBar.gameObject.SetActive(active);
        }
    }
}
