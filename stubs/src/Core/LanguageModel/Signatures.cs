// Stand-in of the ElreVia host IDE: signatures of IEC POUs, computed from their declaration text. Plain in-memory behaviour, not the host itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.POUObject;
using PELTELOR.ElreVia.VarDeclObject;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
	/// <summary>A declared variable: Block is VAR_INPUT, VAR_OUTPUT, VAR_IN_OUT, VAR... ("RETURN" for a function's result).</summary>
	public class SignatureVariable
	{
		public string Name { get; internal set; }
		public string Type { get; internal set; }
		public string Block { get; internal set; }
	}

	/// <summary>
	/// The signature of a POU: {attribute 'name' := 'value'} pragmas, then FUNCTION name [: type] / FUNCTION_BLOCK name / PROGRAM name,
	/// then VAR_INPUT/VAR_OUTPUT/VAR_IN_OUT/VAR... blocks of "a, b : TYPE [:= init];" up to END_VAR. Error tells where the text does not parse.
	/// </summary>
	public class Signature : ISignature
	{
		public string OrgName { get; private set; }
		public Operator POUType { get; private set; }
		public Guid ObjectGuid { get; private set; }
		public Dictionary<string, string> Attributes { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public List<SignatureVariable> Variables { get; } = new List<SignatureVariable>();
		public string Error { get; private set; }

		public bool HasAttribute(string name) => Attributes.ContainsKey(name);

		/// <summary>The C name: the external-name attribute, else the POU name.</summary>
		public string ExternalName => Attributes.TryGetValue(CompileAttributes.ATTRIBUTE_EXTERNAL_NAME, out string n) && n.Length > 0 ? n : OrgName;

		/// <summary>The signature of a POU object (null for other objects).</summary>
		public static Signature Of(IMetaObject mo) =>
			mo?.Object is IPOUObject pou && pou.Interface is ITextVarDeclObject decl ? Parse(decl.TextDocument.Text, mo.ObjectGuid, mo.Name) : null;

		internal static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"BOOL", "BYTE", "WORD", "DWORD", "LWORD", "SINT", "USINT", "INT", "UINT", "DINT", "UDINT", "LINT", "ULINT", "REAL", "LREAL",
			"STRING", "WSTRING", "TIME", "LTIME", "DATE", "TOD", "DT", "TIME_OF_DAY", "DATE_AND_TIME", "ANY",
			"AND", "OR", "XOR", "NOT", "MOD", "IF", "THEN", "ELSE", "ELSIF", "END_IF", "CASE", "OF", "END_CASE", "FOR", "TO", "BY", "DO",
			"END_FOR", "WHILE", "END_WHILE", "REPEAT", "UNTIL", "END_REPEAT", "EXIT", "RETURN", "CONTINUE", "JMP", "TRUE", "FALSE",
			"FUNCTION", "END_FUNCTION", "FUNCTION_BLOCK", "END_FUNCTION_BLOCK", "PROGRAM", "END_PROGRAM", "METHOD", "END_METHOD",
			"PROPERTY", "END_PROPERTY", "INTERFACE", "END_INTERFACE", "EXTENDS", "IMPLEMENTS", "THIS", "SUPER",
			"VAR", "VAR_INPUT", "VAR_OUTPUT", "VAR_IN_OUT", "VAR_GLOBAL", "VAR_TEMP", "VAR_STAT", "VAR_EXTERNAL", "VAR_CONFIG", "END_VAR",
			"CONSTANT", "RETAIN", "PERSISTENT", "AT", "TYPE", "END_TYPE", "STRUCT", "END_STRUCT", "UNION", "END_UNION", "ARRAY", "POINTER", "REFERENCE"
		};

		/// <summary>The elementary IEC type names other than STRING and WSTRING, as a regex alternation.</summary>
		internal const string ElementaryTypes = "BOOL|BYTE|L?WORD|DWORD|U?[SDL]?INT|L?REAL|L?TIME|L?DATE|L?TOD|L?DT|TIME_OF_DAY|DATE_AND_TIME";

		const string Id = @"[A-Za-z_][A-Za-z0-9_]*";
		const string TypeText = @"(?:(?:ARRAY\s*\[[^\]]*\]\s*OF|POINTER\s+TO|REFERENCE\s+TO)\s+)*" + Id + @"(?:\s*[\(\[]\s*\d+\s*[\)\]])?";
		static readonly RegexOptions s_opt = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
		static readonly Regex s_attribute = new Regex(@"\{\s*attribute\s+'([^']*)'\s*(?::=\s*'([^']*)'\s*)?\}", s_opt);
		static readonly Regex s_noise = new Regex(@"\{[^}]*\}|\(\*.*?\*\)|//[^\n]*", RegexOptions.Singleline);
		static readonly Regex s_header = new Regex(@"\G\s*(FUNCTION_BLOCK|FUNCTION|PROGRAM)\s+(" + Id + @")(?:\s*:\s*(" + TypeText + "))?", s_opt);
		static readonly Regex s_block = new Regex(@"\G\s*(VAR_INPUT|VAR_OUTPUT|VAR_IN_OUT|VAR_TEMP|VAR_STAT|VAR)\b(?:\s+(?:CONSTANT|RETAIN|PERSISTENT)\b)*", s_opt);
		static readonly Regex s_decl = new Regex(@"\G\s*(" + Id + @"(?:\s*,\s*" + Id + @")*)\s*:\s*(" + TypeText + @")\s*(?::=[^;]*)?;", s_opt);
		static readonly Regex s_endVar = new Regex(@"\G\s*END_VAR\b", s_opt);
		static readonly Regex s_end = new Regex(@"\G\s*$");

		public static Signature Parse(string text, Guid objectGuid, string objectName)
		{
			var sig = new Signature { ObjectGuid = objectGuid, OrgName = objectName };
			foreach (Match a in s_attribute.Matches(text))
				sig.Attributes[a.Groups[1].Value] = a.Groups[2].Value;
			// Pragmas and comments become blanks of the same length, so positions (lines) stay.
			string code = s_noise.Replace(text, m => Regex.Replace(m.Value, "[^\n]", " "));
			Match h = s_header.Match(code);
			int pos = h.Index + h.Length;
			if (!h.Success || Keywords.Contains(h.Groups[2].Value) || !KnownType(h.Groups[3].Value))
				return sig.Fail(code, 0, "FUNCTION, FUNCTION_BLOCK or PROGRAM with a name expected");
			sig.OrgName = h.Groups[2].Value;
			sig.POUType = (Operator)Enum.Parse(typeof(Operator), h.Groups[1].Value.Replace("_", ""), true);
			while (!s_end.Match(code, pos).Success)
			{
				Match b = s_block.Match(code, pos);
				if (!b.Success)
					return sig.Fail(code, pos, "VAR_INPUT, VAR_OUTPUT, VAR_IN_OUT or VAR expected");
				pos = b.Index + b.Length;
				while (true)
				{
					Match e = s_endVar.Match(code, pos);
					if (e.Success)
					{
						pos = e.Index + e.Length;
						break;
					}
					e = s_decl.Match(code, pos);
					if (!e.Success || !KnownType(e.Groups[2].Value))
						return sig.Fail(code, pos, "declaration 'name : TYPE;' or END_VAR expected");
					foreach (string name in e.Groups[1].Value.Split(',').Select(n => n.Trim()))
					{
						if (Keywords.Contains(name))
							return sig.Fail(code, pos, "'" + name + "' is a keyword");
						sig.Variables.Add(new SignatureVariable { Name = name, Type = Regex.Replace(e.Groups[2].Value, @"\s+", " "), Block = b.Groups[1].Value.ToUpperInvariant() });
					}
					pos = e.Index + e.Length;
				}
			}
			if (h.Groups[3].Success)
				sig.Variables.Add(new SignatureVariable { Name = sig.OrgName, Type = h.Groups[3].Value, Block = "RETURN" });
			return sig;
		}

		/// <summary>A type's last word is a data type name, not another keyword (empty: no type given).</summary>
		static bool KnownType(string type)
		{
			string name = Regex.Match(type, Id + @"(?=\s*[\(\[]?\s*\d*\s*[\)\]]?\s*$)").Value;
			return !Keywords.Contains(name) || Regex.IsMatch(name, "^(" + ElementaryTypes + "|W?STRING)$", s_opt);
		}

		Signature Fail(string code, int pos, string what)
		{
			int line = code.Take(pos).Count(c => c == '\n') + code.Skip(pos).TakeWhile(char.IsWhiteSpace).Count(c => c == '\n') + 1;
			Error = string.Format("{0}: declaration error in line {1}: {2}", OrgName, line, what);
			return this;
		}
	}

	/// <summary>The compiler's error message for a POU whose declaration does not parse.</summary>
	public class CompileMessage : IMessage
	{
		public CompileMessage(Signature signature) { ObjectGuid = signature.ObjectGuid; Text = signature.Error; }
		public short Length => 0;
		public long Position => 0;
		public Severity Severity => Severity.Error;
		public Guid ObjectGuid { get; }
		public short PositionOffset => 0;
		public string Text { get; }
		public int ProjectHandle => 0;
	}
}
