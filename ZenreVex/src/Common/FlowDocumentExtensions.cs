/*
 * Reports whether a rich-text FlowDocument shows nothing, checking each top-level paragraph for
 * embedded UI elements or text that is not whitespace.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Documents;

namespace ZenreVex.Common
{
	public static class FlowDocumentExtensions
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsEmpty(this FlowDocument doc, int maxSymbolsToBeEmpty = 2)
		{
			// Only Paragraph blocks are examined, so content inside other block types does not
			// make the document count as non-empty.
			foreach (var paragraph in doc.Blocks.OfType<Paragraph>())
			{
				if (paragraph.Inlines.OfType<InlineUIContainer>().Any())
					return false;

				if (!string.IsNullOrWhiteSpace(new TextRange(paragraph.ContentStart, paragraph.ContentEnd).Text))
					return false;
			}

			return true;
		}
	}
}
