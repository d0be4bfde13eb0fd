/*
 * Static UI helpers built on DOTween and Unity UI: flying, scaling and number-rolling tweens, bulk
 * activation, coordinate conversion from a camera canvas to an overlay canvas, and lookups that
 * include inactive objects. MoreFlyingGameobject is the only instance method; it starts the
 * FlyOneByOne coroutine, so it has to be called on an active component. OpenLose chains
 * BeforeFightingUI's end sequence to the lose panel whose PanelID is 0.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUITool : MonoBehaviour {
    private readonly float AspectFactor = 3.2f;//参考分辨率 / 实际分辨率的倍数

    /// <summary>
    /// Moves image to target's position and scales it to 0.5 at the same time over 0.5 s, with
    /// OutCubic easing on the whole sequence, then runs action.
    /// </summary>
    public static void FlyToTarget(Transform image, Transform target, System.Action action) {
        var sequence = DOTween.Sequence();
        sequence.Append(image.transform.DOMove(target.transform.position, 0.5f))
        .Join(image.transform.DOScale(0.5f, 0.5f))
        .SetEase(Ease.OutCubic)
        .OnComplete(() => {
            action();
        });
    }

    public static void SetActive(bool active, params GameObject[] gameObjects) {
        for (int i = 0; i < gameObjects.Length; i++) {
            // Null entries are skipped, so callers can pass optional objects such as unassigned
            // buttons.
            if (gameObjects[i] == null) {
                continue;
            }
            gameObjects[i].SetActive(active);
        }
    }
    public static Vector2 WorldPoint2ScreenPoint(Transform transform) {
        return RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position);
    }

    public static void Log(string str) {
        Debug.Log("<color=Cyan>" + str + "</color>");
    }
    public static Vector2 ScreenSpaceCam2ScreenSpaceOverlay(Transform ui, Camera cam, RectTransform yoursRectInOverlayCanvas) {
        // The element's own world position, wherever its parent stands.
        Vector3 worldPosition = ui.position;
        // The element is projected through the camera canvas's camera into screen pixels, then
        // those pixels are mapped into the local space of the overlay rect; the null camera on the
        // next call marks that rect's canvas as Screen Space Overlay.
        Vector2 screenPosition = RectTransformUtility.WorldToScreenPoint(cam, worldPosition);

        var yourNewPositionInTheOverlayCanvas = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(yoursRectInOverlayCanvas, screenPosition, null, out yourNewPositionInTheOverlayCanvas);

        return yourNewPositionInTheOverlayCanvas;
    }
    /// <summary>
    /// 设置位置以及大小
    /// </summary>
    /// <param name="rect"></param>
    /// <param name="pos"></param>
    /// <param name="size"></param>
    internal static void SetRectPosAndSize(GameObject rect, Vector2 pos, Vector2 size) {
        rect.transform.localPosition = pos;

        // A zero size means keep the current sizeDelta and change only the position.
        if (size == Vector2.zero) {
            return;
        }
        rect.GetComponent<RectTransform>().sizeDelta = size;
    }

    /// <summary>
    /// 特定标识的GameObject
    /// </summary>
    /// <param name="Name"></param>
    /// <returns></returns>
    public static Transform Find(GameObjectIdentifier.IDName Name) {
        // The true argument includes inactive children; the first match in hierarchy order is
        // returned, and null if none match.
        GameObjectIdentifier[] gameObjectIdentifiers = CanvasRoot.Instance.GetComponentsInChildren<GameObjectIdentifier>(true);
        Transform found = null;
        foreach (var item in gameObjectIdentifiers) {
            if (item.m_name == Name) {
                found = item.transform;
                break;
            }
        }
        return found;
    }
    /// <summary>
    /// 打开失败界面
    /// </summary>
    public static void OpenLose() {
        var FightHandle = Object.FindObjectOfType<BeforeFightingUI>();

        FightHandle.ShowGameEnd(
        () => {
            WinLosePaneCallBack losePane = null;
            var allPane = Resources.FindObjectsOfTypeAll<WinLosePaneCallBack>();

            // FindObjectsOfTypeAll includes inactive panels; the loop has no break, so the last
            // pane with PanelID 0 is the one opened.
            foreach (var pane in allPane) {
                if (pane.PanelID == 0) {
                    losePane = pane;
                }
            }
            losePane.OpenLose().PopOutObjects();
        });
    }
    /// <summary>
    /// 查找场景种的物体包括隐藏的
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T[] FindObjectsInScene<T>() where T : MonoBehaviour {
        var TypeList = new System.Collections.Generic.List<T>();
        // FindObjectsOfTypeAll also returns inactive objects and loaded assets such as prefabs,
        // and this method keeps all of them.
        var resources = Resources.FindObjectsOfTypeAll<T>();

        foreach (var item in resources) {
            TypeList.Add(item);
        }
        return TypeList.ToArray();
    }

    /// <summary>
    /// 查找场景种的物体包括隐藏的
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T FindObjectInScene<T>() where T : MonoBehaviour {
        var TypeList = new System.Collections.Generic.List<T>();
        var resources = Resources.FindObjectsOfTypeAll<T>();

        foreach (var item in resources) {
            Scene scene = item.gameObject.scene;
            // Objects whose scene has no root objects, as with assets outside a loaded scene, are
            // skipped; if nothing is left, TypeList[0] throws.
            if (scene.rootCount == 0) {
                continue;
            }
            TypeList.Add(item);
        }
        return TypeList[0];
    }

    /// <summary>
    /// 做数字的数值滚动效果
    /// </summary>
    /// <param name="text"></param>
    /// <param name="endValue"></param>
    public static void RollingNumber(Text text, int endValue) {

        // Text containing a slash, such as "3/5", restarts the roll from 0; other non-numeric text
        // makes int.Parse throw.
        if (text.text.Contains("/") || text.text == null) {
            text.text = "0";
        }
        int textV = int.Parse(text.text);

        // The target is clamped to 0..999999; for example, text "120" with endValue 1500000 rolls
        // from 120 up to 999999 in 0.5 s, writing each intermediate integer.
        DOTween.To(() => textV, x => textV = x, Mathf.Clamp(endValue, 0, 999999), 0.5f)
        .OnUpdate(() => {
            text.text = textV.ToString();
        });
    }

    /// <summary>
    /// 生成飞舞一些游戏物体,逐个轮流飞
    /// </summary>
    /// <param name="obj">竞飞舞的物体</param>
    /// <param name="startPos">开始位置</param>
    /// <param name="num">飞几个</param>
    /// <param name="target">目标位置</param>
    /// <param name="time">飞行耗时</param>
    protected void MoreFlyingGameobject(GameObject obj, Vector3 startPos, int num, Vector3 target, float time, int assetType = 21, bool isSingleImage = false) {
        System.Collections.Generic.Queue<GameObject> flying = new System.Collections.Generic.Queue<GameObject>();
        if (!isSingleImage) {
            for (int i = 0; i < num; i++) {
                var flyer = Object.Instantiate(obj, GameObject.Find("Canvas").transform);
                flyer.transform.SetAsLastSibling();
                // Copies of the non-single-image prefab hide their grandchild at child path 0/0
                // before flying.
                flyer.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                flyer.transform.position = startPos;
                flyer.gameObject.SetActive(true);
                flying.Enqueue(flyer);
            }
        }
        else {
            for (int i = 0; i < num; i++) {
                var flyer = Object.Instantiate(obj, GameObject.Find("Canvas").transform);
                flyer.transform.SetAsLastSibling();
                flyer.transform.position = startPos;
                flyer.gameObject.SetActive(true);
                flying.Enqueue(flyer);
            }
        }
        StartCoroutine(FlyOneByOne(flying, 0.3f, target, time, assetType));
    }

    /// <summary>
    /// Copies leave in creation order, one every 0.06 s; each copy's OnComplete captures its own
    /// item, plays sound assetType on arrival and destroys that copy.
    /// </summary>
    System.Collections.IEnumerator FlyOneByOne(System.Collections.Generic.Queue<GameObject> flying, float intervalTime, Vector3 target, float time, int assetType) {
        while (flying.Count > 0) {
            var item = flying.Dequeue();
            var move_scale = DG.Tweening.DOTween.Sequence();

            move_scale.Append(item.transform.DOMove(target, time))
                .OnComplete(() => {
                    AudioManager.Instance.Play(assetType);
                    GameObject.Destroy(item);
                });
            yield return new WaitForSeconds(0.06f);
        }
    }

}
