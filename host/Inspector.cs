// Looks the live scene up for the host's commands and for the tests: the open windows, the n-th live
// component of a type, member paths ("Type#n.field[i].field"), and the texts, input fields, toggles
// and dropdowns that active objects show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using SeldaLor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VelveLia;

namespace Host
{
    public static class Inspector
    {
        /// <summary>
        /// Public and non-public instance members, so the private state of the game's objects can
        /// be read.
        /// </summary>
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        static T Private<T>(object o, string field) where T : class
        {
            // Gives null when the object is null, when it has no such field, or when the value is
            // not a T.
            return o == null ? null : o.GetType().GetField(field, All)?.GetValue(o) as T;
        }

        /// <summary>The windows the WindowsManager has made (its cache).</summary>
        public static List<GameObject> Windows()
        {
            // Reads the manager's private cache. Destroyed entries compare equal to null in Unity
            // and are dropped, and a missing cache gives an empty list.
            List<GameObject> list = Private<List<GameObject>>(WindowsManager.Instance, "cachedWindows");
            return list == null ? new List<GameObject>() : list.Where(w => w != null).ToList();
        }

        /// <summary>The open (active) windows, bottom of the navigation stack first.</summary>
        public static List<GameObject> OpenWindows()
        {
            Stack<GameObject> stack = Private<Stack<GameObject>>(WindowsManager.Instance, "history");
            // A stack enumerates from the top, so Reverse puts the bottom first.
            List<GameObject> history = stack == null ? new List<GameObject>() : stack.Reverse().ToList();
            // Each active window is ordered by its last position in the history, and windows not
            // in the history sort last. OrderBy is stable, so those keep their cache order. With
            // history [A, B] and open windows [B, C, A], the result is A, B, C.
            return Windows().Where(w => w.activeInHierarchy).OrderBy(w => history.LastIndexOf(w) < 0 ? int.MaxValue : history.LastIndexOf(w)).ToList();
        }

        public static string Id(GameObject window)
        {
            WindowEntity e = window.GetComponent<WindowEntity>();
            // The entity's id, or the object's name when the object has no WindowEntity.
            return e != null ? e.GetId() : window.name;
        }

        public static bool IsOpen(string id)
        {
            return OpenWindows().Any(w => Id(w) == id);
        }

        /// <summary>The window on top of the navigation stack.</summary>
        public static string Top()
        {
            List<GameObject> open = OpenWindows();
            // The last open window in OpenWindows order, or null when no window is open.
            return open.Count == 0 ? null : Id(open.Last());
        }

