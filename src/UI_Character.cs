using UnityEngine;

/// <summary>
/// The speaker's name label and the character portraits at the left, center and right of the text.
/// </summary>
public class UI_Character : MonoBehaviour {

	public UILabel name_labels;
	public UI2DSprite[] portraits;        // 0 left, 1 center, 2 right
	public Color[] chara_colors;          // text colour per SelectCharacter; white past the end

	static readonly string[] chara_names = {
		"ぞう太", "ぞう太ママ", "ハナ", "うさみ", "クマキチ", "雪だるま", "ましろ",
		"コン", "バタアシ", "サンタ", "トナカイ", "タコ美", "ルカ", "ハムスケ", string.Empty,
	};
	static readonly string[] positions = { "left", "center", "right" };
	SelectCharacter[] shown = new SelectCharacter[positions.Length];

	public string CharacterName(SelectCharacter chara) {
		return chara_names[(int)chara];
	}

	public Color GetCharacterColor(SelectCharacter chara) {
		return (int)chara < chara_colors.Length ? chara_colors[(int)chara] : Color.white;
	}

	/// <summary>
	/// Shows the character at "Left", "Center" or "Right". "None" keeps the portraits as they are,
	/// and "TextOnly" shows none.
	/// </summary>
	public void CharacterShow(SelectCharacter chara, string pos) {
		int num = System.Array.IndexOf(positions, pos.ToLower());
		if (num == -1) return;
		shown[num] = chara;
		portraits[num].gameObject.SetActive(true);
	}

	/// <summary>
	/// Hides the portrait at "left", "center" or "right", or all of them with "all".
	/// </summary>
	public void CharacterHide(string pos) {
		for (int i = 0; i < positions.Length; i++) {
			if (pos == "all" || pos == positions[i]) portraits[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Sets the face on the shown portrait of the character.
	/// </summary>
	public void CharacterFace(SelectCharacter chara, Sprite face) {
		for (int i = 0; i < positions.Length; i++) {
			if (shown[i] == chara && portraits[i].gameObject.activeSelf) portraits[i].sprite2D = face;
		}
	}
}
