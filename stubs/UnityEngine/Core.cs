// Stand-in for the Unity engine: values, time, input, saved preferences, attributes and the plain
// components the scripts use. Nothing is rendered, played, simulated or navigated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Equality here is exact on each field, as for any record struct, unlike Unity, whose Vector3
    /// == treats vectors closer than about 1e-5 apart as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            if (distance <= maxDistanceDelta || distance == 0f)
            {
                return target;
            }
            float part = maxDistanceDelta / distance;
            return new Vector3(current.x + toTarget.x * part, current.y + toTarget.y * part, current.z + toTarget.z * part);
        }

        public override string ToString()
        {
            return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    /// <summary>
    /// Equality here compares the four fields exactly, unlike Unity, whose Quaternion == counts
    /// rotations whose dot product is close to 1 as equal.
    /// </summary>
    public record struct Quaternion(float x, float y, float z, float w)
    {
        // Unity applies the angles in the order z, x, y.
        public static Quaternion Euler(Vector3 angles)
        {
            double radian = Math.PI / 360.0;
            double cx = Math.Cos(angles.x * radian), sx = Math.Sin(angles.x * radian);
            double cy = Math.Cos(angles.y * radian), sy = Math.Sin(angles.y * radian);
            double cz = Math.Cos(angles.z * radian), sz = Math.Sin(angles.z * radian);
            return new Quaternion((float)(cy * sx * cz + sy * cx * sz), (float)(sy * cx * cz - cy * sx * sz), (float)(cy * cx * sz - sy * sx * cz), (float)(cy * cx * cz + sy * sx * sz));
        }

        public Vector3 eulerAngles
        {
            get
            {
                double degree = 180.0 / Math.PI;
                double ex = Math.Asin(Math.Clamp(2.0 * (w * x - y * z), -1.0, 1.0));
                double ey = Math.Atan2(2.0 * (w * y + x * z), 1.0 - 2.0 * (x * x + y * y));
                double ez = Math.Atan2(2.0 * (w * z + x * y), 1.0 - 2.0 * (x * x + z * z));
                return new Vector3(Wrap(ex * degree), Wrap(ey * degree), Wrap(ez * degree));
            }
        }

        static float Wrap(double angle)
        {
            // Angles are rounded to four decimal places in this stub, which Unity does not do.
            return (float)Math.Round((angle + 360.0) % 360.0, 4);
        }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red
        {
            get { return new Color(1f, 0f, 0f, 1f); }
        }

        public static Color blue
        {
            get { return new Color(0f, 0f, 1f, 1f); }
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static float Range(float minInclusive, float maxInclusive)
        {
            // The result stays below maxInclusive in this stub, since NextDouble never reaches 1,
            // unlike Unity, where the maximum itself can be returned.
            return minInclusive + (float)generator.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime { get; internal set; }

        public static float time
        {
            get { return (float)Engine.Now; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory in this stub and are gone when the process ends, unlike
        /// Unity, which keeps them on disk between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return values.TryGetValue(key, out object value) && value is float number ? number : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object value) && value is string text ? text : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public enum KeyCode
    {
        J
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.Down.Contains(key);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public class TextArea : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour { }

    public class AudioListener : Behaviour { }

    public class MeshRenderer : Behaviour { }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            // The camera's enabled flag is not checked in this stub, unlike Unity, which returns
            // only an enabled camera tagged MainCamera.
            get { return Engine.Objects().Where(g => g.activeInHierarchy && g.tag == "MainCamera").SelectMany(g => g.GetComponents<Camera>()).FirstOrDefault(); }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out float value) ? value : 0f;
        }
    }

    public struct ParticleCollisionEvent
    {
        public Component colliderComponent;
    }

    public class ParticleSystem : Behaviour
    {
        // Filled by the host when a particle of this system hits a collider.
        public readonly List<ParticleCollisionEvent> collisions = new List<ParticleCollisionEvent>();

        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            collisionEvents.AddRange(collisions.Where(c => c.colliderComponent.gameObject == go));
            return collisionEvents.Count;
        }
    }
}
