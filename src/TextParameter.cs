using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One line of dialogue: who speaks and where, the text with its colour and pivot, the face to
/// show, and the tags that mark words or name a gimmick.
/// </summary>
[System.Serializable]
public class TextParameter
{
    public SelectCharacter character;
    public SelectSituation situation;
    public int text_position;
    public Color text_color = Color.white;
    public Sprite face;
    public string text;
    public List<TextTag> tags;
}
