/*
 * Plays each stage from a fresh load to its clear through scripted commands, checking texts, held
 * items and log lines where a choice matters. Each test first closes the intro dialogue with a
 * fixed run of next and back. It then picks up an item, tries using it both before and after it is
 * ready, and enters lock codes through InputAction calls. Play.Do sends every command and fails
 * the test on any error line in the host log.
 */
using UnityEngine;
using Xunit;

/// <summary>Each stage: a pickup, a use with and without the item, its lock, and its clear chain.</summary>
public class StageTests
{
    /// <summary>
    /// A clear must be both saved, as the scene name set to 1 in PlayerPrefs, and shown, as an
    /// active clear object.
    /// </summary>
    static void Cleared(string scene)
    {
        Assert.Equal(1, PlayerPrefs.GetInt(scene));
        Assert.True(Play.Game.ui.clear.obj.activeSelf);
    }

    [Fact]
    public void Stage01()
    {
        Play.Load("Stage01");
        // Two nexts and two backs step through and close the intro, the same run as Play.Stage01.
        Play.Do("next", "next", "back", "back");

        // Tapping the leaf without the broom gives the Stage 2 text instead of a sweep.
        Play.Do("tap St01_Leaf");
        Assert.Equal("Stage 2", Play.Text);
        Play.Do("tap St01_Broom");
        // Picking up an item both selects it as item_state and shows it enlarged as now_up.
        Assert.Equal("item_broom_01", Play.Game.item.item_state);
        Assert.Equal("item_broom_01", Play.Game.up_screen.now_up);
        // Using the broom on the leaf gives a different text and removes the broom from the
        // inventory.
        Play.Do("back", "back", "tap Sc00_House", "tap St01_Leaf");
        Assert.Equal("Stage 0", Play.Text);
        Assert.False(Play.Game.item.ItemHaving("item_broom_01"));

        Play.Do("back", "tap St01_Key", "back", "back", "tap Sc00_House", "tap St01_Lock", "back", "tap Sc00_Drawer_Close", "tap St01_Scissors", "back", "back");
        // One code input already logs one unlock_01 and leaves bottom_limiter off.
        Play.Do("call InputAction01 0");
        Assert.False(Play.Game.btn.bottom_limiter);
        Assert.Single(Host.log, "sound unlock_01");
        // After the inputs 0, 0, 2 a second unlock_01 is logged and the Common_01 reply appears.
        Play.Do("call InputAction01 0", "call InputAction01 2");
        Assert.Equal(2, Host.log.FindAll(line => line == "sound unlock_01").Count);
        Assert.Equal("Common_01 0", Play.Text);

        // Item 0 selects the first inventory slot before a tap uses it. These runs open
        // containers, use items on them and close the dialogue that follows with next and back.
        Play.Do("back", "tap Sc00_Post_Close", "tap St01_Letter", "back", "item 0", "tap St01_LetterString", "back", "tap St01_Letter_Close", "tap St01_GetItems_01", "next", "next", "back", "back");
        Play.Do("item 0", "tap St01_PouchString", "back", "tap St01_Pouch_Close", "tap St01_Seed", "back", "back", "tap Sc00_House", "tap St01_Scoop", "back", "back");
        Play.Do("tap St01_Hole", "back", "item 0", "tap St01_Use_Seed", "back", "tap Sc00_House", "tap Sc00_Tree", "next", "back");
        // The three balloons are tapped in turn, after which the stage counts as cleared.
        Play.Do("tap St01_Balloon_02", "tap St01_Balloon_03", "tap St01_Balloon_04", "back");
        Cleared("Stage01");
    }

