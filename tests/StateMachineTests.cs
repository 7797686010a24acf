/*
 * Checks the state machine's call order on a bare GameObject. Each state records its Start,
 * Freeze, Unfreeze and Finish calls into one shared list, and the full sequence is compared at the
 * end.
 */
using System.Collections.Generic;
using Common.Managers;
using Common.Managers.States;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StateMachineTests
    {
        /// <summary>
        /// Shared by every Recorded state and cleared at the start of the test, so it holds only
        /// this test's calls in order.
        /// </summary>
        static readonly List<string> calls = new List<string>();

        class Recorded : State
        {
            public override void StartState(StartParameter startParameter) { calls.Add(GetType().Name + ".Start"); }
            public override void FreezeState() { calls.Add(GetType().Name + ".Freeze"); }
            public override void UnfreezeState() { calls.Add(GetType().Name + ".Unfreeze"); }
            public override void FinishState() { calls.Add(GetType().Name + ".Finish"); }
        }

        class First : Recorded { }
        class Second : Recorded { }

        [Fact]
        public void SetPushAndPopRunTheStatesInOrder()
        {
            Engine.Reset();
            calls.Clear();
            GameObject world = new GameObject("States");
            world.AddComponent<First>();
            world.AddComponent<Second>();
            StateMachineManager machine = world.AddComponent<StateMachineManager>();

            machine.SetState<First>();
            machine.PushState<Second>();
            Assert.True(machine.IsCurrentStateA<Second>());
            machine.PopState();
            Assert.True(machine.IsCurrentStateA<First>());
            machine.PushState<Second>();
            machine.SetState<Second>();
            Assert.IsType<Second>(machine.currentState);

            // Push freezes the current state, then starts the new one. Pop finishes the top state,
            // then unfreezes the one below. SetState finishes every stacked state, top first,
            // before starting its target, even when the target is the state already on top.
            Assert.Equal(new[] {
                "First.Start", "First.Freeze", "Second.Start", "Second.Finish", "First.Unfreeze",
                "First.Freeze", "Second.Start", "Second.Finish", "First.Finish", "Second.Start" }, calls);
        }

        [Fact]
        public void GettingAManagerTheWorldLacksThrows()
        {
            Engine.Reset();
            // After a reset the world has no managers, so Get throws.
            Assert.Throws<UndefinedManagerException>(() => Manager.Get<StatsManager>());
        }
    }
}
