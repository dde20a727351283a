// Stand-in for the Unity engine, not the engine: its value types, colliders without physics (the
// host reports contacts), a plain orthographic camera, and an immediate-mode GUI that records
// what it draws and takes button presses from the host.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }
    }

    public abstract class Collider : Component
    {
        public abstract Bounds bounds { get; }
    }

    /// <summary>Its bounds: the axis-aligned box at the position plus center, with size.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
    }

    public class Collision
    {
        public readonly Transform transform;
        public readonly Collider collider;

        internal Collision(GameObject other)
        {
            transform = other.transform;
            collider = other.GetComponent<Collider>();
        }
    }

    /// <summary>An orthographic camera looking along +z from its position; its rotation is not used.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 1;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - 0.5f) * 2 * orthographicSize * aspect, (position.y - 0.5f) * 2 * orthographicSize, position.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1024 by 768, unlike Unity, which reports the window's size.
        /// </summary>
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
    }

    public class GUIStyle
    {
        public string name;
    }

    public class GUISkin : Object
    {
        public GUIStyle[] customStyles = new GUIStyle[0];
        public GUIStyle GetStyle(string styleName) { return customStyles.FirstOrDefault(s => s.name == styleName); }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static void Label(Rect position, string text) { Engine.drawn.Add(text); }
        public static void Label(Rect position, string text, GUIStyle style) { Engine.drawn.Add(text); }

        public static bool Button(Rect position, string text)
        {
            Engine.drawn.Add(text);
            return text == Engine.pressed;
        }

        /// <summary>
        /// Returns the text unchanged, so nothing can be typed, unlike Unity's field, which returns
        /// the edited text.
        /// </summary>
        public static string TextField(Rect position, string text, int maxLength)
        {
            Engine.drawn.Add(text);
            return text;
        }

        /// <summary>
        /// Returns the value unchanged, so a toggle never flips here, while in Unity a click flips
        /// it.
        /// </summary>
        public static bool Toggle(Rect position, bool value, string text)
        {
            Engine.drawn.Add(text);
            return value;
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Engine.drawn.Add(text);
            func(id);
            return clientRect;
        }

        /// <summary>
        /// Does nothing; in Unity it makes the window draggable.
        /// </summary>
        public static void DragWindow(Rect position) { }
    }
}
