/*
 * Handles the watch-an-ad-to-revive button. On Android it plays the revive ad when one is ready
 * and otherwise shows tip 4. In the editor it grants the revive reward straight away, and on other
 * platforms a click does nothing. CanWatch, PlayAd and PayRwd are virtual and can be overridden.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResurrectADctr : MonoBehaviour {

    [SerializeField]
    protected Button mBtn; //当前的按钮
    [SerializeField]
    protected ButtonSpriteCtr mButtonSpriteCtr;
    [SerializeField]
    protected BreathAnimation breathAnima;
    //初始化
    public virtual void Init()
    {

    }
    //点击广告按钮
    public void ClickAdBtn()
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            if (CanWatch())
            {
                PlayAd();

                // After the ad starts, the button switches to its other sprite, returns to unit
                // scale and stops its breathing animation.
                mButtonSpriteCtr.SetSprite(false);
                mBtn.transform.localScale = Vector3.one;
                breathAnima.StopBreath();
            }
            else
            {
                GamePopOutTips.Instance.CreatTip(4);
            }
           

        }
        else if (Application.isEditor)
        {
            PayRwd();

            mButtonSpriteCtr.SetSprite(false);
            mBtn.transform.localScale = Vector3.one;

            breathAnima.StopBreath();

        }

    }

    //是否可以看广告
    protected virtual bool CanWatch()
    {
        return GameContext.Instance.admgr.IsReviveAdReady();
    }
    //播放广告
    protected virtual void PlayAd()
    {
        //关闭复活
        GameContext.Instance.admgr.SubscribeReviveAd();
       
         // Looks up the revive window at call time and closes it; this throws if no
         // ResurrectGameObjCtr exists in the scene.
         ResurrectGameObjCtr  resurrectGameObjCtr = FindObjectOfType<ResurrectGameObjCtr>();
       
        resurrectGameObjCtr.Close();
    }
    //奖励
    protected virtual void PayRwd()
    {
        AdMgr.PayRevive();

        ResurrectGameObjCtr resurrectGameObjCtr = FindObjectOfType<ResurrectGameObjCtr>();

        resurrectGameObjCtr.Close();
    }


}
