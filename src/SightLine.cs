/*
 * Animates a sight line by revealing this object's children one by one. Awake collects and hides
 * all the children. Each enable restarts a coroutine that turns on one more child every 0.05 s;
 * once all are shown it holds for 0.5 s, hides them all, waits another 0.5 s and starts over.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SightLine : MonoBehaviour
{
    private GameObject[] tracks;
    private Coroutine playSightLine;

    private void Awake()
    {
        tracks = new GameObject[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            tracks[i] = transform.GetChild(i).gameObject;
            tracks[i].SetActive(false);
        }
    }

    private void OnEnable()
    {
        // Disabling the component alone does not stop the loop started at the last enable.
        if (playSightLine != null) StopCoroutine(playSightLine);
        playSightLine = StartCoroutine(PlaySightLine(0.05f));
    }

    private void Update()
    {
        
    }

    private IEnumerator PlaySightLine(float interval)
    {
        int curIndex = 0;
        
        while (true)
        {
            yield return new WaitForSeconds(interval);

            // With 10 children the reveal takes about 0.5 s before this reset. tracks must hold at
            // least one child, because index 0 is shown right after the reset.
            if (curIndex>=tracks.Length)
            {
                yield return new WaitForSeconds(0.5f);
                for (int i = 0; i < tracks.Length; i++)
                {
                    tracks[i].SetActive(false);
                }

                curIndex = 0;
                yield return new WaitForSeconds(0.5f);
            }

            tracks[curIndex].gameObject.SetActive(true);
            curIndex++;
        }
    }
}