        /// <summary>
        /// Pre-order walk: each object comes before its children, and inactive ones are included.
        /// </summary>
        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform)
            {
                foreach (GameObject g in Tree(child.gameObject))
                {
                    yield return g;
                }
            }
        }

        static IEnumerable<GameObject> Objects()
        {
            // Scene roots plus window prefabs, with every descendant of each. Before any build,
            // only the windows are searched.
            IEnumerable<GameObject> roots = SceneBuilder.Current == null ? Enumerable.Empty<GameObject>() : SceneBuilder.Current.Roots;
            return roots.Concat(Windows()).Where(r => r != null).SelectMany(Tree);
        }

        /// <summary>The live components of a type, those of active objects first.</summary>
        public static List<Component> Live(Type type)
        {
            // IsInstanceOfType also matches subclasses, so asking for a base type finds every
            // derived component.
            List<Component> all = Objects().SelectMany(g => g.GetComponents<Component>()).Where(type.IsInstanceOfType).ToList();
            // Active components come first, then inactive ones, and each group keeps tree order.
            // "#0" is therefore the first active match whenever one exists.
            return all.Where(c => c.gameObject.activeInHierarchy).Concat(all.Where(c => !c.gameObject.activeInHierarchy)).ToList();
        }

        public static T Find<T>(int n = 0) where T : Component
        {
            List<Component> list = Live(typeof(T));
            // Null when there are fewer than n + 1 live components.
            return n < list.Count ? (T)list[n] : null;
        }

        public static Type TypeByName(string name)
        {
            // Only Component types from the assemblies of these three types are searched.
            IEnumerable<Type> types = new[] { typeof(SceneManager), typeof(GameObject), typeof(Inspector) }
                .SelectMany(t => t.Assembly.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t));
            // An exact name match wins over a case-insensitive one. Among equal names, the first
            // type in assembly order is taken.
            return types.FirstOrDefault(t => t.Name == name) ?? types.FirstOrDefault(t => t.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException("no component type " + name);
        }

        /// <summary>"Type", "Type#n" or "Type#name": the n-th (0-based) live component of that type, or the one on the object of that name (a board piece by its square).</summary>
        public static Component Target(string spec)
        {
            string[] p = spec.Split('#');
            int n = 0;
            List<Component> list = Live(TypeByName(p[0]));
            // A failed TryParse sets n to 0. "UIChessPiece#e2" therefore keeps only pieces on
            // objects named e2 and takes the first of them.
            if (p.Length > 1 && !int.TryParse(p[1], out n))
            {
                list = list.Where(c => c.gameObject.name == p[1]).ToList();
            }
            if (n >= list.Count)
            {
                // Raised both for an index past the end and for a name that matches nothing.
                throw new ArgumentException("there are " + list.Count + " live " + p[0]);
            }
            return list[n];
        }

        /// <summary>"Type[#n][.member[i]...]": a component or the value of a member path from it.</summary>
        public static object Resolve(string path)
        {
            // The first part picks the component, and each later part is read from the previous
            // value by Get.
            string[] parts = path.Split('.');
            object o = Target(parts[0]);
            foreach (string m in parts.Skip(1))
            {
                o = Get(o, m);
            }
            return o;
        }

        static MemberInfo Member(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                // DeclaredOnly per level, walking the base types, finds private fields declared in
                // base classes, which a single GetField call would miss. At each level a field is
                // preferred over a property.
                MemberInfo m = (MemberInfo)t.GetField(name, All | BindingFlags.DeclaredOnly) ?? t.GetProperty(name, All | BindingFlags.DeclaredOnly);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>A field or property ("name" or "name[i]") of any access.</summary>
        public static object Get(object o, string member)
        {
            int bracket = member.IndexOf('[');
            string name = bracket < 0 ? member : member.Substring(0, bracket);
            MemberInfo m = Member(o.GetType(), name) ?? throw new ArgumentException(o.GetType().Name + " has no member " + name);
            object v = m is FieldInfo f ? f.GetValue(o) : ((PropertyInfo)m).GetValue(o);
            if (bracket >= 0)
            {
                // "name[i]" indexes through IList, which covers arrays and List<T>. The text after
                // '[' is parsed without the closing bracket.
                v = ((IList)v)[int.Parse(member.Substring(bracket + 1).TrimEnd(']'))];
            }
            // A null anywhere on a path stops it with an error, so later steps and Set never
            // receive null.
            return v ?? throw new ArgumentException(member + " is null");
        }

        /// <summary>Types into a widget at the path (InputField text, Toggle isOn, Dropdown value, Text) or sets a plain member.</summary>
        public static void Set(string path, string value)
        {
            // The last dot splits the path into the owner's path and the member to change. With no
            // dot, the path names a component itself.
            int dot = path.LastIndexOf('.');
            object owner = dot < 0 ? null : Resolve(path.Substring(0, dot));
            object target = dot < 0 ? Target(path) : Get(owner, path.Substring(dot + 1));
            // When the value is a widget, the widget's shown content changes rather than the
            // field. A path ending in an InputField field sets that field's text.
            switch (target)
            {
                case InputField input: input.text = value; break;
                case Toggle toggle: toggle.isOn = (bool)Convert(value, typeof(bool)); break;
                case Dropdown dropdown: dropdown.value = (int)Convert(value, typeof(int)); break;
                case Text text: text.text = value; break;
                default:
                    // Any other value replaces the member itself, converted from the text to the
                    // member's declared type.
                    MemberInfo m = Member(owner.GetType(), path.Substring(dot + 1));
                    if (m is FieldInfo f)
                    {
                        f.SetValue(owner, Convert(value, f.FieldType));
                    }
                    else
                    {
                        ((PropertyInfo)m).SetValue(owner, Convert(value, ((PropertyInfo)m).PropertyType));
                    }
                    break;
            }
        }

        /// <summary>A typed argument from text: numbers, on/off, enum names, "Type#n.path" for objects, JSON for JObject.</summary>
        public static object Convert(string s, Type t)
        {
            // The order of the checks matters. GameObject comes before the general
            // UnityEngine.Object case, so "Type#n" yields the component's object rather than the
            // component.
            if (t == typeof(string))
            {
                return s;
            }
            if (t == typeof(bool))
            {
                // Only 1, on, true and yes, in any case, give true. Any other text, such as "off"
                // or "maybe", gives false.
                return new[] { "1", "on", "true", "yes" }.Contains(s.ToLowerInvariant());
            }
            if (t.IsEnum)
            {
                // Enum names are matched without regard to case.
                return Enum.Parse(t, s, true);
            }
            if (t == typeof(GameObject))
            {
                object o = Resolve(s);
                return o is Component c ? c.gameObject : o;
            }
            if (typeof(UnityEngine.Object).IsAssignableFrom(t))
            {
                return Resolve(s);
            }
            if (typeof(Newtonsoft.Json.Linq.JToken).IsAssignableFrom(t))
            {
                return Newtonsoft.Json.Linq.JToken.Parse(s);
            }
            if (t == typeof(PointerEventData))
            {
                return Pointer(s);
            }
            // The fallback also uses the invariant culture, so "1.5" converts to a float of 1.5.
            return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A tap or drag at the centre of a square ("e2") of the shown board, turned as it is shown: the
        /// first piece of the board (a dragged one goes last) tells by where it stands whether it is.
        /// </summary>
        public static PointerEventData Pointer(string square)
        {
            // Uses the figures wrapper of the first board whose wrapper is active.
            GameObject wrapper = Live(typeof(ProBoardView)).Cast<ProBoardView>().Select(b => b.figuresWrapper).First(w => w.activeInHierarchy);
            RectTransform board = (RectTransform)wrapper.transform, first = (RectTransform)wrapper.GetComponentsInChildren<UIChessPiece>()[0].transform;
            int x, y;
            UIChessManager.SquareAt(wrapper, first.TransformPoint(first.rect.center), false, out x, out y);
            // The first piece's drawn centre is mapped back to a square. If that file differs from
            // the piece's model X, the board is drawn flipped.
            bool turned = x != first.GetComponent<UIChessPiece>().PositionModel.X;
            ChessDotNet.Position p = new ChessDotNet.Position(square);
            Rect r = board.rect;
            // The rect is split into an 8 by 8 grid and the cell centre is taken. On a board 800
            // wide starting at x = -400, X = 4 gives -400 + 4.5 × 100 = 50. Flipped, 7 - 4 = 3
            // gives -50.
            Vector2 local = new Vector2(r.x + ((turned ? 7 - p.X : p.X) + 0.5f) * r.width / 8, r.y + ((turned ? 7 - p.Y : p.Y) + 0.5f) * r.height / 8);
            return new PointerEventData { position = board.TransformPoint(local) };
        }

        /// <summary>The open windows and what the scene and each open window show.</summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            List<GameObject> open = OpenWindows();
            // The first line lists the open windows, bottom first.
            sb.AppendLine("windows: " + string.Join(", ", open.Select(Id)));
            foreach (GameObject root in SceneBuilder.Current.Roots.Where(r => r != null && r.activeInHierarchy))
            {
                StringBuilder part = new StringBuilder();
                Describe(root, root, part);
                // The root holding the SceneManager lists its active children's names as
                // "[scene]". Other roots print a header only when they have something to show.
                if (root.GetComponent<SceneManager>() != null)
                {
                    IEnumerable<string> shown = root.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.gameObject.name);
                    sb.AppendLine("[scene] " + string.Join(", ", shown));
                }
                else if (part.Length > 0)
                {
                    sb.AppendLine("[" + root.name + "]");
                }
                sb.Append(part);
            }
            // Each open window follows with a header and its contents, bottom of the stack first.
            foreach (GameObject w in open)
            {
                sb.AppendLine("[" + Id(w) + "]");
                Describe(w, w, sb);
            }
            return sb.ToString();
        }

        /// <summary>The visible texts of one window (or scene root), one a line, as Show prints them.</summary>
        public static string Texts(GameObject root)
        {
            StringBuilder sb = new StringBuilder();
            Describe(root, root, sb);
            return sb.ToString();
        }

        static void Describe(GameObject root, GameObject go, StringBuilder sb)
        {
            // An inactive object hides its whole subtree.
            if (!go.activeInHierarchy)
            {
                return;
            }
            // "." stands for the root itself, and deeper objects get a slash path below the root.
            string path = go == root ? "." : PathOf(root, go);
            foreach (Component c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    // Empty texts are skipped. So is a dropdown's caption, because the dropdown's
                    // own line already names the chosen option.
                    case Text t when t.text.Length > 0 && go.transform.parent?.GetComponent<Dropdown>()?.captionText != t: sb.AppendLine("  " + path + ": " + Clip(t.text)); break;
                    case InputField i: sb.AppendLine("  " + path + " = \"" + i.text + "\" (input)"); break;
                    case Toggle t: sb.AppendLine("  " + path + " = " + (t.isOn ? "on" : "off") + " (toggle)"); break;
                    case Dropdown d:
                        // A value outside the options prints an empty option text.
                        string option = d.value < d.options.Count ? d.options[d.value].text : "";
                        sb.AppendLine("  " + path + " = " + d.value + " \"" + option + "\" (dropdown of " + d.options.Count + ")");
                        break;
                }
            }
            foreach (Transform child in go.transform)
            {
                Describe(root, child.gameObject, sb);
            }
        }

        static string PathOf(GameObject root, GameObject go)
        {
            List<string> names = new List<string>();
            for (Transform t = go.transform; t != null && t.gameObject != root; t = t.parent)
            {
                // Names are collected upwards and inserted at the front, so the path reads from
                // below the root down to the object.
                names.Insert(0, t.gameObject.name);
            }
            return string.Join("/", names);
        }

        static string Clip(string s)
        {
            s = s.Replace("\n", " | ").Trim();
            // Newlines become " | ", so each text stays on one line. Texts longer than 300
            // characters are cut and marked with "...".
            return s.Length > 300 ? s.Substring(0, 300) + "..." : s;
        }
    }
}
