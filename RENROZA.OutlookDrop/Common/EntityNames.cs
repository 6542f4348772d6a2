/*
 * Entity name ACTTable uses to find, create and remove the custom entity.
 */
namespace RENROZA.OutlookDrop.Common
{
    public class EntityNames
    {
        public static string ENTITY_OutlookDrop = "OutlookDrop";
    }
}
