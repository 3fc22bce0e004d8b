// Stand-in for the rest of the Unity runtime API this project calls: RectTransform, Screen,
// Camera, Canvas, Application, Resources, Debug, Time, LineRenderer and the attributes. Not Unity:
// only the called members, with Unity's meaning. The host sets the screen and the Application
// values through setters that Unity does not have.
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchoredPosition { get; set; }

        public Rect rect
        {
            get
            {
                var parentSize = parent is RectTransform p ? p.rect.size : Vector2.zero;
                var size = sizeDelta + Vector2.Scale(anchorMax - anchorMin, parentSize);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set
            {
                var offset = value - offsetMin;
                sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set
            {
                var offset = value - offsetMax;
                sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, pivot);
            }
        }
    }

    public static class Screen
    {
        static Rect? s_SafeArea;

        /// <summary>
        /// Fixed at 1334 by 750 until the host sets them; Unity reports the real size of the
        /// window.
        /// </summary>
        public static int width { get; set; } = 1334;
        public static int height { get; set; } = 750;
        // The whole screen unless the host sets a safe area.
        public static Rect safeArea { get { return s_SafeArea ?? new Rect(0, 0, width, height); } set { s_SafeArea = value; } }
    }

    public class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
    }

    public class Display
    {
        /// <summary>
        /// Always one display here, sized by Screen; Unity lists each connected display with its
        /// own resolution.
        /// </summary>
        public static Display[] displays = { new Display() };

        public int renderingWidth { get { return Screen.width; } }
        public int renderingHeight { get { return Screen.height; } }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace,
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        // Unity reads it from the camera; the host sets it here.
        public Rect pixelRect { get; set; }
        public int targetDisplay { get; set; }
        public float scaleFactor { get; set; } = 1;
        public float referencePixelsPerUnit { get; set; } = 100;
        public bool pixelPerfect { get; set; }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer,
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        /// <summary>
        /// These start as empty strings; Unity fills them in from the build and the device.
        /// </summary>
        public static string version { get; set; } = "";
        public static string dataPath { get; set; } = "";
        public static string streamingAssetsPath { get; set; } = "";
        public static string persistentDataPath { get; set; } = "";
    }

    public class ScriptableObject : Object { }

    public static class Resources
    {
        // JsonUtility's rules: public fields and [SerializeField] ones, no properties.
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { SerializedFieldsOnly } },
        };

        // An asset is read from <dataPath>/Resources/<path>.json; null when there is none.
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(Application.dataPath, "Resources", path + ".json");
            if (!File.Exists(file))
                return null;
            var asset = JsonSerializer.Deserialize<T>(File.ReadAllText(file), s_Options);
            asset.name = Path.GetFileName(path);
            return asset;
        }

        static void SerializedFieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
                return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
                if (info.Properties[i].AttributeProvider is PropertyInfo)
                    info.Properties.RemoveAt(i);
            foreach (var field in info.Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (!field.IsDefined(typeof(SerializeField)))
                    continue;
                var property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                property.Get = field.GetValue;
                property.Set = field.SetValue;
                info.Properties.Add(property);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }

    public static class Time
    {
        /// <summary>
        /// Stays 0 unless set through the internal setter; Unity measures the duration of each
        /// frame.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public class AsyncOperation
    {
        volatile bool m_IsDone;

        public bool isDone { get { return m_IsDone; } protected set { m_IsDone = value; } }
    }

    public sealed class WaitForEndOfFrame { }

    public class Renderer : Component { }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public enum RuntimeInitializeLoadType
    {
        AfterSceneLoad,
        BeforeSceneLoad,
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        /// <summary>
        /// The load type is dropped here; Unity keeps it as loadType and calls the marked method at
        /// that point of startup.
        /// </summary>
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        /// <summary>
        /// The old name is dropped, and Resources.Load here never reads it, so JSON written under a
        /// former field name is not mapped; Unity keeps it as oldName and its serializer reads data
        /// saved under that name.
        /// </summary>
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
