/*
 * Holds the skeleton's configured nodes plus a temporary node list for the current scripted
 * sequence. Lookups by clip name or by state return the first match, or null. ConstructSequence
 * drains the name and speed queues into new SPECIAL nodes, then links each node to the next. Each
 * link is a transition that fires after the clip's scaled length and blends over the next queued
 * blend time.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Animals.Animations
{
    public class AnimalAnimations
    {
        private AnimationNode[] animationNodes;

        /// <summary>
        /// Rebuilt by every ConstructSequence; its indices match the controller's
        /// currentSequenceNode.
        /// </summary>
        private List<AnimationNode> tempSpecialNodes;
            
        public AnimalAnimations(AnimationNode[] nodes)
        {
            animationNodes = nodes;
        }

        public AnimationNode FindNode(string name)
        {
            foreach (AnimationNode node in animationNodes)
            {
                if (node.clip.name.Equals(name))
                {
                    return node;
                }
            }
            return null;
        }

        public AnimationNode FindSpecialNode(AnimalAnimationController.AnimalState state)
        {
            int index = 0;
            // Linear scan that stops at the first node in the requested state.
            while (index < animationNodes.Length && animationNodes[index].state != state)
            {
                index++;
            }
            return index < animationNodes.Length ? animationNodes[index] : null;
        }

        public AnimationNode FindSequenceNode(int index)
        {
            if (tempSpecialNodes != null && index < tempSpecialNodes.Count)
            {
                return tempSpecialNodes[index];
            }
            return null;
        }
        
        public int GetSequenceLength()
        {
            return tempSpecialNodes != null ? tempSpecialNodes.Count : 0;
        }

        public AnimationNode ConstructSequence(AnimationSequence sequence)
        {
            tempSpecialNodes = new List<AnimationNode>();
            // The loop is driven by the name queue, so the speed queue needs at least as many
            // values, and every name must match a configured clip.
            while (sequence.sequence.Count > 0)
            {
                var node = new AnimationNode
                {
                    state = AnimalAnimationController.AnimalState.SPECIAL,
                    baseSpeed = sequence.sequenceSpeed.Dequeue(),
                    clip = FindNode(sequence.sequence.Dequeue()).clip,
                    transitions = new Transition[1]
                };
                tempSpecialNodes.Add(node);
            }
            
            // The final node's single transition slot is left unset.
            for(var i = 0; i < tempSpecialNodes.Count - 1; i++)
            {
                var node1 = tempSpecialNodes[i];
                var node2 = tempSpecialNodes[i + 1];
                
                node1.transitions[0] = GetTransitionForSequence(node2.clip.name,
                    node1.clip.length / node1.baseSpeed, sequence.sequenceBlendTime.Dequeue());
            }

            return tempSpecialNodes[0];
        }

        private Transition GetTransitionForSequence(string name, float time, float blendTime)
        {
            return new Transition
            {
                animationClip = FindNode(name).clip,
                blendOverTime = blendTime,
                blendOverSpeed = 0,
                requirements = new Requirements
                {
                    speedGreaterThan = 0,
                    speedLesserThan = 1000,
                    timePassed = time
                }
            };
        }

        public AnimationNode[] GetAllAnimationNodes()
        {
            return animationNodes;
        }
    }

    /// <summary>
    /// Three parallel queues consumed by ConstructSequence: names and speeds one per step, and
    /// blend times one per link, so one fewer is used.
    /// </summary>
    public class AnimationSequence
    {
        public Queue<string> sequence;
        public Queue<float> sequenceSpeed;
        public Queue<float> sequenceBlendTime;
    }
}
