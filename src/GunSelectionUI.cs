using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunSelectionUI : MonoBehaviour
{
    public Transform[] weapons;
    public Transform top;
    public Transform bot;

    public float unselectedSize;  // size of weapons that aren't selected
    public float unselectedOffset; // size when this far away

    public float centerAnimLength;

    private bool isDragging = false;
    private float startTouch, swipeDelta;
    private Camera cam;

    public Prototype.NetworkLobby.LobbyPlayer lp;

    [HideInInspector]
    public bool interactable = true;

    // Start is called before the first frame update
    void Start()
    {
        cam = Camera.main;
        SetSize();
    }

    // Update is called once per frame
    void Update()
    {
        // get player input
        if (!interactable)
        {
            // Dropping a drag when input is disabled still recentres the nearest item.
            if (isDragging)
            {
                isDragging = false;
                Reset();
            }
            return;
        }

        if (Input.touchCount > 0)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                // check if touch is in bounds
                Vector3 p = GetCurrentWorld(true, cam);
                // A drag only starts inside the vertical band between bot and top.
                if (p.y <= top.position.y && p.y >= bot.position.y)
                {
                    isDragging = true;
                    startTouch = p.x;
                }
            }
            else if (Input.touches[0].phase == TouchPhase.Canceled || Input.touches[0].phase == TouchPhase.Ended)
            {
                isDragging = false;
                Reset();
            }
        }

        // mouse version of input handling
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 p = GetCurrentWorld(false, cam);
            if (p.y <= top.position.y && p.y >= bot.position.y)
            {
                isDragging = true;
                startTouch = p.x;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isDragging = false;
            Reset();
        }
        // deal with actual movement
        if (isDragging)
        {
            // map the weapon movement
            float nextPos = GetCurrentWorld(Input.touchCount > 0, cam).x;
            swipeDelta = nextPos - startTouch;
            MoveGuns(swipeDelta);
            // The anchor moves to the current point, so each frame's delta is only the motion
            // since the last frame.
            startTouch = nextPos;

        }
    }

    // handle movement of the weapons
    void MoveGuns(float swipeDelta)
    {
        // handle left/right edges
        if (weapons[0].transform.position.x + swipeDelta > 0)
        {
            swipeDelta = 0 - weapons[0].transform.position.x;
        }

        if (weapons[weapons.Length - 1].transform.position.x + swipeDelta < 0)
        {
            swipeDelta = 0-weapons[weapons.Length - 1].transform.position.x;
        }
        foreach (Transform g in weapons)
        {
            g.transform.position += Vector3.right * swipeDelta;
            SetSize(g);
        }
    }

    void SetSize(Transform weapon)
    {
        // as it gets closer to the origin its size becomes that of the selected size. more precisely, when it's further away than unselectedOffset
        float scale = 1 - Mathf.Clamp01(Mathf.Abs(weapon.position.x) / unselectedOffset); // with clamp, not greater than 1, above 0.
        if (scale < unselectedSize)
        {
            scale = unselectedSize;
        }
        weapon.localScale = Vector3.one * scale;
    }

    // set size for all the weapons
    void SetSize()
    {
        foreach (Transform weapon in weapons)
        {
            // as it gets closer to the origin its size becomes that of the selected size. more precisely, when it's further away than unselectedOffset
            float scale = 1 - Mathf.Clamp01(Mathf.Abs(weapon.position.x) / unselectedOffset); // with clamp, not greater than 1, above 0.
            if (scale < unselectedSize)
            {
                scale = unselectedSize;
            }
            weapon.localScale = Vector3.one * scale;
        }
    }

    Vector3 GetCurrentWorld(bool isTap, Camera cam)
    {
        // Falls back to the main camera if Start has not yet set one.
        if (cam == null)
        {
            cam = Camera.main;
        }
        if (isTap)
        {
            return cam.ScreenToWorldPoint(new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, weapons[0].transform.position.z));
        }
        else
        {
            return cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, weapons[0].transform.position.z));
        }
    }

    void Reset()
    {
        startTouch = 0;
        swipeDelta = 0;
        CenterGuns();
    }

    public void CenterGuns()
    {
        StartCoroutine(CenterGunAnim(GetSelectedGun(), 1));
    }

    public void CenterGuns(int index, float timeMult)
    {
        StartCoroutine(CenterGunAnim(index, timeMult));
    }

    IEnumerator CenterGunAnim(int centerGun, float timeMult)
    {
        float time = 0;
        float timeToCenter = centerAnimLength;
        timeToCenter *= timeMult;
        // A zero or negative duration would divide by zero below. With 0.001 the first frame snaps
        // the item straight to the centre.
        if (timeToCenter <= 0)
        {
            timeToCenter = 0.001f;
        }
        // The animation stops as soon as a new drag begins, so the player's input is never fought.
        while (time < timeToCenter && !isDragging)
        {
            yield return null;
            time += Time.deltaTime;
            if (time > timeToCenter)
            {
                time = timeToCenter;
            }
            // Each frame moves the row by the elapsed fraction of the remaining gap, so the motion
            // eases out and lands exactly on zero once time reaches timeToCenter. For example, 2
            // units left at the halfway point moves the row 1 unit.
            float newXDiff = (0-weapons[centerGun].position.x) * (time / (timeToCenter));
            foreach (Transform g in weapons)
            {
                g.position += Vector3.right * newXDiff;
                SetSize(g);
            }
        }
    }


    // gets the selected gun (actually just gets the gun closest to the center, not necessarily the gun inside the box)
    public int GetSelectedGun()
    {
        // Only items within 25 units of the centre are considered. If none are, index 0 is
        // returned.
        float minDistance = 25;
        int g = 0;
        for (int i = 0; i < weapons.Length; i++)
        {
            if (Mathf.Abs(weapons[i].position.x) < minDistance)
            {
                g = i;
                minDistance = Mathf.Abs(weapons[i].position.x);
            }
        }
        return g;
    }

}
