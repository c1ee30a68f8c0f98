// Stands in for the relationship lookups inside SQLiteNetExtensions (SQLiteNetExtensions.Extensions):
// which property of a class carries which relationship, and the foreign key that links them.
using System;
using System.Linq;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    internal static class Relationships
    {
        internal static PropertyInfo[] WithAttribute<TAttribute>(Type type) where TAttribute : Attribute
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetCustomAttribute<TAttribute>(true) != null).ToArray();
        }

        /// <summary>
        /// The property of type that is marked [ForeignKey(typeof(foreignType))].
        /// </summary>
        internal static PropertyInfo ForeignKeyTo(Type type, Type foreignType)
        {
            var property = WithAttribute<ForeignKeyAttribute>(type)
                .FirstOrDefault(p => p.GetCustomAttribute<ForeignKeyAttribute>(true).ForeignType == foreignType);
            if (property == null)
            {
                throw new InvalidOperationException(string.Format("{0} has no [ForeignKey(typeof({1}))] property", type.Name, foreignType.Name));
            }
            return property;
        }

        /// <summary>
        /// The element type of a OneToMany list property.
        /// </summary>
        internal static Type ChildType(PropertyInfo listProperty)
        {
            return listProperty.PropertyType.GetGenericArguments()[0];
        }

        internal static bool Cascades(PropertyInfo listProperty, CascadeOperation operation)
        {
            return (listProperty.GetCustomAttribute<OneToManyAttribute>(true).CascadeOperations & operation) == operation;
        }

        internal static object PrimaryKey(SQLiteConnection conn, object element)
        {
            return conn.GetMapping(element.GetType()).PK.GetValue(element);
        }

        internal static string Quote(string name)
        {
            return "\"" + name + "\"";
        }
    }
}
