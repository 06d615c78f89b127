/*
 * Runs the library end to end as a caller would. It reads the ElvoVio.ORM configuration section
 * and prints the settings and databases. It then prints and validates the mapping of the entities
 * declared here. Last, it binds two orders to an EntityList and prints them as a table: one header
 * row of column names, then one row per order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;

using ElvoVio.Data;
using ElvoVio.ORM.Base;
using ElvoVio.ORM.Service;

namespace ElvoVio.ORM.Example
{
    /// <summary>
    /// The first argument is the table name and the second the key column; the tests read back
    /// "Customers" and { "Id" } for the same attribute.
    /// </summary>
    [TableMap("Customers", "Id")]
    public class Customer
    {
        private int id;

        private String name;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public String Name
        {
            get { return name; }
            set { name = value; }
        }
    }

    [TableMap("Orders", "Id")]
    public class Order
    {
        private int id;

        private decimal amount;

        private Customer customer;

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        [ColumnMap("OrderAmount", DbType.Currency)]
        public decimal Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        /// <summary>
        /// The reference goes to Customer's key column Id through this table's CustomerId column.
        /// </summary>
        [ReferenceObject(typeof(Customer), "Id", "CustomerId")]
        public Customer Customer
        {
            get { return customer; }
            set { customer = value; }
        }
    }

    /// <summary>
    /// Plays the library's caller: reads the configuration section, the mapping and a bound list.
    /// </summary>
    public class Program
    {
        public static void Main(String[] args)
        {
            // The cast throws InvalidCastException if the section object is of another type. If
            // the section is missing, the null result makes the foreach below throw.
            Dictionary<string, DatabaseProperty> databases = (Dictionary<string, DatabaseProperty>)ConfigurationManager.GetSection("ElvoVio.ORM");
            Console.WriteLine("PersistenceManagerType: " + ApplicationConfiguration.PersistenceManagerType + " (" + ApplicationConfiguration.PersistenceMangerNamespace + ", " + ApplicationConfiguration.PersistenceMangerAssembly + ")");
            Console.WriteLine("CommandType: " + ApplicationConfiguration.CommandType);
            Console.WriteLine("OutPutSourceCode: " + ApplicationConfiguration.OutPutSourceCode + ", SourceCodePath: " + ApplicationConfiguration.SourceCodePath);
            foreach (KeyValuePair<string, DatabaseProperty> database in databases)
            {
                Console.WriteLine("Database " + database.Key + ": " + database.Value.DatabaseType + ", " + database.Value.ConnectionString);
            }

            Console.WriteLine("Order: table " + MetaDataManager.GetMappedTableName(typeof(Order)) + ", keys " + String.Join(", ", MetaDataManager.GetKeyColumns(typeof(Order))) + ", columns " + String.Join(", ", MetaDataManager.GetDbColumns(typeof(Order))));
            // Validate throws ElvoVioException naming each faulty entity, so the next line prints
            // only when every mapped type here passes.
            MetaDataManager.Validate(typeof(Program).Assembly);
            Console.WriteLine("The mapping is valid.");

            Customer customer = new Customer();
            customer.Id = 7;
            customer.Name = "Ann Lee";
            EntityList<Order> orders = new EntityList<Order>();
            for (int i = 1; i <= 2; i++)
            {
                Order order = new Order();
                order.Id = i;
                order.Amount = 12.5m * i;
                // Both orders share the one customer, with amounts 12.5 and 25.0.
                order.Customer = customer;
                orders.Add(order);
            }

            // The column set can hold dotted paths into the referenced Customer, so a row can show
            // the customer's fields next to the order's.
            PropertyDescriptorCollection columns = orders.GetItemProperties(null);
            List<String> cells = new List<String>();
            foreach (PropertyDescriptor column in columns)
            {
                cells.Add(column.Name);
            }
            Console.WriteLine(String.Join(" | ", cells));
            foreach (Order order in orders)
            {
                cells.Clear();
                foreach (PropertyDescriptor column in columns)
                {
                    // Convert.ToString turns a null value into an empty cell rather than throwing.
                    cells.Add(Convert.ToString(column.GetValue(order)));
                }
                Console.WriteLine(String.Join(" | ", cells));
            }
        }
    }
}
