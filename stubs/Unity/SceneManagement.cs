// Stand-in for Unity's scene management (UnityEngine.SceneManagement), events (UnityEngine.Events)
// and event system (UnityEngine.EventSystems). There are no scene files: a load destroys the
// scene's objects and names the new scene active; the host builds its objects on sceneLoaded.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>A class, not static: scripts hold a field of it.</summary>
    public class SceneManager
    {
        static string active = "";
        static string pending;

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Carried out at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        public static Scene GetActiveScene() => new Scene { name = active };

        internal static void Reset()
        {
            active = ""; pending = null; sceneLoaded = null;
        }

        internal static void CarryOutLoad()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            Engine.DestroyScene();
            active = name;
            sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        GameObject selected;

        /// <summary>The enabled event system.</summary>
        public static EventSystem current
        {
            get
            {
                foreach (EventSystem e in Engine.LiveBehaviours<EventSystem>()) return e;
                return null;
            }
        }

        public GameObject currentSelectedGameObject => selected;
        public void SetSelectedGameObject(GameObject selected) => this.selected = selected;
    }
}
