// Stand-in for the robot controller's PC SDK (RAPID: tasks, modules, data), written from its callers in
// the product code. A module loaded from a .sys file gives its data declarations (VAR/PERS/CONST of num,
// bool, string, pos, orient, pose, robtarget, wobjdata) as RapidData and records its PROC routines by name.
// Programs are not run: what a routine would write, a test or the robot writes through this same API.
// RAPID names are case-insensitive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using DRAVEVIO.Robotics.Controllers;

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public enum TaskType { Normal, Static, SemiStatic }
    public enum RapidLoadMode { Add, Replace }
    public enum ExecutionStatus { Unknown, Running, Stopped }
    public enum ExecutionCycle { Once, Forever, AsIs }

    public delegate void ExecutionStatusChangedEventHandler(object sender, ExecutionStatusChangedEventArgs e);
    public delegate void DataValueChangedEventHandler(object sender, DataValueChangedEventArgs e);

    public class ExecutionStatusChangedEventArgs : EventArgs
    {
        internal ExecutionStatusChangedEventArgs(ExecutionStatus status) { NewStatus = status; }
        public ExecutionStatus NewStatus { get; private set; }
    }

    public class DataValueChangedEventArgs : EventArgs
    {
        internal DataValueChangedEventArgs() { }
    }

    public class Rapid : SDKDisposeBase
    {
        private ExecutionStatusChangedEventHandler _statusChanged;

        internal Rapid() { }

        public Task GetTask(string name)
        {
            lock (State.Lock) return new Task(RapidState.Task(name));
        }

        public Task[] GetTasks()
        {
            lock (State.Lock)
            {
                var list = new List<Task>();
                foreach (TaskState t in State.Tasks) list.Add(new Task(t));
                return list.ToArray();
            }
        }

        public RapidData GetRapidData(string task, string module, string name)
        {
            lock (State.Lock) return new RapidData(RapidState.Data(RapidState.Task(task), module, name));
        }

        /// <summary>Searches the task's modules for the data.</summary>
        public RapidData GetRapidData(string task, string name)
        {
            lock (State.Lock) return new RapidData(RapidState.Data(RapidState.Task(task), null, name));
        }

        public ExecutionCycle Cycle
        {
            get { lock (State.Lock) return State.Cycle; }
            set { lock (State.Lock) State.Cycle = value; }
        }

        public ExecutionStatus ExecutionStatus
        {
            get { lock (State.Lock) return State.Execution; }
        }

        public event ExecutionStatusChangedEventHandler ExecutionStatusChanged
        {
            add
            {
                lock (State.Lock)
                {
                    _statusChanged += value;
                    if (!State.StatusListeners.Contains(this)) State.StatusListeners.Add(this);
                }
            }
            remove
            {
                lock (State.Lock)
                {
                    _statusChanged -= value;
                    if (_statusChanged == null) State.StatusListeners.Remove(this);
                }
            }
        }

        internal void OnExecutionStatusChanged(ExecutionStatusChangedEventArgs e)
        {
            ExecutionStatusChangedEventHandler h;
            lock (State.Lock) h = _statusChanged;
            // The handlers run on the thread that called VirtualController.SetExecutionStatus. The
            // real SDK delivers its controller events on a thread of its own.
            if (h != null) h(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            lock (State.Lock)
            {
                _statusChanged = null;
                State.StatusListeners.Remove(this);
            }
        }
    }

    public class Task : SDKDisposeBase
    {
        private readonly TaskState _task;

        internal Task(TaskState task) { _task = task; }

        public string Name { get { return _task.Name; } }
        public TaskType TaskType { get { return _task.Type; } }

        public bool Enabled
        {
            get { lock (State.Lock) return _task.Enabled; }
            set { lock (State.Lock) _task.Enabled = value; }
        }

        /// <summary>The module, or null when it is not loaded.</summary>
        public Module GetModule(string name)
        {
            lock (State.Lock)
            {
                ModuleState m = _task.FindModule(name);
                return m == null ? null : new Module(m);
            }
        }

        /// <summary>Loads a .sys module file; Replace replaces a loaded module of that name, Add refuses it.</summary>
        public void LoadModuleFromFile(string path, RapidLoadMode mode)
        {
            // The controller loads a module from a path in its own file system, so the file has to
            // be put there first. This stub reads the path straight from the local disk.
            if (!File.Exists(path)) throw new FileNotFoundException("RAPID module file not found: " + path, path);
            ModuleState m = RapidParser.Parse(File.ReadAllText(path), path);
            lock (State.Lock)
            {
                m.Task = _task;
                ModuleState old = _task.FindModule(m.Name);
                if (old == null) _task.Modules.Add(m);
                else if (mode == RapidLoadMode.Replace) _task.Modules[_task.Modules.IndexOf(old)] = m;
                else throw new InvalidOperationException(string.Format("Module {0} is already loaded in {1}", old.Name, _task.Name));
            }
        }

        /// <summary>GetRapidData(module, name), or GetRapidData(name) searching all modules.</summary>
        public RapidData GetRapidData(params string[] path)
        {
            if (path == null || path.Length < 1 || path.Length > 2)
                throw new ArgumentException("A RAPID data path here is module, name (or name)");
            lock (State.Lock)
                return new RapidData(RapidState.Data(_task, path.Length == 2 ? path[0] : null, path[path.Length - 1]));
        }

        /// <summary>Sets the program pointer to a PROC routine. The program is not run.</summary>
        public void SetProgramPointer(string module, string routine)
        {
            lock (State.Lock)
            {
                ModuleState m = _task.FindModule(module);
                if (m == null) throw new ArgumentException(string.Format("No module {0} in {1}", module, _task.Name));
                string found = m.Routines.Find(r => string.Equals(r, routine, StringComparison.OrdinalIgnoreCase));
                if (found == null) throw new ArgumentException(string.Format("No routine {0} in {1}", routine, m.Name));
                _task.ProgramPointer = m.Name + "/" + found;
            }
        }
    }

    public class Module : SDKDisposeBase
    {
        private readonly ModuleState _module;

        internal Module(ModuleState module) { _module = module; }

        /// <summary>Unloads the module from its task.</summary>
        public void Delete()
        {
            lock (State.Lock)
            {
                if (!_module.Task.Modules.Remove(_module))
                    throw new InvalidOperationException("Module " + _module.Name + " is not loaded");
            }
        }
    }

    /// <summary>A reference to one RAPID data, by task, module and name: it follows a reloaded module.</summary>
    public class RapidData : SDKDisposeBase
    {
        private readonly string _task;
        private readonly string _module;
        private readonly string _name;
        private DataValueChangedEventHandler _valueChanged;

        internal RapidData(DataState data)
        {
            _task = data.Module.Task.Name;
            _module = data.Module.Name;
            _name = data.Name;
        }

        /// <summary>A copy of the value; setting it stores it and raises ValueChanged on every RapidData
        /// that refers to the same data, on this thread.</summary>
        public IRapidData Value
        {
            get
            {
                lock (State.Lock) return RapidState.Copy(Resolve().Value);
            }
            // The controller refuses this write unless the caller holds RAPID mastership. This
            // setter asks for none and stores the value at once.
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                RapidData[] watchers;
                lock (State.Lock)
                {
                    DataState d = Resolve();
                    if (d.Value.GetType() != value.GetType())
                        throw new ArgumentException(string.Format("{0} is a {1}, not a {2}", d.Name, d.TypeName, value.GetType().Name));
                    if (d.Storage == "CONST")
                        throw new InvalidOperationException(d.Name + " is a constant");
                    d.Value = RapidState.Copy(value);
                    watchers = State.DataWatchers.FindAll(w => w.Refers(_task, _module, _name)).ToArray();
                }
                var args = new DataValueChangedEventArgs();
                foreach (RapidData w in watchers) w.OnValueChanged(args);
            }
        }

        public event DataValueChangedEventHandler ValueChanged
        {
            add
            {
                lock (State.Lock)
                {
                    _valueChanged += value;
                    if (!State.DataWatchers.Contains(this)) State.DataWatchers.Add(this);
                }
            }
            remove
            {
                lock (State.Lock)
                {
                    _valueChanged -= value;
                    if (_valueChanged == null) State.DataWatchers.Remove(this);
                }
            }
        }

        private DataState Resolve() { return RapidState.Data(RapidState.Task(_task), _module, _name); }

        private bool Refers(string task, string module, string name)
        {
            return string.Equals(task, _task, StringComparison.OrdinalIgnoreCase)
                && string.Equals(module, _module, StringComparison.OrdinalIgnoreCase)
                && string.Equals(name, _name, StringComparison.OrdinalIgnoreCase);
        }

        private void OnValueChanged(DataValueChangedEventArgs e)
        {
            DataValueChangedEventHandler h;
            lock (State.Lock) h = _valueChanged;
            // The real SDK raises ValueChanged on its own event thread, and for any change of the
            // data on the controller. Here it is raised only for writes made through this API.
            if (h != null) h(this, e);
        }

        protected override void Dispose(bool disposing)
        {
            lock (State.Lock)
            {
                _valueChanged = null;
                State.DataWatchers.Remove(this);
            }
        }
    }

    internal class TaskState
    {
        public string Name;
        public TaskType Type;
        public bool Enabled;
        public string ProgramPointer;   // "module/routine", or null
        public List<ModuleState> Modules = new List<ModuleState>();

        public ModuleState FindModule(string name)
        {
            return Modules.Find(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    internal class ModuleState
    {
        public string Name;
        public TaskState Task;
        public List<DataState> Data = new List<DataState>();
        public List<string> Routines = new List<string>();
    }

    internal class DataState
    {
        public string Name;
        public string Storage;      // VAR, PERS or CONST
        public string TypeName;     // num, pos, ...
        public IRapidData Value;
        public ModuleState Module;
    }

    /// <summary>Look-ups in the state (under State.Lock); they throw when something is absent.</summary>
    internal static class RapidState
    {
        public static TaskState Task(string name)
        {
            State.Ensure();
            TaskState t = State.FindTask(name);
            if (t == null) throw new ArgumentException("No RAPID task " + name);
            return t;
        }

        /// <summary>The data named in the module, or in any module of the task when module is null.</summary>
        public static DataState Data(TaskState task, string module, string name)
        {
            foreach (ModuleState m in task.Modules)
            {
                if (module != null && !string.Equals(m.Name, module, StringComparison.OrdinalIgnoreCase)) continue;
                DataState d = m.Data.Find(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                if (d != null) return d;
                if (module != null) throw new ArgumentException(string.Format("No RAPID data {0} in {1}/{2}", name, task.Name, m.Name));
            }
            if (module != null) throw new ArgumentException(string.Format("No module {0} in {1}", module, task.Name));
            throw new ArgumentException(string.Format("No RAPID data {0} in {1}", name, task.Name));
        }

        /// <summary>The zero value of a RAPID type, or null for a type not known here.</summary>
        public static IRapidData Zero(string typeName)
        {
            switch (typeName.ToLowerInvariant())
            {
                case "num": return new Num();
                case "bool": return new Bool();
                case "string": return new RapidString();
                case "pos": return new Pos();
                case "orient": return new Orient();
                case "pose": return new Pose();
                case "robtarget": return new RobTarget();
                case "wobjdata": return new WobjData();
                default: return null;
            }
        }

        /// <summary>A fresh boxed copy, so that no caller holds the stored value.</summary>
        public static IRapidData Copy(IRapidData v)
        {
            switch (v)
            {
                case Num x: return x;
                case Bool x: return x;
                case RapidString x: return x;
                case Pos x: return x;
                case Orient x: return x;
                case Pose x: return x;
                case RobTarget x: return x;
                case WobjData x: return x;
                default: throw new ArgumentException("Not a RAPID value type here: " + v.GetType().Name);
            }
        }
    }

    /// <summary>Reads a RAPID module's text: its name, data declarations and PROC routines.</summary>
    internal static class RapidParser
    {
        private static readonly Regex ModuleLine = new Regex(@"^\s*MODULE\s+(\w+)(\s*\([^)]*\))?", RegexOptions.Multiline | RegexOptions.IgnoreCase);
        private static readonly Regex Routine = new Regex(@"\b(?:LOCAL\s+)?(PROC|FUNC\s+\w+|TRAP)\s+(\w+).*?\bEND(?:PROC|FUNC|TRAP)\b", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        private static readonly Regex Declaration = new Regex(@"^(?:(?:LOCAL|TASK)\s+)?(VAR|PERS|CONST)\s+(\w+)\s+(\w+)\s*(\{[^}]*\})?\s*(?::=\s*(.*))?$", RegexOptions.Singleline | RegexOptions.IgnoreCase);

        public static ModuleState Parse(string text, string source)
        {
            string code = StripComments(text);
            Match header = ModuleLine.Match(code);
            if (!header.Success) throw new FormatException("No MODULE line in " + source);
            var module = new ModuleState { Name = header.Groups[1].Value };

            string body = code.Substring(header.Index + header.Length);
            int end = body.LastIndexOf("ENDMODULE", StringComparison.OrdinalIgnoreCase);
            if (end < 0) throw new FormatException("No ENDMODULE in " + source);
            body = body.Substring(0, end);

            body = Routine.Replace(body, m =>
            {
                if (m.Groups[1].Value.Equals("PROC", StringComparison.OrdinalIgnoreCase)) module.Routines.Add(m.Groups[2].Value);
                return ";";
            });

            foreach (string statement in SplitStatements(body))
            {
                Match d = Declaration.Match(statement);
                if (!d.Success)
                {
                    if (Regex.IsMatch(statement, @"^(LOCAL\s+|TASK\s+)?(VAR|PERS|CONST)\b", RegexOptions.IgnoreCase))
                        throw new FormatException(string.Format("Cannot read declaration in {0}: {1}", source, statement));
                    continue;
                }
                // An array, or a type Zero does not know, is skipped, so GetRapidData cannot find
                // it here. The controller gives access to every declared data.
                if (d.Groups[4].Success) continue;                       // arrays: not kept here
                IRapidData value = RapidState.Zero(d.Groups[2].Value);
                if (value == null) continue;                             // a type not kept here
                if (d.Groups[5].Success)
                {
                    try { value.FillFromString(d.Groups[5].Value.Trim()); }
                    catch (Exception ex)
                    {
                        throw new FormatException(string.Format("Bad initial value in {0}: {1} ({2})", source, statement, ex.Message));
                    }
                }
                module.Data.Add(new DataState
                {
                    Name = d.Groups[3].Value,
                    Storage = d.Groups[1].Value.ToUpperInvariant(),
                    TypeName = d.Groups[2].Value.ToLowerInvariant(),
                    Value = value,
                    Module = module
                });
            }
            return module;
        }

        /// <summary>Removes "!" comments, but not a "!" inside a string.</summary>
        private static string StripComments(string text)
        {
            var sb = new StringBuilder(text.Length);
            bool inString = false, inComment = false;
            foreach (char c in text)
            {
                if (inComment)
                {
                    if (c == '\n') { inComment = false; sb.Append(c); }
                    continue;
                }
                if (c == '"') inString = !inString;
                else if (c == '\n') inString = false;
                else if (c == '!' && !inString) { inComment = true; continue; }
                sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>Splits on ";" outside strings; returns the trimmed, non-empty statements.</summary>
        private static List<string> SplitStatements(string body)
        {
            var list = new List<string>();
            bool inString = false;
            int start = 0;
            for (int i = 0; i <= body.Length; i++)
            {
                if (i < body.Length && body[i] == '"') inString = !inString;
                if (i == body.Length || (body[i] == ';' && !inString))
                {
                    string s = body.Substring(start, i - start).Trim();
                    if (s.Length > 0) list.Add(s);
                    start = i + 1;
                }
            }
            return list;
        }
    }
}
