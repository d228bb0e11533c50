// Stand-in for the Unity engine: sprites, the camera, and animators that play clips and fire their
// animation events. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A blank placeholder named for what it would show.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
        public bool enabled = true;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 540;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var unitsPerPixel = 2 * orthographicSize / Screen.height;
            return transform.position + new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z) * unitsPerPixel;
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    /// <summary>A clip: plays from the start when its trigger is set (or at once when it has none).</summary>
    public class AnimationClip : Object
    {
        public string trigger;
        public float length;
        public bool loop;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();

        private AnimationClip playing;
        private float time;

        public void SetTrigger(string name)
        {
            var clip = clips.FirstOrDefault(c => c.trigger == name);
            if (clip != null)
            {
                playing = clip;
                time = -Time.deltaTime;
            }
        }

        private void Start()
        {
            playing = clips.FirstOrDefault(c => c.trigger == null);
            time = -Time.deltaTime;
        }

        private void Update()
        {
            if (playing == null)
            {
                return;
            }
            var from = time;
            time += Time.deltaTime;
            var clip = playing;
            foreach (var animationEvent in clip.events.Where(e => e.time > from + 1e-4f && e.time <= time + 1e-4f).ToList())
            {
                gameObject.SendMessage(animationEvent.functionName);
            }
            if (time >= clip.length && playing == clip)
            {
                time -= clip.length;
                playing = clip.loop ? clip : null;
            }
        }
    }
}
