// Stand-in of the ElreVia host IDE: C parser wrapper over Debian's libclang (libclang-14.so.1). Plain in-memory behaviour, not the host itself.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PELTELOR.ElreVia.SharpedClang
{
	/// <summary>Parses one C file with the include paths and defines set here.</summary>
	public class Clang
	{
		public IList<string> IncludePaths { get; set; }
		public IDictionary<string, string> Defines { get; set; }

		Dictionary<string, CTypeInfo> _types;

		/// <summary>libclang's crash recovery installs signal handlers that break Mono's own (a null reference then kills the process).</summary>
		static Clang() => Environment.SetEnvironmentVariable("LIBCLANG_DISABLE_CRASH_RECOVERY", "1");

		/// <summary>Functions declared or defined in the file itself (not in the headers it includes).</summary>
		public IList<CFunctionDeclaration> getAllFunctions(string file)
		{
			List<CFunctionDeclaration> functions = new List<CFunctionDeclaration>();
			_types = new Dictionary<string, CTypeInfo>();
			Parse(file, tu =>
			{
				foreach (CXCursor cursor in Children(clang_getTranslationUnitCursor(tu)))
				{
					if (cursor.kind != CursorFunctionDecl || clang_Location_isFromMainFile(clang_getCursorLocation(cursor)) == 0)
						continue;
					CFunctionDeclaration function = new CFunctionDeclaration { Function = Str(clang_getCursorSpelling(cursor)), ContainingFile = file };
					function.ReturnType = MakeType(clang_getCursorResultType(cursor));
					function.ReturnsVoid = function.ReturnType.IsVoid;
					int count = clang_Cursor_getNumArguments(cursor);
					for (uint i = 0; i < count; i++)
					{
						CXCursor arg = clang_Cursor_getArgument(cursor, i);
						function.Parameters.Add(new CVariableDeclaration { Name = Str(clang_getCursorSpelling(arg)), TypeInfo = MakeType(clang_getCursorType(arg)) });
					}
					functions.Add(function);
				}
			});
			return functions;
		}

		/// <summary>All diagnostics of the file and the headers it includes.</summary>
		public IList<CDiagnostic> getAllDiagnostics(string file)
		{
			List<CDiagnostic> diagnostics = new List<CDiagnostic>();
			Parse(file, tu =>
			{
				uint count = clang_getNumDiagnostics(tu);
				for (uint i = 0; i < count; i++)
				{
					IntPtr diag = clang_getDiagnostic(tu, i);
					IntPtr diagFile;
					uint line, column, offset;
					clang_getSpellingLocation(clang_getDiagnosticLocation(diag), out diagFile, out line, out column, out offset);
					int severity = clang_getDiagnosticSeverity(diag);
					diagnostics.Add(new CDiagnostic
					{
						Message = Str(clang_getDiagnosticSpelling(diag)),
						File = diagFile != IntPtr.Zero ? Str(clang_getFileName(diagFile)) : string.Empty,
						Line = (int)line,
						Column = (int)column,
						IsWarning = severity == 2,
						IsError = severity >= 3
					});
					clang_disposeDiagnostic(diag);
				}
			});
			return diagnostics;
		}

		void Parse(string file, Action<IntPtr> use)
		{
			List<string> args = new List<string>();
			if (IncludePaths != null)
			{
				foreach (string path in IncludePaths)
					args.Add("-I" + path);
			}
			if (Defines != null)
			{
				foreach (KeyValuePair<string, string> define in Defines)
					args.Add("-D" + define.Key + (string.IsNullOrEmpty(define.Value) ? string.Empty : "=" + define.Value));
			}
			IntPtr index = clang_createIndex(0, 0);
			IntPtr tu = clang_parseTranslationUnit(index, file, args.ToArray(), args.Count, IntPtr.Zero, 0, 0);
			try
			{
				if (tu != IntPtr.Zero)
					use(tu);
			}
			finally
			{
				if (tu != IntPtr.Zero)
					clang_disposeTranslationUnit(tu);
				clang_disposeIndex(index);
			}
		}

		CTypeInfo MakeType(CXType type)
		{
			string original = Str(clang_getTypeSpelling(type));
			string typedefName = null;
			while (true)
			{
				if (type.kind == TypeElaborated)
				{
					type = clang_Type_getNamedType(type);
				}
				else if (type.kind == TypeTypedef)
				{
					CXCursor decl = clang_getTypeDeclaration(type);
					if (typedefName == null)
						typedefName = Str(clang_getCursorSpelling(decl));
					type = clang_getTypedefDeclUnderlyingType(decl);
				}
				else if (!IsPlainKind(type.kind) && clang_getCanonicalType(type).kind != type.kind)
				{
					type = clang_getCanonicalType(type);
				}
				else
				{
					break;
				}
			}
			CTypeInfo info = new CTypeInfo { OriginalTypeName = original, TypeName = typedefName ?? original, UseTypedefName = typedefName != null };
			if (type.kind == TypeVoid || (type.kind >= TypeFirstBuiltin && type.kind <= TypeLastBuiltin))
			{
				// void is a builtin kind as well: the plug-in maps it as a scalar where it is a pointee (void *).
				info.IsVoid = type.kind == TypeVoid;
				info.IsScalar = true;
				info.TypeName = Str(clang_getTypeKindSpelling(type.kind));
			}
			else if (type.kind == TypePointer)
			{
				info.IsPointer = true;
				info.TypeInfo = MakeType(clang_getPointeeType(type));
			}
			else if (type.kind == TypeConstantArray || type.kind == TypeIncompleteArray || type.kind == TypeVariableArray)
			{
				info.IsArray = true;
				info.ArraySize = Math.Max(0, clang_getArraySize(type));
				info.TypeInfo = MakeType(clang_getArrayElementType(type));
			}
			else if (type.kind == TypeRecord || type.kind == TypeEnum)
			{
				CXCursor decl = clang_getTypeDeclaration(type);
				CXCursor definition = clang_getCursorDefinition(decl);
				if (clang_Cursor_isNull(definition) == 0)
					decl = definition;
				// Records may refer to themselves through pointers, so each is made once per parse.
				string key = Str(clang_getCursorUSR(decl)) + "|" + typedefName;
				CTypeInfo known;
				if (_types.TryGetValue(key, out known))
					return known;
				_types[key] = info;
				info.TypeName = typedefName ?? Str(clang_getCursorSpelling(decl));
				info.IsStruct = decl.kind == CursorStructDecl;
				info.IsUnion = decl.kind == CursorUnionDecl;
				info.IsEnum = type.kind == TypeEnum;
				if (info.IsEnum)
					info.TypeInfo = MakeType(clang_getEnumDeclIntegerType(decl));
				foreach (CXCursor child in Children(decl))
				{
					if (child.kind == CursorFieldDecl)
						info.RecordMembers.Add(new CVariableDeclaration { Name = Str(clang_getCursorSpelling(child)), TypeInfo = MakeType(clang_getCursorType(child)) });
					else if (child.kind == CursorEnumConstantDecl)
						info.EnumMembers.Add(new CEnumMember { Name = Str(clang_getCursorSpelling(child)), SignedConstant = clang_getEnumConstantDeclValue(child), UnsignedConstant = clang_getEnumConstantDeclUnsignedValue(child) });
				}
			}
			return info;
		}

		static bool IsPlainKind(int kind)
		{
			return kind == TypeVoid || (kind >= TypeFirstBuiltin && kind <= TypeLastBuiltin) || kind == TypePointer || kind == TypeRecord || kind == TypeEnum
				|| kind == TypeConstantArray || kind == TypeIncompleteArray || kind == TypeVariableArray;
		}

		static List<CXCursor> Children(CXCursor parent)
		{
			List<CXCursor> children = new List<CXCursor>();
			CXCursorVisitor visitor = (cursor, p, data) => { children.Add(cursor); return 1; };
			clang_visitChildren(parent, visitor, IntPtr.Zero);
			GC.KeepAlive(visitor);
			return children;
		}

		static string Str(CXString s)
		{
			string text = Marshal.PtrToStringAnsi(clang_getCString(s)) ?? string.Empty;
			clang_disposeString(s);
			return text;
		}

		#region libclang
		const string Lib = "libclang-14.so.1";
		const int CursorStructDecl = 2, CursorUnionDecl = 3, CursorFieldDecl = 6, CursorEnumConstantDecl = 7, CursorFunctionDecl = 8;
		const int TypeVoid = 2, TypeFirstBuiltin = 3, TypeLastBuiltin = 23, TypePointer = 101, TypeRecord = 105, TypeEnum = 106, TypeTypedef = 107,
			TypeConstantArray = 112, TypeIncompleteArray = 114, TypeVariableArray = 115, TypeElaborated = 119;

		[StructLayout(LayoutKind.Sequential)]
		struct CXString { IntPtr data; uint flags; }

		[StructLayout(LayoutKind.Sequential)]
		struct CXCursor { public int kind; int xdata; IntPtr data0, data1, data2; }

		[StructLayout(LayoutKind.Sequential)]
		struct CXType { public int kind; IntPtr data0, data1; }

		[StructLayout(LayoutKind.Sequential)]
		struct CXSourceLocation { IntPtr ptr0, ptr1; uint data; }

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		delegate int CXCursorVisitor(CXCursor cursor, CXCursor parent, IntPtr data);

		[DllImport(Lib)] static extern IntPtr clang_createIndex(int excludePch, int displayDiagnostics);
		[DllImport(Lib)] static extern void clang_disposeIndex(IntPtr index);
		[DllImport(Lib)] static extern IntPtr clang_parseTranslationUnit(IntPtr index, string file, string[] args, int numArgs, IntPtr unsaved, uint numUnsaved, uint options);
		[DllImport(Lib)] static extern void clang_disposeTranslationUnit(IntPtr tu);
		[DllImport(Lib)] static extern CXCursor clang_getTranslationUnitCursor(IntPtr tu);
		[DllImport(Lib)] static extern uint clang_visitChildren(CXCursor parent, CXCursorVisitor visitor, IntPtr data);
		[DllImport(Lib)] static extern CXString clang_getCursorSpelling(CXCursor cursor);
		[DllImport(Lib)] static extern CXString clang_getCursorUSR(CXCursor cursor);
		[DllImport(Lib)] static extern CXSourceLocation clang_getCursorLocation(CXCursor cursor);
		[DllImport(Lib)] static extern int clang_Location_isFromMainFile(CXSourceLocation location);
		[DllImport(Lib)] static extern CXCursor clang_getCursorDefinition(CXCursor cursor);
		[DllImport(Lib)] static extern int clang_Cursor_isNull(CXCursor cursor);
		[DllImport(Lib)] static extern CXType clang_getCursorType(CXCursor cursor);
		[DllImport(Lib)] static extern CXType clang_getCursorResultType(CXCursor cursor);
		[DllImport(Lib)] static extern int clang_Cursor_getNumArguments(CXCursor cursor);
		[DllImport(Lib)] static extern CXCursor clang_Cursor_getArgument(CXCursor cursor, uint index);
		[DllImport(Lib)] static extern CXType clang_getCanonicalType(CXType type);
		[DllImport(Lib)] static extern CXType clang_Type_getNamedType(CXType type);
		[DllImport(Lib)] static extern CXType clang_getPointeeType(CXType type);
		[DllImport(Lib)] static extern CXType clang_getArrayElementType(CXType type);
		[DllImport(Lib)] static extern long clang_getArraySize(CXType type);
		[DllImport(Lib)] static extern CXCursor clang_getTypeDeclaration(CXType type);
		[DllImport(Lib)] static extern CXType clang_getTypedefDeclUnderlyingType(CXCursor cursor);
		[DllImport(Lib)] static extern CXType clang_getEnumDeclIntegerType(CXCursor cursor);
		[DllImport(Lib)] static extern long clang_getEnumConstantDeclValue(CXCursor cursor);
		[DllImport(Lib)] static extern ulong clang_getEnumConstantDeclUnsignedValue(CXCursor cursor);
		[DllImport(Lib)] static extern CXString clang_getTypeSpelling(CXType type);
		[DllImport(Lib)] static extern CXString clang_getTypeKindSpelling(int kind);
		[DllImport(Lib)] static extern uint clang_getNumDiagnostics(IntPtr tu);
		[DllImport(Lib)] static extern IntPtr clang_getDiagnostic(IntPtr tu, uint index);
		[DllImport(Lib)] static extern void clang_disposeDiagnostic(IntPtr diagnostic);
		[DllImport(Lib)] static extern int clang_getDiagnosticSeverity(IntPtr diagnostic);
		[DllImport(Lib)] static extern CXString clang_getDiagnosticSpelling(IntPtr diagnostic);
		[DllImport(Lib)] static extern CXSourceLocation clang_getDiagnosticLocation(IntPtr diagnostic);
		[DllImport(Lib)] static extern void clang_getSpellingLocation(CXSourceLocation location, out IntPtr file, out uint line, out uint column, out uint offset);
		[DllImport(Lib)] static extern CXString clang_getFileName(IntPtr file);
		[DllImport(Lib)] static extern IntPtr clang_getCString(CXString s);
		[DllImport(Lib)] static extern void clang_disposeString(CXString s);
		#endregion
	}
}
