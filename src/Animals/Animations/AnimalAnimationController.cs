/*
 * Chooses and blends the animal's legacy Animation clips from a graph of nodes and transitions,
 * and plays scripted multi-clip sequences. Start builds the clip player and node table from
 * skeletonConfig and loops the initial clip. Each FixedUpdate samples speed and time spent in the
 * current clip, then follows the current node's accepted transitions by instant switch, time blend
 * or speed blend. PlaySequence builds a chain of temporary SPECIAL nodes. isSequence and
 * currentSequenceNode count through them, and after the last one the controller returns to
 * baseNode. The special-move methods play one state's clip in a loop, once, or for a time, and use
 * coroutines to return.
 */
using System;
using System.Collections.Generic;
using Animals.Animations;
using UnityEngine;

namespace Animals.Animations
{
    public class AnimalAnimationController : AnimalMonoBehaviour
    {
        public enum AnimalState { MOVEMENT, IDLE, EAT, ATTACK, JUMP, DASH, SPECIAL, GARAGE_IDLE };
        public enum SpecialSequence { DANCE, PUSHUPS };

        /// <summary>
        /// AnimalSpecialMove polls this to learn when a dance has finished.
        /// </summary>
        public bool isSequence { get; private set; }

        /// <summary>
        /// Last MOVEMENT or IDLE node that was current before a special move or sequence began;
        /// PlayBaseNode returns to it.
        /// </summary>
        private AnimationNode baseNode;
        private AnimationNode currentNode;
        private AnimalAnimations animations;
        private AnimalAnimationPlayer animationPlayer;
        private Requirements.Values values;
        /// <summary>
        /// Reset on every clip switch; it feeds the timePassed value that transition requirements
        /// test.
        /// </summary>
        private float animationStartedTime;
        /// <summary>
        /// Number of sequence nodes started since PlaySequence, raised by RunAnimation and
        /// RunBlendAnimation. It is one past the index of the playing node.
        /// </summary>
        private int currentSequenceNode;

        protected override void Start()
        {
            base.Start();
            isSequence = false;
            
            var animation = animal.GetComponentInChildren<Animation>();

            animationPlayer = new AnimalAnimationPlayer(animation);
            animations = new AnimalAnimations(skeletonConfig.animations);
            currentNode = animations.FindNode(skeletonConfig.initialAnimationClipName);

            RunAnimation(currentNode, WrapMode.Loop);
        }

        public void DoPushups()
        {
            int sequenceLength = 7;
            Queue<string> sequenceQueue = ConstructQueueRepeatingLastElement(sequenceLength,
                "Idle01", "Rest", "Idle01", "Rest", "Idle01", "Rest", "Idle01");

            Queue<float> sequenceSpeedQueue = ConstructQueueRepeatingLastElement(sequenceLength,
                2f, 3f, 2f, 3f, 2f, 3f, 1f);

            // A single 0.5 s blend is padded to seven values; linking seven nodes consumes only
            // six.
            Queue<float> sequenceBlendTime = ConstructQueueRepeatingLastElement(sequenceLength, 0.5f);

            AnimationSequence sequence = new AnimationSequence
            {
                sequence = sequenceQueue,
                sequenceSpeed = sequenceSpeedQueue,
                sequenceBlendTime = sequenceBlendTime
            };

            PlaySequence(sequence);
        }

        public void WildDance()
        {
            int sequenceLength = 14;
            Queue<string> sequenceQueue = ConstructQueueRepeatingLastElement(sequenceLength,
                "Hit Front", "Hit Front", "Hit Left", "Hit Left", "Hit Front", "Hit Front", 
                "Hit Right", "Hit Right", "Hit Front", "Hit Front", "Hit Back", "Hit Back",
                "Springbok", "Idle01");

            Queue<float> sequenceSpeedQueue = ConstructQueueRepeatingLastElement(sequenceLength,
                2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 1);

            Queue<float> sequenceBlendTime = ConstructQueueRepeatingLastElement(sequenceLength, 0.1f);

            AnimationSequence sequence = new AnimationSequence
            {
                sequence = sequenceQueue,
                sequenceSpeed = sequenceSpeedQueue,
                sequenceBlendTime = sequenceBlendTime
            };

            PlaySequence(sequence);
        }

