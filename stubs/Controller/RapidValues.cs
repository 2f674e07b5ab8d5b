// Stand-in for the robot controller's PC SDK (RAPID data values), written from its callers in the
// product code. Each value reads and writes the RAPID text form, in the invariant culture.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public interface IRapidData
    {
        void FillFromString(string s);
        string ToString();
    }

    public struct Num : IRapidData
    {
        public double Value;

        public void FillFromNum(double value) { Value = value; }
        public void FillFromString(string s) { Value = RapidText.ParseNum(s); }
        public override string ToString() { return RapidText.Format(Value); }
        public static explicit operator double(Num n) { return n.Value; }
    }

    public struct Bool : IRapidData
    {
        public bool Value;

        public void FillFromString(string s)
        {
            string t = (s ?? "").Trim();
            if (t.Equals("TRUE", StringComparison.OrdinalIgnoreCase)) Value = true;
            else if (t.Equals("FALSE", StringComparison.OrdinalIgnoreCase)) Value = false;
            else throw new FormatException("Not a RAPID bool: " + s);
        }

        public override string ToString() { return Value ? "TRUE" : "FALSE"; }
    }

    /// <summary>The RAPID string type.</summary>
    public struct RapidString : IRapidData
    {
        private string _value;

        public string Value { get { return _value ?? ""; } set { _value = value ?? ""; } }

        /// <summary>Takes the raw text; a quoted RAPID literal ("a""b") loses its quotes.</summary>
        public void FillFromString(string s)
        {
            s = s ?? "";
            string t = s.Trim();
            if (t.Length >= 2 && t[0] == '"' && t[t.Length - 1] == '"')
                s = t.Substring(1, t.Length - 2).Replace("\"\"", "\"");
            _value = s;
        }

        public override string ToString() { return Value; }
    }

    public struct Pos : IRapidData
    {
        public float X;
        public float Y;
        public float Z;

        public void FillFromString(string s)
        {
            List<string> p = RapidText.Split(s, 3);
            X = (float)RapidText.ParseNum(p[0]);
            Y = (float)RapidText.ParseNum(p[1]);
            Z = (float)RapidText.ParseNum(p[2]);
        }

        public override string ToString()
        {
            return "[" + RapidText.Format(X) + "," + RapidText.Format(Y) + "," + RapidText.Format(Z) + "]";
        }
    }

    public struct Orient : IRapidData
    {
        public double Q1;
        public double Q2;
        public double Q3;
        public double Q4;

        public void FillFromString(string s)
        {
            List<string> p = RapidText.Split(s, 4);
            Q1 = RapidText.ParseNum(p[0]);
            Q2 = RapidText.ParseNum(p[1]);
            Q3 = RapidText.ParseNum(p[2]);
            Q4 = RapidText.ParseNum(p[3]);
        }

        public override string ToString()
        {
            return "[" + RapidText.Format(Q1) + "," + RapidText.Format(Q2) + "," + RapidText.Format(Q3) + "," + RapidText.Format(Q4) + "]";
        }
    }

    public struct Pose : IRapidData
    {
        public Pos Trans;
        public Orient Rot;

        public void FillFromString(string s)
        {
            List<string> p = RapidText.Split(s, 2);
            Trans.FillFromString(p[0]);
            Rot.FillFromString(p[1]);
        }

        public override string ToString() { return "[" + Trans + "," + Rot + "]"; }
    }

    public struct RobTarget : IRapidData
    {
        public Pos Trans;
        public Orient Rot;
        private string _robConf;
        private string _extAx;

        /// <summary>The configuration data as RAPID text, "[cf1,cf4,cf6,cfx]".</summary>
        public string RobConf
        {
            // RobConf and ExtAx are held as RAPID text here. In the PC SDK they are ConfData and
            // ExtJoint structs with numeric fields.
            get { return _robConf ?? "[0,0,0,0]"; }
            set { _robConf = RapidText.Aggregate(value, 4); }
        }

        /// <summary>The external axes as RAPID text, "[e1,e2,e3,e4,e5,e6]".</summary>
        public string ExtAx
        {
            get { return _extAx ?? "[0,0,0,0,0,0]"; }
            set { _extAx = RapidText.Aggregate(value, 6); }
        }

        public void FillFromString(string s)
        {
            List<string> p = RapidText.Split(s, 4);
            Trans.FillFromString(p[0]);
            Rot.FillFromString(p[1]);
            RobConf = p[2];
            ExtAx = p[3];
        }

        public override string ToString() { return "[" + Trans + "," + Rot + "," + RobConf + "," + ExtAx + "]"; }
    }

    public struct WobjData : IRapidData
    {
        public bool Robhold;
        public bool Ufprog;
        public string Ufmec;
        public Pose Uframe;
        public Pose Oframe;

        public void FillFromString(string s)
        {
            List<string> p = RapidText.Split(s, 5);
            var b = new Bool();
            b.FillFromString(p[0]); Robhold = b.Value;
            b.FillFromString(p[1]); Ufprog = b.Value;
            var m = new RapidString();
            m.FillFromString(p[2]); Ufmec = m.Value;
            Uframe.FillFromString(p[3]);
            Oframe.FillFromString(p[4]);
        }

        public override string ToString()
        {
            return "[" + (Robhold ? "TRUE" : "FALSE") + "," + (Ufprog ? "TRUE" : "FALSE") + ",\""
                + (Ufmec ?? "").Replace("\"", "\"\"") + "\"," + Uframe + "," + Oframe + "]";
        }
    }

    /// <summary>The RAPID text form: numbers and aggregates.</summary>
    internal static class RapidText
    {
        public static double ParseNum(string s)
        {
            return double.Parse((s ?? "").Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>A RAPID num is a float: its shortest text that reads back to the same float.</summary>
        public static string Format(double d) { return Format((float)d); }

        public static string Format(float f)
        {
            if (f == 0) return "0";
            string s = null;
            for (int p = 1; p <= 9; p++)
            {
                s = f.ToString("G" + p, CultureInfo.InvariantCulture);
                if (float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture) == f) break;
            }
            float a = Math.Abs(f);
            if (s.Contains("E") && a > 1e-20f && a < 1e20f)
            {
                string plain = decimal.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                if (plain.Length <= s.Length) s = plain;
            }
            return s;
        }

        /// <summary>Splits "[a,[b,c],"d,e"]" into its top-level parts; throws unless there are count of them.</summary>
        public static List<string> Split(string s, int count)
        {
            string t = (s ?? "").Trim();
            if (t.Length < 2 || t[0] != '[' || t[t.Length - 1] != ']')
                throw new FormatException("Not a RAPID aggregate: " + s);
            var parts = new List<string>();
            int depth = 0, start = 1;
            bool inString = false;
            for (int i = 1; i < t.Length - 1; i++)
            {
                char c = t[i];
                if (c == '"') inString = !inString;
                else if (inString) continue;
                else if (c == '[') depth++;
                else if (c == ']') depth--;
                else if (c == ',' && depth == 0)
                {
                    parts.Add(t.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            parts.Add(t.Substring(start, t.Length - 1 - start).Trim());
            if (parts.Count != count || depth != 0 || inString)
                throw new FormatException(string.Format("Expected {0} components in: {1}", count, s));
            return parts;
        }

        /// <summary>Checks an aggregate of count numbers and returns it in the shortest form (RAPID nums are floats).</summary>
        public static string Aggregate(string s, int count)
        {
            var sb = new StringBuilder("[");
            foreach (string p in Split(s, count))
            {
                if (sb.Length > 1) sb.Append(',');
                sb.Append(Format(ParseNum(p)));
            }
            return sb.Append(']').ToString();
        }
    }
}
