using UnityEngine;

public class TweenDelegateItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// This destroys the whole GameObject, and Unity removes it at the end of the current frame.
	/// </summary>
	public void TonDestroy()
	{
		Destroy (gameObject);
	}

}
