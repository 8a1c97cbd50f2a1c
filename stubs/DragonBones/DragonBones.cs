// Stand-in for the DragonBones animation runtime's Unity armature, written for this project's scripts;
// it is not DragonBones. Clips are the art's data, given by the scene: a name, a duration, play times
// and frame events with their times. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public class EventObject
    {
        public const string FRAME_EVENT = "frameEvent";
        public const string COMPLETE = "complete";
        public string name;
    }

    public enum AnimationFadeOutMode { SameLayerAndGroup }

    public class Slot
    {
        public int displayIndex;
        public string displayController;
    }

    /// <summary> One clip: play times 0 loops; each event is raised when the play passes its time. </summary>
    public class AnimationData
    {
        public readonly string name;
        public readonly float duration;
        public readonly int playTimes;
        public readonly (float time, string name)[] events;

        public AnimationData(string name, float duration, int playTimes, params (float time, string name)[] events)
        {
            this.name = name;
            this.duration = duration;
            this.playTimes = playTimes;
            this.events = events;
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public List<AnimationData> animations = new List<AnimationData>();
        public int sortingOrder;
        Armature own;

        /// <summary> Each armature has its own state, a copy included. </summary>
        public Armature armature => own != null && own.owner == this ? own : own = new Armature(this);
        public Animation animation => armature.animation;

        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener) => armature.listeners.Add((type, listener));

        void Update() => animation.Advance(Time.deltaTime * animation.timeScale);
    }

    public class Armature
    {
        internal readonly UnityArmatureComponent owner;
        internal readonly List<(string type, ListenerDelegate<EventObject> listener)> listeners = new List<(string, ListenerDelegate<EventObject>)>();
        readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();
        public readonly Animation animation;

        internal Armature(UnityArmatureComponent owner)
        {
            this.owner = owner;
            animation = new Animation(this);
        }

        public Slot GetSlot(string name) => slots.TryGetValue(name, out Slot s) ? s : slots[name] = new Slot();

        internal void Raise(string type, string name)
        {
            foreach ((string t, ListenerDelegate<EventObject> listener) in listeners.ToArray())
            {
                if (t == type) listener(type, new EventObject { name = name });
            }
        }
    }

    public class Animation
    {
        readonly Armature armature;
        public float timeScale = 1;
        AnimationData clip;
        int playTimes, played, starts;
        float time;
        bool done;

        internal Animation(Armature armature) => this.armature = armature;

        public void FadeIn(string animationName, float fadeInTime = -1, int playTimes = -1, int layer = 0, string group = null,
            AnimationFadeOutMode fadeOutMode = AnimationFadeOutMode.SameLayerAndGroup) => Play(animationName, playTimes);

        /// <summary> Starts the named clip from 0; play times -1 takes the clip's own. </summary>
        public void Play(string animationName, int playTimes = -1)
        {
            clip = armature.owner.animations.Find(a => a.name == animationName);
            this.playTimes = playTimes < 0 ? clip?.playTimes ?? 0 : playTimes;
            played = 0;
            time = 0;
            done = false;
            starts++;
        }

        internal void Advance(float delta)
        {
            if (clip == null || done || delta <= 0) return;
            int start = starts;
            float from = time;
            time += delta;
            while (true)
            {
                foreach ((float at, string name) in clip.events)
                {
                    if (at > from && at <= time)
                    {
                        armature.Raise(EventObject.FRAME_EVENT, name);
                        if (starts != start) return;
                    }
                }
                if (time < clip.duration) return;
                played++;
                if (playTimes > 0 && played >= playTimes)
                {
                    done = true;
                    armature.Raise(EventObject.COMPLETE, clip.name);
                    return;
                }
                time -= clip.duration;
                from = 0;
            }
        }
    }
}
