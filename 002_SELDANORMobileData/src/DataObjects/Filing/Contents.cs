/*
 * Describes one item filed in a folder, as a data contract with no table mapping. It holds the
 * item's ID and type, a tag, the folder's ID and date, a description, a comment and a content
 * colour.
 */
using SELDANOR.MobileData.Base;
using SELDANOR.MobileData.Enums;
using System;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.DataObjects.Filing
	{
	[DataContract]
	public class Contents : BaseDataObject
		{
		private Guid objectID = Guid.Empty;
		private Guid folderID = Guid.Empty;
		/// <summary>
		/// FolderDate starts at DateTime.MinValue and both IDs start as Guid.Empty until a caller
		/// fills them.
		/// </summary>
		private DateTime folderDate = DateTime.MinValue;
		private string description = string.Empty;
		private string comment = string.Empty;
		/// <summary>
		/// Enum fields without initializers start at their zero value, so ObjectType, Tag and
		/// ContentColor hold whichever member equals 0 until they are set.
		/// </summary>
		private BusinessObjectTypes objectType;
		private BusinessObjectTypes tag;
		private FilingContentColors contentColor;

		[DataMember]
		public BusinessObjectTypes ObjectType
			{
			get { return objectType; }
			set { objectType = value; }
			}
		[DataMember]
		public BusinessObjectTypes Tag
			{
			get { return tag; }
			set { tag = value; }
			}
		[DataMember]
		public Guid ObjectID
			{
			get { return objectID; }
			set { objectID = value; }
			}
		[DataMember]
		public Guid FolderID
			{
			get { return folderID; }
			set { folderID = value; }
			}
		[DataMember]
		public DateTime FolderDate
			{
			get { return folderDate; }
			set { folderDate = value; }
			}
		[DataMember]
		public string Description
			{
			get { return description; }
			set { description = value; }
			}
		[DataMember]
		public string Comment
			{
			get { return comment; }
			set { comment = value; }
			}
		[DataMember]
		public FilingContentColors ContentColor
			{
			get { return contentColor; }
			set { contentColor = value; }
			}
		}
	}
