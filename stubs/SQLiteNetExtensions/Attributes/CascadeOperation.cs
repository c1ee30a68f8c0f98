// Stands in for SQLiteNetExtensions' CascadeOperation flags (SQLiteNetExtensions.Attributes).
using System;

namespace SQLiteNetExtensions.Attributes
{
    /// <summary>
    /// Which WithChildren operations follow a relationship down to the related objects.
    /// </summary>
    [Flags]
    public enum CascadeOperation
    {
        CascadeRead = 1 << 1,
        CascadeInsert = 1 << 2,
        CascadeDelete = 1 << 3,
        All = CascadeRead | CascadeInsert | CascadeDelete
    }
}
