// Stand-in of the ElreVia host IDE: C declarations as the Clang wrapper reports them. Plain in-memory behaviour, not the host itself.
using System.Collections.Generic;

namespace PELTELOR.ElreVia.SharpedClang
{
	/// <summary>Type classes of C scalar types; key of a build configuration's data type mapping.</summary>
	public enum TypeClassC
	{
		Unknown, Void, Char_S, Char_U, Bool, Short, UShort, Int, UInt, Long, ULong, LongLong, ULongLong, Float, Double, LongDouble
	}

	public class CFunctionDeclaration
	{
		public string Function { get; internal set; }
		public string ContainingFile { get; internal set; }
		public bool ReturnsVoid { get; internal set; }
		public CTypeInfo ReturnType { get; internal set; }
		public IList<CVariableDeclaration> Parameters { get; } = new List<CVariableDeclaration>();
	}

	public class CVariableDeclaration
	{
		public string Name { get; internal set; }
		public CTypeInfo TypeInfo { get; internal set; }
	}

	public class CEnumMember
	{
		public string Name { get; internal set; }
		public long SignedConstant { get; internal set; }
		public ulong UnsignedConstant { get; internal set; }
	}

	/// <summary>
	/// A C type. Scalars are named by their clang type kind ("Int", "UInt", "Char_S", ...) after
	/// typedefs are resolved; records and enums by their typedef name (UseTypedefName) or tag.
	/// TypeInfo is the pointee, the array element or the enum's integer type.
	/// OriginalTypeName is the type as written.
	/// </summary>
	public class CTypeInfo
	{
		public string TypeName { get; internal set; }
		public string OriginalTypeName { get; internal set; }
		public CTypeInfo TypeInfo { get; internal set; }
		public bool IsVoid { get; internal set; }
		public bool IsPointer { get; internal set; }
		public bool IsArray { get; internal set; }
		public bool IsRecord { get { return IsStruct || IsUnion; } }
		public bool IsStruct { get; internal set; }
		public bool IsUnion { get; internal set; }
		public bool IsEnum { get; internal set; }
		public bool IsScalar { get; internal set; }
		public bool UseTypedefName { get; internal set; }
		public long ArraySize { get; internal set; }
		public IList<CVariableDeclaration> RecordMembers { get; } = new List<CVariableDeclaration>();
		public IList<CEnumMember> EnumMembers { get; } = new List<CEnumMember>();
	}

	public class CDiagnostic
	{
		public string Message { get; internal set; }
		public string File { get; internal set; }
		public int Line { get; internal set; }
		public int Column { get; internal set; }
		public bool IsWarning { get; internal set; }
		public bool IsError { get; internal set; }
	}
}
