// Stands in for SQLiteNetExtensions' relationship attributes (SQLiteNetExtensions.Attributes):
// OneToMany, ManyToOne, TextBlob and ForeignKey.
using System;
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    /// <summary>
    /// A list of child objects kept in the child's own table. Derives from sqlite-net's Ignore
    /// attribute, so sqlite-net maps no column for the list.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class OneToManyAttribute : IgnoreAttribute
    {
        public CascadeOperation CascadeOperations { get; set; }
    }

    /// <summary>
    /// The parent object, found through the [ForeignKey] property of this class that names the
    /// parent's type. Mapped to no column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ManyToOneAttribute : IgnoreAttribute
    {
    }

    /// <summary>
    /// A property kept as JSON text in the string property that textProperty names. Mapped to no
    /// column itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TextBlobAttribute : IgnoreAttribute
    {
        public TextBlobAttribute(string textProperty)
        {
            TextProperty = textProperty;
        }

        public string TextProperty { get; private set; }
    }

    /// <summary>
    /// An indexed column that holds the primary key of a foreignType row.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : IndexedAttribute
    {
        public ForeignKeyAttribute(Type foreignType)
        {
            ForeignType = foreignType;
        }

        public Type ForeignType { get; private set; }
    }
}
