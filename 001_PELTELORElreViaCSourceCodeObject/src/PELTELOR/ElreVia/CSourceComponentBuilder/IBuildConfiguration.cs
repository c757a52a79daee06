using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.SharpedClang;

namespace PELTELOR.ElreVia.CSourceComponentBuilder
{
	/// <summary>
	/// Settings of the build target, given by the target builder.
	/// </summary>
	public interface IBuildConfiguration
	{
		string BuildFolderBaseLocation { get; }

		string RuntimeSystemSDK { get; }

		string ComponentBuildName { get; }

		string VendorId { get; }

		IEnumerable<string> AvailableRuntimeComponents { get; }

		IDictionary<TypeClassC, TypeClass> DatatypeMapping { get; }
	}

	/// <summary>
	/// Settings of one component build, given by the plug-in to the target builder.
	/// </summary>
	public interface IBuildConfigurator
	{
		string BuildFolderLocation { get; }

		string Filename { get; }

		IEnumerable<string> SourceFiles { get; }

		IEnumerable<string> HeaderFiles { get; }

		IEnumerable<string> IncludePaths { get; }

		IEnumerable<string> LibraryPaths { get; }

		IEnumerable<string> Libraries { get; }

		IEnumerable<KeyValuePair<string, string>> Defines { get; }
	}

	public interface IBuildConfigurator2 : IBuildConfigurator
	{
		void AddIncludePath(string path);

		void AddDefine(string name, string value);

		IEnumerable<string> RTSComponentHeaders { get; }

		IMetaObjectStub CodeModuleObject { get; }
	}
}
