/*
 * A generic repository over a shared SQLite connection (BaseSystemData.DatabaseInstance) for one
 * entity type T. Construction makes sure T's table exists and then adds any columns that T's
 * properties declare but the table lacks. Every database method takes the instance's Monitor lock,
 * calls sqlite-net or SQLiteNetExtensions, and releases the lock in a finally block. No exception
 * escapes these methods; failures go through CreateException and surface only as false, null or a
 * blank new T() in the return value. MapObject is a separate reflection helper that copies simple
 * property values between two objects.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using Android.Util;
using SELDANOR.MobileApps.Services.Hybrid;
using SQLite;
using SQLiteNetExtensions.Attributes;
using SQLiteNetExtensions.Extensions;

namespace SELDANOR.MobileApps.Data.Base
{
    /// <summary>
    /// Represents a simplified adaptation of the repository pattern. The data layer classes of specific objects must inherit from this class.
    /// </summary>
    public class BaseLayer<T> where T : class, new()
    {
        #region Private Variables
        /// <summary>
        /// Gets the lock object that must be used with Monitors when accessing the database
        /// </summary>
        public object BaseLockObject
        {
            // Lazily replaces a null lock object. Because the field is per instance, the lock only
            // serializes calls made through the same BaseLayer object, not calls made through
            // separate layer instances that share the same connection.
            get
            {
                if (baseLockObject == null)
                {
                    baseLockObject = new object();
                }
                return baseLockObject;
            }
        }

        /// <summary>
        /// Initialized at construction, so the null branch in the getter only matters if something
        /// later clears this field.
        /// </summary>
        object baseLockObject = new object();
        #endregion Private Variables
        #region Public Methods

        /// <summary>
        /// Subclasses inherit this constructor. Every new data layer instance therefore runs the
        /// create-and-check step against the database before it can be used.
        /// </summary>
        public BaseLayer()
        {
            // CreateTable must run before CheckTable, because CheckTable reads the existing column
            // list with GetTableInfo and compares T's properties against it. Any failure is
            // reported and swallowed, so the object is still constructed.
            try
            {
                //try to create table on base layer constructor
                CreateTable();
                //try to check the columns
                CheckTable();
            }
            catch (Exception parentEx)
            {
                CreateException("Exception in SELDANOR.MobileApps.Data.Base.BaseLayer", parentEx,true);
            }
        }
        /// <summary>
        /// Checks the state of a data operation.
        /// </summary>
        /// <param name="countOfSqlStatement"></param>
        /// <returns></returns>
        private bool ValidateTheStateOfSqlStatement(int countOfSqlStatement)
        {
            // Maps a sqlite-net affected-row count to success. For example, InsertOrReplace
            // returning 1 gives true, while DeleteAll on an already empty table returns 0 and so
            // reports false even though nothing failed.
            if (countOfSqlStatement > 0)
            {
                return true; // means the insert or update operation is succeeded
            }
            return false;
        }
        /// <summary>
        /// Checks the table at start up, If there is a new column at the object which doesn't exit at the table , it must add the column to table.
        /// </summary>
        /// <returns></returns>
        public bool CheckTable()
        {
            // Nothing below assigns retVal, so CheckTable returns false on every path, whether or
            // not columns were added.
            var retVal = false;
            try
            {
                // Uses the plain Enter overload, unlike the other methods, so the finally block
                // calls Exit without checking whether the lock was taken.
                Monitor.Enter(BaseLockObject);
                Type objectType = typeof(T);
                List<string> fieldList = new List<string>();
                // Only properties that carry at least one attribute are considered. A property
                // with no attributes is never added as a column here.
                foreach (var field in objectType.GetProperties())
                {
                    bool ignoreLocalStorage = false;
                    Object[] attributes = field.GetCustomAttributes(false);
                    if (attributes != null && attributes.Length >0 )
                    {
                        foreach (var attribute in attributes)
                        {
                            // A property marked with SQLite Ignore is skipped entirely, even if it
                            // also carries a Column attribute.
                            if (attribute.GetType() == typeof(SQLite.IgnoreAttribute))
                            {
                                ignoreLocalStorage = true;
                            }
                        }
                        if (!ignoreLocalStorage)
                        {
                            foreach (var attribute in attributes)
                            {
                                if (attribute.GetType() == typeof(SQLite.ColumnAttribute))
                                {
                                    // The C# property name is collected, not the name given inside
                                    // the Column attribute. The two must match for the lookup
                                    // against the table's columns to work.
                                    fieldList.Add(field.Name);
                                }
                            }
                        }
                    }
                }
                if (fieldList != null && fieldList.Count > 0)
                {
                    // The table is looked up by T's class name, and the same name is used in the
                    // ALTER statement below.
                    List<SQLiteConnection.ColumnInfo> listOfTableColumns = BaseSystemData.DatabaseInstance.GetTableInfo(typeof(T).Name);
                    foreach (var columnName in fieldList)
                    {
                        // The name comparison uses Equals, so it is case-sensitive. A column that
                        // differs only in letter case counts as missing and triggers an ALTER
                        // attempt.
                        if (listOfTableColumns.Find(x => x.Name.Equals(columnName)) == null)
                        {
                            // Example: for a property Notes on LocalAttach that the table lacks,
                            // this builds "Alter Table LocalAttach Add Column Notes". No column
                            // type or default is given, so existing rows hold NULL in the new
                            // column.
                            string sqlStatement = string.Format("Alter Table {0} Add Column {1}", typeof(T).Name, columnName);
                            try
                            {
                                // The ALTER statement is run through Query<T> and its result is
                                // discarded. A failure here, such as the column already existing
                                // under a different case, is silently ignored so the remaining
                                // columns are still tried.
                                BaseSystemData.DatabaseInstance.Query<T>(sqlStatement);
                            }
                            catch
                            {

                            }

                        }
                    }
                }
            }
            catch (Exception parentEx)
            {
                CreateException("Exception in SELDANOR.MobileApps.Data.Base.BaseLayer.CheckTable", parentEx,true);
            }
            finally
            {
                Monitor.Exit(BaseLockObject);
            }
            return retVal;
        }
        /// <summary>
        /// It is a method ; creates a table by using the current object name if it has not been created before.
        /// </summary>
        /// <returns></returns>
        public bool CreateTable()
        {
            var retVal = false;
            bool lockWasTaken = false;
            try
            {
                Monitor.Enter(BaseLockObject, ref lockWasTaken);
                // CreateFlags.None means the table's primary key and indexes come only from the
                // attributes on T.
                var result = BaseSystemData.DatabaseInstance.CreateTable<T>(CreateFlags.None);
                // True only when the table was newly created. A table that already existed, or a
                // failure caught below, gives false.
                retVal = (result == SQLite.CreateTableResult.Created ? true : false);
            }
            catch (Exception parentEx)
            {
                CreateException("Exception in SELDANOR.MobileApps.Data.Base.BaseLayer.CreateTable", parentEx,true);
            }
            finally
            {
                // lockWasTaken is set by Monitor.Enter itself, so Exit is only called when the
                // lock was actually acquired, even if Enter threw.
                if (lockWasTaken)
                {
                    Monitor.Exit(BaseLockObject);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Gets the first record on table.
        /// </summary>
        /// <returns></returns>
        public T GetFirstRecord()
        {
            // The pre-built blank instance is what the caller gets if the query throws. An empty
            // table instead yields null from FirstOrDefault, so callers must handle both a null
            // result and a blank object.
            T t = new T();
            bool lockWasTaken = false;
            try
            {
                Monitor.Enter(BaseLockObject, ref lockWasTaken);
                var tableQuery = BaseSystemData.DatabaseInstance.Table<T>();
                if (tableQuery != null)
                {
                    // Table<T>() returns a query object, so this null check does not detect an
                    // empty table. Emptiness shows up as null from FirstOrDefault.
                    t = tableQuery.FirstOrDefault();
                }
            }
            catch (Exception parentEx)
            {
                CreateException("Exception in SELDANOR.MobileApps.Data.Base.BaseLayer.GetFirstRecord", parentEx,true);
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(BaseLockObject);
                }            
            }
            return t;
        }
        /// <summary>
        /// Gets the row in the specified index.
        /// </summary>
        /// <param name="rowToSelect"></param>
        /// <returns></returns>
        public T GetRecordByRowNo(int rowToSelect)
        {
            T t = new T();
            bool lockWasTaken = false;
            try
            {
                Monitor.Enter(BaseLockObject, ref lockWasTaken);
                // The integer is passed to sqlite-net Get as a primary key value, not as a row
                // position. Get throws when no row has that key, so a missing key ends in the
                // catch block and the method returns the blank new T().
                t = BaseSystemData.DatabaseInstance.Get<T>(rowToSelect);
            }
            catch (Exception parentEx)
            {
                CreateException("Exception in SELDANOR.MobileApps.Data.Base.BaseLayer.GetRecordByRowNo", parentEx,true);
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(BaseLockObject);
                }
            }
            return t;
        }
        /// <summary>
        /// Gets the specified records using the data query.
        /// </summary>
        /// <param name="sqlQuery"></param>
        /// <returns></returns>
        public List<T> GetRecordsBySQLQuery(string sqlQuery)
        {
            // Returns null when the query throws and a possibly empty list when it succeeds.
            // Callers such as LocalAttachDataLayer check for both.
            List<T> resultObjects = null;
            bool lockWasTaken = false;
            try
            {
                Monitor.Enter(BaseLockObject, ref lockWasTaken);
                // The caller's string is executed exactly as given, and its columns are mapped
                // onto T's properties by name.
                resultObjects = BaseSystemData.DatabaseInstance.Query<T>(sqlQuery);
                
            }
            catch (Exception parentEx)
            {
                CreateException("Exception in SELDANOR.MobileApps.Data.Base.BaseLayer.GetRecordsBySQLQuery", parentEx,true);
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(BaseLockObject);
                }
            }
            return resultObjects;
        }
        /// <summary>
        /// Gets records by id that doesn't include children
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public T GetRecordWidoutChildreenById(Guid id)
        {
            T t = new T();
            bool lockWasTaken = false;
            try
            {
                Monitor.Enter(BaseLockObject, ref lockWasTaken);
                // Get throws when the Guid matches no primary key. The failure is reported, and
                // the caller receives the blank object created above rather than null.
                t = BaseSystemData.DatabaseInstance.Get<T>(id);
            }
            catch (Exception parentEx)
            {
                CreateException("Exception in SELDANOR.MobileApps.Data.Base.BaseLayer.GetRecordWidoutChildreenById", parentEx,true);
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(BaseLockObject);
                }
            }
            return t;
        }
        /// <summary>
        /// Gets the records with their children including for one level down.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public T GetRecordWithChildrenById(Guid id)
        {
            T t = new T();
            bool lockWasTaken = false;
            try
            {
                Monitor.Enter(BaseLockObject, ref lockWasTaken);
                // The second argument asks SQLiteNetExtensions to load relationships recursively,
                // following those marked for cascade reads. As with the lookup without children, a
                // missing id returns a blank new T().
                t = BaseSystemData.DatabaseInstance.GetWithChildren<T>(id,true);
            }
            catch (Exception parentEx)
            {
                CreateException("Exception in SELDANOR.MobileApps.Data.Base.BaseLayer.GetRecordWithChildrenById", parentEx,true);
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(BaseLockObject);
                }
            }
            return t;
        }
        /// <summary>
        /// Gets all records with their children objects.
        /// </summary>
        /// <returns></returns>
        public List<T> GetAllRecordsWithChildren()
        {
            List<T> resultObjects = null;
            bool lockWasTaken = false;
            try
            {

                Monitor.Enter(BaseLockObject, ref lockWasTaken);
                // Loads every row of T together with its related objects. Null is returned only
                // when this call throws.
                resultObjects = BaseSystemData.DatabaseInstance.GetAllWithChildren<T>();
            }
            catch (Exception parentEx)
            {
                CreateException("Exception in SELDANOR.MobileApps.Data.Base.BaseLayer.GetAllRecordsWithChildren", parentEx,true);
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(BaseLockObject);
                }
            }
            return resultObjects;
        }
        /// <summary>
        /// Saves the record.
        /// </summary>
        /// <param name="objectToSave"></param>
        /// <returns></returns>
        public bool SaveRecord(T objectToSave,bool writeExceptionINLocalDB)
        {
            var retVal = false;
            bool lockWasTaken = false;
            try
            {
                Monitor.Enter(BaseLockObject, ref lockWasTaken);
                // InsertOrReplace inserts a new row or overwrites the row with the same primary
                // key. The returned count is then turned into a bool.
                var saveState = BaseSystemData.DatabaseInstance.InsertOrReplace(objectToSave);
                retVal = ValidateTheStateOfSqlStatement(saveState);
            }
            catch (Exception parentEx)
            {
                // This method and SaveRecordWithChildren let the caller choose whether the failure
                // is written to the local database. All other methods always pass true.
                CreateException("Exception in SELDANOR.MobileApps.Data.Base.BaseLayer.SaveRecord", parentEx,writeExceptionINLocalDB);
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(BaseLockObject);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Saves the record with its children.
        /// </summary>
        /// <param name="objectToSave"></param>
        /// <returns></returns>
        public bool SaveRecordWithChildren(T objectToSave, bool writeExceptionINLocalDB)
        {
            bool retVal = false;
            bool lockWasTaken = false;
            try
            {
                Monitor.Enter(BaseLockObject, ref lockWasTaken);
                // This call returns no count, so success here means only that no exception was
                // thrown. The true flag cascades the insert-or-replace into related objects.
                BaseSystemData.DatabaseInstance.InsertOrReplaceWithChildren(objectToSave, true);
                retVal = true;
            }
            catch (Exception parentEx)
            {
                CreateException("Exception in SELDANOR.MobileApps.Data.Base.BaseLayer.SaveRecordWithChildren", parentEx, writeExceptionINLocalDB);
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(BaseLockObject);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Saves the records with their children.
        /// </summary>
        /// <param name="objectToSave"></param>
        /// <returns></returns>
        public bool SaveRecordsWithChildren(List<T> objectToSave)
        {
            bool retVal = false;
            bool lockWasTaken = false;
            try
            {
                Monitor.Enter(BaseLockObject, ref lockWasTaken);
                // Saves the whole list and its related objects in one call. The method reports
                // true unless an exception is thrown.
                BaseSystemData.DatabaseInstance.InsertOrReplaceAllWithChildren(objectToSave, true);
                retVal = true;
            }
            catch (Exception parentEx)
            {
                CreateException("Exception in SELDANOR.MobileApps.Data.Base.BaseLayer.SaveRecordsWithChildren", parentEx,true);
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(BaseLockObject);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Deletes the record by id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteRecordByID(Guid id)
        {
            var retVal = false;
            bool lockWasTaken = false;
            try
            {
                Monitor.Enter(BaseLockObject, ref lockWasTaken);
                
                // Deletes by primary key. A Guid that matches no row affects 0 rows and so returns
                // false, without any exception being reported.
                var state = BaseSystemData.DatabaseInstance.Delete<T>(id);
                retVal = ValidateTheStateOfSqlStatement(state);
            }
            catch (Exception parentEx)
            {
                CreateException("Exception in SELDANOR.MobileApps.Data.Base.BaseLayer.DeleteRecordByID", parentEx,true);
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(BaseLockObject);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Deletes the records by ids.
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public bool DeleteRecordByIDs(IEnumerable<object> ids)
        {
            var retVal = false;
            bool lockWasTaken = false;
            try
            {
                Monitor.Enter(BaseLockObject, ref lockWasTaken);
                // Ids are typed as object, so each value must match the type of T's primary key.
                // True means only that no exception occurred, not that any rows were removed.
                BaseSystemData.DatabaseInstance.DeleteAllIds<T>(ids);
                retVal = true;
            }
            catch (Exception parentEx)
            {
                CreateException("Exception in SELDANOR.MobileApps.Data.Base.BaseLayer.DeleteRecordByIDs", parentEx,true);
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(BaseLockObject);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Deletes all records
        /// </summary>
        /// <returns></returns>
        public bool DeleteAllRecords()
        {
            var retVal = false;
            bool lockWasTaken = false;
            try
            {
                Monitor.Enter(BaseLockObject, ref lockWasTaken);
                int saveState = BaseSystemData.DatabaseInstance.DeleteAll<T>();
                // Because success requires more than 0 deleted rows, clearing an already empty
                // table returns false.
                retVal = ValidateTheStateOfSqlStatement(saveState);
            }
            catch (Exception parentEx)
            {
                CreateException("Exception in SELDANOR.MobileApps.Data.Base.BaseLayer.DeleteAllRecords", parentEx,true);
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(BaseLockObject);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Deletes the current table.
        /// </summary>
        /// <returns></returns>
        public bool DeleteTable()
        {
            var retVal = false;
            bool lockWasTaken = false;
            try
            {
                Monitor.Enter(BaseLockObject, ref lockWasTaken);
                // Drops T's table. Later calls through this instance will fail until CreateTable
                // is run again, because the constructor is the only place that recreates the
                // table.
                int saveState = BaseSystemData.DatabaseInstance.DropTable<T>();
                retVal = ValidateTheStateOfSqlStatement(saveState);
            }
            catch (Exception parentEx)
            {
                CreateException("Exception in SELDANOR.MobileApps.Data.Base.BaseLayer.DeleteTable", parentEx,true);
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(BaseLockObject);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Deletes the records with the specified sql conditions.
        /// </summary>
        /// <param name="sqlConditions"></param>
        /// <returns></returns>
        public bool DeleteRecordsWithConditions(string sqlConditions)
        {
            var retVal = false;
            bool lockWasTaken = false;
            try
            {
                Monitor.Enter(BaseLockObject, ref lockWasTaken);
                // The argument is executed through Execute as a complete SQL statement, not
                // appended to a DELETE. The caller must therefore pass the whole command. True
                // requires at least one affected row.
                int saveState = BaseSystemData.DatabaseInstance.Execute(sqlConditions);
                retVal = ValidateTheStateOfSqlStatement(saveState);
            }
            catch (Exception parentEx)
            {
                CreateException("Exception in SELDANOR.MobileApps.Data.Base.BaseLayer.DeleteRecordsWithConditions", parentEx,true);
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(BaseLockObject);
                }
            }
            return retVal;
        }
        /// <summary>
        /// Maps values from object to object.
        /// Do not map complex elements.
        /// Make sure that property exists in both objects.
        /// </summary>
        /// <param name="destination"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        public object MapObject(object destination, object source)
        {
            try
            {
                // A null source or destination throws here or in the loop. That exception is
                // reported, and destination is returned unchanged.
                var sourceType = source.GetType();
                //get all the properties of destination object
                foreach (PropertyInfo destinationProperyInfo in destination.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    //find the exact property in source object by using the name of destination objects' property
                    PropertyInfo sourceProperyInfo = sourceType.GetProperty(destinationProperyInfo.Name, BindingFlags.Public | BindingFlags.Instance);
                    // Properties are matched by name only. The source property's type and
                    // readability are not checked, so a type mismatch makes SetValue throw and
                    // stops the mapping at that property, leaving any later properties uncopied.
                    if (sourceProperyInfo != null && destinationProperyInfo != null)
                    {
                        //check is the destination property object exist and writable
                        if (destinationProperyInfo.CanWrite)
                        {
                            // copy property's value from source to destination
                            // copying the complex type objects can be problematic.
                            // You should map only value types.
                            if (destinationProperyInfo.PropertyType.IsValueType || destinationProperyInfo.PropertyType == typeof(string))
                            {
                                // Only value types, including nullable ones such as int?, and
                                // strings reach this copy. Lists and other reference-type
                                // properties on the destination keep their existing values.
                                object srcValue = sourceProperyInfo.GetValue(source);
                                destinationProperyInfo.SetValue(destination, srcValue);
                            }
                        }
                    }
                }
            }
            catch (Exception parentEx)
            {
                CreateException("Exception in SELDANOR.MobileApps.Data.Base.BaseLayer.MapObject", parentEx,true);
            }
            // The same destination reference that was passed in is returned, fully or partly
            // filled depending on whether an exception stopped the loop.
            return destination;
        }

        #endregion Public Methods
        #region Exception Handling
        public string GetObjectName()
        {
            string objectName = string.Empty;
            try
            {
                // Used only to label error messages. An empty string results if this ever fails.
                objectName = typeof(T).Name;
            }
            catch (Exception parentEx)
            {
                string errorMessage = "Exception in SELDANOR.MobileApps.Data.Base.DBManager.SaveRecords: " + parentEx.Message + Environment.NewLine + parentEx.StackTrace;
                // Failures here go straight to the Android log rather than through
                // CreateException, which calls this method and would otherwise recurse.
                Log.Error("SELDANOR.MobileApps.Data.Base.BaseLayer.GetObjectName", errorMessage);
            }
            return objectName;
        }
        
        public void CreateException(string area,Exception parentExp,bool writeExceptionINLocalDB)
        {
            try
            {
                string objectName = GetObjectName();
                // Example: area "...BaseLayer.SaveRecord" with T = LocalAttach produces
                // "...BaseLayer.SaveRecord 'LocalAttach': " followed by the exception message, a
                // newline and the stack trace.
                string errorMessage = area + " '" + objectName + "': " + parentExp.Message + Environment.NewLine + parentExp.StackTrace;
                // The writeExceptionINLocalDB flag is passed straight to the exception layer,
                // which decides what to do with it.
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage, writeExceptionINLocalDB);
            }
            catch (Exception parentEx)
            {
                string errorMessage = "Exception in SELDANOR.MobileApps.Data.Base.DBManager.CreateException: " + parentEx.Message + Environment.NewLine + parentEx.StackTrace;
                // If reporting itself fails, the error only reaches the Android log and is not
                // rethrown. This is why none of the layer's methods ever throw to their callers.
                Log.Error("SELDANOR.MobileApps.Data.Base.BaseLayer.CreateException", errorMessage);
            }
        }
        #endregion
    }
}
