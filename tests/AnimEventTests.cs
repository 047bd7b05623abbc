/*
 * Sends a Unity AnimationEvent through OnAnimEvent and checks the EventData that AnimEvent hands
 * to onDragonBoneEvent listeners: the string parameter splits on $ into event name, string
 * parameter and sound, while the int and float parameters pass through.
 */
using System;
using Bones2D;
using UnityEngine;
using Xunit;

public class AnimEventTests : GameTest
{
    static EventData Send(AnimEvent anim, string parameter)
    {
        EventData got = null;
        Action<EventData> take = e => got = e;
        anim.onDragonBoneEvent += take;
        anim.SendMessage("OnAnimEvent", new AnimationEvent { stringParameter = parameter, intParameter = 3, floatParameter = 0.5f });
        // Removed again so handlers from earlier calls do not pile up on a component reused across
        // calls.
        anim.onDragonBoneEvent -= take;
        return got;
    }

    [Fact]
    public void AnimationEventReachesListenersAsNameParamAndSound()
    {
        EventData e = Send(Build.Add<AnimEvent>("character"), "jump$high$boing");
        Assert.Equal("jump", e.eventName);
        Assert.Equal("high", e.stringParam);
        Assert.Equal("boing", e.sound);
        Assert.Equal(3, e.intParam);
        Assert.Equal(0.5f, e.floatParam);
    }

    [Fact]
    public void MissingOrEmptyPartsStayUnset()
    {
        AnimEvent anim = Build.Add<AnimEvent>("character");
        EventData e = Send(anim, "jump");
        Assert.Equal(new[] { "jump", null, null }, new[] { e.eventName, e.stringParam, e.sound });
        e = Send(anim, "jump$$boing");
        Assert.Equal(new[] { "jump", null, "boing" }, new[] { e.eventName, e.stringParam, e.sound });
        // A null parameter still raises the event, with no name but with the int parameter kept.
        e = Send(anim, null);
        Assert.Null(e.eventName);
        Assert.Equal(3, e.intParam);
    }
}
