// Stand-in for the Unity engine: the components and assets the scripts use, with their state and no
// drawing, sound output or physics. ToString gives each one's state, for the host to print a scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 position;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// No rotation in this stand-in: the vector comes back unchanged.
        public Vector3 TransformDirection(float x, float y, float z) => new Vector3(x, y, z);

        public override string ToString() => "at " + position;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public Vector3 velocity;

        public override string ToString() => $"Rigidbody gravity {(useGravity ? "on" : "off")}, velocity {velocity}";
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        /// As in the engine, each renderer's material is its own.
        internal override Component Copy()
        {
            var copy = (Renderer)base.Copy();
            copy.material = new Material { name = material.name, mainTexture = material.mainTexture };
            return copy;
        }

        public override string ToString() => "Renderer texture " + (material.mainTexture?.name ?? "none");
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public int plays;

        public void Play()
        {
            plays++;
            Console.WriteLine($"sound: {gameObject.name} plays {clip?.name ?? "its clip"}{(mute ? " (muted)" : "")}");
        }

        public override string ToString() => $"AudioSource {(mute ? "muted" : "on")}, {plays} plays";
    }

    public class Camera : Behaviour
    {
        public float depth;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 1;

        /// The camera tagged "MainCamera".
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();
        public static Camera mainCamera => main;

        /// One world unit is one pixel.
        public Vector3 WorldToScreenPoint(Vector3 position) => position;

        public override string ToString() =>
            $"Camera depth {Engine.Format(depth)}, rect {rect}, size {Engine.Format(orthographicSize)}";
    }

    public class Collider : Component
    {
        public bool enabled = true;

        public override string ToString() => $"{GetType().Name} {(enabled ? "on" : "off")}";
    }

    public class BoxCollider : Collider { }

    /// What the physics engine reports of a collision: the object that was hit.
    public class Collision
    {
        public GameObject gameObject;
    }
}
