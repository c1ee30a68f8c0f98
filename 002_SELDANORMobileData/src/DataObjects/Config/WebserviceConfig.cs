/*
 * Carries a version number and a comment as a data contract with no table mapping; Version starts
 * at 0 and Comment as an empty string.
 */
using System;
using System.Runtime.Serialization;
using SELDANOR.MobileData.Base;

namespace SELDANOR.MobileData.DataObjects.Config
	{
	[DataContract]
	public class WebserviceConfig : BaseDataObject
		{
		private string comment = string.Empty;
		private int version = 0;

		[DataMember]
		public int Version
			{
			get { return version; }
			set { version = value; }
			}

		[DataMember]
		public string Comment
			{
			get { return comment; }
			set { comment = value; }
			}
		}
	}
