/*
 * Tests the puzzle locks. Lock loads a scene, reads the named lock field by reflection, and wires
 * its clear and faild outputs into the fired list. Toggles wrap at input_max, 101 resets them and
 * 100 checks them. Keypads check on their own after the full code when autocheck is on, and
 * otherwise only on 100.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LockTests
{
    static List<string> fired = new List<string>();

    static T Lock<T>(string scene, string field) where T : MonoBehaviour
    {
        Play.Load(scene);
        var found = (T)Play.Game.GetType().GetField(field).GetValue(Play.Game);
        // fired is static and shared by all tests, so each Lock call replaces it before wiring.
        fired = new List<string>();
        Play.Wire(found, "clear", fired);
        Play.Wire(found, "faild", fired);
        return found;
    }

    [Theory]
    [InlineData("Stage01", "st01_input")]
    [InlineData("Stage02", "st02_input")]
    [InlineData("Stage03", "st03_input_02")]
    [InlineData("Stage06", "st06_input_01")]
    [InlineData("Stage07", "st07_input")]
    public void TogglesWrapCheckOn100AndResetOn101(string scene, string field)
    {
        // dynamic reaches each lock's own members, which MonoBehaviour does not declare.
        dynamic toggle = Lock<MonoBehaviour>(scene, field);
        // Pressing toggle 0 input_max times wraps it back to 0.
        for (int i = 0; i < toggle.input_max; i++) toggle.ToggleInput(0);
        Assert.Equal(0, toggle.input_num[0]);
        toggle.ToggleInput(1);
        Assert.Equal(1, toggle.input_num[1]);
        toggle.ToggleInput(101);
        Assert.All((int[])toggle.input_num, n => Assert.Equal(0, n));
        // All toggles are at 0 after the reset, which is not the answer, so the check fires faild.
        toggle.ToggleInput(100);
        Assert.Equal(new[] { "faild" }, fired);
    }

    [Fact]
    public void St01InputClearsOnce()
    {
        var toggle = Lock<St01_Input>("Stage01", "st01_input");
        toggle.answer_text = "10000";
        toggle.autocheck = true;
        // One press on toggle 0 should make the input match "10000". Across the autocheck and the
        // explicit ToggleCheck, clear is expected exactly once.
        toggle.ToggleInput(0);
        toggle.ToggleCheck();
        Assert.Equal(new[] { "clear" }, fired);
    }

    [Fact]
    public void KeypadWithAutocheckResetsOnAWrongCode()
    {
        var keypad = Lock<St08_Input>("Stage08", "st08_input");
        // digit - '0' turns each character into its number. The fourth wrong digit fires faild and
        // resets the count and text.
        foreach (var digit in "4321") keypad.TenkeyInput(digit - '0');
        Assert.Equal(new[] { "faild" }, fired);
        Assert.Equal((0, string.Empty), (keypad.input_cnt, keypad.input_text));

        foreach (var digit in keypad.answer_text) keypad.TenkeyInput(digit - '0');
        Assert.Equal(new[] { "faild", "clear" }, fired);
    }

    [Fact]
    public void KeypadWithoutAutocheckWaitsFor100()
    {
        var keypad = Lock<St06_Input_02>("Stage06", "st06_input_02");
        keypad.autocheck = false;
        foreach (var digit in keypad.answer_text) keypad.TenkeyInput(digit - '0');
        Assert.Empty(fired);
        // 101 wipes the typed digits. Only the later 100 checks the code.
        keypad.TenkeyInput(101);
        Assert.Equal(string.Empty, keypad.input_text);
        foreach (var digit in keypad.answer_text) keypad.TenkeyInput(digit - '0');
        keypad.TenkeyInput(100);
        Assert.Equal(new[] { "clear" }, fired);
    }

    [Theory]
    [InlineData("Stage06", "call InputAction02 7")]
    [InlineData("Stage08", "call InputAction01 7")]
    public void TenKeyPadsTakeEveryDigit(string scene, string press)
    {
        Play.Load(scene);
        Play.Do(press, press, press, press);
        Assert.Equal("Common_01 2", Play.Text);
    }

    [Fact]
    public void Stage03FirstLockGivesTheButtonsBackOnItsCode()
    {
        Play.Load("Stage03");
        Play.Do("back");
        // Entering 0, 0, 0, 2, 2, 3 on the first lock frees both the top and bottom buttons.
        foreach (var n in new[] { 0, 0, 0, 2, 2, 3 }) Play.Do("call InputAction01 " + n);
        Assert.False(Play.Game.btn.top_limiter || Play.Game.btn.bottom_limiter);
    }
}
