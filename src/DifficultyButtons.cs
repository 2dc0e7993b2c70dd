/*
 * UnlockAnim starts the unlock by enabling the animator, and OnEndAnim then makes the button
 * clickable, stops the animator and hides the lock object.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class DifficultyButtons : MonoBehaviour
{
    public Button button;
    public GameObject locked;
    public Animator anim;
    public Image panel;
    public Image portrait;
    public TextMeshProUGUI text;

    public GameObject dead;

    public void UnlockAnim()
    {
        anim.enabled = true;
        Debug.Log("animalfkjsnalkfjalsdkjf");
    }

    public void OnEndAnim()
    {
        button.interactable = true;
        // Turning the animator off stops it from driving the animated properties any further.
        anim.enabled = false;
        locked.gameObject.SetActive(false);
    }
}
