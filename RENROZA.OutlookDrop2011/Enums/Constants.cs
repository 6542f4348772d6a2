/*
 * Named options for the kind of entity and the kind of drag source.
 */
namespace RENROZA.OutlookDrop.Enums {
	public enum EntityType {
		Contact,
		Company,
		Group,
		Opportunity
	}

	public enum DragType {
		None,
		Node,
		Outlook,
		File,
		HTML,
		Text
	}
}
