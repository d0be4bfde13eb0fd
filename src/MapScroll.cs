/*
 * Snaps a vertical scroll view to one of four pages. While the user is not dragging, Update eases
 * verticalNormalizedPosition toward the target page at a rate of smooth times the frame time.
 * Ending a drag picks the nearest page, and MoveToPage sets a page directly.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class MapScroll : MonoBehaviour ,IBeginDragHandler,IEndDragHandler{

	private ScrollRect scrollRect;
	private bool isDraging;

	public float smooth = 4f;
	private float targetPosition = 1f;
	private float[] pageArray = new float[]{0,0.33333f,0.66666f,1};

	// Use this for initialization
	void Start () {
		scrollRect = GetComponent<ScrollRect>();
	}
	
	// Update is called once per frame
	void Update () {
		if(!isDraging){
			scrollRect.verticalNormalizedPosition = Mathf.Lerp(scrollRect.verticalNormalizedPosition, targetPosition, Time.deltaTime * smooth);
		}
	}

	void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
	{
		isDraging = true;
	}

	void IEndDragHandler.OnEndDrag(PointerEventData eventData)
	{
		isDraging = false;
		float posY = scrollRect.verticalNormalizedPosition;
		int index = 0;
		float offset = 1;
		for (int i = 0; i < pageArray.Length; i++)
		{
			// Example: releasing at 0.6 selects 0.66666, the closest entry.
			float distance = Mathf.Abs(pageArray[i] - posY);
			if (distance < offset)
			{
				index = i;
				offset = distance;
			}
		}
		targetPosition = pageArray[index];
	}



	public void MoveToPage(int index){
		// Index must be 0 to 3.
		targetPosition = pageArray [index];
	}
}
