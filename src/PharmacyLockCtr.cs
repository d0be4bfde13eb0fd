/*
 * Overlays a potion slot while it is locked. Clicking the chain shows a lock tip chosen by the
 * parent slot's ID. When the open-lock animation finishes, it asks the manager to open that slot's
 * description and sets the slot to Unlock, passing the potion unit as the gift value.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class PharmacyLockCtr : MonoBehaviour {
    [SpineAnimation]
    public string OpenLockAnime;
    private SkeletonGraphic m_skeletonGraphic;
    [SerializeField] private PharmacyCtr pharmacyCtr;
    private Button button;
    private void Awake()
    {
        m_skeletonGraphic = GetComponent<SkeletonGraphic>();
        // The Button is added at runtime so that the chain image itself receives clicks.
        button = gameObject.AddComponent<Button>();
    }
    private void Start()
    {
        int id = GetComponentInParent<PharmacyCtr>().ID;

        button.onClick.AddListener(() =>
        {
            // ID 0, 1 and 2 show the lucky, attack and magic lock tips, and any other ID shows
            // nothing.
            switch (id)
            {
                case 0:
                    GamePopOutTips.Instance.CreatTip((int)eNotice.DrinkLuckyHasLock);
                    break;
                case 1:
                    GamePopOutTips.Instance.CreatTip((int)eNotice.DrinkAttackHasLock);
                    break;
                case 2:
                    GamePopOutTips.Instance.CreatTip((int)eNotice.DrinkMagicHasLock);
                    break;
            }
        });


        // Complete fires whenever any animation finishes on this skeleton, not only OpenLockAnime.
        m_skeletonGraphic.AnimationState.Complete += (trackEntry =>
        {
            Debug.Log("开锁动画播放完毕");
            pharmacyCtr.getPharmacyManager().openProDesc(pharmacyCtr.ID);
            pharmacyCtr.setState(PharmacyCtr.PharmacyState.Unlock, pharmacyCtr.getUnit(pharmacyCtr));
        });
    }

    public void PlayOpenLock()
    {
        m_skeletonGraphic.AnimationState.SetAnimation(0,OpenLockAnime,false);
    }
}
