/*
 * Drives a six-ball volley. Start lays the balls out in a row from startTran. Fire launches them
 * one by one in a randomly chosen order through a coroutine. Update resets the row once every ball
 * has gone inactive. isOn blocks a second Fire until that reset, while isFiring stops Update from
 * resetting while the coroutine is still releasing balls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdSkill : MonoBehaviour
{
    /// <summary>
    /// isOn covers the whole cast until Reset; isFiring covers only the launching coroutine.
    /// </summary>
    bool isOn;
    bool isFiring;
    public GameObject adSkillBallPrefab;

    GameObject[] balls;
    public Transform startTran;
    public const int BallNum = 6;
    /// <summary>
    /// Horizontal spacing: ball i sits i * 0.75 to the right of startTran, so the sixth ball is
    /// 3.75 away.
    /// </summary>
    float padding = 0.75f;


    /// <summary>
    /// Firing orders. Each array must hold every index from 0 to BallNum - 1, because _Fire reaches
    /// the balls through it.
    /// </summary>
    static List<int[]> indexArrays;
    static AdSkill()
    {
        indexArrays = new List<int[]>();
        int[] leftToRight = { 0, 1, 2, 3, 4, 5 };
        int[] rightToLeft = { 5, 4, 3, 2, 1, 0 };
        indexArrays.Add(leftToRight);
        indexArrays.Add(rightToLeft);
    }

    public void Init()
    {
        // Reset reads balls.Length, so the array has to exist before Reset runs.
        balls = new GameObject[BallNum];
        Reset();
    }

    public void Reset()
    {
        isOn = false;
        // Every call instantiates BallNum new balls in place of the previous ones, which are
        // destroyed.
        for (int i = 0; i < balls.Length; i++)
        {
            Destroy(balls[i]);
            balls[i] = Instantiate(adSkillBallPrefab);
            Vector3 newPos = startTran.position + new Vector3(i * padding, 0, 0);
            balls[i].transform.position = newPos;
            balls[i].SetActive(false);
        }
    }

    public void Fire()
    {
        if (isOn)
        {
            Debug.Log("AdSkill is casting, canceled");
            return;
        }
        isOn = true;
        isFiring = true;
        DisableInteract();
        StartCoroutine(_Fire());
    }
    IEnumerator _Fire()
    {
        yield return new WaitForSeconds(0.5f);
        // Integer Random.Range excludes the maximum, so this picks order 0 or 1 with equal chance.
        int[] sequence = indexArrays[Random.Range(0, indexArrays.Count)];
        for (int i = 0; i < balls.Length; i++)
        {
            balls[sequence[i]].SetActive(true);
            balls[sequence[i]].GetComponent<AdSkillBullet>().Shoot();
            // With the 0.5 s lead and 0.07 s between balls, the sixth ball leaves at 0.5 + 5 *
            // 0.07 = 0.85 s after Fire.
            yield return new WaitForSeconds(0.07f);
        }
        isFiring = false;

    }

    public void DisableInteract()
    {

    }

    public void EnableInteract()
    {

    }

    public void Finish()
    {
        EnableInteract();
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        // for test
        if (Input.GetKeyUp(KeyCode.S))
        {
            Fire();
        }

        // reset once every ball is shot and gone
        if (isOn && !isFiring)
        {
            int activeBallCount = 0;
            for (int i = 0; i < balls.Length; i++)
            {
                // Balls switch themselves off on a Brick hit or two seconds after Shoot, so this
                // count reaches zero within about two seconds of the last launch.
                if (balls[i].activeInHierarchy)
                {
                    activeBallCount++;
                }
            }
            if (activeBallCount == 0)
            {
                Reset();
            }

        }


    }

    /// <summary>
    /// Fills a list with 0 to size - 1, then swaps each position with a position drawn from the
    /// whole list by a new System.Random.
    /// </summary>
    public static List<int> Shuffle(int size)
    {
        List<int> sequence = new List<int>(size);
        int index;
        for (index = 0; index < size; index++)
        {
            sequence.Insert(index, index);
        }

        System.Random rng = new System.Random();
        for (index = 0; index < sequence.Count; index++)
        {
            int swapIndex = rng.Next(0, sequence.Count);
            int temp = sequence[index];
            sequence[index] = sequence[swapIndex];
            sequence[swapIndex] = temp;
        }

        return sequence;
    }




}
