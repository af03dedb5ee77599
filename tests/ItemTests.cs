/*
 * Checks the five-slot item box. ItemGet fills the first empty slot and can select it. ItemUse and
 * ItemAllUse empty slots. Selecting the same slot twice opens its close-up with a description, and
 * an empty slot clears the selection.
 */
using UnityEngine;
using Xunit;

public class ItemTests
{
    static ItemManager Item { get { return Play.Game.item; } }

    [Fact]
    public void GetFillsTheFirstEmptySlotAndUseSelectsIt()
    {
        Play.Stage01();
        Play.Game.ItemGet("item_key_01");
        // Only the call without false logs the get sound, and the key stays the selected item.
        Play.Game.ItemGet("item_broom_01", false);
        Assert.Equal(new[] { "item_key_01", "item_broom_01", "", "", "" }, Item.box_state);
        Assert.Equal("item_broom_01", Item.item_sprite[1].spriteName);
        Assert.Equal("item_key_01", Item.item_state);
        Assert.Single(Host.log, "sound item_get");

        // Using the key empties its slot and clears the selection, so the next get reuses slot 0.
        Play.Game.ItemUse("item_key_01");
        Assert.Equal(string.Empty, Item.item_state);
        Assert.False(Item.ItemHaving("item_key_01"));
        Play.Game.ItemGet("item_scoop_01");
        Assert.Equal("item_scoop_01", Item.box_state[0]);
    }

    [Fact]
    public void SelectAgainOpensTheCloseUpWithItsDescription()
    {
        Play.Stage01();
        Play.Game.ItemGet("item_key_01", false);
        Play.Game.ItemGet("item_broom_01", false);
        Play.Do("item 1");
        Assert.Equal("item_broom_01", Item.item_state);
        Assert.Equal(string.Empty, Play.Game.up_screen.now_up);

        // A second select of the same slot opens its close-up and adds "_up" to item_state. The
        // description is left-aligned and comes with a back button.
        Play.Do("item 1");
        Assert.Equal("item_broom_01_up", Item.item_state);
        Assert.Equal("item_broom_01", Play.Game.up_screen.now_up);
        Assert.Equal("ブラシ。", Play.Text);
        Assert.Equal(UIWidget.Pivot.Left, Play.Game.ui.text.text_labels.pivot);
        Assert.True(Play.Game.ui.tool.action.btn_back.activeSelf);

        // Opening the key over the broom's close-up replaces it without recording prev_up.
        Play.Do("item 0", "item 0");
        Assert.Equal(("item_key_01", string.Empty), (Play.Game.up_screen.now_up, Play.Game.up_screen.prev_up));
        Assert.Equal("カギ。", Play.Text);
        Play.Do("item 4");
        Assert.Equal(string.Empty, Item.item_state);
    }

    [Fact]
    public void UseAllEmptiesEverySlotOfTheItem()
    {
        Play.Stage01();
        foreach (var name in new[] { "item_nuts_01", "item_key_01", "item_nuts_01" }) Play.Game.ItemGet(name, false);
        // Passing a name clears every slot that holds it. Calling without an argument empties all
        // five slots.
        Play.Game.ItemAllUse("item_nuts_01");
        Assert.Equal(new[] { "", "item_key_01", "", "", "" }, Item.box_state);
        Play.Game.ItemAllUse();
        Assert.All(Item.box_state, slot => Assert.Equal(string.Empty, slot));
    }
}
