// Stand-in for the Unity engine: colliders and rays, animator, audio, particles and canvas,
// written from what src/ calls. Nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    // A box of the given size about the transform's position, not rotated.
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 d = transform.position - other.transform.position;
            Vector3 s = (size + other.size) * 0.5f;
            return Math.Abs(d.x) <= s.x && Math.Abs(d.y) <= s.y && Math.Abs(d.z) <= s.z;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public Transform transform;
    }

    public static class Physics
    {
        // The nearest enabled collider whose box the ray crosses within maxDistance; a box that
        // holds the origin is left out.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (BoxCollider c in Engine.Colliders())
            {
                float near = 0;
                float far = float.MaxValue;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    float o = origin[i] - c.transform.position[i];
                    float h = c.size[i] / 2;
                    if (Math.Abs(dir[i]) < 1e-6f)
                    {
                        // Parallel to this slab: a miss unless the origin lies within it.
                        far = Math.Abs(o) > h ? -1 : far;
                        continue;
                    }
                    float t1 = (-h - o) / dir[i];
                    float t2 = (h - o) / dir[i];
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        axis = i;
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (axis < 0 || near > far || near > best)
                {
                    continue;
                }
                best = near;
                float s = -Math.Sign(dir[axis]);
                Vector3 normal = new Vector3(axis == 0 ? s : 0, axis == 1 ? s : 0, axis == 2 ? s : 0);
                hitInfo = new RaycastHit { point = origin + dir * near, normal = normal, transform = c.transform };
            }
            return hitInfo.transform != null;
        }
    }

    public struct AnimatorStateInfo
    {
        internal string name;

        public bool IsName(string name) => this.name == name;
    }

    public class Animator : Behaviour
    {
        // Each state's length, as its clip would give it; set by the host.
        public Dictionary<string, float> lengths = new Dictionary<string, float>();
        // Made on first use, so that copies of a template do not share it.
        Dictionary<string, bool> bools;
        string state = "";
        double until;

        public void SetBool(string name, bool value)
        {
            (bools ??= new Dictionary<string, bool>())[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools != null && bools.GetValueOrDefault(name);
        }

        // Enters the state; once its length has passed the animator is back in its entry state.
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration)
        {
            state = stateName;
            until = Engine.now + lengths.GetValueOrDefault(stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { name = Engine.now < until ? state : "" };
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        // Each clip's name as it plays, for the host to show.
        public static readonly List<string> played = new List<string>();
        double until;

        public bool isPlaying => Engine.now < until;

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip.name);
            until = Engine.now + clip.length;
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }

    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
    }
}