    [Fact]
    public void Stage02()
    {
        Play.Load("Stage02");
        // Stage02's intro closes in a different order from Stage01's: back, next, back, back.
        Play.Do("back", "next", "back", "back");

        // Without nuts the elephant gives the Stage 0 text. Once all three nuts are held, the same
        // tap starts Event_01 and uses them up.
        Play.Do("tap St02_Zou_02");
        Assert.Equal("Stage 0", Play.Text);
        Play.Do("back", "tap St02_Nuts_01");
        Assert.Equal("item_nuts_01", Play.Game.item.item_state);
        Play.Do("back", "back", "tap St02_Nuts_02", "back", "back", "tap St02_Nuts_03", "back", "back", "tap St02_Zou_02");
        Assert.Equal("Event_01 0", Play.Text);
        Assert.False(Play.Game.item.ItemHaving("item_nuts_01"));
        Play.Do("back", "next", "back", "back");

        // Checking before any input gives the Common_01 2 reply. After the six inputs 0, 0, 1, 2,
        // 2, 2 the same check starts Event_02.
        Play.Do("call InputCheck");
        Assert.Equal("Common_01 2", Play.Text);
        foreach (var n in new[] { 0, 0, 1, 2, 2, 2 }) Play.Do("call InputAction01 " + n);
        Play.Do("call InputCheck");
        Assert.Equal("Event_02 0", Play.Text);

        // The kangaroo tap is reached only after the Event_02 dialogue has been closed.
        Play.Do("next", "next", "next", "back", "back", "tap Sc03_Kangaru");
        Assert.Equal("Event_03 0", Play.Text);
        Play.Do("back", "next", "next", "back");
        Cleared("Stage02");
    }

    [Fact]
    public void Stage03()
    {
        Play.Load("Stage03");
        // Stage03's intro closes through the Sc03_Move tap.
        Play.Do("back", "tap Sc03_Move", "next", "back");

        // Mom before the errand gives the Stage 22 text.
        Play.Do("tap Sc04_Mom");
        Assert.Equal("Stage 22", Play.Text);
        // Input 0 alone logs no unlock_01. The full entry 0, 1, 1, 1, 3, 3 reaches Common_01 0
        // while the desk stays zoomed.
        Play.Do("back", "tap Sc04_Desk", "call InputAction02 0");
        Assert.DoesNotContain("sound unlock_01", Host.log);
        foreach (var n in new[] { 1, 1, 1, 3, 3 }) Play.Do("call InputAction02 " + n);
        Assert.Equal("Common_01 0", Play.Text);
        Assert.Equal("Sc04_Desk", Play.Game.up_screen.now_up);

        Play.Do("back", "tap Sc04_Drawer_Close", "tap St03_Book");
        Assert.Equal("item_book_01", Play.Game.item.item_state);
        Play.Do("back", "tap St03_Book_Close", "back", "back", "left", "left", "tap Sc01_Move");
        Play.Do("tap Sc02_RabbitHouse", "tap St03_Usagi", "next", "next", "back", "tap Sc02_Fusen_Kinoko", "back", "back");
        Play.Do("tap St03_StartMove");
        // BtnRoadMove takes the arguments 2, 1, 3, 3, 0 in this order. The five nexts that follow
        // close the dialogue that comes after them.
        foreach (var n in new[] { 2, 1, 3, 3, 0 }) Play.Do("call BtnRoadMove " + n);
        Play.Do("next", "next", "next", "next", "next", "back", "back", "center", "right", "tap Sc03_Move");
        // The basket and the mushroom must both be held before Mom gives the Clear text.
        Assert.True(Play.Game.item.ItemHaving("item_basket_01") && Play.Game.item.ItemHaving("item_mushroom_01"));
        Play.Do("tap Sc04_Mom");
        Assert.Equal("Clear 0", Play.Text);
        Play.Do("back", "back");
        Cleared("Stage03");
    }

    [Fact]
    public void Stage03FlowerStartsOnItsFirstSpriteAndEachTapTurnsIt()
    {
        Play.Load("Stage03");
        var flower = ((Manager03)Play.Game).st03_up_flower;
        // The first tap moves the flower to sprite 1 and the second wraps it back to 0.
        Play.Do("back", "tap Up_Flower_02");
        Assert.Equal(1, flower.GetNowSpriteNum());
        Play.Do("tap Up_Flower_02");
        Assert.Equal(0, flower.GetNowSpriteNum());
    }

