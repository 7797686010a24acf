/*
 * Serializable inspector data for the animation graph: nodes carrying a clip, state, speed and
 * outgoing transitions, and transitions carrying a target clip, requirements and blend settings.
 * The controller reads these to decide when and how to move between clips.
 */
using UnityEngine;

namespace Animals.Animations {
    [System.Serializable]
    public class AnimationNode {
        public string uselessName;
        public AnimationClip clip;
        public AnimalAnimationController.AnimalState state;
        public Transition[] transitions;
        public float baseSpeed = 1f;
    }

    [System.Serializable]
    public class Requirements {
        public float speedGreaterThan;
        public float speedLesserThan = 1000f;
        public float timePassed;

        /// <summary>
        /// Passes when speed is in [speedGreaterThan, speedLesserThan) and time in the clip
        /// strictly exceeds timePassed. With bounds 0 and 1000 and timePassed 0.5, speed 3 at 0.6 s
        /// passes.
        /// </summary>
        public bool Check(Requirements.Values values) {
            return values.speed >= speedGreaterThan &&
                                         values.speed < speedLesserThan &&
                                              values.timePassed > timePassed;
        }

        public class Values {
            public float speed;
            public float timePassed;
        }
    }

    [System.Serializable]
    public class Transition {
        public string uselessName;
        public AnimationClip animationClip;
        public Requirements requirements;
        /// <summary>
        /// A positive value makes the controller blend by speed instead of time.
        /// </summary>
        public float blendOverSpeed;
        public float blendOverTime; // 0 for no blending
        /// <summary>
        /// Runtime state written by the controller during time blends.
        /// </summary>
        [System.NonSerialized]
        public float transitionBlendStartTime; // startTime of blend-over-time, don't use in inspector
    }
}
