// Stand-in of the ElreVia host IDE: namespace the plug-in imports; none of its types is used. Plain in-memory behaviour, not the host itself.
namespace PELTELOR.ElreVia.Core.ExceptionHandling
{
	public static class CoreExceptionHandlingNamespace { }
}