        public void LeftRightDance()
        {
            int sequenceLength = 14;
            Queue<string> sequenceQueue = ConstructQueueRepeatingLastElement(sequenceLength,
                "Hit Left", "Hit Right", "Hit Left", "Hit Right", "Hit Left", "Hit Right",
                "Hit Left", "Hit Right", "Hit Left", "Hit Right", "Hit Left", "Hit Right",
                "Springbok", "Idle01");

            // Twelve speeds of 1, extended with the last value to fill all 14 steps.
            Queue<float> sequenceSpeedQueue = ConstructQueueRepeatingLastElement<float>(sequenceLength,
                1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 
                1, 1);

            Queue<float> sequenceBlendTime = ConstructQueueRepeatingLastElement<float>(sequenceLength,
                0);

            AnimationSequence sequence = new AnimationSequence
            {
                sequence = sequenceQueue,
                sequenceSpeed = sequenceSpeedQueue,
                sequenceBlendTime = sequenceBlendTime
            };

            PlaySequence(sequence);
        }

        public void PlaySpecialSequence(SpecialSequence special)
        {
            // Values without a case fall through and play nothing.
            switch (special)
            {
                case SpecialSequence.DANCE:
                    LeftRightDance();
                    break;
                case SpecialSequence.PUSHUPS:
                    DoPushups();
                    break;
            }
        }

        public void PlaySequence(AnimationSequence sequence)
        {
            // Replaces any earlier sequence's temporary nodes and returns the first one.
            var node = animations.ConstructSequence(sequence);
            // The counter is reset before RunBlendAnimation raises it to 1 for the first node, so
            // FindSequenceNode(currentSequenceNode) then yields the next node to move to.
            currentSequenceNode = 0;
            isSequence = true;
            // Cancels pending return-to-base coroutines from special moves so they cannot cut into
            // the sequence.
            StopAllCoroutines();
            
            // Must run before the first node replaces currentNode; otherwise the walk or idle
            // state to return to would be lost.
            SaveBaseNodeIfValid();
            StopAllAnimations();
            RunBlendAnimation(node);
        }
        
        public float GetSequenceDuration()
        {
            if (isSequence) {
                float duration = 0;
                for (var i = 0; i < animations.GetSequenceLength(); i++)
                {
                    var node = animations.FindSequenceNode(i);
                    // GetClipLength already scales by each node's speed. Nodes of 2 s, 1 s and 1 s
                    // sum to 4 s, and dropping the final 1 s idle below leaves 3 s.
                    duration += animationPlayer.GetClipLength(node);
                }
                // last node should be idle always so exclude it
                var idleNode = animations.FindSequenceNode(animations.GetSequenceLength() - 1);
                duration -= animationPlayer.GetClipLength(idleNode);
                return duration;
            }
            // Zero when no sequence is active.
            return 0;
        }

        public void PlaySpecialMoveInLoop(AnimalState state)
        {
            // Null when the animal is already in that state or no node has it, so a repeated call
            // does not restart the clip.
            AnimationNode node = PrepareSpecialNode(state);
            if (node != null) {
                StopAllAnimations();
                // Cancels an earlier pending return so it cannot end this move early.
                StopAllCoroutines();
                RunAnimation(node, WrapMode.Loop);
            }
        }
        
        public void PlaySpecialMoveOnceThenReturn(AnimalState state)
        {
            AnimationNode node = PrepareSpecialNode(state);
            if (node != null) {
                StopAllAnimations();
                StopAllCoroutines();
                RunAnimation(node, WrapMode.Once);
                // After the computed delay the controller blends back to the saved base node.
                StartCoroutine(DoAfter(() => PlayBaseNode(), animationPlayer.GetClipLength(node) / node.baseSpeed));
            }
        }

        public void PlaySpecialMoveOnceThenWait(AnimalState state)
        {
            AnimationNode specialNode = PrepareSpecialNode(state);
            if (specialNode != null) {
                StopAllAnimations();
                StopAllCoroutines();
                RunAnimation(specialNode, WrapMode.Once);
                // Here the clip only stops; currentNode keeps pointing at the special node and no
                // return to the base node is scheduled.
                StartCoroutine(DoAfter(() => StopAnimation(specialNode),
                    animationPlayer.GetClipLength(specialNode) / specialNode.baseSpeed));
            }
        }

