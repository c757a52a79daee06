/*
 * These extension methods turn C declarations produced by clang into IEC 61131-3 names and types.
 * Function, type, variable and enum member names all go through EncodeToIECIdentifier, which
 * collapses double underscores and then asks the language model scanner whether the result is a
 * valid identifier. Type mapping takes two steps: GetCTypeClass turns the C type name into a
 * TypeClassC. The build configuration's DatatypeMapping then picks the IEC TypeClass, which the
 * ITypeInfo4 instance names or checks for sign. A C type with no mapping gives "<Unknown>" from
 * ToIECType and false from IsSigned.
 */
namespace PELTELOR.ElreVia.CSourceCodeObject
{
    using PELTELOR.ElreVia.Core.LanguageModel;
    using PELTELOR.ElreVia.CSourceComponentBuilder;
    using PELTELOR.ElreVia.SharpedClang;
    using System;

    internal static class CTypeInfoExtensions
    {
        internal static string IECFunctionName(this CFunctionDeclaration funcDecl)
        {
            return EncodeToIECIdentifier(funcDecl.Function, true);
        }

        internal static string IECTypeName(this CTypeInfo typeInfo)
        {
            return EncodeToIECIdentifier(typeInfo.TypeName, true);
        }

        internal static string IECVariableName(this CVariableDeclaration varDecl)
        {
            return EncodeToIECIdentifier(varDecl.Name, false);
        }

        internal static string IECMemberName(this CEnumMember enumMember)
        {
            return EncodeToIECIdentifier(enumMember.Name, false);
        }

        /// <summary>
        /// Do all required modifications to encode an arbitrary C identifier into one that is allowed in the IEC 61131-3 language
        /// </summary>
        /// <param name="cIdent">Unchanged C indentifier</param>
        /// <returns>The given indentifier if the givem ident is valid for IEC 61131, else the givem ident is changed so that it is valid</returns>
        private static string EncodeToIECIdentifier(string cIdent, bool bMark)
        {
            // Replace makes one left-to-right pass over pairs that do not overlap, so "a___b"
            // becomes "a__b" and so does "a____b"; a run of three or more underscores can still
            // leave a double underscore.
            string stRetVal = cIdent.Replace("__", "_");

            // An empty or whitespace-only result skips the scanner check and is returned as it is.
            if (!string.IsNullOrWhiteSpace(stRetVal))
            {
                if (CheckIdentifier(stRetVal) == false)
                {
                    // The suffixed name is not checked again.
                    stRetVal += "_cds";
                }
            }

            return stRetVal;
        }

        public static bool CheckIdentifier(string stText)
        {
            IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner(stText, true, true, true, true);
            IToken token;
            // Only a positive result from Match for an Identifier token counts as valid; otherwise
            // the caller appends the suffix.
            return (scanner.Match(TokenType.Identifier, true, out token) > 0);
        }

        internal static string ToIECType(this CTypeInfo typeInfo, CSourceComponentBuilder.IBuildConfiguration buildConfig, ITypeInfo4 iecTypeInfo)
        {
            TypeClass iecTypeClass;
            // The C class is the key into DatatypeMapping, and the IEC class found there is what
            // iecTypeInfo can name.
            TypeClassC typeClassC = typeInfo.GetCTypeClass();

            // The TypeClassC is currently not available on the iecTypeInfo parameter to determine the IEC Name -> use the buildConfig
            if (buildConfig.DatatypeMapping.TryGetValue(typeClassC, out iecTypeClass))
            {
                return iecTypeInfo.GetIecName(iecTypeClass);
            }
            // This is reached for any C class missing from the mapping, including the Unknown that
            // GetCTypeClass returns for names it does not know.
            return "<Unknown>";
        }

        internal static bool IsSigned(this CTypeInfo typeInfo, CSourceComponentBuilder.IBuildConfiguration buildConfig, ITypeInfo4 iecTypeInfo)
        {
            TypeClass iecTypeClass;
            TypeClassC typeClassC = typeInfo.GetCTypeClass();

            // The TypeClassC is currently not available on the iecTypeInfo parameter to determine the IEC Name -> use the buildConfig
            if (buildConfig.DatatypeMapping.TryGetValue(typeClassC, out iecTypeClass))
            {
                return iecTypeInfo.IsSigned(iecTypeClass);
            }

            // An unmapped type is reported as unsigned.
            return false;
        }

        internal static TypeClassC GetCTypeClass(this CTypeInfo typeInfo)
        {
            // IsVoid is checked first, so a void type never reaches the name switch.
            if (typeInfo.IsVoid)
            {
                return TypeClassC.Void;
            }

            // The match is exact and case-sensitive. Plain "Char" and "SChar" both give Char_S, so
            // char counts as signed, while "UChar" and "Char_U" give Char_U.
            switch (typeInfo.TypeName)
            {
                case "Char":
                case "SChar":
                case "Char_S":
                    return TypeClassC.Char_S;

                case "UChar":
                case "Char_U":
                    return TypeClassC.Char_U;

                case "Bool":
                    return TypeClassC.Bool;

                case "Short":
                    return TypeClassC.Short;

                case "UShort":
                    return TypeClassC.UShort;

                case "Int":
                    return TypeClassC.Int;

                case "UInt":
                    return TypeClassC.UInt;

                case "Long":
                    return TypeClassC.Long;

                case "LongLong":
                    return TypeClassC.LongLong;

                case "ULong":
                    return TypeClassC.ULong;

                case "ULongLong":
                    return TypeClassC.ULongLong;

                case "Float":
                    return TypeClassC.Float;

                case "Double":
                    return TypeClassC.Double;

                case "LongDouble":
                    return TypeClassC.LongDouble;

                default:
                    return TypeClassC.Unknown;
            }
        }
    }
}
