/*
 * Checks the property descriptors that EntityList and DescriptorFactory hand out for Order,
 * including dotted paths through the referenced Customer.
 */
using System;
using System.ComponentModel;

using ElvoVio.ORM.Base;
using ElvoVio.ORM.Tests.Model;
using Xunit;

namespace ElvoVio.ORM.Tests
{
    public class EntityListTests
    {
        [Fact]
        public void ColumnsReachIntoReferencedEntities()
        {
            EntityList<Order> orders = new EntityList<Order>();
            Order order = new Order();
            order.Customer = new Customer();
            order.Customer.Name = "Ann";
            Order orphan = new Order();

            PropertyDescriptorCollection columns = orders.GetItemProperties(null);
            PropertyDescriptor name = columns["Customer.Name"];

            Assert.NotNull(columns["Amount"]);
            Assert.NotNull(columns["Customer.Id"]);
            // The descriptor from GetItemProperties is the same instance the list keeps in
            // PropertyDescriptors.
            Assert.Same(name, orders.PropertyDescriptors["Customer.Name"]);
            Assert.Equal("Ann", name.GetValue(order));
            // Reading through a null Customer gives null, and the test expects the read to leave
            // an empty Customer in its place.
            Assert.Null(name.GetValue(orphan));
            Assert.NotNull(orphan.Customer);
            // The test expects SetValue on the dotted path to leave the name unchanged.
            name.SetValue(order, "Bob");
            Assert.Equal("Ann", order.Customer.Name);
        }

        [Fact]
        public void FactoryDescriptorReadsTheNamedValue()
        {
            DescriptorFactory factory = new DescriptorFactory();
            Order order = new Order();
            order.Amount = 12.5m;
            order.Customer = new Customer();
            order.Customer.Name = "Ann";

            Assert.Equal("Ann", factory.Create("Customer.Name", order).GetValue(order));
            Assert.Equal(12.5m, factory.Create("Amount", order).GetValue(order));
        }
    }
}
