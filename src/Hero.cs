/*
 * Moves the hero horizontally to a target x in 30 equal per-frame steps, keeping y and z, and
 * plays idle at the start and end. Example: going from x 0 to 3 adds 0.1 per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hero : MonoBehaviour
{

    #region 各状态控制
    public HeroSpineController animationController;
    #endregion


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    

    public void MoveToPosition(Vector3 pos)
    {
        StartCoroutine(moveToPosition(pos));
    }

    IEnumerator moveToPosition(Vector3 pos)
    {
        int frame = 30;
        animationController.playIdle();
        float deltax = (pos.x - transform.position.x) / frame;
        for (int i = 0; i < frame; i++)
        {
            transform.position += Vector3.right * deltax;
            yield return null;
        }
        animationController.playIdle();
    }
}
