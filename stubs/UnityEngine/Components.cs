// Stands in for the Unity engine (not the engine): the built-in components and assets that the
// scripts use. Art, sound and shaders are blank placeholders; nothing is simulated or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float fieldOfView = 60;
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    /// <summary>The level stands in as one floor at y = 0.</summary>
    public class CharacterController : Component
    {
        public CollisionFlags collisionFlags { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            var from = transform.position;
            var to = from + motion;
            collisionFlags = CollisionFlags.None;
            if (from.y >= 0 && to.y < 0)
            {
                to.y = 0;
                collisionFlags = CollisionFlags.Below;
            }
            transform.position = to;
            return collisionFlags;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class AudioClip
    {
        public readonly float length;

        public AudioClip(float length)
        {
            this.length = length;
        }
    }

    public class AudioSource : Component
    {
        public float pitch = 1;
        public bool spatialize;
        public float spatialBlend;
        private float m_end;

        public bool isPlaying => Time.time < m_end;

        /// <summary>
        /// The end time ignores pitch; in Unity a higher pitch plays the clip faster, so it ends
        /// sooner.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => m_end = Math.Max(m_end, Time.time + clip.length);
    }

    public class ParticleSystem : Component
    {
        public uint randomSeed;
        /// <summary>
        /// Stop and Play do nothing here; in Unity they halt and start emission.
        /// </summary>
        public void Stop() { }
        public void Play() { }
    }

    public class Material
    {
        private readonly Dictionary<string, Color[]> m_colorArrays = new Dictionary<string, Color[]>();

        public void SetColorArray(string name, Color[] values) => m_colorArrays[name] = values;
        public Color[] GetColorArray(string name) => m_colorArrays.GetValueOrDefault(name);
    }

    public class RenderTexture
    {
    }

    public static class Graphics
    {
        /// <summary>The renderer is not rebuilt: nothing is drawn.</summary>
        public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class Image : Component
    {
        public Color color = Color.white;
    }

    public class Slider : Component
    {
        /// <summary>
        /// Any value is kept; Unity's Slider clamps it to its minValue and maxValue.
        /// </summary>
        public float value;
    }
}
