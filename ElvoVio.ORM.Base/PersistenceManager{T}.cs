/*
 * Declares the contract for loading, saving, deleting and querying entities of type T, along with
 * PersistOptions, which chooses how far an operation reaches. The interface extends IDisposable
 * and exposes Open, Close, IsClosed and AutoClose for its open or closed state. Object queries
 * return EntityList<T>, whose columns come from T's metadata. Table, scalar and reader calls
 * return plain ADO.NET types, and GetPersistenceManager<K> supplies a manager for another entity
 * type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ElvoVio.Data;

namespace ElvoVio.ORM.Base
{
    /// <summary>
    /// The values take default numbering from zero, so SelfOnly is both zero and the value of
    /// default(PersistOptions).
    /// </summary>
    public enum PersistOptions 
    {
        SelfOnly,
        IncludeChildren,
        IncludeReference,
        Full
    }

    public interface PersistenceManager<T> : IDisposable
    {


        void Open();
        void Close();
        bool IsClosed { get; }
        bool AutoClose { get; set; }
        PersistenceManager<K> GetPersistenceManager<K>();
        bool IgnoreCache { get; set; }
        bool PersistNew(T entity);
        bool PersistNew(T entity, PersistOptions options);
        bool Persist(T entity);
        bool Persist(T entity, string[] properties);
        bool Persist(T entity, PersistOptions options);
        bool DeleteBykey(object uid);
        bool Delete(T entity);
        bool Delete(T entity, PersistOptions options);
        int DeleteChild(T entity, Type subType);

        bool Delete(string filter, QueryParameterCollection qpc);
        bool Delete(string filter, QueryParameterCollection qpc, PersistOptions options);

        bool Attach(T entity);

        bool FindByPrimaryKey(T entity);
        bool FindByPrimaryKey(T entity, PersistOptions options);

        bool GetReference(T entity);
        bool GetReference(T entity, Type refType);
        object GetReference<K>(T entity);

        bool GetChildren(T entity);
        bool GetChild(T entity, Type childType);
        object GetChild<K>(T entity);

        /// <summary>
        /// A grid bound to these results sees the dotted reference columns that EntityList builds,
        /// since each call returns an EntityList&lt;T&gt;.
        /// </summary>
        EntityList<T> QueryObjects(string filter, QueryParameterCollection qpc);
        EntityList<T> QueryObjects();
        EntityList<T> QueryObjectsWithSql(string cmdText, QueryParameterCollection qpc);
        EntityList<T> QueryObjects(QueryRole queryRole, string filter, QueryParameterCollection qpc);
        DataTable QueryTable(QueryRole queryRole, string filter, QueryParameterCollection qpc);
        int QueryObjectCount(string filter, QueryParameterCollection qpc);
        int GetRecordCount(string filter, QueryParameterCollection qpc);

        bool IsExsist(T entity);

        List<K> QueryLinkObjects<K>(T entity, Type middleType);
        List<K> QueryLinkObjects<K>(T entity, string propertyInCurrentEntity, Type middleType, string propertyInFirstRef, Type linkType, string propertyInLinkObject);

        #region paging query
        EntityList<T> QueryPageObjects(int pageSize, int pageIndex);
        EntityList<T> QueryPageObjects(int pageSize, int pageIndex, bool ascending, string filter, QueryParameterCollection qpc);
        EntityList<T> QueryPageObjects(int pageSize, int pageIndex, bool ascending, string filter, string orderBy,QueryParameterCollection qpc);

        /// <summary>
        /// Unlike QueryPageObjects, these overloads take the table name, field list, primary key
        /// and clauses as separate strings and return rows as a DataTable rather than entities.
        /// </summary>
        DataTable QueryPageingTable(int pageSize, int pageIndex, string tableName, string queryFields, string primaryKey, bool ascending, string whereClause, QueryParameterCollection qpc);
        DataTable QueryPageingTable(int pageSize, int pageIndex, string tableName, string queryFields, string primaryKey, string whereClause, string orderByCondition, QueryParameterCollection qpc);
        #endregion


        void ConvertFromDataRow(T entity, DataRow row);
        void ConvertToDataRow(T entity, DataRow row);
        string BuildKey(object id);
        /// <summary>
        /// Fills an existing entity from the current reader row; the string-keyed cachedTable
        /// dictionary is passed in by the caller.
        /// </summary>
        void PopulateEntity(Dictionary<string,object> cachedTable,  T entity, IDataReader reader, QueryRole queryRole);

        DataSet ExecuteDataSet(string cmdText, QueryParameterCollection qpc);
        void ExecuteDataSet(DataSet ds, string table, string cmdText, QueryParameterCollection qpc);
        int ExecuteNonQuery(string cmdText, QueryParameterCollection qpc);
        IDataReader ExecuteReader(string cmdText, QueryParameterCollection qpc);
        object ExecuteScalar(string cmdText, QueryParameterCollection qpc);

        /// <summary>
        /// Returns an ADO.NET IDbTransaction, so commit and rollback go through that object rather
        /// than through this interface.
        /// </summary>
        IDbTransaction BeginTransaction();
        DataAccess dao { get; }
    }
}
