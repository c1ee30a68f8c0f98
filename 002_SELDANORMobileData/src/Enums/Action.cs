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
    }
}
