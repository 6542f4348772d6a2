// Stand-in for the Act! host program (Act.Framework.CustomEntities, .CustomFields, .Database, .Features):
// custom entity descriptors with their fields, sub-entity rows under a parent record, database lock
// and schema services. Written from the callers only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Act.Framework.CustomEntities;
using Act.Framework.CustomFields;
using Act.Framework.Database;
using Act.Framework.MutableEntities;
using Act.Shared.Collections;

namespace Act.Framework.CustomEntities
{
    /// <summary>
    /// Keeps custom entities in lists on the ActFramework object. Add stores descriptors, and
    /// CreateField appends a field to its descriptor or to the record fields. A row joins the
    /// shared row list only when Store runs; its descriptor ties it to its entity and its ID to its
    /// parent. Field values sit in a case-insensitive dictionary that ignores FieldNameType.
    /// LockDatabase only starts a one-millisecond WinForms timer, so IsLocked turns true and
    /// DatabaseLocked (one handler list with OnDatabaseLocked) fires only after a message loop
    /// runs, and Remove throws until then. A feature counts as on unless it is listed as disabled.
    /// </summary>
    [Flags]
    public enum ParentEntity { Contact = 1, Group = 2, Company = 4, Opportunity = 8, Accounts = Contact | Group | Company | Opportunity }

    /// <summary>How a field is named; this database gives every field one name, so all kinds find the same field.</summary>
    public enum FieldNameType { Personalized, Database, Display, DisplayName, Logical, Expression, ObjectEngine, Alias, InSchemaAlias }

    /// <summary>A custom entity (table) whose rows hang under records of its parent kinds.</summary>
    public class CustomEntityDescriptor
    {
        internal readonly ActFramework framework;
        internal readonly List<CustomEntityFieldDescriptor> fields = new List<CustomEntityFieldDescriptor>();

        internal CustomEntityDescriptor(ActFramework framework, string name, string label, ParentEntity parents)
        {
            this.framework = framework;
            ID = Guid.NewGuid();
            Name = name;
            Label = label;
            Parents = parents;
        }
        public Guid ID { get; private set; }
        public string Name { get; private set; }
        public string Label { get; private set; }
        public ParentEntity Parents { get; private set; }
        public override string ToString() => Name;
    }

    /// <summary>One field of a custom entity; as a PropertyDescriptor it reads the field of a row (for sorting).</summary>
    public class CustomEntityFieldDescriptor : PropertyDescriptor
    {
        internal CustomEntityFieldDescriptor(FieldDescriptor field) : base(field.Name, null) { FieldDescriptor = field; }
        public FieldDescriptor FieldDescriptor { get; private set; }
        public string CustomLabel => FieldDescriptor.DisplayName;
        public string Label => CustomLabel;
        public string Code => FieldDescriptor.Name;
        public string SystemCode => null;
        public string TableName => FieldDescriptor.TableName;

