/*
 * On the first key or mouse press, plays the fade-out animation and destroys scriptObject.
 */
using UnityEngine;

public class LO_PressAnyKey : MonoBehaviour
{
    [Header("OBJECTS")]
    public GameObject scriptObject;
    public Animator animatorComponent;

    private void Start()
    {
        animatorComponent.GetComponent<Animator>();
    }

    private void Update()
    {
        if(Input.anyKeyDown)
        {
            animatorComponent.Play("PAK Fade-out");
            Destroy(scriptObject);
        }
    }
}
