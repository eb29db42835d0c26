// Stand-in for the Unity engine: cameras, lights, sound, animation, physics bodies, renderers,
// meshes and assets, kept as plain data with no renderer, physics or sound behind them (the
// frame loop only moves a body that is not kinematic by its velocity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000f;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

        // The enabled camera, active in the hierarchy, tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.Objects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public static Camera mainCamera { get { return main; } }
    }

    public class Light : Behaviour { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("sound: " + name + " plays " + (clip ? clip.name : "nothing"));
        }

        public void Stop()
        {
            if (isPlaying) Console.WriteLine("sound: " + name + " stops " + (clip ? clip.name : "nothing"));
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine("sound: " + name + " plays once " + (clip ? clip.name : "nothing"));
        }
    }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public string playing;

        public void AddClip(AnimationClip clip, string newName) { states.Add(new AnimationState { name = newName }); }

        /// <summary>
        /// Stays true from Play until Stop, since nothing here runs a clip to its end; in Unity it
        /// turns false once a clip that does not loop finishes.
        /// </summary>
        public bool isPlaying { get { return playing != null; } }

        public bool Play()
        {
            playing = states.Count > 0 ? states[0].name : "";
            return true;
        }

        /// <summary>
        /// Any name is accepted and true returned, even one AddClip never gave, while Unity returns
        /// false when there is no clip of that name.
        /// </summary>
        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        public void Stop() { playing = null; }

        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 force;

        public void AddForce(Vector3 force) { this.force = this.force + force; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class ParticleSystem : Component { }

    public class Material : Object { }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];

        public Material material
        {
            // Gives the shared material itself, while Unity's getter makes a copy for this
            // renderer, so changes here reach every renderer sharing it.
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { sharedMaterials = new Material[] { value }; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Here mesh is the shared mesh; Unity's getter first copies it for this filter.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public struct BoneWeight
    {
        public float weight0;
        public int boneIndex0;
    }

    public class Mesh : Object
    {
        int[][] subMeshes = { new int[0] };
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public BoneWeight[] boneWeights = new BoneWeight[0];
        public Matrix4x4[] bindposes = new Matrix4x4[0];

        public int[] triangles
        {
            get { return subMeshes.SelectMany(t => t).ToArray(); }
            set { subMeshes = new int[][] { value }; }
        }

        public int subMeshCount { get { return subMeshes.Length; } }

        public int[] GetTriangles(int submesh) { return subMeshes[submesh]; }
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Terrain : Behaviour
    {
        public float basemapDistance = 1000f;

        public static Terrain activeTerrain
        {
            get
            {
                foreach (GameObject go in PlayerLoop.Objects())
                {
                    Terrain t = go.activeInHierarchy ? go.GetComponent<Terrain>() : null;
                    if (t != null && t.enabled) return t;
                }
                return null;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : UnityEngine.Object { }
}
