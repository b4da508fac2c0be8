/*
 * Checks the rules of state switching, timed chained states, single selection and battle-response
 * dates on engine objects made in each test. The constructor resets the engine host so no objects
 * or frames carry over from another test. States are wired by writing their fields by name through
 * SceneTools.Set and driven by SetState or by stepping frames with EngineHost.RunFrame.
 */
using System;
using System.Collections.Generic;
using Host;
using MStates;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the game's states, selections and saved dates rest on, through the first commit's classes that use them.
/// </summary>
[Collection("Engine")]
public class StateAndSelectionRulesTest
{
    public StateAndSelectionRulesTest()
    {
        EngineHost.Reset();
    }

    private static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    [Fact]
    public void SwitcherRecordsThePreviousStateSoAPauseResumesIt()
    {
        GameObject go = new GameObject("states");
        StateSwitcher switcher = Add<StateSwitcher>(go);
        State walking = Add<State>(go);
        Resume resume = Add<Resume>(go);
        ResumablePause pause = Add<ResumablePause>(go);
        SceneTools.Set(resume, "stateSwitcher", switcher);
        SceneTools.Set(pause, "stateSwitcher", switcher);
        SceneTools.Set(pause, "resumeState", resume);
        List<string> log = new List<string>();
        walking.OnEnter += () => log.Add("enter walking");
        walking.OnExit += () => log.Add("exit walking");

        // The history stays null until the first SetState.
        Assert.Null(switcher.StateHistory);
        switcher.SetState(walking);
        // Setting the active state again exits and re-enters it rather than being ignored.
        switcher.SetState(walking);
        Assert.Equal(new[] { "enter walking", "exit walking", "enter walking" }, log);

        switcher.SetState(pause);
        Assert.Same(walking, switcher.PreviousState);
        // Entering resume sends the switcher back to the state that was active before the pause.
        switcher.SetState(resume);

        Assert.Same(walking, switcher.CurrentlyActiveState);
        // Every switch is recorded, both the repeated walking and the switch resume makes itself.
        Assert.Equal(new State[] { walking, walking, pause, resume, walking }, switcher.StateHistory);
    }

    [Fact]
    public void ChainStateMovesItsSwitcherOnWhenItsStepIsDone()
    {
        GameObject go = new GameObject("chain");
        StateSwitcher switcher = Add<StateSwitcher>(go);
        RandomDuration wait = Add<RandomDuration>(go);
        State next = Add<State>(go);
        SceneTools.Set(wait, "stateSwitcher", switcher);
        SceneTools.Set(wait, "minDuration", 1);
        SceneTools.Set(wait, "maxDuration", 2);
        // A single target, so the state it moves to is known.
        wait.StatesToSwitchTo = new[] { next };

        switcher.SetState(wait);
        // Forty-five frames fall short of the wait's end and ten more pass it, so the switch lands
        // between the two checks.
        for (int i = 0; i < 45; i++)
        {
            EngineHost.RunFrame();
        }
        Assert.Same(wait, switcher.CurrentlyActiveState);
        for (int i = 0; i < 10; i++)
        {
            EngineHost.RunFrame();
        }
        Assert.Same(next, switcher.CurrentlyActiveState);
    }

    [Fact]
    public void SelectingDeselectsTheCurrentSelectableFirst()
    {
        GameObject go = new GameObject("selection");
        SelectionController controller = Add<SelectionController>(go);
        SelectionSelectable first = Add<SelectionSelectable>(new GameObject("first"));
        SelectionSelectable second = Add<SelectionSelectable>(new GameObject("second"));
        List<string> log = new List<string>();
        foreach (SelectionSelectable s in new[] { first, second })
        {
            // Copies the name so each handler logs its own object.
            string name = s.name;
            s.Initialize(controller);
            s.OnSelected += () => log.Add("selected " + name);
            s.OnDeselected += () => log.Add("deselected " + name);
        }

        first.Select();
        second.Select();
        // The first is deselected before the second is selected.
        Assert.Equal(new[] { "selected first", "deselected first", "selected second" }, log);
        Assert.False(first.Selected);
        Assert.True(second.Selected);

        // Clearing the selection deselects the current selectable.
        controller.EmptyCurrentlySelected();
        Assert.False(second.Selected);
    }

    [Fact]
    public void BattleDatesReadSixOrSevenInts()
    {
        // Six ints read as year, month, day, hour, minute and second; a seventh adds milliseconds.
        Assert.Equal(new DateTime(2020, 5, 6, 7, 8, 9), JsonUtility.FromJson<TradiBattleResponseData>("{\"date\":[2020,5,6,7,8,9]}").Date);
        Assert.Equal(new DateTime(2020, 5, 6, 7, 8, 9, 250), JsonUtility.FromJson<TradiBattleResponseData>("{\"date\":[2020,5,6,7,8,9,250]}").Date);
        Assert.Equal(DateTime.MinValue, JsonUtility.FromJson<TradiBattleResponseData>("{\"date\":[1,1,1,0,0,0]}").Date);
    }
}
