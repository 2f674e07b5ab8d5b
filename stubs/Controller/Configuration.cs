// Stand-in for the robot controller's PC SDK (configuration: ConfigurationDatabase and Dcl.Cfg), written
// from its callers in the product code. The configuration is the system folder's .cfg text files, one per
// domain, in the controller's own form:
//
//   PROC:CFG_1.0:6:0::                          first line: the domain's name
//   #                                           lines starting with # are comments, except:
//   SENSOR_TYPE:                                a type
//   #DEFAULTS -Dimensions 2 -Frequency 0 ...    the type's attributes and their defaults (a comment to
//                                               the real controller)
//         -Name "LaserScan3D" -Dimensions 3 \   an instance; a line ending in \ goes on on the next line
//               -Frequency 50
//
// Writes are kept in memory and saved back to the file at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DRAVEVIO.Robotics.Controllers;

namespace DRAVEVIO.Robotics.Controllers.ConfigurationDomain
{
    public class ConfigurationDatabase : SDKDisposeBase
    {
        internal ConfigurationDatabase() { }

        public string Read(string domain, string type, string instance, string attribute)
        {
            lock (State.Lock)
            {
                CfgInstanceData i = CfgDomainData.Instance(domain, type, instance);
                string value = i.Get(attribute) ?? i.Type.Default(attribute);
                if (value == null)
                    throw new ArgumentException(string.Format("No attribute {0} in {1}/{2}/{3}", attribute, domain, type, instance));
                return value;
            }
        }

        public string Read(string[] path)
        {
            CheckPath(path);
            return Read(path[0], path[1], path[2], path[3]);
        }

        public void Write(string value, params string[] path)
        {
            CheckPath(path);
            lock (State.Lock)
            {
                CfgInstanceData i = CfgDomainData.Instance(path[0], path[1], path[2]);
                if (!i.Has(path[3]) && i.Type.Default(path[3]) == null)
                    throw new ArgumentException(string.Format("No attribute {0} in {1}/{2}/{3}", path[3], path[0], path[1], path[2]));
                i.Set(path[3], value ?? "");
                i.Type.Domain.Save();
            }
        }

        private static void CheckPath(string[] path)
        {
            if (path == null || path.Length != 4)
                throw new ArgumentException("A configuration path is domain, type, instance, attribute");
        }
    }

    internal class CfgAttr
    {
        public string Name;
        public string Value;   // null for a switch (an attribute without value)
        public bool Quoted;
    }

    internal class CfgInstanceData
    {
        public string Name;
        public CfgTypeData Type;
        public List<CfgAttr> Attrs = new List<CfgAttr>();

        public CfgAttr Attr(string name)
        {
            foreach (CfgAttr a in Attrs)
                if (string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase)) return a;
            return null;
        }

        public bool Has(string name) { return Attr(name) != null; }

        /// <summary>The value, "" for a switch, null when absent.</summary>
        public string Get(string name)
        {
            CfgAttr a = Attr(name);
            return a == null ? null : (a.Value ?? "");
        }

