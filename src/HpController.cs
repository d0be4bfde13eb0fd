using UnityEngine;

public class HpController : MonoBehaviour {

	private SpriteRenderer spriteRenderer;
	private Material HpMat;

	/// <summary>
	/// The slider clamps the value in the Inspector only; script writes are not clamped.
	/// </summary>
	[Range(0.0f, 1.0f)]
	public float FillAmout;

	// Use this for initialization
	void Start () {
		// Reading material gives this renderer its own instance, so setting _Range does not change
		// other bars sharing the asset.
		spriteRenderer = GetComponent<SpriteRenderer> ();
		HpMat = spriteRenderer.material;

	}
	
	// Update is called once per frame
	void Update () {
		// Pushed every frame so edits to FillAmout show up immediately.
		HpMat.SetFloat ("_Range", FillAmout);
	}
}
