// Stand-in of the ElreVia host IDE: language model manager (compile events, up-to-date state, compile contexts). Plain in-memory behaviour, not the host itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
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

		public object GetPrecompileContext(Guid applicationGuid) => new CompileContext(_engine);

		public IScanner CreateScanner(string text, bool a, bool b, bool c, bool d) => new Scanner(text);

		public bool IsUpToDate(Guid applicationGuid) => _upToDate.Contains(applicationGuid);

		/// <summary>BeforeCompile, then a new compile context, then AfterCompile.</summary>
		public bool Compile(Guid applicationGuid)
		{
			BeforeCompile?.Invoke(this, new CompileEventArgs(applicationGuid));
			CompleteLanguageModel();
			_contexts[applicationGuid] = new CompileContext(_engine);
			_upToDate.Add(applicationGuid);
			AfterCompile?.Invoke(this, new CompileEventArgs(applicationGuid));
			return true;
		}

		public void CompleteLanguageModel() { }

		class CompileContext : ICompileContext, IPreCompileContext11, ILibraryTable2
		{
			readonly IEngine _engine;
			public CompileContext(IEngine engine) { _engine = engine; }
			public ISignature GetSignature(Guid objectGuid) => null;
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
				return Regex.Match(_text, "^[A-Za-z_][A-Za-z0-9_]*").Length;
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
