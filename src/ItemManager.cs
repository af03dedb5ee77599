using UnityEngine;

/// <summary>
/// The item slots. box_state names the item in each slot (empty when none) and item_state the
/// selected item; "_up" is added when the selected slot is tapped again, which opens its close-up.
/// </summary>
public class ItemManager : MonoBehaviour
{
    public UISprite[] item_sprite;
    public ItemSetting item_setting { get; set; }
    public string item_state { get; set; } = string.Empty;
    public string[] box_state { get; set; }

    /// <summary>
    /// Empties every slot and reads the item descriptions from Resources/ItemSetting.
    /// </summary>
    public void InitItem()
    {
        item_state = string.Empty;
        box_state = new string[item_sprite.Length];
        for (int i = 0; i < box_state.Length; i++)
        {
            SlotSet(i, string.Empty);
        }
        item_setting = new ItemSetting();
        foreach (var pair in Act.ActData.ReadPairs("ItemSetting"))
        {
            item_setting.data.Add(new ItemSetting.ItemText { sprite_name = pair.Key, text = pair.Value });
        }
    }

    /// <summary>
    /// An empty state applies the tap rule: a first tap selects the slot's item, a tap on the
    /// selected item adds "_up". Any other state is set as it is.
    /// </summary>
    public void ChangeItemState(int num, string state)
    {
        if (state == string.Empty && box_state[num] != string.Empty)
        {
            state = item_state.StartsWith(box_state[num]) ? box_state[num] + "_up" : box_state[num];
        }
        item_state = state;
    }

    /// <summary>
    /// Puts the item in the first empty slot; with use, the item is selected at once.
    /// </summary>
    public void ItemEnable(string item_name, bool use)
    {
        for (int i = 0; i < box_state.Length; i++)
        {
            if (box_state[i] == string.Empty)
            {
                SlotSet(i, item_name);
                if (use == true)
                {
                    item_state = item_name;
                }
                return;
            }
        }
    }

    public void ItemDisable(string item_name)
    {
        for (int i = 0; i < box_state.Length; i++)
        {
            if (box_state[i] == item_name)
            {
                SlotClear(i);
                return;
            }
        }
    }

    /// <summary>
    /// Empties every slot holding the item; an empty name empties them all.
    /// </summary>
    public void ItemAllDisable(string item_name)
    {
        for (int i = 0; i < box_state.Length; i++)
        {
            if (item_name == string.Empty || box_state[i] == item_name)
            {
                SlotClear(i);
            }
        }
    }

    /// <summary>
    /// Turns the slot buttons' colliders on or off.
    /// </summary>
    public void ItemBtnActive(bool active)
    {
        for (int i = 0; i < item_sprite.Length; i++)
        {
            item_sprite[i].GetComponent<Collider>().enabled = active;
        }
    }

    public void ItemStateNone()
    {
        item_state = string.Empty;
    }

    public bool ItemHaving(string item_name)
    {
        return System.Array.IndexOf(box_state, item_name) != -1;
    }

    // A used item is no longer selected.
    void SlotClear(int num)
    {
        if (box_state[num] != string.Empty && item_state.StartsWith(box_state[num]))
        {
            item_state = string.Empty;
        }
        SlotSet(num, string.Empty);
    }

    void SlotSet(int num, string item_name)
    {
        box_state[num] = item_name;
        item_sprite[num].spriteName = item_name;
    }
}
