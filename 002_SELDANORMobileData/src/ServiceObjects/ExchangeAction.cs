/*
 * Holds an OID Guid and the two int values BOT and EAT, with no serialization attributes; new
 * Guid() yields Guid.Empty.
 */
using System;

namespace SELDANOR.MobileData.ServiceObjects
	{
	public class ExchangeAction
		{
		private Guid oID = new Guid();
		private int bOT = 0;
		private int eAT = 0;

		public Guid OID
			{
			get { return oID; }
			set { oID = value; }
			}

		public int BOT
			{
			get { return bOT; }
			set { bOT = value; }
			}

		public int EAT
			{
			get { return eAT; }
			set { eAT = value; }
			}
		}
	}
