using System.Collections;

using Act.Framework.CustomEntities;

namespace RENROZA.OutlookDrop.ACT
{
    public class CustomEntityFieldnames
    {

        /// <summary>
        /// This method populates a hash table with the display fieldnames as uses in Act! 7.0 as the keys
        /// Since the API returns here the Database fieldname which might be altered, this method solves
        /// problems in case the user decides to change the display name of any fields
        /// 
        /// </summary>
        public static Hashtable GetCustomEntityFields(CustomSubEntityManager<CSE_CLASS>managerOutlookDrop)
        {
            Hashtable ht = new Hashtable();

            // Keys are the custom label when set, else the field name. Values are always the field
            // name. Add throws ArgumentException if two fields yield the same key.
            foreach (CustomEntityFieldDescriptor ced in managerOutlookDrop.Descriptors)
            {
                if (ced.CustomLabel != null
                    && ced.CustomLabel != "")
                {
                    ht.Add(ced.CustomLabel, ced.FieldDescriptor.Name);
                }
                else
                {
                    ht.Add(ced.FieldDescriptor.Name, ced.FieldDescriptor.Name);
                }
            }
            return ht;
        }


    }
}
