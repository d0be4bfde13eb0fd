/*
 * Base class for panels that subclasses hide and show.
 */
using UnityEngine;

public  abstract class ITogglePanel : MonoBehaviour {

	public abstract void Hide ();
	public  abstract void Show ();
}
