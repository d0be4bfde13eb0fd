/*
 * Floating pickup label: SetContent sets its scale, writes "X" plus the count and picks one of
 * three sprites by id. Start then tweens the scale to 1 over scaleT, raises the label by height
 * over moveT and destroys it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GetPropTips : MonoBehaviour
{
    [SerializeField]
    Sprite red, yellow, green;

    [SerializeField]
    Text mText;
    [SerializeField]
    Image mImage;

    [SerializeField]
    float scaleT = 1;


    [SerializeField]
    float height = 100f;
    [SerializeField]
    float moveT = 2;

    public void SetContent(int id, int num, float scale)
    {
        transform.localScale = Vector3.one * scale;
        mText.text = "X" + num;
        switch (id)
        {
            case 0:
                mImage.sprite = red;
                break;
            case 1:
                mImage.sprite = yellow;
                break;
            case 2:
                mImage.sprite = green;
                break;
            // Ids other than 0, 1 and 2 keep the sprite already on the image.
            default:
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
        playAnima();
    }

    void playAnima()
    {
        var sequence = DOTween.Sequence();
        // The Y target is computed when the sequence is built, so the label rises height units
        // above where it started.
        sequence.Append(transform.DOScale(1, scaleT)).Append(transform.DOLocalMoveY(transform.localPosition.y + height, moveT))
            .AppendCallback(() =>
            {
                GameObject.Destroy(gameObject);
            });
    }
}
