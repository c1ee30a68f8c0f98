/*
 * Exposes a book record's name, ID, settable in-memory UUID and edit, insert and delete
 * permissions.
 */
using System;

namespace SELDANOR.MobileData.DataObjects.Books
{
    public interface IAccessBook
    {
        bool AllowEdit();
        bool AllowDelete();
        bool AllowInsert();
        Guid ID();
        int UUID();
        void UUID(int uuid);
        string Name();
    }

}
