using UnityEngine;

/// <summary>
/// Shows one sprite name of its list on the NGUI sprite of its object.
/// </summary>
public class UI_SpriteController : MonoBehaviour {
	public string[] sprite_names;

	public void ChangeNum(int num) {
		GetComponent<UISprite>().spriteName = sprite_names[num];
	}
}
