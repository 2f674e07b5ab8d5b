// Stand-in for the robot controller's PC SDK (file system, motion, IO), written from its callers in the
// product code. Controller paths are plain local paths under the state's system folder; the robot's TCP
// and the active unit's jog settings are part of the one state; the IO signals are those of EIO.cfg.
using System;
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Controllers.FileSystemDomain
{
    public class FileSystem : SDKDisposeBase
    {
        internal FileSystem() { State.Ensure(); }

        /// <summary>"HOME" and "RELEASE": the absolute paths of the system's HOME and RELEASE folders.</summary>
        public string GetEnvironmentVariableValue(string name)
        {
            string folder;
            lock (State.Lock) folder = State.Folder;
            if (string.Equals(name, "HOME", StringComparison.OrdinalIgnoreCase)) return Path.Combine(folder, "HOME");
            if (string.Equals(name, "RELEASE", StringComparison.OrdinalIgnoreCase)) return Path.Combine(folder, "RELEASE");
            throw new ArgumentException("No controller environment variable " + name);
        }

        public void CreateDirectory(string path)
        {
            if (Exists(path)) throw new IOException("Already exists: " + path);
            Directory.CreateDirectory(path);
        }

        public bool Exists(string path) { return File.Exists(path) || Directory.Exists(path); }

        public void RemoveFile(string path)
        {
            if (!File.Exists(path)) throw new FileNotFoundException("No such file: " + path, path);
            File.Delete(path);
        }

        /// <summary>Copies a controller file to a local path, overwriting.</summary>
        public void GetFile(string controllerPath, string localPath)
        {
            if (!File.Exists(controllerPath)) throw new FileNotFoundException("No such file: " + controllerPath, controllerPath);
            File.Copy(controllerPath, localPath, true);
        }

        /// <summary>Copies a local file to a controller path, overwriting unless overwrite is false.</summary>
        public void PutFile(string localPath, string controllerPath, bool overwrite = true)
        {
            if (!File.Exists(localPath)) throw new FileNotFoundException("No such file: " + localPath, localPath);
            File.Copy(localPath, controllerPath, overwrite);
        }
    }
}

namespace DRAVEVIO.Robotics.Controllers.MotionDomain
{
    public enum CoordinateSystemType { World, Base, Tool, WorkObject }

    public class MotionSystem : SDKDisposeBase
    {
        internal MotionSystem() { State.Ensure(); }

        public MechanicalUnit GetActiveMechanicalUnit() { return new MechanicalUnit(); }
    }

    /// <summary>The active mechanical unit; its settings are the shared state's.</summary>
    public class MechanicalUnit : SDKDisposeBase
    {
        internal MechanicalUnit() { }

        /// <summary>The name of the unit's task.</summary>
        public string Task { get { lock (State.Lock) return State.Unit.Task; } }

        public string Tool
        {
            get { lock (State.Lock) return State.Unit.Tool; }
            set { lock (State.Lock) State.Unit.Tool = value; }
        }

        public string WorkObjectName
        {
            get { lock (State.Lock) return State.Unit.WorkObject; }
            set { lock (State.Lock) State.Unit.WorkObject = value; }
        }

        public CoordinateSystemType CoordinateSystem
        {
            get { lock (State.Lock) return State.Unit.CoordinateSystem; }
            set { lock (State.Lock) State.Unit.CoordinateSystem = value; }
        }

        /// <summary>The TCP: in world for World and Base (base = world here), in the active work object
        /// (read from the unit's task; wobj0 is the world) for WorkObject.</summary>
        public RobTarget GetPosition(CoordinateSystemType cs)
        {
            Pose pose;
            lock (State.Lock)
            {
                pose = State.Unit.WorldPose;
                if (cs == CoordinateSystemType.WorkObject)
                {
                    WobjData wobj = FindWobj(State.Unit.Task, State.Unit.WorkObject);
                    pose = Frames.Relative(Frames.Compose(wobj.Uframe, wobj.Oframe), pose);
                }
            }
            var target = new RobTarget { Trans = pose.Trans, Rot = pose.Rot };
            target.RobConf = "[0,0,0,0]";
            target.ExtAx = "[9E9,9E9,9E9,9E9,9E9,9E9]";
            return target;
        }

