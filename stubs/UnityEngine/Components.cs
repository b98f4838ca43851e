// Stand-in for the Unity engine: renderers, legacy GUIText, camera, colliders, animator and audio source.
// They keep state only (no drawing, physics or sound), so the player can print it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIText : Behaviour
    {
        public string text = string.Empty;
        public int fontSize;
        public Color color = Color.white;
        public Font font;
    }

    public class Camera : Behaviour
    {
        /// <summary>No projection here: screen pixels map to world units as they are.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
        public static Camera main { get { return GameObject.Find("Main Camera").GetComponent<Camera>(); } }
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics2D
    {
        /// <summary>No physics here: nothing is hit.</summary>
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end) { return new RaycastHit2D[0]; }
    }

    public class Animator : Behaviour
    {
        public string state;
        public void Play(string stateName) { state = stateName; }
        public void SetBool(string name, bool value) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>The one-shot (non-looping) clips started since the host last cleared this list.</summary>
        public static readonly List<string> OneShotsPlayed = new List<string>();
        public void Play() { isPlaying = clip != null; if (isPlaying && !loop) OneShotsPlayed.Add(clip.name); }
        public void Stop() { isPlaying = false; }
    }
}
