// The host's part (Unity's scenes, frames and input) built in code: the commands that press pads, click, set inspector fields, run frames and print.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using XInputDotNetPure;

namespace Example
{
    /// <summary>
    /// Collects everything the engine prints and every command reply in one buffer. Start and Run
    /// each return what has accumulated since the last call and then empty it.
    /// </summary>
    public class Host
    {
        static readonly string[] buttons = { "A", "B", "X", "Y", "Back", "Start", "LeftShoulder", "RightShoulder", "LeftStick", "RightStick", "Up", "Down", "Left", "Right" };
        readonly StringBuilder output = new StringBuilder();

        public Host()
        {
            // Parsing and formatting that rely on the current culture then behave the same
            // whatever the machine's locale.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // Engine lines land in the same buffer as command replies, in the order they are
            // produced.
            Engine.Output = line => output.AppendLine(line);
        }

        public string Start(string scene)
        {
            Scenes.Register();
            Engine.Reset();
            // Each start leaves every pad connected, with nothing held and the left stick centred,
            // whatever earlier commands did.
            foreach (PadState pad in GamePad.Pads)
            {
                pad.Connected = true;
                pad.Held.Clear();
                pad.LeftX = pad.LeftY = 0f;
            }
            // An ArgumentException from Engine.Start is written to the output together with the
            // four registered scene names, instead of ending the program.
            try { Engine.Start(scene); }
            catch (ArgumentException e) { output.AppendLine(e.Message + " (scenes: " + string.Join(" ", Scenes.Menu, Scenes.LevelOne, Scenes.Test, Scenes.LevelEditor) + ")"); }
            return Flush();
        }

        public string Run(string command)
        {
            // A null separator splits on whitespace, and the limit of four keeps the rest of the
            // line in the last word, so "set Title text two words" gives the value "two words".
            string[] words = command.Trim().Split((char[])null, 4, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // Blank lines and lines beginning with '#' do nothing except flush pending output.
                if (words.Length > 0 && !words[0].StartsWith("#")) Do(words);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                // Missing words raise IndexOutOfRangeException, unparsable numbers raise
                // FormatException and failed checks raise ArgumentException. Each of these becomes
                // one reply line, while any other exception propagates.
                output.AppendLine("bad command: " + command.Trim() + " (" + e.Message + ")");
            }
            return Flush();
        }

        void Do(string[] w)
        {
            switch (w[0])
            {
                case "press": Pad(w[1]).Held.Add(Button(w[2])); break;
                case "release": Pad(w[1]).Held.Remove(Button(w[2])); break;
                case "stick":
                    Pad(w[1]).LeftX = Number(w[2]);
                    Pad(w[1]).LeftY = Number(w[3]);
                    break;
                // click checks the button, places the mouse at (x, y, 0) and advances exactly one
                // frame. press, release and stick only change pad state, and do not advance the
                // engine.
                case "click":
                    int button = int.Parse(w[1], CultureInfo.InvariantCulture);
                    if (button < 0 || button > 2) throw new ArgumentException("mouse button is 0, 1 or 2");
                    Input.SetMouse(new Vector3(Number(w[2]), Number(w[3]), 0f), button);
                    Engine.Frame();
                    break;
                case "set": Set(w[1], w[2], w[3]); break;
                case "wait": Engine.Run(Number(w[1])); break;
                case "gui":
                    foreach (GuiRecord record in Engine.Gui) output.AppendLine(record.ToString());
                    break;
                case "scene":
                    // Every root is printed with all its descendants, indented two spaces per
                    // level of depth.
                    foreach (GameObject root in Engine.Roots) Tree(root.transform, 0);
                    break;
                default: throw new ArgumentException("unknown command");
            }
        }

        static PadState Pad(string word)
        {
            // Pads are numbered 1 to 4 in commands and stored at indexes 0 to 3.
            int pad = int.Parse(word, CultureInfo.InvariantCulture);
            if (pad < 1 || pad > 4) throw new ArgumentException("pad is 1 to 4");
            return GamePad.Pads[pad - 1];
        }

        static string Button(string word)
        {
            // Names are matched case-sensitively against the list, so "a" is rejected while "A" is
            // accepted.
            if (!buttons.Contains(word)) throw new ArgumentException("button is one of " + string.Join(" ", buttons));
            return word;
        }

        static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        void Set(string objectName, string fieldName, string value)
        {
            // The object must be found by name first. The field is then looked up on types from
            // the game's assembly followed by the engine's assembly.
            GameObject go = GameObject.Find(objectName);
            if (go == null) throw new ArgumentException("no live object named " + objectName);
            foreach (Type type in typeof(Globals).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes()))
            {
                FieldInfo field = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Instance);
                // A type is used only if it is a Component, has a public instance field of that
                // name and is present on the object. The first such type wins, and any later match
                // is left unchanged.
                if (field == null || !typeof(Component).IsAssignableFrom(type)) continue;
                Component component = go.GetComponent(type);
                if (component == null) continue;
                // A conversion failure thrown from Parse reaches Run's handler and becomes a
                // bad-command reply.
                field.SetValue(component, Parse(field.FieldType, value));
                return;
            }
            throw new ArgumentException("no public field " + fieldName + " on " + objectName);
        }

        static object Parse(Type type, string value)
        {
            // Supported field types are int, float, bool, string and enums. bool.Parse accepts
            // "true" or "false" in any case, and enums are matched by name ignoring case.
            if (type == typeof(int)) return int.Parse(value, CultureInfo.InvariantCulture);
            if (type == typeof(float)) return Number(value);
            if (type == typeof(bool)) return bool.Parse(value);
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value, true);
            throw new ArgumentException("can't set a field of type " + type.Name);
        }

        void Tree(Transform t, int depth)
        {
            output.AppendLine(new string(' ', depth * 2) + t.gameObject.name + " " + t.position);
            foreach (Transform child in t) Tree(child, depth + 1);
        }

        string Flush()
        {
            // Reading and clearing together make each reply carry only the output produced since
            // the previous reply.
            string text = output.ToString();
            output.Clear();
            return text;
        }
    }
}
