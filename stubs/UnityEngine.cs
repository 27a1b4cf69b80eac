// Stand-in for the UnityEngine types the mod calls (Unity is not on these machines): plain data,
// with the clipboard kept in memory.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0f, 0f);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1f, 1f, 1f);
    }

    public static class GUI { public static Color color = Color.white; }
    public static class GUIUtility { public static string systemCopyBuffer = ""; }
    public static class Mathf { public static float Min(float a, float b) => a < b ? a : b; }
}
