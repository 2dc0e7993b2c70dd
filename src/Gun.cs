/*
 * Moves the bullet along a line between two markers, eases a camera holder between an upper and a
 * side view, and triggers smoke and sounds. Callers drive the bullet with a ratio and choose the
 * view with a flag.
 */
using System.Collections;
using UnityEngine;

public class Gun : MonoBehaviour
{
    public Chamber chamber;

    public Transform startBulletPos;
    public Transform endBulletPos;
    public GameObject bullet;

    public Transform camViewUp;
    public Transform camViewSide;
    public float viewChangeLenght;
    float viewChangeLenghtInverse;

    public ParticleSystem fireSmoke;

    public AudioSource audioSourceObject;
    AudioSource[] allAudio;

    private void Start()
    {
        // The inverse is cached once so each frame of the view change multiplies instead of
        // divides.
        viewChangeLenghtInverse = 1 / viewChangeLenght;
        // PlayAudio indexes into this array in the order GetComponents returns the sources.
        allAudio = audioSourceObject.GetComponents<AudioSource>();
    }

    public void UpdateBulletPosition(float ratio)
    {
        // Vector3.Lerp clamps the ratio, so 0.5 puts the bullet halfway and values past 1 stay at
        // endBulletPos.
        bullet.transform.position = Vector3.Lerp(startBulletPos.position, endBulletPos.position, ratio);
    }


    public void ChamgeView(Transform camHolder, bool toSide)
    {
        StartCoroutine(ViewToSide(camHolder, toSide));
    }

    IEnumerator ViewToSide(Transform camHolder, bool toSide)
    {
        float time = 0f;
        float perc = 0;
        Transform currentView;
        Transform newView;

        if (toSide)
        {
            currentView = camViewUp;
            newView = camViewSide;
        }
        else
        {
            currentView = camViewSide;
            newView = camViewUp;
        }
        // No pose is set after the loop, so the last one applied uses the last time below
        // viewChangeLenght.
        while (time < viewChangeLenght)
        {
            perc = Easing.Quadratic.InOut(time * viewChangeLenghtInverse);
            camHolder.position = Vector3.Lerp(currentView.position, newView.position, perc);
            camHolder.rotation = Quaternion.Slerp(currentView.rotation, newView.rotation, perc);

            time += Time.deltaTime;
            yield return null;
        }

    }

    public void StartShootAnim()
    {
        fireSmoke.Play();
    }

    public void PlayAudio(int index)
    {
        allAudio[index].Play();
    }
}
