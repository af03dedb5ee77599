/*
 * Checks the pointer and physics trigger components against the host's simulated pointer and frame
 * steps. Play.Wire hooks their private UnityEvent fields so that each firing records its field
 * name. Pressing fires On_Press, each step while held fires On_Hold, and a release fires
 * On_Release. Moving the pointer off while pressed adds On_Exit before the release. The physics
 * test runs with a trigger collider and with a solid one, and expects the same counts from both.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TriggerTests
{
    [Fact]
    public void EventTriggerPressHoldReleaseAndExitWhilePressed()
    {
        Play.Load("Stage01");
        var fired = new List<string>();
        var trigger = Host.Make("button").AddComponent<UnityEventTrigger>();
        trigger.gameObject.AddComponent<Collider>();
        foreach (var name in new[] { "On_Press", "On_Release", "On_Hold", "On_Exit" }) Play.Wire(trigger, name, fired);

        Host.Press(trigger.gameObject);
        Host.Step();
        // Two steps while held give two On_Hold; the step after the release adds only On_Release.
        Host.Step();
        Host.Release();
        Host.Step();
        Assert.Equal(new[] { "On_Press", "On_Hold", "On_Hold", "On_Release" }, fired);

        fired.Clear();
        Host.Press(trigger.gameObject);
        Host.Step();
        // Moving to null takes the pointer off the button while it is still pressed.
        Host.Move(null);
        Host.Step();
        Host.Release();
        Host.Step();
        Assert.Equal(new[] { "On_Press", "On_Hold", "On_Exit", "On_Release" }, fired);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PhysicsTriggerFiresForTargetsByName(bool is_trigger)
    {
        Play.Load("Stage01");
        var fired = new List<string>();
        var physics = Host.Make("goal").AddComponent<UnityPhysicsTrigger>();
        physics.gameObject.AddComponent<Collider>().isTrigger = is_trigger;
        foreach (var name in new[] { "Enter_Event", "Stay_Event", "Exit_Event" }) Play.Wire(physics, name, fired);
        var ball = Host.Make("target");
        ball.AddComponent<Collider>();
        var other = Host.Make("other");
        other.AddComponent<Collider>();

        // An overlapping object not named target fires nothing.
        other.transform.localPosition = physics.transform.localPosition;
        Host.Step();
        Assert.Empty(fired);
        ball.transform.localPosition = physics.transform.localPosition;
        Host.Step();
        Host.Step();
        // Moving the ball out of range gives the exit firings.
        ball.transform.localPosition = new Vector3(-10f, 0f, 0f);
        Host.Step();
        // The list holds five placeholders named "target": each match fires.
        Assert.Equal(new[] { 5, 5, 5 }, new[] { fired.FindAll(f => f == "Enter_Event").Count, fired.FindAll(f => f == "Stay_Event").Count, fired.FindAll(f => f == "Exit_Event").Count });
    }
}
