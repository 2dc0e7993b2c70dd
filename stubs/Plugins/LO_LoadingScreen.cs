// Replacement for the loading-screen kit's LO_LoadingScreen (not its code), written from its callers:
// LoadScene shows the loading screen of the chosen style (a prefab in Resources), loads the scene behind it,
// fills its slider with the progress, then shows what waits for a key (LO_PressAnyKey) when the load is done.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LO_LoadingScreen : MonoBehaviour
{
    public static string prefabName = "Standard";
    public Slider loadingBar;
    public GameObject onFinish;

    public static void LoadScene(string sceneName)
    {
        LO_LoadingScreen screen = Instantiate(Resources.Load<GameObject>("Loading Screens/" + prefabName)).GetComponent<LO_LoadingScreen>();
        DontDestroyOnLoad(screen.gameObject);
        screen.StartCoroutine(screen.Load(sceneName));
    }

    IEnumerator Load(string sceneName)
    {
        onFinish.SetActive(false);
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
        while (!operation.isDone)
        {
            loadingBar.value = operation.progress;
            yield return null;
        }
        loadingBar.value = 1;
        onFinish.SetActive(true);
    }
}