        public void PlaySpecialMoveForDuration(AnimalState state, float duration)
        {
            AnimationNode node = PrepareSpecialNode(state);
            if (node != null) {
                StopAllAnimations();
                StopAllCoroutines();
                RunAnimation(node, WrapMode.Once);
                // Returns to the base node after the given duration, regardless of the clip's
                // length.
                StartCoroutine(DoAfter(() => PlayBaseNode(), duration));
            }
        }

        public void PlayBaseNode()
        {
            // Also ends any running sequence, which is what AnimalSpecialMove detects.
            isSequence = false;
            StopAllAnimations();
            RunBlendAnimation(baseNode);
        }

        private AnimationNode PrepareSpecialNode(AnimalState state)
        {
            if (currentNode.state == state) {
                return null;
            }
            // Saves the current node as the return point only if it is movement or idle, so
            // chained specials keep the original base.
            SaveBaseNodeIfValid();
            return animations.FindSpecialNode(state);
        }

        private void SaveBaseNodeIfValid()
        {
            if (currentNode.state == AnimalState.MOVEMENT || 
                currentNode.state == AnimalState.IDLE)
            {
                baseNode = currentNode;
            }
        }

        private void FixedUpdate()
        {
            values = GetCurrentValues();

            // Once the last sequence node has started, the counter equals the sequence length and
            // control returns to the base node here. Because this check comes first, the last
            // node's unset transition slot is never read.
            if (isSequence && currentSequenceNode >= animations.GetSequenceLength()) {
                PlayBaseNode();
            }
            else 
            {
                List<Transition> acceptedTransitions = FindAcceptedTransitions(currentNode.transitions);
                if (acceptedTransitions != null)
                {
                    foreach (var transition in acceptedTransitions)
                    {
                        ManageTransition(transition);
                    }
                }
            }
        }

        /// <summary>
        /// In a sequence the target is the node at the counter (the next in the chain) rather than
        /// a lookup by clip name. This keeps per-step speeds when one clip appears several times.
        /// </summary>
        private void ManageTransition(Transition transition)
        {
            AnimationNode node;
            if (isSequence)
            {
                node = animations.FindSequenceNode(currentSequenceNode);
            }
            else
            {
                node = animations.FindNode(transition.animationClip.name);
            }
            if (node != null)
            {
                // A non-positive blendOverSpeed selects time blending; a positive value selects
                // speed blending.
                if (transition.blendOverSpeed <= 0) // time blending
                {
                    RunTransition(transition, node);
                }
                else if (transition.blendOverSpeed > 0) // speed blending
                {
                    RunSpeedAnimations(transition, node);
                }
            }
        }
  
        private void RunTransition(Transition transition, AnimationNode node)
        {
            // A zero blendOverTime switches instantly with no cross-fade.
            if (transition.blendOverTime <= 0)
            {
                RunAnimation(node);
            }
            else 
            {
                // Transition objects are reused, so a start time from an earlier blend is replaced
                // when it is older than blendOverTime plus 0.2 s. With blendOverTime 0.5 at time
                // 10, any start at or before 9.3 resets to 10.
                if (TransitionBlendStartTimeIsWrong(transition))
                {
                    transition.transitionBlendStartTime = Time.time;
                }
                float progress = GetBlendOverTimeProgress(transition);
                if (progress > 0)
                {
                    BlendBetweenAnimations(currentNode, node, progress);
                }
                if (progress >= 1)
                {
                    // At full progress the target becomes current, and in a sequence this advances
                    // the counter.
                    RunBlendAnimation(node);
                }
            }
        }

        private void RunSpeedAnimations(Transition transition, AnimationNode node)
        {
            // Progress can be zero or negative on the far side of the threshold; the target clip
            // is then stopped instead of weighted.
            float progress = GetBlendOverSpeedProgress(transition);
            if (progress > 0) {
                BlendBetweenAnimations(currentNode, node, progress);
            } else {
                animationPlayer.StopClip(node);
            }
            if (progress >= 1)
            {
                RunBlendAnimation(node);
            }
        }

