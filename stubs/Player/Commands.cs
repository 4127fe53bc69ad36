// Stand-in for the engine's host program: typed commands become the engine's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Run splits a line on spaces and turns its first word into calls on Input, EventSystem, GUI
    /// or SendMessage. It returns the seconds to wait before the next line: 1/60 after touch, the
    /// given number (default 1) after wait, and 0 otherwise. Any exception, such as a missing
    /// argument, prints "! message" and also gives 0. Drag splits the offset evenly, so "drag A 100
    /// 0 4" sends four steps of (25, 0). Find searches the roots depth-first for the first active
    /// object whose slash path equals the argument or ends with "/" plus it. Dump indents two
    /// spaces per depth and does not list the children of inactive objects.
    /// </summary>
    public class Commands
    {
        /// <summary>Runs one typed line; returns the seconds to wait before the next line.</summary>
        public double Run(string line)
        {
            string[] p = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0) return 0;
            try
            {
                switch (p[0])
                {
                    case "key":
                        Input.TapKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true));
                        break;
                    case "touch":
                        for (int i = 1; i + 2 < p.Length; i += 3)
                        {
                            Input.SetTouch((i - 1) / 3, (TouchPhase)Enum.Parse(typeof(TouchPhase), p[i], true), new Vector2(F(p[i + 1]), F(p[i + 2])));
                        }
                        // A touch line is one frame's touches: the next line waits until that frame has run.
                        return 1.0 / 60;
                    case "mouse":
                        Input.SetMouse(new Vector3(F(p[1]), F(p[2]), 0), p.Length > 3 ? p[3] == "down" : (bool?)null);
                        break;
                    case "scroll":
                        Input.SetScroll(new Vector2(0, F(p[1])));
                        break;
                    case "click":
                        EventSystem.Click(Find(p[1]), p.Length > 2 ? int.Parse(p[2]) : 1);
                        break;
                    case "drag":
                        List<Vector2> steps = new List<Vector2>();
                        int count = p.Length > 4 ? int.Parse(p[4]) : 1;
                        for (int i = 0; i < count; i++) steps.Add(new Vector2(F(p[2]) / count, F(p[3]) / count));
                        EventSystem.Drag(Find(p[1]), steps);
                        break;
                    case "type":
                        GameObject field = Find(p[1]);
                        field.GetComponent<InputField>().text = Rest(p, 2);
                        EventSystem.Deselect(field);
                        break;
                    case "select":
                        Find(p[1]).GetComponent<Dropdown>().value = int.Parse(p[2]);
                        break;
                    case "gui":
                        GUI.Press(Rest(p, 1));
                        break;
                    case "field":
                        GUI.Fill(int.Parse(p[1]), Rest(p, 2));
                        break;
                    case "send":
                        GameObject target = GameObject.Find(p[1]);
                        if (target == null) throw new ArgumentException("no object " + p[1]);
                        target.SendMessage(p[2], Rest(p, 3));
                        break;
                    case "dump":
                        Console.WriteLine(Dump());
                        break;
                    case "wait":
                        return p.Length > 1 ? F(p[1]) : 1;
                    case "quit":
                        Application.Quit();
                        break;
                    default:
                        Console.WriteLine("commands: key K | touch PHASE X Y [PHASE X Y] | mouse X Y [down|up] | scroll D | click PATH [COUNT] | drag PATH DX DY [STEPS] | type PATH TEXT | select PATH INDEX | gui LABEL | field INDEX TEXT | send OBJECT METHOD [ARG] | dump | wait SECONDS | quit");
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + e.Message);
            }
            return 0;
        }

        private static float F(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        private static string Rest(string[] p, int from)
        {
            return from < p.Length ? string.Join(" ", p, from, p.Length - from) : string.Empty;
        }

        /// <summary>An active object by its path from a root, or by the end of its path.</summary>
        private static GameObject Find(string path)
        {
            foreach (GameObject root in Engine.SceneRoots())
            {
                foreach (GameObject go in All(root))
                {
                    string full = PathOf(go);
                    if (go.activeInHierarchy && (full == path || full.EndsWith("/" + path))) return go;
                }
            }
            throw new ArgumentException("no active object " + path);
        }

        private static IEnumerable<GameObject> All(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform)
            {
                foreach (GameObject g in All(child.gameObject)) yield return g;
            }
        }

        private static string PathOf(GameObject go)
        {
            Transform p = go.transform.parent;
            return p == null ? go.name : PathOf(p.gameObject) + "/" + go.name;
        }

        /// <summary>The scene tree with what each object shows, then what OnGUI drew.</summary>
        public static string Dump()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in Engine.SceneRoots())
            {
                DumpObject(root, 0, sb);
            }
            foreach (string drawn in GUI.Drawn)
            {
                sb.AppendLine("gui " + drawn);
            }
            return sb.ToString().TrimEnd();
        }

        private static void DumpObject(GameObject go, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(go.name);
            if (!go.activeSelf)
            {
                sb.AppendLine(" (inactive)");
                return;
            }
            List<string> shows = new List<string>();
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is Transform) continue;
                string what = c.GetType().Name;
                if (c is Text) what += " \"" + ((Text)c).text + "\"";
                else if (c is InputField) what += " \"" + ((InputField)c).text + "\"";
                else if (c is Dropdown)
                {
                    Dropdown d = (Dropdown)c;
                    List<string> options = d.options.ConvertAll(o => o.text);
                    what += " " + d.value + " of [" + string.Join(", ", options) + "]";
                }
                else if (c is Toggle) what += ((Toggle)c).isOn ? " on" : " off";
                else if (c is AudioSource)
                {
                    AudioSource s = (AudioSource)c;
                    what += " \"" + (s.LastPlayed != null ? s.LastPlayed.name : string.Empty) + "\" " + (s.isPlaying ? "playing" : "stopped") + " volume " + s.volume.ToString("F2", CultureInfo.InvariantCulture);
                }
                else if (c is Camera) what += " size " + ((Camera)c).orthographicSize.ToString("F2", CultureInfo.InvariantCulture) + " at " + go.transform.position;
                shows.Add(what);
            }
            if (shows.Count > 0) sb.Append(" [").Append(string.Join(", ", shows)).Append(']');
            if (!(go.transform is RectTransform) && go.transform.position != Vector3.zero && go.GetComponent<Camera>() == null) sb.Append(" at ").Append(go.transform.position);
            sb.AppendLine();
            foreach (Transform child in go.transform)
            {
                DumpObject(child.gameObject, depth + 1, sb);
            }
        }
    }
}
