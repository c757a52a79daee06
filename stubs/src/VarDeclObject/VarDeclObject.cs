// Stand-in of the ElreVia host IDE: textual variable declaration of a POU or DUT. Plain in-memory behaviour, not the host itself.
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.TextDocument;

namespace PELTELOR.ElreVia.VarDeclObject
{
	public interface ITextVarDeclObject
	{
		ITextDocument TextDocument { get; }
	}

	public class TextVarDeclObject : PlainObject, ITextVarDeclObject
	{
		public TextVarDeclObject(string text) { TextDocument.Text = text; }
		public ITextDocument TextDocument { get; } = new PlainTextDocument();
	}
}
