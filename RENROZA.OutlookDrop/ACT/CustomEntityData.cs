/*
 * Result holder that ACTTable.GetEntityData fills with the entity descriptor, its sub-entity
 * manager and a validity flag. The properties wrap the internal fields without checks, and the
 * flag stays false unless GetEntityData sets it.
 */
using Act.Framework.CustomEntities;

namespace RENROZA.OutlookDrop.ACT
{
	public class CustomEntityData
	{
        internal CustomSubEntityManager<CSE_CLASS> manager;

        public CustomSubEntityManager<CSE_CLASS> CSE_Manager
        {
            get { return manager; }
            set { manager = value; }
        }

        internal CustomEntityDescriptor descriptor;

        public CustomEntityDescriptor CSE_Descriptor
        {
            get { return descriptor; }
            set { descriptor = value; }
        }

        internal bool isValid;

        public bool CSE_IsValid
        {
            get { return isValid; }
            set { isValid = value; }
        }
    }
}
