/*
 * Declares begin, commit and rollback, and exposes a persistence manager.
 */
using ElvoVio.Data;

namespace ElvoVio.ORM.Base
{
    public interface Transaction
    {
        void Begin();
        void Commit();
        void Rollback();
        PersistenceManager PersistenceManager { get; }
    }
}
