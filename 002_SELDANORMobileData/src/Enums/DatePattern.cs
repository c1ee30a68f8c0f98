namespace SELDANOR.MobileData.Enums
{
    using System.ComponentModel;

    /// <summary>
    /// Date pattern (Culture dependent)
    /// </summary>
    /// <remarks>Only a convinience wrapper around Mobile-Data pattern for applications that is using MobileData</remarks>
    public enum DateTimeCultureFormat
    {
        ///<summary>No enum selected</summary>
        [Description("None")]
        None,

        /// <summary>Format DD.MM.YYYY</summary>
        [Description("de-DE")]
        DE_DE,

        /// <summary>Format MM/DD/YYYY</summary>
        [Description("en-US")]
        EN_US,

        /// <summary>The culture the device is set to (no fixed culture name)</summary>
        Current_Culture
    }

    /// <summary>
    /// Date pattern
    /// </summary>
    /// <remarks>Only a convinience wrapper around Mobile-Data pattern for applications that is using MobileData</remarks>
    public enum DatePattern
    {

        ///<summary>No enum selected</summary>
        None,

        /// <summary>Short date pattern</summary>
        // ReSharper disable once InconsistentNaming
        ShortDatePattern,
        /// <summary>Short date and time pattern</summary>
        ShortDateTimePattern,
        /// <summary>Long date pattern</summary>
        LongDatePattern,

        /// <summary>Short date and short time (same as ShortDateTimePattern)</summary>
        ConsolidatedDateTimePattern = ShortDateTimePattern,
        /// <summary>Date and time as shown in message headers (same as ShortDateTimePattern)</summary>
        Show_Date_And_Time = ShortDateTimePattern
    }
}
