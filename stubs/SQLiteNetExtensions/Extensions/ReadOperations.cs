// Stands in for SQLiteNetExtensions' read extensions (SQLiteNetExtensions.Extensions.ReadOperations):
// GetWithChildren and GetAllWithChildren over sqlite-net's SQLiteConnection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    public static class ReadOperations
    {
        /// <summary>
        /// Reads the row with the given primary key (throws when there is none, as Get does) with its
        /// relationships and text blobs; recursive also reads the children's CascadeRead lists.
        /// </summary>
        public static T GetWithChildren<T>(this SQLiteConnection conn, object pk, bool recursive = false) where T : new()
        {
            T element = conn.Get<T>(pk);
            ReadChildren(conn, element, recursive, false);
            return element;
        }

        public static List<T> GetAllWithChildren<T>(this SQLiteConnection conn, Expression<Func<T, bool>> filter = null, bool recursive = false) where T : new()
        {
            TableQuery<T> query = conn.Table<T>();
            if (filter != null)
            {
                query = query.Where(filter);
            }
            List<T> elements = query.ToList();
            foreach (T element in elements)
            {
                ReadChildren(conn, element, recursive, false);
            }
            return elements;
        }

        private static void ReadChildren(SQLiteConnection conn, object element, bool recursive, bool onlyCascadeRead)
        {
            Type type = element.GetType();
            foreach (PropertyInfo blobProperty in Relationships.WithAttribute<TextBlobAttribute>(type))
            {
                string textProperty = blobProperty.GetCustomAttribute<TextBlobAttribute>(true).TextProperty;
                string text = (string)type.GetProperty(textProperty).GetValue(element);
                if (!string.IsNullOrWhiteSpace(text))
                {
                    blobProperty.SetValue(element, JsonConvert.DeserializeObject(text, blobProperty.PropertyType));
                }
            }

            foreach (PropertyInfo listProperty in Relationships.WithAttribute<OneToManyAttribute>(type))
            {
                if (onlyCascadeRead && !Relationships.Cascades(listProperty, CascadeOperation.CascadeRead))
                {
                    continue;
                }
                Type childType = Relationships.ChildType(listProperty);
                TableMapping childMap = conn.GetMapping(childType);
                string foreignKey = childMap.FindColumnWithPropertyName(Relationships.ForeignKeyTo(childType, type).Name).Name;
                List<object> rows = conn.Query(childMap, string.Format("select * from {0} where {1} = ?", Relationships.Quote(childMap.TableName), Relationships.Quote(foreignKey)), Relationships.PrimaryKey(conn, element));

                // The child's ManyToOne back to this parent gets the parent object itself.
                PropertyInfo inverse = Relationships.WithAttribute<ManyToOneAttribute>(childType).FirstOrDefault(p => p.PropertyType == type);
                IList children = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(childType));
                foreach (object child in rows)
                {
                    if (inverse != null)
                    {
                        inverse.SetValue(child, element);
                    }
                    if (recursive && Relationships.Cascades(listProperty, CascadeOperation.CascadeRead))
                    {
                        ReadChildren(conn, child, true, true);
                    }
                    children.Add(child);
                }
                listProperty.SetValue(element, children);
            }

            if (onlyCascadeRead)
            {
                return; // ManyToOne carries no cascade in this model: a child gets its parent above.
            }
            foreach (PropertyInfo parentProperty in Relationships.WithAttribute<ManyToOneAttribute>(type))
            {
                object key = Relationships.ForeignKeyTo(type, parentProperty.PropertyType).GetValue(element);
                parentProperty.SetValue(element, key == null ? null : conn.Find(key, conn.GetMapping(parentProperty.PropertyType)));
            }
        }
    }
}
