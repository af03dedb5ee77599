using UnityEngine;
using Xunit;

/// <summary>Each stage: a pickup, a use with and without the item, its lock, and its clear chain.</summary>
public class StageTests
{
    static void Cleared(string scene)
    {
        Assert.Equal(1, PlayerPrefs.GetInt(scene));
        Assert.True(Play.Game.ui.clear.obj.activeSelf);
    }

    [Fact]
    public void Stage01()
    {
        Play.Load("Stage01");
        Play.Do("next", "next", "back", "back");

        Play.Do("tap St01_Leaf");
        Assert.Equal("Stage 2", Play.Text);
        Play.Do("tap St01_Broom");
        Assert.Equal("item_broom_01", Play.Game.item.item_state);
        Assert.Equal("item_broom_01", Play.Game.up_screen.now_up);
        Play.Do("back", "back", "tap St01_Leaf");
        Assert.Equal("Stage 0", Play.Text);
        Assert.False(Play.Game.item.ItemHaving("item_broom_01"));

        Play.Do("call InputAction01 0");
        Assert.False(Play.Game.btn.bottom_limiter);
        Assert.DoesNotContain("sound unlock_01", Host.log);
        Play.Do("call InputAction01 0", "call InputAction01 2");
        Assert.Contains("sound unlock_01", Host.log);
        Assert.Equal("Common_01 0", Play.Text);

        Play.Do("tap St01_Balloon_04", "back");
        Cleared("Stage01");
    }
}
