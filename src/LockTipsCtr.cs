using PRILENORBulletJam;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one check mark for each RoleCtr condition that has been passed.
/// </summary>
public class LockTipsCtr : MonoBehaviour
{
    public GameObject check1Obj;
    public GameObject check2Obj;
    public Text textLevel;
    public Text textStar;
    [SerializeField] private RoleCtr roleCtr;

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void Init()
    {
        // State is read once in Start; later changes in roleCtr do not show until this object
        // starts again.
        SetTipsState(roleCtr.LevelCheckPassed, roleCtr.StarCheckPassed);
    }

    private void SetTipsState(bool check1, bool check2)
    {
        check1Obj.SetActive(check1);
        check2Obj.SetActive(check2);
    }

    private void SetProgress(string textLV, string textStar)
    {
    }
}
