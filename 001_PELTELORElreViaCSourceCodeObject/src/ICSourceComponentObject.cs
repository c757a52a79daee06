namespace PELTELOR.ElreVia.CSourceCodeObject
{
    /// <summary>
    /// A C component built from the C sources held in the project.
    /// </summary>
    public interface ICSourceComponent : ICComponentObjectCommon
    {
    }

    /// <summary>
    /// Second name of <see cref="ICSourceComponent"/>; both are implemented by CSourceComponentObject.
    /// </summary>
    public interface ICSourceComponentObject : ICSourceComponent
    {
    }
}
