// Stand-in for Unity's legacy animation: one state per clip with its length, speed, layer, time and
// weight. Nothing is posed; states play, fade and stop over time as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        readonly List<Transform> mixing = new List<Transform>();
        internal bool loop;
        // a fade in progress: the weight moves to fadeTarget at fadeRate per second
        internal float fadeTarget;
        internal float fadeRate;
        internal bool fading;
        // stop once the weight has faded to zero
        internal bool stopAfterFade;

        internal AnimationState(string name, float length, bool loop)
        {
            this.name = name;
            this.length = length;
            this.loop = loop;
            speed = 1f;
        }

        public string name { get; private set; }
        public float length { get; private set; }
        public float speed { get; set; }
        public int layer { get; set; }
        public float time { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; }

        // Recorded only: nothing is posed.
        public void AddMixingTransform(Transform mix, bool recursive = true)
        {
            mixing.Add(mix);
        }

        internal void Halt()
        {
            enabled = false;
            time = 0f;
            weight = 0f;
            fading = false;
            stopAfterFade = false;
        }

        internal void FadeTo(float target, float fadeLength, bool stop)
        {
            if (fadeLength <= 0f)
            {
                weight = target;
                fading = false;
                if (stop && target <= 0f)
                    Halt();
                return;
            }
            fadeTarget = target;
            fadeRate = 1f / fadeLength;
            fading = true;
            stopAfterFade = stop;
        }

        internal void Advance(float dt)
        {
            if (!enabled)
                return;
            if (fading)
            {
                float step = fadeRate * dt;
                if (Math.Abs(fadeTarget - weight) <= step)
                {
                    weight = fadeTarget;
                    fading = false;
                    if (stopAfterFade && weight <= 0f)
                    {
                        Halt();
                        return;
                    }
                }
                else
                    weight += weight < fadeTarget ? step : -step;
            }
            time += dt * speed;
            // a clip that does not loop stops and rewinds at its end
            if (!loop && ((speed > 0f && time >= length) || (speed < 0f && time <= 0f)))
                Halt();
        }
    }

    public class Animation : Behaviour
    {
        const float DefaultFade = 0.3f;

        readonly List<AnimationState> states = new List<AnimationState>();

        // Host extra: gives the component a state for a clip of that length (seconds).
        public void AddClip(string name, float length, bool loop)
        {
            AnimationState state = this[name];
            if (state != null)
                states.Remove(state);
            states.Add(new AnimationState(name, length, loop));
        }

        // null if there is no clip of that name, as in Unity
        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState state in states)
                    if (state.name == name)
                        return state;
                return null;
            }
        }

        // Plays the clip at once and stops the others in its layer; a clip already playing does not rewind.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
                return false;
            foreach (AnimationState other in states)
                if (other != state && other.layer == state.layer && other.enabled)
                    other.Halt();
            state.enabled = true;
            state.weight = 1f;
            state.fading = false;
            state.stopAfterFade = false;
            return true;
        }

        // Fades the clip in and the others in its layer out, over fadeLength seconds.
        public void CrossFade(string animation, float fadeLength = DefaultFade)
        {
            AnimationState state = this[animation];
            if (state == null)
                return;
            foreach (AnimationState other in states)
                if (other != state && other.layer == state.layer && other.enabled)
                    other.FadeTo(0f, fadeLength, true);
            state.enabled = true;
            state.FadeTo(1f, fadeLength, false);
        }

        // Fades the clip towards targetWeight without touching the others.
        public void Blend(string animation, float targetWeight = 1f, float fadeLength = DefaultFade)
        {
            AnimationState state = this[animation];
            if (state == null)
                return;
            state.enabled = true;
            state.FadeTo(targetWeight, fadeLength, false);
        }

        // Stops and rewinds the clip.
        public void Stop(string name)
        {
            AnimationState state = this[name];
            if (state != null)
                state.Halt();
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.enabled;
        }

        // Advances every playing state of the enabled Animation components; called by the engine each frame.
        internal static void StepAll(float dt)
        {
            if (dt == 0f)
                return;
            foreach (Animation animation in Engine.All<Animation>())
                if (animation.enabled)
                    foreach (AnimationState state in animation.states)
                        state.Advance(dt);
        }
    }
}
