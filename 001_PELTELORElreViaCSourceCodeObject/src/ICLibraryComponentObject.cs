namespace PELTELOR.ElreVia.CSourceCodeObject
{
    /// <summary>
    /// A C component given as precompiled objects, one per device.
    /// </summary>
    public interface ICLibraryComponentObject : ICComponentObjectCommon
    {
        bool Compiled { get; }
    }
}
