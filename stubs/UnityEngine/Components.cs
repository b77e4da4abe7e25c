// Stands in for the game engine's components. Nothing is drawn or sounded: what is asked is kept or logged.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyInterpolation2D { None, Interpolate }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public Vector2 linearVelocity { get => velocity; set => velocity = value; }
        public float gravityScale { get; set; } = 1f;
        public float rotation { get; set; }
        public bool freezeRotation { get; set; }
        public RigidbodyInterpolation2D interpolation { get; set; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal abstract Vector2 min { get; }
        internal abstract Vector2 max { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;
        internal override Vector2 min => (Vector2)transform.position + offset - size * 0.5f;
        internal override Vector2 max => (Vector2)transform.position + offset + size * 0.5f;
    }

    public class FixedJoint2D : Behaviour
    {
        Rigidbody2D _connectedBody;
        internal Vector2 anchor;

        // The connected body keeps the offset it has now to this joint's own body.
        public Rigidbody2D connectedBody
        {
            get => _connectedBody;
            set { _connectedBody = value; if (value != null) anchor = (Vector2)value.transform.position - (Vector2)transform.position; }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = "trigger";
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Plays nothing in this stub and only logs the clip's name, while Unity plays the clip
        /// through the source.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Engine.log("sound: " + clip.name);
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public class SpriteRenderer : Behaviour { }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Both draw nothing in this stub, while Unity draws these shapes in the editor's Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            event Action calls;
            public void AddListener(Action call) => calls += call;
            public void Invoke() => calls?.Invoke();
        }
    }
}
