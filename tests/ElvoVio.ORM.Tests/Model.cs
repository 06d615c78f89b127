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
        [AutoIncrease]
        public int Id { get; set; }

        [ColumnMap("CustomerName", DbType.AnsiString)]
        public String Name { get; set; }

        [Exclusive]
        public String Note { get; set; }

        [ReferenceObject(typeof(Customer), "Id", "ReferrerId")]
        public Customer Referrer { get; set; }

        [SubObject(typeof(Order), "Id", "CustomerId")]
        public List<Order> Orders { get; set; }
    }

    [TableMap("Orders", "Id")]
    public class Order
    {
        public int Id { get; set; }

        public decimal Amount { get; set; }

        public bool? Paid { get; set; }

        [ReferenceObject(typeof(Label<int>), "Id", "LabelId")]
        public Label<int> Label { get; set; }

        [ReferenceObject(typeof(Customer), "Id", "CustomerId")]
        public Customer Customer { get; set; }
    }

    /// <summary>
    /// A closed generic type is not in its assembly's type list, like an entity of another
    /// assembly: validating the assembly adds it to the metadata cache.
    /// </summary>
    [TableMap("Labels", "Id")]
    public class Label<T>
    {
        public int Id { get; set; }
    }
}

namespace ElvoVio.ORM.Tests.Faulty
{
    [TableMap("BadAutos", "Id")]
    public class BadAuto
    {
        [AutoIncrease]
        public String Id { get; set; }
    }

    [TableMap("BadRefs", "Id")]
    public class BadRef
    {
        public int Id { get; set; }

        [ReferenceObject(typeof(Model.Customer), "CustomerName", "CustomerId")]
        public Model.Customer Customer { get; set; }
    }

    [TableMap("Unmarkeds", "Id")]
    public class Unmarked
    {
        public int Id { get; set; }

        public Model.Customer Customer { get; set; }
    }
}
