// Stand-in of the ElreVia host IDE: language model contracts (compile events, contexts, signatures, builder, attributes). Plain in-memory behaviour, not the host itself.
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
	public class CompileEventArgs : EventArgs
	{
		public CompileEventArgs(Guid applicationGuid) { ApplicationGuid = applicationGuid; }
		public Guid ApplicationGuid { get; }
	}

	public delegate void CompileEventHandler(object sender, CompileEventArgs e);

	public interface ILanguageModelManager21
	{
		object TypeInfo { get; }
	}

	public interface ILanguageModelManager30 : ILanguageModelManager21
	{
		event CompileEventHandler BeforeCompile;
		event CompileEventHandler AfterCompile;
		ICompileContext GetCompileContext(Guid applicationGuid);
		object GetPrecompileContext(Guid applicationGuid);
		IScanner CreateScanner(string text, bool a, bool b, bool c, bool d);
		bool IsUpToDate(Guid applicationGuid);
		bool Compile(Guid applicationGuid);
		void CompleteLanguageModel();
	}

	public interface ICompileContext
	{
		ISignature GetSignature(Guid objectGuid);
	}

	public interface IPreCompileContext11
	{
		object LibraryTable { get; }
		ISignature GetSignature(Guid objectGuid);
	}

	public interface ILibraryTable2
	{
		IEnumerable<Guid> AllReferencedLibraries();
	}

	public interface ISignature
	{
		bool HasAttribute(string name);
		Operator POUType { get; }
		string OrgName { get; }
		Guid ObjectGuid { get; }
	}

	public enum Operator { Function, FunctionBlock, Program }
	public enum TokenType { Identifier }
	public enum AttributeScope { GlobalMethods }
	public enum TypeClass { Bool, Byte, Word, DWord, LWord, SInt, USInt, Int, UInt, DInt, UDInt, LInt, ULInt, Real, LReal }

	public interface IToken { }
	public interface IVariable { }

	public interface IScanner
	{
		/// <summary>Length of the token of this type at the start of the text (0: none).</summary>
		int Match(TokenType type, bool consume, out IToken token);
	}

	public interface ITypeInfo4
	{
		string GetIecName(TypeClass typeClass);
		bool IsSigned(TypeClass typeClass);
	}

	public static class CompileAttributes
	{
		public const string ATTRIBUTE_EXTERNAL_NAME = "external_name";
	}

	public interface ILanguageModelProvider
	{
		string GetLanguageModel();
	}

	public interface IStructuredLanguageModelProvider : ILanguageModelProvider
	{
		ILanguageModel GetStructuredLanguageModel(ILanguageModelBuilder builder);
	}

	public interface ILanguageModelProviderBuildPropertiesControl
	{
		bool ShowPropertiesDialog { get; }
		bool ExcludeFromBuildEnabled { get; }
		bool ExternalEnabled { get; }
		bool EnableSystemCallEnabled { get; }
		bool LinkAlwaysEnabled { get; }
		bool CompilerDefinesEnabled { get; }
	}

	public interface ILanguageModelBuilder { }

	public interface ILanguageModelBuilder5 : ILanguageModelBuilder
	{
		ILanguageModel CreateLanguageModel(Guid applicationGuid, Guid deviceGuid, Guid objectGuid, string name);
		ILMPOU CreatePou(string name, Guid objectGuid);
		ISequenceStatement CreateSequenceStatement(object position);
		IStatement CreatePragmaAttributeStatement(object position, string name, string value);
		IStatement ParseInterfaceSnippet(string text, bool b);
	}

	public interface IStatement { }

	public interface ISequenceStatement : IStatement
	{
		void AddStatement(IStatement statement);
	}

	public interface ILMPOU
	{
		ISequenceStatement Interface { set; }
	}

	public interface ILanguageModel
	{
		void AddPou(ILMPOU pou);
	}

	public interface IBuildProperty2 : IObjectProperty
	{
		bool LinkAlways { set; }
		bool External { set; }
	}

	/// <summary>The build property the host attaches to objects in an application.</summary>
	[TypeGuid("{4F3A1C2E-8B7D-4E11-9C55-0B1D2E3F4A51}")]
	public class BuildProperty : GenericObject2, IBuildProperty2
	{
		public bool LinkAlways { get; set; }
		public bool External { get; set; }
	}

	public interface IAttributeProvider
	{
		IEnumerable<IAttribute> ProvidedAttributes { get; }
	}

	public interface IAttribute
	{
		string Name { get; }
	}

	public interface ICheckedAttribute : IAttribute
	{
		string Description { get; }
		Version RequiredCompilerVersion { get; }
		AttributeScope Scope { get; }
		bool CheckValue(string value, AttributeScope scope, ISignature signature, IVariable variable, out string error);
	}

	/// <summary>The compiler's language model builder: keeps what a provider gives as plain records.</summary>
	public class LanguageModelBuilder : ILanguageModelBuilder5
	{
		public ILanguageModel CreateLanguageModel(Guid applicationGuid, Guid deviceGuid, Guid objectGuid, string name) => new StructuredLanguageModel();
		public ILMPOU CreatePou(string name, Guid objectGuid) => new LMPou { Name = name };
		public ISequenceStatement CreateSequenceStatement(object position) => new SequenceStatement();
		public IStatement CreatePragmaAttributeStatement(object position, string name, string value) => new PragmaAttributeStatement { Name = name, Value = value };
		public IStatement ParseInterfaceSnippet(string text, bool b) => new InterfaceSnippetStatement { Text = text };
	}

	public class StructuredLanguageModel : ILanguageModel
	{
		public List<ILMPOU> Pous { get; } = new List<ILMPOU>();
		public void AddPou(ILMPOU pou) => Pous.Add(pou);
	}

	public class LMPou : ILMPOU
	{
		public string Name { get; internal set; }
		public ISequenceStatement Interface { get; set; }
	}

	public class SequenceStatement : ISequenceStatement
	{
		public List<IStatement> Statements { get; } = new List<IStatement>();
		public void AddStatement(IStatement statement) => Statements.Add(statement);
	}

	public class PragmaAttributeStatement : IStatement
	{
		public string Name { get; internal set; }
		public string Value { get; internal set; }
	}

	public class InterfaceSnippetStatement : IStatement
	{
		public string Text { get; internal set; }
	}
}
