using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AchievementItemImageCtr : MonoBehaviour
{
    public Sprite[] sprites;


    private Image image;

    public Transform parent;

    // Use this for initialization
    void Awake()
    {
        image = GetComponent<Image>();
    }

    void Start()
    {
        // Row image uses sprites[siblingIndex - 1], so index 3 shows sprites[2]; parent must not
        // be first child.
        image.sprite = sprites[parent.GetSiblingIndex() - 1];

        image.SetNativeSize();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
