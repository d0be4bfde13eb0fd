using UnityEngine;

/// <summary>
/// 战斗流程：关卡开始、回合、发射与回收、胜负
/// </summary>
public class TestGameManager : MonoBehaviour
{
    public static TestGameManager instance;

    public float globalMobScale = 1f;
    public float mobSpeedMultiply = 1f;

    [HideInInspector]
    public int CurrentCombo;

    public LevelData currentLevelData;
    public LevelResult currentLevelResult;

    public object CurMode
    {
        get { throw new System.NotImplementedException("issue 9"); }
    }

    public void SetInteractable(bool interactable) { throw new System.NotImplementedException("issue 9"); }
    public void startNextRound() { throw new System.NotImplementedException("issue 9"); }
    public void saveInitPosRot(Transform ball) { throw new System.NotImplementedException("issue 9"); }
    public void AutoCancel() { throw new System.NotImplementedException("issue 9"); }
    public void CreateEnergyParticle(Vector3 from, Transform to) { throw new System.NotImplementedException("issue 9"); }
    public void switchToNormalMode() { throw new System.NotImplementedException("issue 10"); }
    public void switchToSuperMode() { throw new System.NotImplementedException("issue 10"); }
    public void switchToSkillMode(int skillIndex) { throw new System.NotImplementedException("issue 10"); }
    public bool IsDaimondEnoughToRevive() { throw new System.NotImplementedException("issue 11"); }
    public void ConfirmRevive() { throw new System.NotImplementedException("issue 11"); }
    public void Revive(int hp) { throw new System.NotImplementedException("issue 11"); }
}
