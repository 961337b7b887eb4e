/*
 * Static helpers: linear interpolation for floats and ints, and logging to both the console and
 * the Unity log. It also sets and prints an object's public bool and int fields through
 * reflection, reading values from a space-separated rule string.
 */
using System;

namespace SolitaireEngine
{
    public class Utility
    {
        public Utility()
        {

        }

        public static float Lerp(float from, float to, float percent)
        {
            float delta = to - from;
            return from + delta * percent;
        }

        /// <summary>
        /// The int cast truncates toward zero. Example: from 0 to 10 at 0.55 gives 5.
        /// </summary>
        public static int Lerp(int from, int to, float percent)
        {
            float delta = to - from;
            return (int)(from + delta * percent);
        }

        public static void Log(string s)
        {
            Console.WriteLine(s);
            UnityEngine.Debug.Log(s);
        }

        /// <summary>
        /// Every public field whose lowercased name is a whole word of rules, alone or as the key
        /// of a key:value word, is set. Bools become true and are never cleared, ints are read from
        /// the key:value word, and fields of other types are left as they are.
        /// </summary>
        public static void ReflectObject(object obj, string rules)
        {
            if (rules == null) return;

            Type t = obj.GetType();
            System.Reflection.FieldInfo[] fields = t.GetFields();
            foreach (var field in fields)
            {
                string keyname = field.Name.ToLower();
                object value = field.GetValue(obj);

                foreach (string word in rules.Split(' '))
                {
                    // Example: the word "maxredeals:2" splits into the key and "2".
                    string[] keyval = word.Split(':');
                    if (keyval[0] != keyname) continue;

                    if (value is bool)
                    {
                        field.SetValue(obj, true);
                    }
                    else if (value is int && keyval.Length > 1)
                    {
                        int num;
                        // A value that does not parse leaves the field unchanged.
                        if (int.TryParse(keyval[1], out num)) field.SetValue(obj, num);
                    }
                }
            }
        }

        /// <summary>
        /// Logs true bools by name and ints other than -1 as name=value, one per line. Fields still
        /// at -1 are left out.
        /// </summary>
        public static void PrintObject(object obj)
        {
            string res = string.Empty;

            Type t = obj.GetType();
            System.Reflection.FieldInfo[] fields = t.GetFields();
            foreach (var field in fields)
            {
                string keyname = field.Name.ToLower();
                object value = field.GetValue(obj);
                if (value is bool && (bool)value)
                {
                    res += keyname;
                    res += "\n";
                }
                if (value is int && (int)value != -1)
                {
                    res += keyname;
                    res += "=" + value;
                    res += "\n";
                }
            }
            Log(res);
        }
    }
}