        public override Type ComponentType => typeof(CustomSubEntity);
        public override bool IsReadOnly => FieldDescriptor.ReadOnly;
        public override Type PropertyType => typeof(object);
        public override bool CanResetValue(object component) => false;
        public override object GetValue(object component) => ((CustomSubEntity)component).Fields[Name, FieldNameType.Database];
        public override void SetValue(object component, object value) { ((CustomSubEntity)component).Fields[Name, FieldNameType.Database] = value; }
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) => false;
    }

    /// <summary>A row of a custom entity under one parent record. Values are kept by field name.</summary>
    public class CustomSubEntity : MutableEntity
    {
        /// <summary>What a new row needs: its framework, entity and parent record.</summary>
        public class CustomSubEntityInitializationState
        {
            internal CustomSubEntityInitializationState(CustomEntityDescriptor descriptor, MutableEntity parent) { Descriptor = descriptor; Parent = parent; }
            internal CustomEntityDescriptor Descriptor { get; private set; }
            internal MutableEntity Parent { get; private set; }
        }

        internal readonly CustomEntityDescriptor descriptor;
        internal readonly Guid parentId;

        public CustomSubEntity(CustomSubEntityInitializationState state)
        {
            descriptor = state.Descriptor;
            framework = descriptor.framework;
            parentId = state.Parent == null ? Guid.Empty : state.Parent.ID;
            Fields = new CustomSubEntityFields();
            Name = string.Empty;
        }

        public CustomSubEntityFields Fields { get; private set; }
        public string Name { get; set; }
        public string DisplayName => Name;
        public DateTime Date => Created;
        internal override void Store() { if (!framework.rows.Contains(this)) framework.rows.Add(this); }
        public override string ToString() => Name;
    }

    /// <summary>Field values of a row by name (any name; an unset one reads null).</summary>
    public class CustomSubEntityFields
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public object this[string name, FieldNameType nameType]
        {
            get { object v; return values.TryGetValue(name, out v) ? v : null; }
            set { values[name] = value; }
        }
    }

    public class CustomEntityList<T> : IEnumerable<T> where T : CustomSubEntity
    {
        private readonly List<T> items;
        internal CustomEntityList(IEnumerable<T> source) { items = new List<T>(source); }
        public int Count => items.Count;
        public T this[int index] => items[index];
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>Reads, creates and deletes the rows of one custom entity as T (the add-on's row class).</summary>
    public class CustomSubEntityManager<T> where T : CustomSubEntity
    {
        private readonly CustomEntityDescriptor descriptor;

        internal CustomSubEntityManager(CustomEntityDescriptor descriptor)
        {
            if (descriptor == null) throw new ArgumentNullException(nameof(descriptor));
            this.descriptor = descriptor;
        }

        public static CustomSubEntityManager<T> GetCustomSubEntityManager(CustomEntityDescriptor[] descriptors, CustomEntityDescriptor descriptor)
        {
            if (descriptors != null && !descriptors.Contains(descriptor)) throw new ArgumentException("The entity is not in this database.", nameof(descriptor));
            return new CustomSubEntityManager<T>(descriptor);
        }

        public IEnumerable<CustomEntityFieldDescriptor> Descriptors => descriptor.fields.ToArray();
        public IEnumerable<CustomEntityFieldDescriptor> Fields => Descriptors;
        public CustomSubEntityManager<T> CustomEntityHelper => this;

        /// <summary>The field of that name (every FieldNameType names it the same), or null.</summary>
        public CustomEntityFieldDescriptor GetCustomEntityFieldDescriptor(string name, FieldNameType nameType)
        {
            return descriptor.fields.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }
        public CustomEntityFieldDescriptor GetFieldDescriptor(string name, FieldNameType nameType) => GetCustomEntityFieldDescriptor(name, nameType);
        public CustomEntityFieldDescriptor GetCustomField(string name, FieldNameType nameType) => GetCustomEntityFieldDescriptor(name, nameType);
        public CustomEntityFieldDescriptor GetFieldInfo(string name, FieldNameType nameType) => GetCustomEntityFieldDescriptor(name, nameType);

        /// <summary>The rows under the parent record (all rows when parent is null), sorted by the criteria.</summary>
        public CustomEntityList<T> GetCustomEntities(MutableEntity parent, SortCriteria[] sort)
        {
            return new CustomEntityList<T>(SortCriteria.Apply(Rows().Where(r => parent == null || r.parentId == parent.ID), sort));
        }
        public CustomEntityList<T> GetCustomSubEntities(MutableEntity parent, SortCriteria[] sort) => GetCustomEntities(parent, sort);
        public CustomEntityList<T> GetSubEntities(MutableEntity parent, SortCriteria[] sort) => GetCustomEntities(parent, sort);
        public CustomEntityList<T> GetAssociations(MutableEntity parent, SortCriteria[] sort) => GetCustomEntities(parent, sort);

        /// <summary>The rows with these IDs (under the parent when one is given), in the order of the IDs.</summary>
        public CustomEntityList<T> GetCustomEntities(MutableEntity parent, Guid[] ids)
        {
            List<T> rows = Rows().Where(r => parent == null || r.parentId == parent.ID).ToList();
            return new CustomEntityList<T>((ids ?? new Guid[0]).Select(id => rows.FirstOrDefault(r => r.ID == id)).Where(r => r != null));
        }
        public CustomEntityList<T> GetByID(MutableEntity parent, Guid[] ids) => GetCustomEntities(parent, ids);
        public CustomEntityList<T> GetList(MutableEntity parent, Guid[] ids) => GetCustomEntities(parent, ids);

        /// <summary>A new row under the parent record; it is stored when its Update() is called.</summary>
        public T CreateCustomEntity(MutableEntity parent)
        {
            return (T)Activator.CreateInstance(typeof(T), new CustomSubEntity.CustomSubEntityInitializationState(descriptor, parent));
        }

        public void Delete(T entity)
        {
            if (descriptor.framework.rows.Remove(entity)) entity.RaiseDeleted();
        }
        public void DeleteCustomEntity(T entity) { Delete(entity); }

        private IEnumerable<T> Rows() => descriptor.framework.rows.Where(r => r.descriptor == descriptor).OfType<T>();
    }

    /// <summary>The framework's custom entities (ActFramework.CustomEntities).</summary>
    public class CustomEntityProvider
    {
        private readonly ActFramework fw;
        internal CustomEntityProvider(ActFramework fw) { this.fw = fw; }

        public CustomEntityDescriptor GetDescriptor(string name) => fw.descriptors.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
        public CustomEntityDescriptor GetCustomEntityDescriptor(string name) => GetDescriptor(name);

        /// <summary>Creates a custom entity; the name must be new.</summary>
        public CustomEntityDescriptor Add(string name, string label, ParentEntity parents, bool visible)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("The entity needs a name.", nameof(name));
            if (GetDescriptor(name) != null) throw new InvalidOperationException("The custom entity '" + name + "' already exists.");
            CustomEntityDescriptor d = new CustomEntityDescriptor(fw, name, label, parents);
            fw.descriptors.Add(d);
            return d;
        }

        /// <summary>Removes the entity with its fields and rows; only under the database lock.</summary>
        public void Remove(CustomEntityDescriptor descriptor)
        {
            if (!fw.DatabaseConnection.IsLocked) throw new InvalidOperationException("The database is not locked.");
            fw.rows.RemoveAll(r => r.descriptor == descriptor);
            fw.descriptors.Remove(descriptor);
        }
        public void DeleteTable(CustomEntityDescriptor descriptor) { Remove(descriptor); }

        public CustomSubEntityManager<T> GetSubEntityManager<T>(CustomEntityDescriptor descriptor) where T : CustomSubEntity => new CustomSubEntityManager<T>(descriptor);
        public CustomSubEntityManager<T> GetCustomSubEntityManager<T>(CustomEntityDescriptor descriptor) where T : CustomSubEntity => GetSubEntityManager<T>(descriptor);
    }
}