        private void StopAllAnimations()
        {
            AnimationNode[] nodes = animations.GetAllAnimationNodes();
            foreach (AnimationNode node in nodes)
            {
                animationPlayer.StopClip(node);
            }
        }

        private void StopAnimation(AnimationNode node)
        {
            animationPlayer.StopClip(node);
        }

        private void RunAnimation(AnimationNode node, WrapMode mode = WrapMode.Loop)
        {
            if (isSequence)
            {
                // Every clip switch during a sequence advances the counter; FixedUpdate compares
                // it with the sequence length.
                currentSequenceNode++;
            }
            animationPlayer.StopClip(currentNode);
            currentNode = node;
            animationPlayer.PlayClip(currentNode, mode);
            animationStartedTime = Time.time;
        }

        private void RunBlendAnimation(AnimationNode node)
        {
            if (isSequence)
            {
                currentSequenceNode++;
            }
            animationPlayer.StopClip(currentNode);
            currentNode = node;
            animationPlayer.BlendAnimation(currentNode, 1f, WrapMode.Loop);
            animationStartedTime = Time.time;
        }

        private void BlendBetweenAnimations(AnimationNode node1, AnimationNode node2, float progress)
        {
            // The two weights sum to 1: progress 0.3 gives 0.7 to the old clip and 0.3 to the new
            // one.
            animationPlayer.BlendAnimation(node1, Mathf.Max(0, 1 - progress), WrapMode.Loop);
            animationPlayer.BlendAnimation(node2, Mathf.Min(1, progress), WrapMode.Loop);
        }

        private float GetBlendOverSpeedProgress(Transition transition)
        {
            // Progress measures how far the speed has moved from blendOverSpeed toward the
            // matching bound. With blendOverSpeed 2 and speedGreaterThan 4, a speed of 3 gives
            // (3-2)/(4-2) = 0.5.
            float speed = values.speed - transition.blendOverSpeed;

            float progress;
            if (speed > 0)
            {
                progress = speed / (transition.requirements.speedGreaterThan - transition.blendOverSpeed);
            }
            else 
            {
                progress = speed / (transition.requirements.speedLesserThan - transition.blendOverSpeed);
            }

            return progress;
        }

        private float GetBlendOverTimeProgress(Transition transition)
        {
            return (Time.time - transition.transitionBlendStartTime) / transition.blendOverTime;
        }

        private List<Transition> FindAcceptedTransitions(Transition[] transitions)
        {
            List<Transition> acceptedTransitions = new List<Transition>();
            for (var i = 0; i < transitions.Length; ++i) {
                // Speed-blended transitions are accepted whatever their requirements say, so their
                // weights are updated every step.
                if (transitions[i].requirements.Check(values) ||
                    transitions[i].blendOverSpeed > 0) {
                    acceptedTransitions.Add(transitions[i]);
                }
            }
            return acceptedTransitions;
        }

        private bool TransitionBlendStartTimeIsWrong(Transition transition)
        {
            return transition.transitionBlendStartTime <= Time.time - transition.blendOverTime - 0.2f;
        }

        private Requirements.Values GetCurrentValues() {
            // A new Values object is built every physics step from the current speed and time
            // spent in the current clip.
            Requirements.Values values = new Requirements.Values();
            values.speed = animal.velocityMagnitude;
            values.timePassed = Time.time - animationStartedTime;
            return values;
        }

        private System.Collections.IEnumerator DoAfter(Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            action();
        }

        public static Queue<T> ConstructQueueRepeatingLastElement<T>(int length, params T[] elements)
        {
            // Returns null for no elements. Otherwise the result holds exactly length items,
            // padded with the last element: length 4 with (a, b) gives a, b, b, b, and extra
            // elements beyond length are dropped.
            if (elements == null || elements.Length == 0) {
                return null;
            }
            Queue<T> queue = new Queue<T>();
            for (var i = 0; i < length; i++) {
                if (i < elements.Length) {
                    queue.Enqueue(elements[i]);
                }
                else {
                    queue.Enqueue(elements[elements.Length - 1]);
                }
            }
            return queue;
        }
    }
}
