// Stand-in for Unity's immediate-mode GUI: nothing is drawn; what OnGUI draws in a frame is recorded
// in Engine.Gui (texture name, rect on the screen, text, colour, depth), which is the screen here.
namespace UnityEngine
{
    public class GuiRecord
    {
        public string Kind;
        public string Name;
        public Rect Rect;
        public string Text;
        public Color Color;
        public int Depth;

        public override string ToString()
        {
            return Kind + " " + (Name ?? "null") + " " + Rect + (Text != null ? " \"" + Text + "\"" : "")
                + (Color.a < 1f ? string.Format(" alpha {0:F2}", Color.a) : "") + " depth " + Depth;
        }
    }

    public static class GUI
    {
        // the scale and offset that GUIUtility.ScaleAroundPivot leaves for this OnGUI call
        internal static Vector2 scale = new Vector2(1f, 1f);
        internal static Vector2 offset = Vector2.zero;

        public static Color color = Color.white;
        public static int depth;

        internal static void BeginCall()
        {
            scale = new Vector2(1f, 1f);
            offset = Vector2.zero;
            color = Color.white;
            depth = 0;
        }

        static void Record(string kind, string name, Rect rect, string text)
        {
            Rect shown = new Rect(rect.x * scale.x + offset.x, rect.y * scale.y + offset.y, rect.width * scale.x, rect.height * scale.y);
            Engine.Gui.Add(new GuiRecord { Kind = kind, Name = name, Rect = shown, Text = text, Color = color, Depth = depth });
        }

        // A null texture is passed over, as Unity does after a warning.
        public static void DrawTexture(Rect position, Texture image)
        {
            if (image != null)
                Record("texture", image.name, position, null);
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            Record("box", null, position, text);
        }
    }

    public static class GUIUtility
    {
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot)
        {
            // p' = pivot + (p - pivot) * s, composed with what is already set
            GUI.offset = new Vector2(GUI.offset.x + (pivot.x - pivot.x * scale.x) * GUI.scale.x, GUI.offset.y + (pivot.y - pivot.y * scale.y) * GUI.scale.y);
            GUI.scale = new Vector2(GUI.scale.x * scale.x, GUI.scale.y * scale.y);
        }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public FontStyle fontStyle;
        public GUIStyleState normal = new GUIStyleState();
    }
}
