// Stand-in of the ElreVia host IDE: language model manager (compile events, up-to-date state, compile contexts). Plain in-memory behaviour, not the host itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PELTELOR.ElreVia.Core.Compiler;
using PELTELOR.ElreVia.Core.Engine;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
	public class LanguageModelManager : ILanguageModelManager30
	{
		readonly IEngine _engine;
		readonly ObjectManager _om;
		readonly Dictionary<Guid, ICompileContext> _contexts = new Dictionary<Guid, ICompileContext>();
		readonly HashSet<Guid> _upToDate = new HashSet<Guid>();

		public LanguageModelManager(IEngine engine, ObjectManager om)
		{
			_engine = engine;
			_om = om;
			om.Changed += h => _upToDate.Clear();
		}

		public event CompileEventHandler BeforeCompile;
		public event CompileEventHandler AfterCompile;

		public object TypeInfo { get; } = new IecTypeInfo();

		public ICompileContext GetCompileContext(Guid applicationGuid)
		{
			ICompileContext ctx;
			return _contexts.TryGetValue(applicationGuid, out ctx) ? ctx : null;
		}

		public object GetPrecompileContext(Guid applicationGuid) => new CompileContext(_engine, g => Signature.Of(_om.Get(_engine.Projects.PrimaryProject.Handle, g)));

		public IScanner CreateScanner(string text, bool a, bool b, bool c, bool d) => new Scanner(text);

		public bool IsUpToDate(Guid applicationGuid) => _upToDate.Contains(applicationGuid);

		/// <summary>
		/// Clears the compiler messages; BeforeCompile, then the language model of every provider below the application and a new
		/// compile context, then AfterCompile. True when no compiler error message came.
		/// </summary>
		public bool Compile(Guid applicationGuid)
		{
			List<KeyValuePair<IMessageCategory, IMessage>> messages = HostStandIn.MessageStorage.Messages;
			messages.RemoveAll(m => m.Key is ICompilerMessageCategory);
			BeforeCompile?.Invoke(this, new CompileEventArgs(applicationGuid));
			CompleteLanguageModel();
			int handle = _engine.Projects.PrimaryProject.Handle;
			foreach (MetaObject mo in Below(handle, applicationGuid))
				(mo.Object as IStructuredLanguageModelProvider)?.GetStructuredLanguageModel(new LanguageModelBuilder());
			Dictionary<Guid, Signature> signatures = Below(handle, applicationGuid).Select(Signature.Of).Where(s => s != null).ToDictionary(s => s.ObjectGuid);
			foreach (Signature s in signatures.Values.Where(s => s.Error != null))
				HostStandIn.MessageStorage.AddMessage((IMessageCategory)ComponentModel.ComponentModel.Singleton.GetService(typeof(ICompilerMessageCategory)), new CompileMessage(s));
			_contexts[applicationGuid] = new CompileContext(_engine, g => signatures.TryGetValue(g, out Signature s) ? s : null);
			if (!signatures.Values.Any(s => s.Error != null))
				_upToDate.Add(applicationGuid);
			AfterCompile?.Invoke(this, new CompileEventArgs(applicationGuid));
			return !messages.Any(m => m.Key is ICompilerMessageCategory && m.Value.Severity == Severity.Error);
		}

		public void CompleteLanguageModel() { }

		IEnumerable<MetaObject> Below(int handle, Guid objectGuid) =>
			_om.Get(handle, objectGuid).Children.SelectMany(c => new[] { _om.Get(handle, c) }.Concat(Below(handle, c)));

		class CompileContext : ICompileContext, IPreCompileContext11, ILibraryTable2
		{
			readonly IEngine _engine;
			readonly Func<Guid, Signature> _signatures;
			public CompileContext(IEngine engine, Func<Guid, Signature> signatures) { _engine = engine; _signatures = signatures; }
			/// <summary>The POU's signature; none when its declaration has an error.</summary>
			public ISignature GetSignature(Guid objectGuid) => _signatures(objectGuid) is Signature s && s.Error == null ? s : null;
			public object LibraryTable => this;
			/// <summary>Every loaded library project counts as referenced.</summary>
			public IEnumerable<Guid> AllReferencedLibraries() =>
				_engine.Projects.Projects.Where(p => p.HasAttribute(ProjectAttributes.Library)).Select(p => p.Id).ToArray();
		}

		class Scanner : IScanner
		{
			readonly string _text;
			public Scanner(string text) { _text = text ?? string.Empty; }
			public int Match(TokenType type, bool consume, out IToken token)
			{
				token = null;
				Match m = Regex.Match(_text, @"^(?:\s|\(\*.*?\*\)|//[^\n]*)*([A-Za-z_][A-Za-z0-9_]*)", RegexOptions.Singleline);
				return Signature.Keywords.Contains(m.Groups[1].Value) ? 0 : m.Groups[1].Length;
			}
		}

		class IecTypeInfo : ITypeInfo4
		{
			public string GetIecName(TypeClass typeClass) => typeClass.ToString().ToUpperInvariant();
			public bool IsSigned(TypeClass typeClass) =>
				typeClass == TypeClass.SInt || typeClass == TypeClass.Int || typeClass == TypeClass.DInt || typeClass == TypeClass.LInt
				|| typeClass == TypeClass.Real || typeClass == TypeClass.LReal;
		}
	}
}