    [Fact]
    public void Stage05()
    {
        Play.Load("Stage05");
        // Stage05's intro closes with a single back.
        Play.Do("back");

        Play.Do("tap St05_Wood");
        Assert.Equal("item_wood_01", Play.Game.item.item_state);
        Play.Do("back", "back");

        // Input 0 alone logs no unlock_01. The entry 0, 0, 0, 1, 3, 3 reaches Common_01 0.
        Play.Do("call InputAction01 0");
        Assert.DoesNotContain("sound unlock_01", Host.log);
        foreach (var n in new[] { 0, 0, 1, 3, 3 }) Play.Do("call InputAction01 " + n);
        Assert.Equal("Common_01 0", Play.Text);
        Play.Do("back", "tap Sc07_Box_Close", "tap St05_Flyer", "back", "back");

        // The bucket first gives Stage 8. After the snowman dialogue and selecting slot 2, it
        // gives Stage 10.
        Play.Do("tap St05_HeadSnowMan", "tap St05_Use_Bucket");
        Assert.Equal("Stage 8", Play.Text);
        Play.Do("back", "tap Sc06_Snowman", "next", "back", "back", "item 2", "tap St05_HeadSnowMan", "tap St05_Use_Bucket");
        Assert.Equal("Stage 10", Play.Text);
        // ChangeBucket with 0, 1, 2, 3 in order moves the text to Stage 12.
        foreach (var n in new[] { 0, 1, 2, 3 }) Play.Do("call ChangeBucket " + n);
        Assert.Equal("Stage 12", Play.Text);
        Play.Do("back", "back", "back");

        Play.Do("item 0");
        // With slot 0 selected, InputAction02 with 1, 3, 0, 2 starts Event_02.
        foreach (var n in new[] { 1, 3, 0, 2 }) Play.Do("call InputAction02 " + n);
        Assert.Equal("Event_02 0", Play.Text);
        // The penguin is tapped twice, each time closed with back, before the bear gives the Clear
        // text.
        Play.Do("next", "next", "back", "back", "tap St05_Penguin_01", "back", "tap St05_Penguin_01", "back", "tap Sc07_Bear");
        Assert.Equal("Clear 0", Play.Text);
        Play.Do("back", "next", "back", "next", "back");
        Cleared("Stage05");
    }

    [Fact]
    public void Stage06()
    {
        Play.Load("Stage06");
        Play.Do("back", "right", "back");

        // The seaweed without the crab gives Stage 6. While the crab is held it gives Stage 4 and
        // logs scissors_01.
        Play.Do("tap St06_Seaweed");
        Assert.Equal("Stage 6", Play.Text);
        Play.Do("tap St06_Crab");
        Assert.Equal("item_crab_01", Play.Game.item.item_state);
        Play.Do("back", "back", "tap St06_Seaweed");
        Assert.Equal("Stage 4", Play.Text);
        Assert.Contains("sound scissors_01", Host.log);

        // Input 0 alone logs no unlock_01. The box entry 0, 0, 1, 3, 3, 3 does log it.
        Play.Do("tap St06_Shovel", "back", "back", "tap St06_Box", "back", "call InputAction01 0");
        Assert.DoesNotContain("sound unlock_01", Host.log);
        foreach (var n in new[] { 0, 1, 3, 3, 3 }) Play.Do("call InputAction01 " + n);
        Assert.Contains("sound unlock_01", Host.log);

        Play.Do("tap St06_Box_Close", "tap St06_Key", "back", "back", "back", "left", "tap Sc08_House", "tap St06_Up_Lock", "back", "tap Sc08_Cabinet");
        // The cabinet takes InputAction02 with 3, 1, 4, 2 before its first drawer is tapped.
        foreach (var n in new[] { 3, 1, 4, 2 }) Play.Do("call InputAction02 " + n);
        Play.Do("back", "tap Sc08_Drawer_Close_01", "tap St06_Shell", "back", "back", "right");
        Assert.Equal("Clear 0", Play.Text);
        Play.Do("back", "back");
        Cleared("Stage06");
    }

