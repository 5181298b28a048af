/*
 * Each GUI pass draws an empty, zero-size text field far off screen, named after this object's
 * hash code.
 */
using UnityEngine;

public class ConsoleNamedKeyBugFix : MonoBehaviour
{
	void OnGUI()
	{
		string name = this.gameObject.GetHashCode().ToString();
		GUI.SetNextControlName(name);
		Rect r = new Rect(-9999, -9999, 0.0F, 0.0F);
		GUI.TextField(r, string.Empty, 0);
	}
}
