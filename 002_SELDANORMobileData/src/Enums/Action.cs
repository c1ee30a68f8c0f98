using System;

namespace SELDANOR.MobileData.Enums
{ 
    /// <summary>
    /// These are sync actions on a record; None is 0, the default.
    /// </summary>
    public enum Action
    {
        None,
        UPDATE,
        INSERT,
        DELETE,
        SET_TO_READ,

        // The same actions under the names the callers use: the view models queue the left-hand
        // names and TransferQueueLayer.SendRecordToServer_WCF reads Insert, Update, Deleting and
        // Reading, so each name carries the value of the action it stands for.
        Update = UPDATE,
        Insert = INSERT,
        Delete = DELETE,
        Deleting = DELETE,
        Reading = SET_TO_READ,
        New = INSERT,
        Create = INSERT,
        Rec_Send = INSERT,
        DocumentChange = UPDATE,
        DocumentCreate = INSERT,
        DocumentDelete = DELETE,
        DocumentRead = SET_TO_READ,
    }
}
