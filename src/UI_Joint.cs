using UnityEngine;

/// <summary>
/// The panel shown after the clear panel, with the title, select, next and retry buttons.
/// </summary>
public class UI_Joint : MonoBehaviour {
	public GameObject obj;
}