        public void Set(string name, string value)
        {
            CfgAttr a = Attr(name);
            if (a == null)
            {
                CfgAttr d = Type.Defaults.Attr(name);
                a = new CfgAttr { Name = d != null ? d.Name : name, Quoted = d == null || d.Quoted };
                Attrs.Add(a);
            }
            a.Value = value;
        }
    }

    internal class CfgTypeData
    {
        public string Name;
        public CfgDomainData Domain;
        public CfgInstanceData Defaults;     // the #DEFAULTS line; Name unused
        public List<CfgInstanceData> Instances = new List<CfgInstanceData>();

        public string Default(string attribute) { return Defaults.Get(attribute); }

        public CfgInstanceData Find(string name)
        {
            foreach (CfgInstanceData i in Instances)
                if (string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase)) return i;
            return null;
        }
    }

    internal class CfgDomainData
    {
        public string Name;
        public string File;
        public string Header;
        public List<string> Preamble = new List<string>();   // comment lines before the first type
        public List<CfgTypeData> Types = new List<CfgTypeData>();

        public CfgTypeData FindType(string name)
        {
            foreach (CfgTypeData t in Types)
                if (string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)) return t;
            return null;
        }

        public static CfgDomainData Get(string domain)
        {
            State.Ensure();
            CfgDomainData d;
            if (!State.Config.TryGetValue(domain ?? "", out d))
                throw new ArgumentException("No configuration domain " + domain);
            return d;
        }

        public static CfgTypeData GetTypeData(string domain, string type)
        {
            CfgTypeData t = Get(domain).FindType(type ?? "");
            if (t == null) throw new ArgumentException(string.Format("No configuration type {0}/{1}", domain, type));
            return t;
        }

        public static CfgInstanceData Instance(string domain, string type, string instance)
        {
            CfgInstanceData i = GetTypeData(domain, type).Find(instance ?? "");
            if (i == null) throw new ArgumentException(string.Format("No configuration instance {0}/{1}/{2}", domain, type, instance));
            return i;
        }

        public void Save() { CfgFile.Save(this); }
    }

    /// <summary>Reads and writes the .cfg text form.</summary>
    internal static class CfgFile
    {
        public static CfgDomainData Load(string file)
        {
            var d = new CfgDomainData { File = file, Name = Path.GetFileNameWithoutExtension(file) };
            CfgTypeData type = null;
            string pending = null;
            foreach (string raw in System.IO.File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (pending != null) { line = pending + " " + line; pending = null; }
                if (line.EndsWith("\\")) { pending = line.Substring(0, line.Length - 1); continue; }
                if (line.Length == 0) continue;

                if (d.Header == null && line.Contains(":CFG_"))
                {
                    d.Header = line;
                    d.Name = line.Substring(0, line.IndexOf(':'));
                }
                else if (line.StartsWith("#DEFAULTS"))
                {
                    if (type == null) throw new FormatException(file + ": #DEFAULTS before any type");
                    type.Defaults = Parse(line.Substring("#DEFAULTS".Length), type);
                }
                else if (line.StartsWith("#"))
                {
                    if (type == null && line != "#") d.Preamble.Add(line);
                }
                else if (line.StartsWith("-"))
                {
                    if (type == null) throw new FormatException(file + ": instance before any type");
                    CfgInstanceData i = Parse(line, type);
                    CfgAttr name = i.Attr("Name");
                    if (name == null) throw new FormatException(file + ": instance without -Name: " + line);
                    i.Attrs.Remove(name);
                    i.Name = name.Value;
                    type.Instances.Add(i);
                }
                else if (line.EndsWith(":"))
                {
                    type = new CfgTypeData { Name = line.Substring(0, line.Length - 1).Trim(), Domain = d };
                    type.Defaults = new CfgInstanceData { Type = type };
                    d.Types.Add(type);
                }
                else throw new FormatException(file + ": cannot read line: " + line);
            }
            if (d.Header == null) d.Header = d.Name + ":CFG_1.0:6:0::";
            return d;
        }

        /// <summary>Parses "-Attr value -Attr "text" -Switch ..." into attributes.</summary>
        private static CfgInstanceData Parse(string text, CfgTypeData type)
        {
            var inst = new CfgInstanceData { Type = type };
            int p = 0;
            while (true)
            {
                while (p < text.Length && char.IsWhiteSpace(text[p])) p++;
                if (p >= text.Length) break;
                if (text[p] != '-' || p + 1 >= text.Length || !(char.IsLetter(text[p + 1]) || text[p + 1] == '_'))
                    throw new FormatException("Expected -Attribute at: " + text.Substring(p));
                int start = ++p;
                while (p < text.Length && !char.IsWhiteSpace(text[p])) p++;
                var attr = new CfgAttr { Name = text.Substring(start, p - start) };
                while (p < text.Length && char.IsWhiteSpace(text[p])) p++;
                if (p < text.Length && text[p] == '"')
                {
                    var sb = new StringBuilder();
                    p++;
                    while (p < text.Length && text[p] != '"')
                    {
                        if (text[p] == '\\' && p + 1 < text.Length && text[p + 1] == '"') p++;
                        sb.Append(text[p++]);
                    }
                    p++;
                    attr.Value = sb.ToString();
                    attr.Quoted = true;
                }
                else if (p < text.Length && !(text[p] == '-' && p + 1 < text.Length && (char.IsLetter(text[p + 1]) || text[p + 1] == '_')))
                {
                    start = p;
                    while (p < text.Length && !char.IsWhiteSpace(text[p])) p++;
                    attr.Value = text.Substring(start, p - start);
                }
                inst.Attrs.Add(attr);
            }
            return inst;
        }

        public static void Save(CfgDomainData d)
        {
            var sb = new StringBuilder();
            sb.Append(d.Header).Append('\n');
            foreach (string c in d.Preamble) sb.Append(c).Append('\n');
            foreach (CfgTypeData t in d.Types)
            {
                sb.Append("#\n").Append(t.Name).Append(":\n");
                if (t.Defaults.Attrs.Count > 0)
                    sb.Append("#DEFAULTS").Append(Format(t.Defaults.Attrs)).Append('\n');
                foreach (CfgInstanceData i in t.Instances)
                {
                    var attrs = new List<CfgAttr> { new CfgAttr { Name = "Name", Value = i.Name, Quoted = true } };
                    attrs.AddRange(i.Attrs);
                    sb.Append('\n').Append("     ").Append(Format(attrs)).Append('\n');
                }
            }
            System.IO.File.WriteAllText(d.File, sb.ToString());
        }

        private static string Format(List<CfgAttr> attrs)
        {
            var sb = new StringBuilder();
            foreach (CfgAttr a in attrs)
            {
                sb.Append(" -").Append(a.Name);
                if (a.Value == null) continue;
                // a value that would not read back bare is written quoted
                bool plain = a.Value.Length > 0 && a.Value.IndexOfAny(new[] { ' ', '\t', '"', '\\' }) < 0
                    && !(a.Value[0] == '-' && !(a.Value.Length > 1 && char.IsDigit(a.Value[1])));
                if (a.Quoted || !plain) sb.Append(" \"").Append(a.Value.Replace("\"", "\\\"")).Append('"');
                else sb.Append(' ').Append(a.Value);
            }
            return sb.ToString();
        }
    }
}

