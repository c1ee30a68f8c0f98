/*
 * Carries four free-text fields (ReadBy, RepliedBy, EditedBy and Comments) as a data contract. All
 * start as empty strings, so a reader gets empty text rather than null unless a caller assigns
 * null.
 */
using SELDANOR.MobileData.Enums;
using System.Runtime.Serialization;

namespace SELDANOR.MobileData.DataObjects.Workflow
	{
	[DataContract]
	public class DocInfo
		{
		private string readBy = string.Empty;
		private string repliedBy = string.Empty;
		private string editedBy = string.Empty;
		private string comments = string.Empty;

		[DataMember]
		public string ReadBy
			{
			get { return readBy; }
			set { readBy = value; }
			}

		[DataMember]
		public string RepliedBy
			{
			get { return repliedBy; }
			set { repliedBy = value; }
			}

		[DataMember]
		public string EditedBy
			{
			get { return editedBy; }
			set { editedBy = value; }
			}
		[DataMember]
		public string Comments
			{
			get { return comments; }
			set { comments = value; }
			}
		}
	}
