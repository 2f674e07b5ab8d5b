// Stand-in for the teach pendant's application framework (TAF): the attributes and interfaces a TPS view
// is loaded through, the texts assembly loader and the resource manager. Written from its callers.
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace DRAVEVIO.Robotics.Tps.Taf
{
	public enum TacContainerType { WindowsForms }

	public enum TacStartPanelItemTag { General }

	public enum FpStandardView { ProgramEditor }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class TacAttribute : Attribute
	{
		public TacAttribute(TacContainerType containerType, string name, string image) { }
	}

	/// <summary>Tells the start panel what to show and which assembly and type to create.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class TacStartPanelInfoAttribute : Attribute
	{
		public TacStartPanelInfoAttribute(string text, string assemblyName, string typeName) { Text = text; AssemblyName = assemblyName; TypeName = typeName; }
		public string Text { get; private set; }
		public string AssemblyName { get; private set; }
		public string TypeName { get; private set; }
		public string ImagePath { get; set; }
		public TacStartPanelItemTag ItemTag { get; set; }
	}

	public interface ITacActivation
	{
		void Activate();
		void Deactivate();
	}

	public interface ITacSetup
	{
		bool Install(object sender, object data);
		void Uninstall();
	}

	/// <summary>Implemented by the host: launches the pendant's standard views.</summary>
	public interface ITpsViewLaunchServices
	{
		bool LaunchView(FpStandardView view, object initData, bool forceNew, out object viewObject);
	}
}

namespace DRAVEVIO.Robotics.Taf.Base
{
	public static class TafAssembly
	{
		/// <summary>Loads an assembly that lies beside the calling assembly.</summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Assembly Load(string fileName)
		{
			return Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(Assembly.GetCallingAssembly().Location), fileName));
		}
	}
}

namespace DRAVEVIO.Robotics.Tps.Resources
{
	public class TpsResourceManager
	{
		private readonly ResourceManager _rm;
		private readonly string _folder;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TpsResourceManager(string baseName, Assembly assembly)
		{
			_rm = new ResourceManager(baseName, assembly);
			_folder = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public TpsResourceManager()
		{
			_folder = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location);
		}

		public string GetString(string key)
		{
			return _rm.GetString(key);
		}

		/// <summary>An image file shipped beside the view's assembly.</summary>
		public Image GetImage(string fileName)
		{
			return Image.FromFile(Path.Combine(_folder, fileName));
		}
	}
}