namespace DRAVEVIO.Robotics.Dcl.Cfg
{
    using DRAVEVIO.Robotics.Controllers.ConfigurationDomain;

    public class Cfg : SDKDisposeBase
    {
        public CfgDomainInfo[] Domains
        {
            get
            {
                State.Ensure();
                lock (State.Lock)
                {
                    var list = new List<CfgDomainInfo>();
                    foreach (CfgDomainData d in State.Config.Values) list.Add(new CfgDomainInfo(d.Name));
                    return list.ToArray();
                }
            }
        }
    }

    public class CfgDomainInfo
    {
        internal CfgDomainInfo(string name) { Name = name; }
        public string Name { get; private set; }
        public string ConfigUrl { get { return "cfg:/" + Name; } }
    }

    public class CfgDomain : SDKDisposeBase
    {
        private readonly string _domain;

        public CfgDomain(CfgDomainInfo info)
        {
            lock (State.Lock) _domain = CfgDomainData.Get(info.Name).Name;
        }

        public CfgTypeInfo[] Types
        {
            get
            {
                lock (State.Lock)
                {
                    var list = new List<CfgTypeInfo>();
                    foreach (CfgTypeData t in CfgDomainData.Get(_domain).Types) list.Add(new CfgTypeInfo(_domain, t.Name));
                    return list.ToArray();
                }
            }
        }
    }

    public class CfgTypeInfo
    {
        internal readonly string Domain;
        internal CfgTypeInfo(string domain, string name) { Domain = domain; Name = name; }
        public string Name { get; private set; }
    }

    public class CfgType : SDKDisposeBase
    {
        private readonly string _domain;
        private readonly string _type;

        public CfgType(CfgTypeInfo info)
        {
            lock (State.Lock) CfgDomainData.GetTypeData(info.Domain, info.Name);
            _domain = info.Domain;
            _type = info.Name;
        }

        public CfgInstanceInfo[] Instances
        {
            get
            {
                lock (State.Lock)
                {
                    var list = new List<CfgInstanceInfo>();
                    foreach (CfgInstanceData i in CfgDomainData.GetTypeData(_domain, _type).Instances) list.Add(new CfgInstanceInfo(i.Name));
                    return list.ToArray();
                }
            }
        }

        /// <summary>Creates an instance holding every attribute of the type at its default.</summary>
        public void CreateInstance(string name)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("An instance needs a name");
            lock (State.Lock)
            {
                CfgTypeData t = CfgDomainData.GetTypeData(_domain, _type);
                if (t.Find(name) != null)
                    throw new InvalidOperationException(string.Format("Instance {0} already exists in {1}/{2}", name, _domain, _type));
                var i = new CfgInstanceData { Name = name, Type = t };
                foreach (CfgAttr a in t.Defaults.Attrs)
                    i.Attrs.Add(new CfgAttr { Name = a.Name, Value = a.Value, Quoted = a.Quoted });
                t.Instances.Add(i);
                t.Domain.Save();
            }
        }

        public void DeleteInstance(string name)
        {
            lock (State.Lock)
            {
                CfgTypeData t = CfgDomainData.GetTypeData(_domain, _type);
                CfgInstanceData i = t.Find(name ?? "");
                if (i == null)
                    throw new ArgumentException(string.Format("No instance {0} in {1}/{2}", name, _domain, _type));
                t.Instances.Remove(i);
                t.Domain.Save();
            }
        }
    }

    public class CfgInstanceInfo
    {
        internal CfgInstanceInfo(string name) { Name = name; }
        public string Name { get; private set; }
    }
}
