/*
 * Describes how one entity type takes part in a query: its alias and whether to use it, a cached
 * flag, whether it is joined as a sub-object or a reference, the referenced key, and the property
 * it fills in the relation. Nested RelationRoles let these descriptions form a tree, and the class
 * is marked serializable so a whole tree can be serialized.
 */
using System;
using System.Collections.Generic;

namespace ElvoVio.ORM.Base
{
    [Serializable]
    public class QueryRole
    {
        private Type m_Type;

        private Boolean m_IsCached;

        private String m_Alias;

        private String m_ReferencePK;

        private Boolean m_IsSub;

        private Boolean m_IsReference;

        private Boolean m_UseAlias;

        private String m_PropertyInRealton;

        /// <summary>
        /// This is visible only inside this assembly and has no property wrapper; it is null until
        /// assigned.
        /// </summary>
        internal String[] Selects;

        /// <summary>
        /// Each instance starts with its own empty list, but the setter can replace it, including
        /// with null.
        /// </summary>
        List<QueryRole> m_RelationRoles = new List<QueryRole>();

        public QueryRole()
        {
        }

        public Type Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        public List<QueryRole> RelationRoles
        {
            get { return m_RelationRoles; }
            set { m_RelationRoles = value; }
        }

        public Boolean IsCached
        {
            get { return m_IsCached; }
            set { m_IsCached = value; }
        }

        public Boolean IsSub
        {
            get { return m_IsSub; }
            set { m_IsSub = value; }
        }

        public Boolean IsReference
        {
            get { return m_IsReference; }
            set { m_IsReference = value; }
        }

        public Boolean UseAlias
        {
            get { return m_UseAlias; }
            set { m_UseAlias = value; }
        }

        public String Alias
        {
            get { return m_Alias; }
            set { m_Alias = value; }
        }

        public String ReferencePK
        {
            get { return m_ReferencePK; }
            set { m_ReferencePK = value; }
        }

        public String PropertyInRealton
        {
            get { return m_PropertyInRealton; }
            set { m_PropertyInRealton = value; }
        }
    }
}
