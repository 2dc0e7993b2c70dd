/*
 * Forwards a scene name from a UI event to LO_LoadingScreen.LoadScene.
 */
using UnityEngine;

public class LO_LoadScene : MonoBehaviour
{
    public void ChangeToScene(string sceneName)
    {
        LO_LoadingScreen.LoadScene(sceneName);
    }
}
