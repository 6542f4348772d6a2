/*
 * Enumerates six drag kinds, with None at value zero.
 */
namespace RENROZA.OutlookDrop.Enums
{
	public enum DragType
	{
		None,
		Node,
		Outlook,
		File,
		HTML,
		Text,
	}
}
