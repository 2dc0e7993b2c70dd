using UnityEngine;

/// <summary>
/// The menu scene's objects that scripts elsewhere need.
/// </summary>
public class MenuReference : MonoBehaviour
{
    public static MenuReference instance;

    public Transform mainCam;
    public GameObject rewardCharacter;
    public Camera rewardCam;

    void Awake()
    {
        instance = this;
    }
}
