/// <summary>
/// The speakers, by the names that UI_Character.CharacterName gives them. End marks the entry after
/// an event's last line.
/// </summary>
public enum SelectCharacter
{
    Zouta,
    ZoutaMama,
    Hana,
    Usami,
    Kumakichi,
    Yukidaruma,
    Mashiro,
    Kon,
    Bataashi,
    Santa,
    Tonakai,
    Takomi,
    Ruka,
    Hamusuke,
    End
}
