/*
 * Types tutorial sentences one at a time into the Text on the same object. AddDialogueContent
 * enqueues sentences, each ShowNextContent dequeues one and restarts typing, and
 * CleanDialogueCache stops typing and empties the queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 教程文字逐字打出
/// </summary>
public class TextTyperCtr : MonoBehaviour
{
    //每个字出现的间隔
    public float charInterval = 0.05f;

    //等待打出的句子
    private Queue<string> contents = new Queue<string>();

    public void CleanDialogueCache()
    {
        StopAllCoroutines();
        contents.Clear();
    }

    public void AddDialogueContent(params string[] contents)
    {
        for (int i = 0; i < contents.Length; i++)
        {
            this.contents.Enqueue(contents[i]);
        }
    }

    /// <summary>
    /// 打出下一句，打完后调用UIActions.PrintingFinished（调用一次后清空）
    /// </summary>
    public void ShowNextContent()
    {
        if (contents.Count == 0)
        {
            return;
        }
        // Stopping first cuts off a sentence still being typed, so the next one replaces it at
        // once.
        StopAllCoroutines();
        StartCoroutine(Print(contents.Dequeue()));
    }

    IEnumerator Print(string content)
    {
        Text text = GetComponent<Text>();
        // Shows prefixes of growing length: "Hi" shows "H" and then "Hi", each held for
        // charInterval seconds. An empty string types nothing but still fires the callback.
        for (int i = 1; i <= content.Length; i++)
        {
            text.text = content.Substring(0, i);
            yield return new WaitForSeconds(charInterval);
        }
        if (UIActions.PrintingFinished != null)
        {
            // The slot is cleared before the call, so a handler may set a new callback for the
            // next sentence.
            System.Action finished = UIActions.PrintingFinished;
            UIActions.PrintingFinished = null;
            finished();
        }
    }
}
