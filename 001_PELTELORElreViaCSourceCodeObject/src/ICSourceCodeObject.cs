using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    /// <summary>
    /// A C source file object (.c, .cpp, .h, .hpp) below a C component.
    /// </summary>
    public interface ICSourceCodeObject : IObject
    {
        string Text { get; }
    }
}
