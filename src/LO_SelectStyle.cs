using UnityEngine;

public class LO_SelectStyle : MonoBehaviour
{
    /// <summary>
    /// Stored statically, so it applies to every later LO_LoadingScreen.LoadScene call until it is
    /// changed again.
    /// </summary>
    public void SetStyle(string prefabToLoad)
    {
        LO_LoadingScreen.prefabName = prefabToLoad;
    }
}
