// Stand-in for Unity's UI, events, tilemaps, scene management, timeline and playables: the members the scripts call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.Timeline;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener(UnityAction call) => listeners += call;

        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Component
    {
        public Color color = Color.white;
    }

    public class TilemapRenderer : Component
    {
        public string sortingLayerName = "Default";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // Takes effect when the frame ends.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}

namespace UnityEngine.Timeline
{
    public class TimelineClip
    {
        public double start;
        public double duration;
    }

    public class TrackAsset
    {
        public List<TimelineClip> clips = new List<TimelineClip>();

        public IEnumerable<TimelineClip> GetClips() => clips;
    }

    public class TimelineAsset : Object
    {
        public List<TrackAsset> tracks = new List<TrackAsset>();

        public int outputTrackCount => tracks.Count;

        public TrackAsset GetOutputTrack(int index) => tracks[index];
    }
}

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        public TimelineAsset playableAsset;
        public double time;

        public double duration => playableAsset.tracks.SelectMany(t => t.clips).Max(c => c.start + c.duration);

        /// <summary>
        /// This only writes a log line: unlike Unity, time is never advanced and no clip plays.
        /// </summary>
        public void Play() => Debug.Log(name + " plays its timeline");
    }
}