namespace Act.Framework.CustomFields
{
    /// <summary>Creates fields (ActFramework.Fields / the 2011 database table service).</summary>
    public class FieldManager
    {
        private readonly ActFramework fw;
        internal FieldManager(ActFramework fw) { this.fw = fw; }

        /// <summary>Adds the field to its custom entity (or its record type); a name may be used once per table.</summary>
        public void CreateField(FieldDescriptor field)
        {
            if (field.CustomEntity != null)
            {
                if (!fw.descriptors.Contains(field.CustomEntity)) throw new InvalidOperationException("The custom entity does not exist.");
                if (field.CustomEntity.fields.Any(f => string.Equals(f.Name, field.Name, StringComparison.OrdinalIgnoreCase)))
                    throw new InvalidOperationException("The field '" + field.Name + "' already exists in " + field.TableName + ".");
                field.CustomEntity.fields.Add(new CustomEntityFieldDescriptor(field));
            }
            else
            {
                if (fw.recordFields.Any(f => f.RecordType == field.RecordType && string.Equals(f.Name, field.Name, StringComparison.OrdinalIgnoreCase)))
                    throw new InvalidOperationException("The field '" + field.Name + "' already exists in " + field.TableName + ".");
                fw.recordFields.Add(field);
            }
        }
        public void AddField(FieldDescriptor field) { CreateField(field); }
    }
}

namespace Act.Framework.Database
{
    public enum RecordType { Contact, Company, Group, Opportunity, CustomSubEntity }
    public enum FieldDataType { Text, Integer, Boolean, Note, Phone, Date }
    public enum FieldProperty { DecimalPrecision, Length, StringLength }
    public enum DatabaseLockReason { BatchModification, AutomaticallyMadeChanges }

    /// <summary>A field to be created: name, caption, table and type, with its properties.</summary>
    public class FieldDescriptor
    {
        public FieldDescriptor(string name, string displayName, RecordType recordType, FieldDataType dataType)
        {
            Name = name; DisplayName = displayName; RecordType = recordType; DataType = dataType;
            Properties = new FieldProperties();
        }
        public FieldDescriptor(string name, string displayName, CustomEntityDescriptor customEntity, FieldDataType dataType)
            : this(name, displayName, RecordType.CustomSubEntity, dataType) { CustomEntity = customEntity; }

        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        public RecordType RecordType { get; private set; }
        public CustomEntityDescriptor CustomEntity { get; private set; }
        public FieldDataType DataType { get; private set; }
        public string TableName => CustomEntity != null ? CustomEntity.Name : RecordType.ToString();
        public FieldProperties Properties { get; private set; }
        public bool Validation { get; set; }
        public bool Required { get; set; }
        public bool ReadOnly { get; set; }
        public bool AllowResize { get; set; }
        public bool CaptionWasEdited { get; set; }
        public bool DeveloperNameIsRestricted { get; set; }
    }

