/*
 * Holds the plugin's entity name as a static string that can be reassigned.
 */
namespace RENROZA.OutlookDrop.Common
{
    public class EntityNames
    {
        public static string ENTITY_OutlookDrop = "OutlookDrop";
    }
}
