// Stand-in for Unity's built-in components that the game only sets and reads: camera (with real
// orthographic screen/world conversion), audio, animators, particles, renderers, canvases.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 9.6f;
        public float fieldOfView = 60;
        public Rect rect = new Rect(0, 0, 1, 1);
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags;
        public int cullingMask = -1;
        public float depth;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (var g in Engine.LiveObjects())
                    if (g.activeInHierarchy && g.tag == "MainCamera" && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        public float pixelWidth => Screen.width * rect.width;
        public float pixelHeight => Screen.height * rect.height;
        public float aspect { get => pixelWidth / pixelHeight; set { } }

        /// <summary>
        /// This maps as an unrotated orthographic camera looking along +z, even when orthographic
        /// is false, unlike Unity. For example, on a 1080x1920 screen with a full rect and size
        /// 9.6, unit is 1920 / 19.2 = 100 pixels, so a point 1 unit right of the camera lands at x
        /// 540 + 100 = 640.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var local = p - transform.position;
            float unit = pixelHeight / (2 * orthographicSize);
            return new Vector3(rect.x * Screen.width + pixelWidth / 2 + local.x * unit, rect.y * Screen.height + pixelHeight / 2 + local.y * unit, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float unit = pixelHeight / (2 * orthographicSize);
            var c = transform.position;
            return new Vector3(c.x + (s.x - rect.x * Screen.width - pixelWidth / 2) / unit, c.y + (s.y - rect.y * Screen.height - pixelHeight / 2) / unit, c.z + s.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));

        public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(s), Vector3.forward);

        public void Render() { }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
        public Vector3 GetPoint(float d) => origin + direction * d;
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        [SerializeField] float m_Volume = 1;
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch = 1;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        [NonSerialized] bool playing;

        public bool isPlaying => playing;
        /// <summary>
        /// isPlaying stays true until Stop or Pause, even after a clip that does not loop would
        /// end; in Unity it turns false then. Play(ulong) and PlayDelayed start at once, ignoring
        /// the delay.
        /// </summary>
        public void Play() => playing = clip != null;
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() => playing = false;
        public void Pause() => playing = false;
        public void UnPause() => playing = clip != null;
        public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p, float v) { }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>
        /// A trigger stays set until ResetTrigger, since nothing consumes it. Play and Rebind do
        /// nothing. An unknown parameter reads as false or 0 with no warning, where Unity logs one.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters.Remove(name);
        public void SetBool(string name, bool v) => parameters[name] = v;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(string name, float v) => parameters[name] = v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0;
        public void SetInteger(string name, int v) => parameters[name] = v;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void Play(string state, int layer = -1, float time = 0) { }
        public void Rebind() { }
    }

    public class RuntimeAnimatorController : Object { }

    public class AnimationClip : Object
    {
        public float length => 1;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public bool Play() => playing = true;
        public bool Play(string name) => playing = true;
        public void Stop() => playing = false;
        public void Rewind() { }
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool isPlaying => playing;
        public bool isStopped => !playing;
        public bool isEmitting => playing;
        public float time;
        public float startSize = 1;
        /// <summary>
        /// Each read makes a new MainModule whose settings live only in that copy. So after "var m
        /// = ps.main; m.loop = true;" the next ps.main still has loop false. In Unity the module
        /// writes through to the system.
        /// </summary>
        public MainModule main => new MainModule(this);
        public void Play() => playing = true;
        public void Play(bool withChildren) => playing = true;
        public void Stop() => playing = false;
        public void Stop(bool withChildren) => playing = false;
        public void Pause() => playing = false;
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { }
        public void Emit(int count) { }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration => 1;
            public bool loop { get; set; }
            public float simulationSpeed { get; set; }
            public MinMaxCurve startSize { get; set; }
            public MinMaxCurve startLifetime { get; set; }
            public MinMaxCurve startRotation { get; set; }
            public MinMaxGradient startColor { get; set; }
            public float startSizeMultiplier { get; set; }
            public float startSpeedMultiplier { get; set; }
            public float gravityModifierMultiplier { get; set; }
            public ParticleSystemScalingMode scalingMode { get; set; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float c) { constant = c; }
            public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color c) { color = c; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale = 2;
        public float velocityScale;
    }

    public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public Material material = new Material();
        public Material sharedMaterial;
        public Material[] materials = new Material[0];
        public Material[] sharedMaterials = new Material[0];
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public Vector2 size = Vector2.one;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public int positionCount;
        public float startWidth, endWidth;
        public Color startColor, endColor;
        public void SetPosition(int index, Vector3 p) { }
    }

    public class TrailRenderer : Renderer
    {
        public float time;
        public void Clear() { }
    }

    public sealed class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>
        /// Keys must be sorted by time. Values are interpolated in a straight line between
        /// neighbouring keys and held at the end values outside them. Unity follows the key
        /// tangents instead, so at 0.25 EaseInOut(0, 0, 1, 10) gives 2.5 here and about 1.56 in
        /// Unity.
        /// </summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, t));
            return keys[keys.Length - 1].value;
        }

        public static AnimationCurve Linear(float ts, float vs, float te, float ve) => new AnimationCurve(new Keyframe(ts, vs), new Keyframe(te, ve));
        public static AnimationCurve EaseInOut(float ts, float vs, float te, float ve) => Linear(ts, vs, te, ve);
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public enum Space { World, Self }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool overrideSorting;
        public float planeDistance = 100;
        public float scaleFactor = 1;
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    public static class RectTransformUtility
    {
        static Vector3 Screen(Camera cam, Vector3 world) => cam != null ? cam.WorldToScreenPoint(world) : world;
        static Vector3 World(Camera cam, Vector2 screen) => cam != null ? cam.ScreenToWorldPoint(screen) : (Vector3)screen;

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => Screen(cam, worldPoint);

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(World(cam, screenPoint));
            return true;
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            var w = World(cam, screenPoint);
            worldPoint = new Vector3(w.x, w.y, rect.position.z);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            rect.rect.Contains(rect.InverseTransformPoint(World(cam, screenPoint)));
    }
}
