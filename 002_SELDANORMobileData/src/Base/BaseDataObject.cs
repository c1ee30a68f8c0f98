using System;
using System.Linq;
using System.Reflection;
using SQLite;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.Base
{
    /// <summary>
    /// Contains the shared Properties of all main objects in this application
    /// </summary>
    [DataContract]
    public class BaseDataObject
    {
        #region "Base Data Properties"

        /// <summary>
        /// Every new instance gets a random primary key, so objects loaded from the server have to
        /// overwrite it, either directly or through MapFromWCFObject.
        /// </summary>
        private Guid id = System.Guid.NewGuid();
        [DataMember]
        [PrimaryKey] // maps to primary key in SQLite database
        [Column("ID")]
        public Guid ID
        {
            get { return id; }
            set
            {
                id = value;
            }
        }

        private string sys_id = string.Empty;
        [DataMember]
        [Column("SYS_ID")]
        public string SYS_ID
        {
            get { return sys_id; }
            set
            {
                sys_id = value;
            }
        }

        /// <summary>
        /// SYS_SYNC also starts as a random Guid, so a freshly created record never carries an
        /// empty sync token.
        /// </summary>
        private Guid sys_sync = System.Guid.NewGuid();
        [DataMember]
        [Column("SYS_SYNC")]
        public Guid SYS_SYNC
        {
            get { return sys_sync; }
            set
            {
                sys_sync = value;
            }
        }

        private DateTime creationDate = System.DateTime.Now;
        [DataMember]
        [Column("CreationDate")]
        public DateTime CreationDate
        {
            get { return creationDate; }
            set
            {
                creationDate = value;
            }
        }

        private string createdBy = string.Empty;
        [DataMember]
        [Column("CreatedBy")]
        public string CreatedBy
        {
            get { return createdBy; }
            set
            {
                createdBy = value;
            }
        }

        /// <summary>
        /// ChangedDate starts at DateTime.MinValue, which marks a record never changed, while
        /// CreationDate starts at local now.
        /// </summary>
        private DateTime changedDate = DateTime.MinValue;
        [DataMember]
        [Column("ChangedDate")]
        public DateTime ChangedDate
        {
            get { return changedDate; }
            set
            {
                changedDate = value;
            }
        }

        private string changedBy = string.Empty;
        [DataMember]
        [Column("ChangedBy")]
        public string ChangedBy
        {
            get { return changedBy; }
            set
            {
                changedBy = value;
            }
        }

        private bool toBeDeleted;
        [DataMember]
        [Column("ToBeDeleted")]
        public bool ToBeDeleted
        {
            get { return toBeDeleted; }
            set
            {
                toBeDeleted = value;
            }
        }
        private bool isLoaded;
        [DataMember]
        [Column("IsLoaded")]
        public bool IsLoaded
        {
            get { return isLoaded; }
            set
            {
                isLoaded = value;
            }
        }
        #endregion

     
        #region "Population"
        /// <summary>
        /// Map the retrieved data from the WCF Service into the Properties in this object
        /// </summary>
        /// <param name="rec"></param>
        /// <remarks>The names on the variables in the Datacontract in the WCF need to match with the Properties in this object</remarks>
        public virtual void MapFromWCFObject(object rec)
        {
            Type recType = rec.GetType();

            foreach (PropertyInfo prop in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // a matching property exists in rec
                PropertyInfo recProp = recType.GetProperty(prop.Name, BindingFlags.Public | BindingFlags.Instance);

                // only if a matching property exists and we can write to it
                if ((recProp != null) && (prop != null) && (prop.CanWrite))
                {
                    // Lists, navigations and other reference types are skipped, so collections
                    // such as Exceptions or Invitations have to be filled separately.
                    if ((prop.PropertyType.IsValueType || prop.PropertyType == typeof(string))) // we are limiting it to just simple value types
                    {
                        object objValue = recProp.GetValue(rec);
                        prop.SetValue(this, objValue);
                    }
                }
            }
        }

        #endregion


    

       
    }//end --class BaseDataObject--
}//end --namespace MobileData--
