// Stand-in for the Unity engine: the mouse messages to the collider under the mouse, each frame before Update.
// Not Unity's code.
namespace UnityEngine
{
	public static partial class Engine
	{
		static GameObject s_MouseOver, s_MouseDown;

		/// <summary>The object of the first collider on Camera.main's ray through Input.mousePosition: a press of button 0
		/// sends it OnMouseDown, a release sends OnMouseUp to the object pressed; then OnMouseExit to the object the mouse
		/// left, OnMouseEnter to the one it reached, and OnMouseOver while it is over one.</summary>
		static partial void MousePass()
		{
			Camera cam = Camera.main;
			GameObject hit = cam && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit info, cam.farClipPlane) ? info.collider.gameObject : null;
			if (Input.GetMouseButtonDown(0)) { if (hit) { s_MouseDown = hit; hit.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver); } }
			else if (Input.GetMouseButtonUp(0))
			{
				if (s_MouseDown) s_MouseDown.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
				s_MouseDown = null;
			}
			if (hit != s_MouseOver && s_MouseOver) s_MouseOver.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
			if (hit && hit != s_MouseOver) hit.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
			if (hit) hit.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
			s_MouseOver = hit;
		}
	}
}
