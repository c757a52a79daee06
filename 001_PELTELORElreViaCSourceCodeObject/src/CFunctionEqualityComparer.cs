/*
 * Compares C function declarations by their Function value alone, so set operations such as Except
 * treat declarations with the same name as duplicates.
 */
namespace PELTELOR.ElreVia.CSourceCodeObject
{
    using System;
    using System.Collections.Generic;
    using PELTELOR.ElreVia.SharpedClang;

    public class CFunctionEqualityComparer : IEqualityComparer<CFunctionDeclaration>
    {
        public bool Equals(CFunctionDeclaration x, CFunctionDeclaration y)
        {
            return x.Function.Equals(y.Function);
        }

        public int GetHashCode(CFunctionDeclaration obj)
        {
            return obj.Function.GetHashCode();
        }
    }
}
