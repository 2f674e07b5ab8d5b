// Stand-in for the robot controller's PC SDK (DRAVEVIO.Robotics.Controllers), written from its callers
// in the product code. The controller, its configuration and its RAPID tasks live in one process-wide
// state, loaded from a system folder (see State below); nothing here talks to a real robot.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using DRAVEVIO.Robotics.Controllers.ConfigurationDomain;
using DRAVEVIO.Robotics.Controllers.FileSystemDomain;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
using DRAVEVIO.Robotics.Controllers.MotionDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Controllers
{
    /// <summary>Base of every disposable SDK object.</summary>
    public abstract class SDKDisposeBase : IDisposable
    {
        private bool _disposed;

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }
    }

    /// <summary>A connection to the (one) controller.</summary>
    public class Controller : SDKDisposeBase
    {
        public Controller() { State.Ensure(); }

        public ConfigurationDatabase Configuration { get { return new ConfigurationDatabase(); } }
        public Rapid Rapid { get { return new Rapid(); } }
        public FileSystem FileSystem { get { return new FileSystem(); } }
        public IOSystem IOSystem { get { return new IOSystem(); } }
        public MotionSystem MotionSystem { get { return new MotionSystem(); } }
    }

    /// <summary>Test and run hooks: what an operator or the robot would do. Not part of the SDK.</summary>
    public static class VirtualController
    {
        /// <summary>Copies the pristine system folder beside this assembly to a fresh temporary folder and
        /// makes it the controller's state. Returns that folder.</summary>
        public static string Reset()
        {
            string target = Path.Combine(Path.GetTempPath(), "ltc-system-" + Guid.NewGuid().ToString("N"));
            CopyDirectory(State.PristineFolder, target);
            State.Load(target);
            return target;
        }

        /// <summary>As pressing Start or Stop on the pendant.</summary>
        public static void SetExecutionStatus(ExecutionStatus status)
        {
            State.Ensure();
            lock (State.Lock) State.Execution = status;
            State.RaiseExecutionStatusChanged(status);
        }

        /// <summary>Moves the robot's TCP to a pose in world coordinates.</summary>
        public static void Jog(Pose worldPose)
        {
            State.Ensure();
            lock (State.Lock) State.Unit.WorldPose = worldPose;
        }

        /// <summary>Makes the active mechanical unit belong to another task.</summary>
        public static void SetActiveUnitTask(string task)
        {
            State.Ensure();
            lock (State.Lock) State.Unit.Task = task;
        }

        private static void CopyDirectory(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from))
                File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
            foreach (string d in Directory.GetDirectories(from))
                CopyDirectory(d, Path.Combine(to, Path.GetFileName(d)));
        }
    }

    /// <summary>The active mechanical unit's settings and the robot's TCP.</summary>
    internal class UnitState
    {
        public string Task;
        public string Tool = "tool0";
        public string WorkObject = "wobj0";
        public CoordinateSystemType CoordinateSystem = CoordinateSystemType.Base;
        public Pose WorldPose;
    }

    /// <summary>The one controller of this process. Every member is used under Lock.</summary>
    internal static class State
    {
        public static readonly object Lock = new object();
        public static string Folder;
        public static Dictionary<string, CfgDomainData> Config;
        public static List<TaskState> Tasks;
        public static UnitState Unit;
        public static Dictionary<string, SignalState> Signals;
        public static ExecutionStatus Execution;
        public static ExecutionCycle Cycle;
        public static readonly List<Rapid> StatusListeners = new List<Rapid>();
        public static readonly List<RapidData> DataWatchers = new List<RapidData>();

        public static string PristineFolder
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(State).Assembly.Location), "system"); }
        }

        /// <summary>Loads a fresh copy of the starting state on first use (or the folder LTC_SYSTEM names).</summary>
        public static void Ensure()
        {
            lock (Lock)
            {
                if (Folder != null) return;
                string env = Environment.GetEnvironmentVariable("LTC_SYSTEM");
                if (string.IsNullOrEmpty(env)) VirtualController.Reset();
                else Load(env);
            }
        }

        public static void Load(string folder)
        {
            lock (Lock)
            {
                folder = Path.GetFullPath(folder);
                if (!Directory.Exists(folder))
                    throw new DirectoryNotFoundException("Controller system folder not found: " + folder);

                var config = new Dictionary<string, CfgDomainData>(StringComparer.OrdinalIgnoreCase);
                foreach (string file in Directory.GetFiles(folder, "*.cfg"))
                {
                    CfgDomainData d = CfgFile.Load(file);
                    config[d.Name] = d;
                }

                // Tasks: SYS CAB_TASKS; the robot of a task's mechanical unit group: MECHANICAL_UNIT_GROUP.
                var tasks = new List<TaskState>();
                UnitState unit = null;
                CfgTypeData cabTasks = FindType(config, "SYS", "CAB_TASKS");
                if (cabTasks != null)
                {
                    foreach (CfgInstanceData i in cabTasks.Instances)
                    {
                        var t = new TaskState { Name = i.Name, Enabled = true };
                        string type = (i.Get("Type") ?? "NORMAL").ToUpperInvariant();
                        t.Type = type == "STATIC" ? TaskType.Static : type == "SEMISTATIC" ? TaskType.SemiStatic : TaskType.Normal;
                        tasks.Add(t);

                        string group = i.Get("UseMechanicalUnitGroup");
                        CfgTypeData groups = FindType(config, "SYS", "MECHANICAL_UNIT_GROUP");
                        CfgInstanceData g = (group == null || groups == null) ? null : groups.Find(group);
                        if (unit == null && g != null && !string.IsNullOrEmpty(g.Get("Robot")))
                            unit = new UnitState { Task = t.Name };
                    }
                }
                if (unit == null) unit = new UnitState { Task = tasks.Count > 0 ? tasks[0].Name : "T_ROB1" };
                unit.WorldPose = new Pose();
                unit.WorldPose.FillFromString("[[800,0,1000],[0,0,1,0]]");

                var signals = new Dictionary<string, SignalState>(StringComparer.OrdinalIgnoreCase);
                CfgTypeData eio = FindType(config, "EIO", "EIO_SIGNAL");
                if (eio != null)
                    foreach (CfgInstanceData i in eio.Instances)
                        signals[i.Name] = new SignalState { Type = (i.Get("SignalType") ?? "DO").ToUpperInvariant() };

                Folder = folder;
                Config = config;
                Tasks = tasks;
                Unit = unit;
                Signals = signals;
                Execution = ExecutionStatus.Stopped;
                Cycle = ExecutionCycle.Forever;
            }
        }

        public static CfgTypeData FindType(Dictionary<string, CfgDomainData> config, string domain, string type)
        {
            CfgDomainData d;
            return config.TryGetValue(domain, out d) ? d.FindType(type) : null;
        }

        public static TaskState FindTask(string name)
        {
            foreach (TaskState t in Tasks)
                if (string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)) return t;
            return null;
        }

        public static void RaiseExecutionStatusChanged(ExecutionStatus status)
        {
            Rapid[] listeners;
            lock (Lock) listeners = StatusListeners.ToArray();
            var args = new ExecutionStatusChangedEventArgs(status);
            foreach (Rapid r in listeners) r.OnExecutionStatusChanged(args);
        }
    }
}

namespace DRAVEVIO.Robotics.Controllers.Diagnostics
{
    public static class ExceptionHandler
    {
        public static void HandleException(object sender, string where, Exception ex)
        {
            Trace.WriteLine(string.Format("{0} in {1}: {2}", sender, where, ex));
        }
    }
}

namespace DRAVEVIO.Robotics.Dcl
{
    public static class ExceptionHelp
    {
        public static void TraceHandledSystemExceptions(object sender, string where, Exception ex)
        {
            Trace.WriteLine(string.Format("Handled exception, {0} in {1}: {2}", sender, where, ex));
        }
    }
}
