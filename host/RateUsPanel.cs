// The rate-us window of the main menu (RateUsCtr): its backdrop and its contents (child 0 and 1,
// as Awake takes them) with the rate and not-now buttons bound as in the inspector.
using UnityEngine;

namespace Host
{
    public static class RateUsPanel
    {
        public static RateUsCtr Build(GameObject parent)
        {
            var go = Scenes.Child(parent, "RateUsPanel");
            var rate = go.AddComponent<RateUsCtr>();
            var mask = Scenes.Child(go, "BlackMask");
            mask.AddComponent<UnityEngine.UI.Image>();
            mask.SetActive(false);
            var contents = Scenes.UI(go, "contents");
            Popups.Label(contents, "title", "RateUs");
            Popups.Button(contents, "rateUsConfirm", "RateUs").onClick.AddListener(rate.RateUs);
            Popups.Button(contents, "notRate", "No").onClick.AddListener(rate.NotRate);
            contents.SetActive(false);
            return rate;
        }
    }
}
