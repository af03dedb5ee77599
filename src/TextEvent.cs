using System.Collections.Generic;

/// <summary>
/// A named block of dialogue. TextShow starts it at an index, and its lines run until an entry
/// whose character is SelectCharacter.End.
/// </summary>
[System.Serializable]
public class TextEvent
{
    public string event_name;
    public List<TextParameter> parameters;
}