    [Fact]
    public void Stage07()
    {
        Play.Load("Stage07");
        Play.Do("next", "back", "back");

        // The stone slot without the star gives Common_01 4. With the star selected it gives
        // Common_01 0 and uses up the star.
        Play.Do("tap Sc08_House", "tap Sc08_Cabinet", "tap Sc08_Set_Stone");
        Assert.Equal("Common_01 4", Play.Text);
        Play.Do("back", "back", "back", "tap St07_SandHole_00", "tap St07_SandHole_01", "tap St07_SandHole_02", "tap St07_Items");
        // The C# range [..2] takes the first two box slots, checking that both items arrived in
        // this order.
        Assert.Equal(new[] { "item_star_01", "item_shell_02" }, Play.Game.item.box_state[..2]);
        Play.Do("back", "back", "tap Sc08_House", "tap Sc08_Cabinet", "item 0", "tap Sc08_Set_Stone");
        Assert.Equal("Common_01 0", Play.Text);
        Assert.False(Play.Game.item.ItemHaving("item_star_01"));

        Play.Do("back", "tap Sc08_Drawer_Close_02", "tap St07_Map", "back", "back", "back", "tap St07_Kira", "back", "tap St07_Box");
        // Here a single input 0 already logs one unlock_01. The inputs 2, 2 then log a second one.
        Play.Do("back", "call InputAction01 0");
        Assert.Single(Host.log, "sound unlock_01");
        Play.Do("call InputAction01 2", "call InputAction01 2");
        Assert.Equal(2, Host.log.FindAll(line => line == "sound unlock_01").Count);

        Play.Do("back", "tap St07_Box_Close", "back", "back", "tap Sc09_Octopus_01", "back", "tap Sc09_Octopus_01", "next", "back");
        Play.Do("tap St07_Ukiwa", "back", "back", "tap Sc09_Octopus_02", "next", "back", "back", "tap Sc09_Dolphin");
        Assert.Equal("Clear 0", Play.Text);
        Play.Do("back", "back");
        Cleared("Stage07");
    }

    [Fact]
    public void Stage08()
    {
        Play.Load("Stage08");
        // The ice key tapped before any preparation gives no key.
        Play.Do("back", "back", "tap St08_IceKey");
        Assert.False(Play.Game.item.ItemHaving("item_key_03"));

        Play.Do("tap St08_Bottle_01");
        Assert.Equal("item_bottle_01", Play.Game.item.item_state);
        // Before water is used, the frozen key gives Stage 4. Selecting slot 1 and using it on the
        // water lets the same tap give item_key_03.
        Play.Do("next", "back", "back", "tap Sc08_Box", "back", "back", "tap St08_IceKey_01");
        Assert.Equal("Stage 4", Play.Text);
        Play.Do("item 1", "tap Sc00_Water", "back", "back", "tap St08_IceKey_01");
        Assert.True(Play.Game.item.ItemHaving("item_key_03"));
        // The first cooler pass ends on Stage 16. Repeating the open, close and tap path lets the
        // lock tap reach Common_01 0.
        Play.Do("back", "back", "tap item_cooler_01", "tap St08_Cooler_Close", "tap St08_IceKey");
        Assert.Equal("Stage 16", Play.Text);
        Play.Do("back", "back", "tap item_cooler_01", "tap St08_Cooler_Close", "tap St08_IceKey", "back", "back", "tap St08_Lock");
        Assert.Equal("Common_01 0", Play.Text);

        Play.Do("tap Sc08_Bag_Close", "tap St08_LetterSet", "back", "back", "tap Sc08_Santa", "next", "back", "back");
        Play.Do("tap Sc09_Octopus_02", "next", "back", "back", "tap Sc08_Santa", "next", "back", "back", "tap St08_Ribbon", "back", "back");
        Play.Do("tap item_box_05");
        // After 4, 3, 2, 1 the reply is Common_01 2. After the further 1, 2, 2, 4 it is Common_01
        // 0.
        foreach (var n in new[] { 4, 3, 2, 1 }) Play.Do("call InputAction01 " + n);
        Assert.Equal("Common_01 2", Play.Text);
        foreach (var n in new[] { 1, 2, 2, 4 }) Play.Do("call InputAction01 " + n);
        Assert.Equal("Common_01 0", Play.Text);

        Play.Do("tap St08_Box_Close", "tap St08_Scarf", "back", "back", "tap Sc06_Snowman", "tap Sc06_Up_Snowman", "next", "next", "back", "back", "tap Sc04_Hamu");
        Assert.Equal("Clear_01 0", Play.Text);
        // Cleared is not used here: after the last backs the manager is EndingManager, so only the
        // saved key is checked.
        Play.Do("back", "back", "back", "back", "back");
        Assert.Equal(1, PlayerPrefs.GetInt("Stage08"));
        Assert.IsType<EndingManager>(Play.Game);
    }
}
