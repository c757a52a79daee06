// Stand-in of the ElreVia host IDE: runtime-system component export of IEC signatures. Plain in-memory behaviour, not the host itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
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
		/// <summary>
		/// With GenerateM4, writes &lt;ProjectName&gt;Itf.m4 (plain m4 giving &lt;ProjectName&gt;Itf.h) into ProjectDirectory; with GenerateTypeHeader,
		/// &lt;ProjectName&gt;Itf.h itself; with GenerateC and signatures given, appends their prototypes to &lt;ProjectName&gt;.c.
		/// </summary>
		public void Run(ICompileContext context, ISignature[] signatures)
		{
			if (GenerateM4)
				File.WriteAllText(Path.Combine(ProjectDirectory, ProjectName + "Itf.m4"), "changequote(`[[[', `]]]')dnl\n[[[" + ItfText(signatures) + "]]]dnl\n");
			if (GenerateTypeHeader)
				File.WriteAllText(Path.Combine(ProjectDirectory, ProjectName + "Itf.h"), ItfText(signatures));
			if (GenerateC && signatures.Length > 0)
				File.AppendAllText(Path.Combine(ProjectDirectory, ProjectName + ".c"), $"\n#include \"{ProjectName}Itf.h\"\n\n"
					+ string.Concat(signatures.OfType<Signature>().Select(s => Prototype(s) + "\n")));
		}

		/// <summary>The component's interface header: guard, the SDK's common interface and the additional includes, one entry per signature.</summary>
		string ItfText(ISignature[] signatures)
		{
			var sb = new StringBuilder();
			sb.Append($"/* {ProjectName}Itf.h: interface of the runtime component {ProjectName} */\n#ifndef {ProjectName}_ITF_H\n#define {ProjectName}_ITF_H\n\n#include \"CmpItf.h\"\n");
			foreach (string include in AdditionalIncludes)
				sb.Append($"#include \"{include.Replace('\\', '/')}\"\n");
			sb.Append("\n");
			foreach (ISignature sig in signatures)
				sb.Append($"/* {sig.POUType} {sig.OrgName} */\n").Append(sig is Signature s ? Declarations(s) : "");
			return sb.Append("\n#endif\n").ToString();
		}

		/// <summary>The parameter struct of a POU (its variables, the result last) and the prototype of its C function.</summary>
		static string Declarations(Signature sig)
		{
			var sb = new StringBuilder($"typedef struct tag{sig.ExternalName}_struct\n{{\n");
			foreach (SignatureVariable v in sig.Variables.Where(v => v.Block != "RETURN").Concat(sig.Variables.Where(v => v.Block == "RETURN")))
				sb.Append($"\t{Member(v)}\t/* {(v.Block == "RETURN" ? "VAR_OUTPUT" : v.Block)} */\n");
			return sb.Append($"}} {sig.ExternalName}_struct;\n\n{Prototype(sig)}\n\n").ToString();
		}

		static string Prototype(Signature sig) => $"void CDECL CDECL_EXT {sig.ExternalName}({sig.ExternalName}_struct *p);";

		/// <summary>A struct member for an IEC variable: elementary types as RTS_IEC_*, STRING(n) as char[n+1], WSTRING(n) as 16-bit char[n+1], arrays, pointers; VAR_IN_OUT by pointer.</summary>
		static string Member(SignatureVariable v)
		{
			string type = v.Type, dims = "", stars = v.Block == "VAR_IN_OUT" ? "*" : "";
			for (Match m; (m = Regex.Match(type, @"^(?:ARRAY\s*\[([^\]]*)\]\s*OF|POINTER\s+TO|REFERENCE\s+TO)\s+", RegexOptions.IgnoreCase)).Success; type = type.Substring(m.Length))
			{
				if (!m.Groups[1].Success)
					stars += "*";
				foreach (string range in m.Groups[1].Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				{
					Match r = Regex.Match(range, @"(-?\d+)\s*\.\.\s*(-?\d+)");
					dims += "[" + (r.Success ? long.Parse(r.Groups[2].Value) - long.Parse(r.Groups[1].Value) + 1 : 1) + "]";
				}
			}
			Match str = Regex.Match(type, @"^(W?)STRING\s*(?:[\(\[]\s*(\d+)\s*[\)\]])?$", RegexOptions.IgnoreCase);
			if (str.Success)
			{
				dims += "[" + ((str.Groups[2].Success ? int.Parse(str.Groups[2].Value) : 80) + 1) + "]";
				type = "RTS_IEC_" + str.Groups[1].Value.ToUpperInvariant() + "STRING";
			}
			else if (Regex.IsMatch(type, "^(" + Signature.ElementaryTypes + ")$", RegexOptions.IgnoreCase))
				type = "RTS_IEC_" + type.ToUpperInvariant();
			return $"{type} {stars}{v.Name}{dims};";
		}
	}
}
