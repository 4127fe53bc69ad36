// Stand-in for the game engine (UnityEngine): immediate-mode GUI; the host presses buttons by label and fills text fields by index.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        private static readonly List<string> pendingPresses = new List<string>();
        private static readonly Dictionary<int, string> pendingFields = new Dictionary<int, string>();
        private static readonly List<string> drawing = new List<string>();
        private static List<string> drawn = new List<string>();
        private static int fieldIndex;

        /// <summary>True in the frame where the host pressed a button with this label (spaces around it ignored).</summary>
        public static bool Button(Rect position, string text)
        {
            drawing.Add("button [" + text + "]");
            string label = text.Trim();
            if (pendingPresses.Remove(label))
            {
                return true;
            }
            return false;
        }

        /// <summary>Text fields are numbered in the order they are drawn in a frame, from 0.</summary>
        public static string TextField(Rect position, string text)
        {
            int index = fieldIndex++;
            string typed;
            if (pendingFields.TryGetValue(index, out typed))
            {
                pendingFields.Remove(index);
                text = typed;
            }
            drawing.Add("field " + index + " [" + text + "]");
            return text;
        }

        public static string TextArea(Rect position, string text)
        {
            drawing.Add("area [" + text + "]");
            return text;
        }

        public static void Label(Rect position, string text)
        {
            drawing.Add("label [" + text + "]");
        }

        /// <summary>Host: presses the button with this label in the next frame.</summary>
        public static void Press(string label)
        {
            pendingPresses.Add(label.Trim());
        }

        /// <summary>Host: the text field with this index returns the text in the next frame.</summary>
        public static void Fill(int index, string text)
        {
            pendingFields[index] = text;
        }

        /// <summary>Host: what OnGUI drew in the last frame.</summary>
        public static List<string> Drawn
        {
            get { return new List<string>(drawn); }
        }

        internal static void BeginFrame()
        {
            fieldIndex = 0;
            drawing.Clear();
        }

        internal static void EndFrame()
        {
            foreach (string label in pendingPresses)
            {
                Debug.LogWarning("GUI: no button [" + label + "] was drawn");
            }
            pendingPresses.Clear();
            pendingFields.Clear();
            drawn = new List<string>(drawing);
        }

        internal static void Clear()
        {
            pendingPresses.Clear();
            pendingFields.Clear();
            drawing.Clear();
            drawn.Clear();
        }
    }
}
