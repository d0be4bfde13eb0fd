/*
 * A singleton that, once from Start via Init, shows the finishiNow object only when the prime
 * tutorial is not running.
 */
using UnityEngine;

public class AdCtr : SolbeLor.Singleton<AdCtr>
{
    public GameObject finishiNow;

    public bool IsShowGetCoin
    {
        get { return !TutorialManager.Instance.IsPrimeTutorial; }
    }

    public bool IsShowFinishiNow
    {
        get { return !TutorialManager.Instance.IsPrimeTutorial; }
    }
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init()
    {
        finishiNow.SetActive(IsShowFinishiNow);
    }
}
