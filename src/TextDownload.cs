using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads a stage's hint texts, Resources/Hint/&lt;stage&gt;/&lt;name&gt;, as key and text pairs.
/// </summary>
public class TextDownload : MonoBehaviour {

	Dictionary<string, string> data = new Dictionary<string, string>();

	/// <summary>
	/// Replaces the data with the named files, one a frame; a later file's key replaces an earlier one.
	/// </summary>
	public IEnumerator Init(int stage, string[] names) {
		data.Clear();
		for (int i = 0; i < names.Length; i++) {
			foreach (var pair in Act.ActData.ReadPairs("Hint/" + stage.ToString("00") + "/" + names[i])) {
				data[pair.Key] = pair.Value;
			}
			yield return null;
		}
	}

	public string GetData(string key) {
		return data[key];
	}
}
