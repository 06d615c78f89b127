/*
 * Declares the entities the tests map. The Model namespace holds valid types covering column
 * renames, an excluded property, a self reference, child lists, a nullable column, a closed
 * generic and a class with no TableMap. In the Faulty namespace, each type breaks one mapping
 * rule, so Validate must reject it. Because both namespaces share one assembly, validating the
 * assembly reports the faulty types.
 */
using System;
using System.Collections.Generic;
using System.Data;

using ElvoVio.ORM.Base;
using Xunit;

// The metadata cache is static and unlocked by design.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElvoVio.ORM.Tests.Model
{
    [TableMap("Customers", "Id")]
    public class Customer
    {
        private int id;

        private String name;

        private String note;

        private Customer referrer;

        private List<Order> orders;

        /// <summary>
        /// The test reads "Id" back from GetAutoInscreaseProperty for this int property.
        /// </summary>
        [AutoIncrease]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// The column is CustomerName, which GetDbColumns reports in place of the property name.
        /// </summary>
        [ColumnMap("CustomerName", DbType.AnsiString)]
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Exclusive keeps Note out of the column lists.
        /// </summary>
        [Exclusive]
        public String Note
        {
            get { return note; }
            set { note = value; }
        }

        /// <summary>
        /// A customer refers to another customer: Id is the referenced key column and ReferrerId is
        /// the column stored in this table.
        /// </summary>
        [ReferenceObject(typeof(Customer), "Id", "ReferrerId")]
        public Customer Referrer
        {
            get { return referrer; }
            set { referrer = value; }
        }

        /// <summary>
        /// The child Order rows join through CustomerId back to Id; the list adds no column to
        /// Customers.
        /// </summary>
        [SubObject(typeof(Order), "Id", "CustomerId")]
        public List<Order> Orders
        {
            get { return orders; }
            set { orders = value; }
        }
    }

    [TableMap("Orders", "Id")]
    public class Order
    {
        private int id;

        private decimal amount;

        private bool? paid;

        private Label<int> label;

        private Customer customer;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public decimal Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        /// <summary>
        /// Without a ColumnMap, the nullable bool still maps to DbType.Boolean.
        /// </summary>
        public bool? Paid
        {
            get { return paid; }
            set { paid = value; }
        }

        /// <summary>
        /// LabelKey is the key column of Label, not its property name Id.
        /// </summary>
        [ReferenceObject(typeof(Label<int>), "LabelKey", "LabelId")]
        public Label<int> Label
        {
            get { return label; }
            set { label = value; }
        }

        [ReferenceObject(typeof(Customer), "Id", "CustomerId")]
        public Customer Customer
        {
            get { return customer; }
            set { customer = value; }
        }
    }

    /// <summary>
    /// A closed generic type is not in its assembly's type list, like an entity of another
    /// assembly: validating the assembly adds it to the metadata cache. Its key column is not
    /// named like its property.
    /// </summary>
    [TableMap("Labels", "LabelKey")]
    public class Label<T>
    {
        private int id;

        private List<Order> orders;

        [ColumnMap("LabelKey", DbType.Int32)]
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Children join through Order's LabelId column, matching Order.Label.
        /// </summary>
        [SubObject(typeof(Order), "LabelKey", "LabelId")]
        public List<Order> Orders
        {
            get { return orders; }
            set { orders = value; }
        }
    }

    /// <summary>
    /// No TableMap: the table is named after the class.
    /// </summary>
    public class Note
    {
    }
}

namespace ElvoVio.ORM.Tests.Faulty
{
    [TableMap("BadAutos", "Id")]
    public class BadAuto
    {
        private String id;

        /// <summary>
        /// An auto-increase key on a String property makes Validate name BadAuto.Id.
        /// </summary>
        [AutoIncrease]
        public String Id
        {
            get { return id; }
            set { id = value; }
        }
    }

    [TableMap("BadRefs", "Id")]
    public class BadRef
    {
        private int id;

        private Model.Customer customer;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Names CustomerName where the valid references to Customer use its key column Id, and
        /// Validate rejects BadRef.Customer.
        /// </summary>
        [ReferenceObject(typeof(Model.Customer), "CustomerName", "CustomerId")]
        public Model.Customer Customer
        {
            get { return customer; }
            set { customer = value; }
        }
    }

    [TableMap("Unmarkeds", "Id")]
    public class Unmarked
    {
        private int id;

        private Model.Customer customer;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// An entity-typed property with no mapping attribute makes Validate name
        /// Unmarked.Customer.
        /// </summary>
        public Model.Customer Customer
        {
            get { return customer; }
            set { customer = value; }
        }
    }
}
