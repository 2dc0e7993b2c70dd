using UnityEngine;

/// <summary>
/// The minigame's place for the duel's gun: at Start the gun is shown there at zero pose.
/// </summary>
public class GunPlacer : MonoBehaviour
{
    public Transform gunTransform;

    void Start()
    {
        Transform gun = DuelManager.instance.shootMG.gun.transform;
        gun.SetParent(gunTransform);
        gun.localPosition = Vector3.zero;
        gun.localRotation = Quaternion.identity;
        gun.gameObject.SetActive(true);
    }
}
