/*
 * On Start, selects this object if nothing active is selected. When the configured key arrives,
 * moves the selection to onSelectObj.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class XUIButtonKey : MonoBehaviour
{
	public bool startsSelected;
	public XUIButtonKey onSelectObj;
	public KeyCode onKey = KeyCode.Tab;
	
	void Start ()
	{
		if (startsSelected)
		{
			if (NGUICamera.selectedObject == null || !(NGUICamera.selectedObject.active))
				NGUICamera.selectedObject = gameObject;
		}
	}
	void OnKey (KeyCode key)
	{
		if (enabled && gameObject.active && key == onKey && onSelectObj != null)
			NGUICamera.selectedObject = onSelectObj.gameObject;
	}
}