    public class FieldProperties
    {
        private readonly Dictionary<FieldProperty, object> values = new Dictionary<FieldProperty, object>();
        public void Set(FieldProperty property, object value) { values[property] = value; }
        public void AddProperty(FieldProperty property, object value) { Set(property, value); }
        public object this[FieldProperty property] { get { object v; return values.TryGetValue(property, out v) ? v : null; } }
    }

    public class DecimalPrecisionAttribute : Attribute
    {
        public DecimalPrecisionAttribute(int precision, int scale) { Precision = precision; Scale = scale; }
        public int Precision { get; private set; }
        public int Scale { get; private set; }
    }

    public class LengthAttribute : Attribute
    {
        public LengthAttribute(int length) { Length = length; }
        public int Length { get; private set; }
    }

    public class PhoneTemplate
    {
        public PhoneTemplate(string name, RecordType recordType) { Name = name; RecordType = recordType; }
        public string Name { get; private set; }
        public RecordType RecordType { get; private set; }
    }

    /// <summary>Phone field templates (ActFramework.Phones / the 2011 phone template service).</summary>
    public class PhoneManager
    {
        private readonly ActFramework fw;
        internal PhoneManager(ActFramework fw) { this.fw = fw; }
        public void AddPhone(PhoneTemplate template) { fw.phoneTemplates.Add(template); }
        public void SavePhoneTemplate(PhoneTemplate template) { AddPhone(template); }
    }

    /// <summary>Names of the link fields of a custom sub-entity.</summary>
    public static class Strings
    {
        public const string LinkedEntityID_Name = "LinkedEntityID";
        public const string LinkedEntityTypeID_Name = "LinkedEntityTypeID";
        public const string LinkedNoteID_Name = "LinkedNoteID";
        public const string LinkedEntityTypeCaption1_Name = "LinkedEntityTypeCaption1";
        public const string LinkedEntityTypeCaption2_Name = "LinkedEntityTypeCaption2";
    }

    public delegate void DatabaseLockHandler(object sender, DatabaseLockInformation information);

    public class DatabaseLockInformation : EventArgs
    {
        internal DatabaseLockInformation(DatabaseLockReason reason) { Reason = reason; }
        public DatabaseLockReason Reason { get; private set; }
    }

    /// <summary>The database lock: LockDatabase asks for it and returns at once; the host grants it from its message loop
    /// and then raises DatabaseLocked. UnlockDatabase releases it.</summary>
    public class DatabaseConnection
    {
        private DatabaseLockHandler locked;
        public bool IsLocked { get; private set; }
        public event DatabaseLockHandler DatabaseLocked { add { locked += value; } remove { locked -= value; } }
        public event DatabaseLockHandler OnDatabaseLocked { add { locked += value; } remove { locked -= value; } }

        public void LockDatabase(DatabaseLockReason reason)
        {
            if (IsLocked) throw new InvalidOperationException("The database is already locked.");
            System.Windows.Forms.Timer grant = new System.Windows.Forms.Timer { Interval = 1 };
            grant.Tick += delegate
            {
                grant.Dispose();
                IsLocked = true;
                if (locked != null) locked(this, new DatabaseLockInformation(reason));
            };
            grant.Start();
        }
        public void UnlockDatabase() { IsLocked = false; }
        public void ReleaseLock() { UnlockDatabase(); }
    }

    public static class DatabaseMaintenance
    {
        public static bool DatabaseIsDirty(ActDocument document) => document != null && document.IsDirty;
    }
}

namespace Act.Framework.Features
{
    /// <summary>Feature switches (ActFramework.Features). Every feature is on unless the host switched it off.</summary>
    public class FeatureManager
    {
        public const string Database_DefineFields = "Database.DefineFields";
        public ICollection<string> DisabledFeatures { get; } = new HashSet<string>();
        public bool IsFeatureEnabled(string feature) => !DisabledFeatures.Contains(feature);
        public static bool IsPending(ActFramework fw, string feature) => fw.Features.IsFeatureEnabled(feature);
    }

    /// <summary>The 2011 feature-provider forms of the custom entity calls.</summary>
    public static class Feature
    {
        public static class EntityProvider_CustomEntity
        {
            public static CustomEntityDescriptor GetCustomEntityDescriptorByName(CustomEntityProvider provider, string name) => provider.GetDescriptor(name);
            public static CustomEntityDescriptor CreateEntityDescriptor(CustomEntityProvider provider, string name, string label, ParentEntity parents, bool visible)
                => provider.Add(name, label, parents, visible);
        }
    }
}
