/*
 * Wraps Unity's legacy Animation component and addresses each clip by the name of a node's clip.
 * The controller uses it to start, stop and weight clips and to read clip lengths, with speed
 * taken from the node's baseSpeed.
 */
using UnityEngine;

namespace Animals.Animations
{
    public class AnimalAnimationPlayer
    {
        private Animation animalAnimation;

        public AnimalAnimationPlayer(Animation animation)
        {
            animalAnimation = animation;
        }
        
        public void PlayClip(AnimationNode node, WrapMode mode = WrapMode.Loop)
        {
            // wrapMode is set on the whole component before playing, so the mode applies to the
            // clip started below.
            animalAnimation.wrapMode = mode;
            animalAnimation[node.clip.name].speed = node.baseSpeed;
            string name = node.clip.name;
            // Play is skipped for a clip that is already running, so an ongoing loop is not
            // restarted.
            if (!animalAnimation.IsPlaying(name)) {
                animalAnimation.Play(name);
            }
        }

        public void StopClip(AnimationNode node) {
            string name = node.clip.name;
            if (animalAnimation.IsPlaying(name)) {
                animalAnimation.Stop(name);
            }
        }

        public void BlendAnimation(AnimationNode node, float weight, WrapMode mode = WrapMode.Loop)
        {
            animalAnimation.wrapMode = mode;
            string name = node.clip.name;
            // Fades the clip toward the given weight over one frame's deltaTime, so blends advance
            // gradually over successive calls.
            animalAnimation.Blend(name, weight, Time.deltaTime);
        }

        public float GetClipLength(AnimationNode node)
        {
            string name = node.clip.name;
            foreach (AnimationState state in animalAnimation)
            {
                if (state.name == name)
                {
                    // Length is scaled by playback speed: a 2 s clip at speed 2 reports 1 s. An
                    // unknown clip name gives 0.
                    return state.length / node.baseSpeed;
                }
            }
            return 0;
        }
    }
}
