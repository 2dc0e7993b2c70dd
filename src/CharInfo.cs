/*
 * Holds the character roster: the shared prefab, a gun index per character and suit/skin
 * materials, which Start rearranges into a two-dimensional table. The SetCharNSkin methods show
 * one model by activating the holder's child at the character index and giving its
 * SkinnedMeshRenderer the [suit, skin] material. The lobby variants wrap this in coroutines that
 * first wait for their target. Callers use the static instance, which Start assigns, so no call
 * works before Start has run. It also colors suit buttons and renders a snapshot of an unlocked
 * character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One entry per suit. SetSuitButtonColors reads its colors in button order.
/// </summary>
[Serializable]
public class CharColors
{
    //[0] => regular state
    //[1] => interact state
    //[2] => down state
    public Color[] colors;
}

public class CharInfo : MonoBehaviour {

    public GameObject charPrefab;
    public Gun[] gunPrefabs;
    /// <summary>
    /// Indexed by character index, used through GetGunIndex.
    /// </summary>
    public int[] gunIndexAtCharIndex;

    public int nbrSuits;
    public int nbrSkins;
    public Material[] mats;
    public Material[,] suitSkinAr;

    public static CharInfo instance;

    [Header("Suit Colors")]
    [Space]
    public int aca;
    public CharColors[] suitButtonColors;


    
    private void Start()
    {
        instance = this;

        suitSkinAr = new Material[nbrSuits, nbrSkins];

        for (int i = 0; i < nbrSuits; i++)
        {
            for (int j = 0; j < nbrSkins; j++)
            {
                // mats is read row by row: with nbrSkins 4, suit 2 and skin 1 come from mats[2 * 4
                // + 1] = mats[9]. mats therefore needs nbrSuits * nbrSkins entries.
                suitSkinAr[i, j] = mats[i*nbrSkins + j];
            }
        }
    }

    public GameObject InstantiateCharacter(Player player)
    {
        GameObject charObject = Instantiate(charPrefab, Vector3.zero, Quaternion.identity);
        SetCharNSkin(charObject, player.charIndex, player.suitIndex, player.skinIndex);
        return charObject;
    }
    public GameObject InstantiateCharacter(int index, int suitColor, int skinColor)
    {
        GameObject charObject = Instantiate(charPrefab, Vector3.zero, Quaternion.identity);
        SetCharNSkin(charObject, index, suitColor, skinColor);
        return charObject;
    }

    public void SetCharNSkin(GameObject charHolder, Player player)
    {
        Debug.Log(player.charIndex);
        // Stops at the first active child, so only one child is hidden. Any later active child
        // stays visible.
        foreach (Transform child in charHolder.transform)
        {
            if(child.gameObject.activeSelf)
            {
                child.gameObject.SetActive(false);
                break;
            }
        }

        // Child order must match character indices: child N is character N.
        charHolder.transform.GetChild(player.charIndex).gameObject.SetActive(true);
        (charHolder.transform.GetChild(player.charIndex).GetComponent<SkinnedMeshRenderer>()).material = suitSkinAr[player.suitIndex, player.skinIndex];
    }
    public void SetCharNSkin(GameObject charHolder, int index, int suitColor, int skinColor)
    {
        foreach (Transform child in charHolder.transform)
        {
            if (child.gameObject.activeSelf)
            {
                child.gameObject.SetActive(false);
                break;
            }
        }
        charHolder.transform.GetChild(index).gameObject.SetActive(true);
        (charHolder.transform.GetChild(index).GetComponent<SkinnedMeshRenderer>()).material = suitSkinAr[suitColor, skinColor];
    }



    public void SetCharNSkinLobby(Prototype.NetworkLobby.LobbyPlayer lp, int index, int suitColor, int skinColor)
    {
        StartCoroutine(SetCharNSkinC(lp, index, suitColor, skinColor));
    }
    IEnumerator SetCharNSkinC(Prototype.NetworkLobby.LobbyPlayer lp, int index, int suitColor, int skinColor)
    {
        // characterMenu may be assigned after this call, so the coroutine polls each frame and
        // dresses the model once it appears.
        while(lp.characterMenu == null)
        {
            yield return null;
        }

        foreach (Transform child in lp.characterMenu.transform)
        {
            if (child.gameObject.activeSelf)
            {
                child.gameObject.SetActive(false);
                break;
            }
        }


        lp.characterMenu.transform.GetChild(index).gameObject.SetActive(true);
        (lp.characterMenu.transform.GetChild(index).GetComponent<SkinnedMeshRenderer>()).material = suitSkinAr[suitColor, skinColor];
    }
    public void SetCharNSkinLobby(GameObject charObject, int index, int suitColor, int skinColor)
    {
        StartCoroutine(SetCharNSkinC(charObject, index, suitColor, skinColor));
    }
    IEnumerator SetCharNSkinC(GameObject charObject, int index, int suitColor, int skinColor)
    {
        while (charObject == null)
        {
            yield return null;
        }

        foreach (Transform child in charObject.transform)
        {
            if (child.gameObject.activeSelf)
            {
                child.gameObject.SetActive(false);
                break;
            }
        }


        charObject.transform.GetChild(index).gameObject.SetActive(true);
        (charObject.transform.GetChild(index).GetComponent<SkinnedMeshRenderer>()).material = suitSkinAr[suitColor, skinColor];
    }

    public int GetGunIndex(int charIndex)
    {
        return gunIndexAtCharIndex[charIndex];
    }

    public void SetSuitButtonColors(UnityEngine.UI.Button[] buttons, int index)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            // Button i gets colors[i] of the chosen suit, so that CharColors needs at least as
            // many colors as there are buttons.
            buttons[i].GetComponent<UnityEngine.UI.Image>().color = suitButtonColors[index].colors[i];
        }
    }


    public void GetUnlockedCharSnapShot(int charIndex, int suitIndex, int skinIndexLocal)
    {
        StartCoroutine(GetUnlockedCharSnapShotC(charIndex, suitIndex, skinIndexLocal));
    }
    IEnumerator GetUnlockedCharSnapShotC(int charIndex, int suitIndex, int skinIndexLocal)
    {
        GameObject character = MenuReference.instance.rewardCharacter;
        Camera cam = MenuReference.instance.rewardCam;
        SetCharNSkin(character, charIndex, suitIndex, skinIndexLocal);
        character.SetActive(true);
        // Waiting one frame lets the activated model appear before the reward camera renders it
        // once by hand. Another frame passes before the model is hidden again.
        yield return null;
        cam.Render();
        yield return null;
        character.SetActive(false);
    }
}
