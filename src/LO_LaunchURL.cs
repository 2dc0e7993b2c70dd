/*
 * Passes a URL from a UI event to Application.OpenURL.
 */
using UnityEngine;

public class LO_LaunchURL : MonoBehaviour
{
    public void urlLinkOrWeb(string URL)
    {
        Application.OpenURL(URL);
    }
}
