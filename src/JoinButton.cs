/*
 * A list button for one LAN match: Initialize stores the match, shows its name and seats the
 * button in the panel, and a click passes that match to the scene's LobbyMainMenu.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;
using Prototype.NetworkLobby;

public class JoinButton : MonoBehaviour
{
    TextMeshProUGUI buttonText;
    LanConnectionInfo match;

    private void Awake()
    {
        buttonText = GetComponentInChildren<TextMeshProUGUI>();
    }

    public void Initialize(LanConnectionInfo match, Transform panelTransform)
    {
        this.match = match;

        buttonText.text = match.name;

        transform.SetParent(panelTransform);
        // Resetting local scale, rotation and position keeps the parent's transform from
        // distorting the button.
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;
        transform.localPosition = Vector3.zero;

    }

    public void JoinMatch()
    {
        LobbyMainMenu lmm = FindObjectOfType<LobbyMainMenu>();
        lmm.OnClickJoin(match);
    }

}
