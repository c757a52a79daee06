namespace PELTELOR.ElreVia.CSourceCodeObject
{
    /// <summary>
    /// The dynamic object of a C component, as downloaded with the application.
    /// </summary>
    public interface ICComponentObject
    {
        byte[] GetDynamicObject();
        string DynamicObjectFileExtension { get; }
    }

    public interface ICComponentObject2 : ICComponentObject
    {
        string Filename { get; }
    }

    public interface ICComponentObject3 : ICComponentObject2
    {
        string ComponentName { get; }
        bool IsLibraryObject { get; }
        string LibraryIdentifier { get; }
    }

    public interface ICSourceComponentManager
    {
        ICComponentObject[] GetAllApplicationDynamicModules(System.Guid gdApplication);
    }
}
