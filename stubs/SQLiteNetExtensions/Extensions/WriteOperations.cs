// Stands in for SQLiteNetExtensions' write extensions (SQLiteNetExtensions.Extensions.WriteOperations):
// InsertOrReplaceWithChildren and InsertOrReplaceAllWithChildren over sqlite-net's SQLiteConnection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    public static class WriteOperations
    {
        /// <summary>
        /// Stores the element (text blobs as JSON in their text properties) and links the items of its
        /// OneToMany lists to it; recursive also stores those items (CascadeInsert) with their own
        /// children. Rows that were linked before and are no longer in the list lose their link.
        /// </summary>
        public static void InsertOrReplaceWithChildren(this SQLiteConnection conn, object element, bool recursive = false)
        {
            InsertOrReplaceAllWithChildren(conn, new[] { element }, recursive);
        }

        public static void InsertOrReplaceAllWithChildren(this SQLiteConnection conn, IEnumerable elements, bool recursive = false)
        {
            // The app's data layers share one connection from several threads: one transaction at a time.
            lock (conn)
            {
                conn.RunInTransaction(() =>
                {
                    foreach (object element in elements)
                    {
                        Write(conn, element, recursive);
                    }
                });
            }
        }

        private static void Write(SQLiteConnection conn, object element, bool recursive)
        {
            Type type = element.GetType();
            foreach (PropertyInfo blobProperty in Relationships.WithAttribute<TextBlobAttribute>(type))
            {
                object value = blobProperty.GetValue(element);
                string textProperty = blobProperty.GetCustomAttribute<TextBlobAttribute>(true).TextProperty;
                type.GetProperty(textProperty).SetValue(element, value == null ? null : JsonConvert.SerializeObject(value));
            }
            conn.InsertOrReplace(element);

            object pk = Relationships.PrimaryKey(conn, element);
            foreach (PropertyInfo listProperty in Relationships.WithAttribute<OneToManyAttribute>(type))
            {
                Type childType = Relationships.ChildType(listProperty);
                PropertyInfo foreignKeyProperty = Relationships.ForeignKeyTo(childType, type);
                TableMapping childMap = conn.GetMapping(childType);
                List<object> keptKeys = new List<object>();
                IEnumerable children = (IEnumerable)listProperty.GetValue(element) ?? new object[0];
                foreach (object child in children)
                {
                    foreignKeyProperty.SetValue(child, pk);
                    // Every caller saves recursively and every list cascades inserts, so the item is stored here.
                    if (recursive && Relationships.Cascades(listProperty, CascadeOperation.CascadeInsert))
                    {
                        Write(conn, child, true);
                    }
                    keptKeys.Add(childMap.PK.GetValue(child));
                }

                // Unlink rows of this parent that are no longer in the list (the library sets their key to null).
                List<object> args = new List<object> { pk };
                args.AddRange(keptKeys);
                string sql = string.Format("update {0} set {1} = null where {1} = ?", Relationships.Quote(childMap.TableName),
                    Relationships.Quote(childMap.FindColumnWithPropertyName(foreignKeyProperty.Name).Name));
                if (keptKeys.Count > 0)
                {
                    sql += string.Format(" and {0} not in ({1})", Relationships.Quote(childMap.PK.Name), string.Join(",", keptKeys.Select(k => "?")));
                }
                conn.Execute(sql, args.ToArray());
            }
        }
    }
}
