using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the widget on its object: in to alpha 1, out to alpha 0, starting from the given alpha.
/// </summary>
public class UI_Fade : MonoBehaviour {

	public void Init(float alpha = 0f) {
		GetComponent<UIWidget>().alpha = alpha;
	}

	public IEnumerator FadeIn(float time = 1f, float alpha = 0f) {
		return Fade(time, alpha, 1f);
	}

	public IEnumerator FadeOut(float time = 1f, float alpha = 1f) {
		return Fade(time, alpha, 0f);
	}

	IEnumerator Fade(float time, float from, float to) {
		var widget = GetComponent<UIWidget>();
		for (float elapsed = 0f; elapsed < time; elapsed += Time.deltaTime) {
			widget.alpha = from + (to - from) * (elapsed / time);
			yield return null;
		}
		widget.alpha = to;
	}
}
