// Stand-in of the ElreVia host IDE: runtime-system component export of IEC signatures. Plain in-memory behaviour, not the host itself.
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;

namespace PELTELOR.ElreVia.LanguageModelUtilities
{
	public static class RTSExportAttributes
	{
		public const string ATTRIBUTE_C_SOURCE_EXPORT = "c_source_export";
	}

	public static class M4ExportSignatureCollector
	{
		/// <summary>The signatures to export, each once.</summary>
		public static ISignature[] Collect(ICompileContext context, IList<ISignature> signatures) => signatures.Distinct().ToArray();
	}

	public interface IRTSComponentExporter2
	{
		string ProjectDirectory { set; }
		string ProjectName { set; }
		bool GenerateM4 { set; }
		bool GenerateTypeHeader { set; }
		bool GenerateC { set; }
		bool TypeLengthAsValue { set; }
		int LibVersion { set; }
		IMessageCategory MessageCategory { set; }
		void SetAdditionalIncludes(IList<string> includes);
		void Run(ICompileContext context, ISignature[] signatures);
	}

	public class RTSComponentExporter : IRTSComponentExporter2
	{
		public string ProjectDirectory { get; set; }
		public string ProjectName { get; set; }
		public bool GenerateM4 { get; set; }
		public bool GenerateTypeHeader { get; set; }
		public bool GenerateC { get; set; }
		public bool TypeLengthAsValue { get; set; }
		public int LibVersion { get; set; }
		public IMessageCategory MessageCategory { get; set; }
		public IList<string> AdditionalIncludes { get; private set; } = new List<string>();
		public void SetAdditionalIncludes(IList<string> includes) => AdditionalIncludes = includes;
		public void Run(ICompileContext context, ISignature[] signatures) { }
	}
}
