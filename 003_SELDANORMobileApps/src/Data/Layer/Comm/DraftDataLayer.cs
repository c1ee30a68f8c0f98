/*
 * Reads and saves draft messages, together with their child records, in local storage through the
 * inherited BaseLayer helpers. Any failure is reported through BaseSystemData.ExceptionLayer, and
 * the method returns null or false instead of throwing. LockedObject gives callers one shared
 * object to lock on.
 */
using SELDANOR.MobileApps.Data.Base;
using SELDANOR.MobileApps.Services.Hybrid;
using SELDANOR.MobileData.DataObjects.Comm;
using System;

namespace SELDANOR.MobileApps.Data.Layer.Comm
{
    public class DraftDataLayer : BaseLayer<DraftMessage>
    {
        private object lockedObject = new object();

        public DraftDataLayer()
        {
            DraftMessageRcptDataLayer rcptDataLayer = new DraftMessageRcptDataLayer();
            DraftMessageAttachNameDataLayer attachNameDataLayer = new DraftMessageAttachNameDataLayer();
            DraftMessageAttachDataLayer attachDataLayer = new DraftMessageAttachDataLayer();
           
        }

        /// <summary>
        /// Starts as a private new object for each instance. The setter replaces it, so a lock
        /// taken on the earlier object does not block code that locks the replacement.
        /// </summary>
        public Object LockedObject
        {
            get { return this.lockedObject; }
            set { this.lockedObject = value; }
        }

        /// <summary>
        /// Returns null if the lookup throws. The logged text puts the exception message and the
        /// stack trace on separate lines.
        /// </summary>
        public DraftMessage GetDraftMessageById(Guid id)
        {
            DraftMessage draftMessage = null;
            try
            {
                draftMessage = this.GetRecordWithChildrenById(id);
            }
            catch (Exception ex)
            {
                string message = string.Format("Error in SELDANOR.MobileApps.Data.Layer.Draft.DraftDataLayer.GetDraftMessageById: {0}" + Environment.NewLine + "{1}", ex.Message, ex.StackTrace);
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return draftMessage;
        }

        /// <summary>
        /// Returns false if the save throws; otherwise it returns whatever SaveRecordWithChildren
        /// reports.
        /// </summary>
        public bool SetDraftMessageToLocalStorage(DraftMessage draftMessage)
        {
            bool result = false;
            try
            {
                result = this.SaveRecordWithChildren(draftMessage, true);
            }
            catch (Exception ex)
            {
                string message = string.Format("Error in SELDANOR.MobileApps.Data.Layer.Draft.DraftDataLayer.SetDraftMessageToLocalStorage: {0}" + Environment.NewLine + "{1}", ex.Message, ex.StackTrace);
                BaseSystemData.ExceptionLayer.CreateExceptionNotification(message, true);
            }
            return result;
        }
    }
}
