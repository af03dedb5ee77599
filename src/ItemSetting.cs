using System.Collections.Generic;

/// <summary>
/// The item descriptions shown when an item's close-up opens, by sprite name.
/// </summary>
[System.Serializable]
public class ItemSetting
{
    public List<ItemText> data = new List<ItemText>();

    [System.Serializable]
    public class ItemText
    {
        public string sprite_name;
        public string text;
    }
}
