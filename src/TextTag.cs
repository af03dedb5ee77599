/// <summary>
/// Marks target in a line with tag_code: an NGUI colour or a "[w…]" wait tag. A code with no "["
/// names the line's gimmick instead.
/// </summary>
[System.Serializable]
public class TextTag
{
    public string target;
    public string tag_code;
}
