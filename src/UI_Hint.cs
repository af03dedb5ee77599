using System.Collections;
using UnityEngine;

/// <summary>
/// The hint menu: three tabs, the hint, the answer and the second hint, each with its label.
/// </summary>
public class UI_Hint : MonoBehaviour {

	public GameObject obj;
	public GameObject[] tabs;
	public UILabel[] hint_labels;
	/// <summary>Set once the labels are laid out, on the menu's first opening.</summary>
	public bool[] OnceMolding { get; set; } = new bool[1];

	public void SetHintText(string hint, string answer, string hint2) {
		hint_labels[0].text = hint;
		hint_labels[1].text = answer;
		hint_labels[2].text = hint2;
	}

	/// <summary>
	/// Once the opened labels are built, a frame later, turns the "\n" written in the hint files into
	/// line breaks.
	/// </summary>
	public IEnumerator HintLabelMolding() {
		yield return null;
		for (int i = 0; i < hint_labels.Length; i++) {
			hint_labels[i].text = hint_labels[i].text.Replace("\\n", "\n");
		}
	}

	public void TabChange(int num) {
		for (int i = 0; i < tabs.Length; i++) {
			tabs[i].SetActive(i == num);
		}
	}
}
