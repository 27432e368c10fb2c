// The typed commands of the host, one a line, run on the main thread between frames:
// show | set Type[#n].field[.field] value | click Type[#n] Method [args] | key Escape | wait seconds | quit
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using SeldaLor;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Turns one typed line into an action on the live scene through Inspector. Wait is the only
    /// state kept between calls, and the frame loop reads it after each Execute.
    /// </summary>
    public class Commands
    {
        public const string Usage = "commands: show | set Type[#n].field[.field] value | click Type[#n] Method [args] | key Escape | wait seconds | quit";

        protected readonly TextWriter output;

        /// <summary>Seconds the last command asked to wait before the next one (the frames go on).</summary>
        public float Wait { get; protected set; }

        public Commands(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>Runs one line; false when it is quit.</summary>
        public bool Execute(string line)
        {
            // Reset first, so only a "wait" line leaves a delay. For example, "wait 2" followed by
            // "show" gives 2, then 0.
            Wait = 0;
            // A null separator splits on whitespace, and the limit of 3 keeps the rest of the line
            // whole. "set Text#0.text hello world" gives words[2] = "hello world", and a click
            // gets "Method args" as one word.
            string[] words = line.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            try
            {
                switch (words[0])
                {
                    case "quit":
                        return false;
                    case "show":
                        output.Write(Inspector.Show());
                        break;
                    // The when guards send a line with too few words to the default case, which
                    // prints the usage.
                    case "set" when words.Length >= 2:
                        string value = words.Length == 3 ? words[2] : string.Empty;
                        // Quotes are stripped only when both ends have one and the value has at
                        // least two characters. "\"a b\"" becomes a b, and a lone quote stays as
                        // it is. A set with no value assigns the empty string.
                        Inspector.Set(words[1], value.Length > 1 && value[0] == '"' && value.EndsWith("\"") ? value.Substring(1, value.Length - 2) : value);
                        break;
                    case "click" when words.Length >= 3:
                        Click(words[1], words[2]);
                        break;
                    case "key" when words.Length == 2:
                        Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                        break;
                    case "wait" when words.Length == 2:
                        // The invariant culture makes "0.5" parse the same whatever the machine's
                        // locale is.
                        Wait = float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    default:
                        output.WriteLine(Usage);
                        break;
                }
            }
            catch (Exception e)
            {
                // Methods called through reflection throw TargetInvocationException, so the inner
                // message is the one printed. Errors never end the session, because Execute still
                // returns true.
                output.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
            }
            return true;
        }

        /// <summary>Calls the public method a button would call, with the arguments converted by parameter type.</summary>
        protected void Click(string target, string call)
        {
            string[] p = call.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
            // The arguments are the whitespace-separated words after the method name, or none.
            string[] args = p.Length > 1 ? p[1].Split((char[])null, StringSplitOptions.RemoveEmptyEntries) : new string[0];
            object o = Inspector.Resolve(target);
            // Takes the first public instance method with this name whose parameters fit the
            // argument count, in the order reflection lists the overloads.
            MethodInfo m = o.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(x => x.Name == p[0])
                .FirstOrDefault(x => Fits(x, args.Length)) ?? throw new ArgumentException(o.GetType().Name + " has no public " + p[0] + " for " + args.Length + " argument(s)");
            ParameterInfo[] ps = m.GetParameters();
            // A method with one string parameter takes the whole rest of the line as one argument.
            // "Method hello there" passes "hello there".
            if (ps.Length == 1 && ps[0].ParameterType == typeof(string) && args.Length > 1)
            {
                args = new[] { p[1] };
            }
            // Parameters past the given arguments take their default values. Fits only lets
            // optional parameters be left out.
            object[] values = ps.Select((x, i) => i < args.Length ? Inspector.Convert(args[i], x.ParameterType) : x.DefaultValue).ToArray();
            object result = m.Invoke(o, values);
            if (result is IEnumerator routine)
            {
                // Unity starts coroutines only on an active behaviour, so an inactive target hands
                // its routine to SceneManager.Instance.
                MonoBehaviour runner = o is MonoBehaviour b && b.gameObject.activeInHierarchy ? b : SceneManager.Instance;
                runner.StartCoroutine(routine);
            }
            else if (m.ReturnType != typeof(void))
            {
                // Non-void results are printed as "= value", with a null result printed as "null".
                output.WriteLine("= " + (result ?? "null"));
            }
        }

        static bool Fits(MethodInfo m, int count)
        {
            ParameterInfo[] ps = m.GetParameters();
            // The count must lie between the number of required parameters and the total. For (int
            // a, int b = 0), one or two arguments fit. A single string parameter also accepts any
            // count above one.
            return count <= ps.Length && count >= ps.Count(x => !x.IsOptional) || ps.Length == 1 && ps[0].ParameterType == typeof(string) && count > 1;
        }
    }
}