        private static WobjData FindWobj(string task, string name)
        {
            TaskState t = RapidState.Task(task);
            try
            {
                IRapidData v = RapidState.Data(t, null, name).Value;
                if (!(v is WobjData)) throw new InvalidOperationException(name + " is not a wobjdata");
                return (WobjData)v;
            }
            catch (ArgumentException)
            {
                if (!string.Equals(name, "wobj0", StringComparison.OrdinalIgnoreCase)) throw;
                var wobj0 = new WobjData();
                wobj0.FillFromString("[FALSE,TRUE,\"\",[[0,0,0],[1,0,0,0]],[[0,0,0],[1,0,0,0]]]");
                return wobj0;
            }
        }
    }

    /// <summary>Frame math with unit quaternions [q1,q2,q3,q4] = [w,x,y,z].</summary>
    internal static class Frames
    {
        /// <summary>The frame a*b (b given in a).</summary>
        public static Pose Compose(Pose a, Pose b)
        {
            double[] qa = Quat(a.Rot), qb = Quat(b.Rot);
            double[] t = Rotate(qa, Vec(b.Trans));
            return Make(new[] { a.Trans.X + t[0], a.Trans.Y + t[1], a.Trans.Z + t[2] }, Mul(qa, qb));
        }

        /// <summary>The pose p (in world) expressed in frame f (in world): inverse(f)*p.</summary>
        public static Pose Relative(Pose f, Pose p)
        {
            double[] qi = Conj(Quat(f.Rot));
            double[] d = { p.Trans.X - f.Trans.X, p.Trans.Y - f.Trans.Y, p.Trans.Z - f.Trans.Z };
            return Make(Rotate(qi, d), Mul(qi, Quat(p.Rot)));
        }

        private static double[] Quat(Orient o)
        {
            double n = Math.Sqrt(o.Q1 * o.Q1 + o.Q2 * o.Q2 + o.Q3 * o.Q3 + o.Q4 * o.Q4);
            if (n < 1e-9) throw new InvalidOperationException("Orientation not normalized: " + o);
            return new[] { o.Q1 / n, o.Q2 / n, o.Q3 / n, o.Q4 / n };
        }

        private static double[] Vec(Pos p) { return new double[] { p.X, p.Y, p.Z }; }

        private static double[] Conj(double[] q) { return new[] { q[0], -q[1], -q[2], -q[3] }; }

        private static double[] Mul(double[] a, double[] b)
        {
            return new[]
            {
                a[0] * b[0] - a[1] * b[1] - a[2] * b[2] - a[3] * b[3],
                a[0] * b[1] + a[1] * b[0] + a[2] * b[3] - a[3] * b[2],
                a[0] * b[2] - a[1] * b[3] + a[2] * b[0] + a[3] * b[1],
                a[0] * b[3] + a[1] * b[2] - a[2] * b[1] + a[3] * b[0]
            };
        }

        private static double[] Rotate(double[] q, double[] v)
        {
            double[] r = Mul(Mul(q, new[] { 0, v[0], v[1], v[2] }), Conj(q));
            return new[] { r[1], r[2], r[3] };
        }

        private static Pose Make(double[] t, double[] q)
        {
            var p = new Pose();
            p.Trans.X = (float)t[0]; p.Trans.Y = (float)t[1]; p.Trans.Z = (float)t[2];
            p.Rot.Q1 = q[0]; p.Rot.Q2 = q[1]; p.Rot.Q3 = q[2]; p.Rot.Q4 = q[3];
            return p;
        }
    }
}

namespace DRAVEVIO.Robotics.Controllers.IOSystemDomain
{
    internal class SignalState
    {
        public string Type;     // DO, DI, AO, AI, GO, GI
        public float Value;
    }

    public class IOSystem : SDKDisposeBase
    {
        internal IOSystem() { State.Ensure(); }

        /// <summary>The signal, or null when there is none of that name.</summary>
        public Signal GetSignal(string name)
        {
            lock (State.Lock)
            {
                SignalState s;
                if (name == null || !State.Signals.TryGetValue(name, out s)) return null;
                return s.Type == "DO" || s.Type == "DI" ? new DigitalSignal(s) : new Signal(s);
            }
        }
    }

    public class Signal : SDKDisposeBase
    {
        private readonly SignalState _signal;

        internal Signal(SignalState signal) { _signal = signal; }

        public float Value
        {
            get { lock (State.Lock) return _signal.Value; }
            set { lock (State.Lock) _signal.Value = value; }
        }
    }

    public class DigitalSignal : Signal
    {
        internal DigitalSignal(SignalState signal) : base(signal) { }
    }
}
