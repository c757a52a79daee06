// Stand-in of the ElreVia host IDE: the compiler message category. Plain in-memory behaviour, not the host itself.
using System.Drawing;
using PELTELOR.ElreVia.Core.Messages;

namespace PELTELOR.ElreVia.Core.Compiler
{
	public interface ICompilerMessageCategory : IMessageCategory { }

	public class CompilerMessageCategory : ICompilerMessageCategory
	{
		public Icon Icon => SystemIcons.Information;
		public string Text => "Build";
	}
}
