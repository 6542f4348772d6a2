/*
 * Wraps the ACT framework's custom sub-entity support for the plugin. CSE_CLASS is a typed
 * sub-entity that a CustomSubEntityManager<CSE_CLASS> can hold. CustomEntityData bundles such a
 * manager with its descriptor and a validity flag. CustomEntityFieldnames turns a manager's field
 * descriptors into a lookup table keyed by the label users see.
 */
using System.Windows.Forms;
using System.Collections;

using Act.Framework;
using Act.Framework.CustomEntities;
using Act.Shared.Diagnostics;

using DeployLX.Licensing.v5;
using RENROZA.OutlookDrop.SQL;
using RENROZA.OutlookDrop.Common;
using RENROZA.OutlookDrop.Common.Utils;

namespace RENROZA.OutlookDrop.ACT
{
    // create the custom sub-entity object
    // allows specific looking calls versus generic strings

    public sealed class CSE_CLASS : CustomSubEntity
    {
        /// <summary>
        /// Passes the initialization state straight to CustomSubEntity; the class adds no members
        /// of its own.
        /// </summary>
        public CSE_CLASS(CustomSubEntity.CustomSubEntityInitializationState state)
            : base(state)
        { }
    }

    public class CustomEntityData
    {
        // internal data store for plugin critical data
        //
        internal CustomSubEntityManager<CSE_CLASS> subEntityManager;
        public CustomSubEntityManager<CSE_CLASS> CSE_Manager
        {
            get { return subEntityManager; }
            set { subEntityManager = value; }
        }
        internal CustomEntityDescriptor subEntityDescriptor;
        public CustomEntityDescriptor CSE_Descriptor
        {
            get { return subEntityDescriptor; }
            set { subEntityDescriptor = value; }
        }
        /// <summary>
        /// Set and read only by callers; nothing here checks it against the manager or descriptor.
        /// </summary>
        internal bool subEntityValid;
        public bool CSE_IsValid
        {
            get { return subEntityValid; }
            set { subEntityValid = value; }
        }
    }

    public class CustomEntityFieldnames
    {
        #region "custom entity methods"

        /// <summary>
        /// Maps each field's label to its internal name, falling back to the name itself when the
        /// label is null or empty. Hashtable.Add throws ArgumentException on a duplicate key, so
        /// the whole call fails if two fields share a label, or if one field's label equals the
        /// name of an unlabeled field.
        /// </summary>
        public static Hashtable GetCustomEntityFields(CustomSubEntityManager<CSE_CLASS> managerOutlookDrop)
        {
            Hashtable ht = new Hashtable();

            foreach (CustomEntityFieldDescriptor fieldDescriptor in managerOutlookDrop.CustomEntityHelper.Fields)
            {
                if (fieldDescriptor.Label != null &&
                    fieldDescriptor.Label != "")
                {
                    ht.Add(fieldDescriptor.Label, fieldDescriptor.Name);
                }
                else
                {
                    ht.Add(fieldDescriptor.Name, fieldDescriptor.Name);
                }
            }

            return ht;
        }

        #endregion
    }
}
