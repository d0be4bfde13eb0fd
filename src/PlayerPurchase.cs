/*
 * Spends diamonds on an item, or sends the player to the diamond store when the balance is short,
 * and shows award details.
 */
using UnityEngine;
using UnityEngine.Events;

public static class PlayerPurchase {
	static bool addProperty;
	public static bool AddProperty{
		get{ 
			return addProperty;
		}
		set{ 
			addProperty = value;
		}
	}

	/// <summary>
	/// 购买路线
	/// "数额不足"->"发出提示"->"钻石商店"->"支付"->"商品发放"(1)
	///                               -购买的钻石不足-"钻石商店"->钻石补充-"退回(1)"
	/// "检查足够"->"发放"（2）
	/// </summary>
	/// <param name="playerDiamonds"></param>
	/// <param name="price"></param>
	/// <param name="action"></param>
	public static void purchaseCheck(ref int playerDiamonds, int price, UnityAction deliveryGoods, UnityAction goStoreExtraAction = null, UnityAction extraAction = null) {
        // A price equal to the balance is affordable; for example, 50 diamonds and a price of 50
        // leave 0.
        if (price > playerDiamonds) {
            if (goStoreExtraAction != null)
                goStoreExtraAction();
			//"钻石商店" 道具界面 需要钻石
			GameUIController.Instance.ClosePanel();
			GameUIController.Instance.BackToMainMenu();
			GameUIController.Instance.GotoDiamondStore();
		} else {
			//通知"加钻石UI"更新
			//"发放提示UI"
            if (extraAction != null)
                extraAction();
			// The subtraction goes through the ref parameter, so the caller's variable is already
			// lower when deliveryGoods runs and when SaveAll stores it.
			playerDiamonds -= price;
			//"购买的物品"发放
			deliveryGoods();

			GameContext.Instance.SaveAll ();

			//刷新UI
			GameUIController.Instance.RefreshUserInfo();
		}
	}
	
	public static void ShowDetail(AwardsForPlayer awardsForPlayer) {
        // Finds the display even if it is inactive, activates it, fills it with the awards, and
        // refreshes user info when its full-screen click fires.
        var display = GameUITool.FindObjectInScene<PlayerGetAssetDisplay>();
        display.SetTextDisplay(0);
        display.SetActive()
            .SetAwardsContent(awardsForPlayer)
            .SetContentsImageInfo()
            .FullScreenClick.AddListener (() => {
            GameUIController.Instance.RefreshUserInfo(); //刷新
        });

    }




}
