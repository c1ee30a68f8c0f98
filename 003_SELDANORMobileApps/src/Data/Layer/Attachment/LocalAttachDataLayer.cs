/*
 * Provides attachment access for LocalAttach records from two sources: the local SQLite table
 * through the inherited BaseLayer, and the remote WCF service. Both methods catch their own
 * exceptions and report them through the shared exception layer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileData.DataObjects.Attachments;
using SQLite;
using SQLiteNetExtensions;
using SQLiteNetExtensions.Attributes;
using SQLiteNetExtensions.Extensions;

namespace SELDANOR.MobileApps.Data.Layer.Attachment
{
    /// <summary>
    /// Constructing this class runs the BaseLayer constructor, which creates the LocalAttach table
    /// or adds missing columns to it.
    /// </summary>
    public class LocalAttachDataLayer : BaseLayer<MobileData.DataObjects.Attachments.LocalAttach>
    {
        public LocalAttachDataLayer()
        {

        }


        #region GetLocalAttachments
        /// <summary>
        /// Gets the local attachment of the given message and sequence number from the local database.
        /// </summary>
        /// <param name="messageId"></param>
        /// <param name="sequenceNo"></param>
        /// <returns></returns>
        public LocalAttach GetLocalAttachmentsFromLocalStorage(Guid messageId, int sequenceNo)
        {
            LocalAttach attach = null;
            try
            {
                // An empty message id skips the query, and the method returns null.
                if (messageId != Guid.Empty)
                {
                    // The values are inserted directly into the SQL text in quotes. Example:
                    // "SELECT * FROM LocalAttach WHERE MessageId='<guid>' AND SequenceNo='3'". The
                    // match depends on the stored text form of the Guid being the same as
                    // Guid.ToString().
                    string sqlStatement = $"SELECT * FROM {nameof(LocalAttach)} WHERE {nameof(LocalAttach.MessageId)}='{messageId}' AND {nameof(LocalAttach.SequenceNo)}='{sequenceNo}'";
                    List<LocalAttach> attachmentsList = GetRecordsBySQLQuery(sqlStatement);
                    // GetRecordsBySQLQuery returns null on a database error, so both null and an
                    // empty list lead to a null result.
                    if (attachmentsList != null && attachmentsList.Count > 0)
                    {
                        attach = attachmentsList.FirstOrDefault();
                    }
                }
            }
            catch (System.Exception ex)
            {
                string errorMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Attachment.LocalAttachDataLayer.GetLocalAttachment: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(errorMessage,true);
            }
            return attach;
        }
        #endregion

        /// <summary>
        /// Returns a three-state result. null means no network or an exception; false means the
        /// service was unreachable through a null WcfService or returned an empty string; true
        /// means attachAsString holds the returned content.
        /// </summary>
        public bool? GetAttachmentFromWCF(string deviceID , Guid messageId, int sequenceNo, out string attachAsString)
        {
            bool? retVal = null;
            attachAsString = string.Empty;
            try
            {
                if (WebService.IsConnectedToNetwork())
                {
                    // If WcfService is null, the null-conditional call sets attachAsString to null
                    // rather than leaving it empty, and the method then reports false.
                    attachAsString = WebService.WcfService?.GetAttachmentAsFile(deviceID, messageId.ToString(), sequenceNo);                    
                    retVal = !string.IsNullOrEmpty(attachAsString);
                }
            }
            catch (Exception ex)
            {
                string exceptionMessage = "Error in SELDANOR.MobileApps.Data.DataLayer.Attachment.LocalAttachDataLayer.GetAttachmentFromWCF: " + ex.Message + Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(exceptionMessage,true);
            }
            return retVal;
        }
    }
}
