// Stand-in for Castle ActiveRecord, which no package registry serves: the attributes that the
// programs put on their classes, written from those callers. ActiveRecordStarter reads them.
using System;

namespace Castle.ActiveRecord
{
    public class ActiveRecordAttribute : Attribute
    {
        public string DiscriminatorColumn { get; set; }
        public string DiscriminatorType { get; set; }
        public string DiscriminatorValue { get; set; }
    }

    public class PrimaryKeyAttribute : Attribute { }
    public class CompositeKeyAttribute : Attribute { }
    public class KeyPropertyAttribute : Attribute { }
    public class PropertyAttribute : Attribute { }
    public class NestedAttribute : Attribute { }
    /// <summary>
    /// This stub never reads this attribute. Every record subclass without a DiscriminatorValue
    /// becomes a joined-subclass anyway.
    /// </summary>
    public class JoinedBaseAttribute : Attribute { }
    public class JoinedKeyAttribute : Attribute { }

    public class BelongsToAttribute : Attribute
    {
        public BelongsToAttribute() { }
        public BelongsToAttribute(string column) { Column = column; }
        public string Column { get; set; }
    }

    // 0, when the attribute names no cascade: none
    public enum ManyRelationCascadeEnum { All = 1, AllDeleteOrphan, SaveUpdate }

    public class HasManyAttribute : Attribute
    {
        public HasManyAttribute(Type mapType) { MapType = mapType; }
        public Type MapType { get; }
        public string Table { get; set; }
        public string ColumnKey { get; set; }
        public ManyRelationCascadeEnum Cascade { get; set; }
    }

    public class HasAndBelongsToManyAttribute : HasManyAttribute
    {
        public HasAndBelongsToManyAttribute(Type mapType) : base(mapType) { }
        public string ColumnRef { get; set; }
    }
}
