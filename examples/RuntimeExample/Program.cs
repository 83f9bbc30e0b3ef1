using System;
using System.Collections;
using OpenAccess;

namespace RuntimeExample
{
    /// <summary>A customer with the list of its purchases.</summary>
    [Persistent]
    public class Customer
    {
        private string name;
        [ItemType(typeof(Purchase))]
        private IList purchases = new ArrayList();

        public Customer()
        {
        }

        public Customer(string name)
        {
            this.name = name;
        }

        public string Name { get { return name; } }
        public IList Purchases { get { return purchases; } }
    }

    /// <summary>A purchase of a customer.</summary>
    [Persistent]
    public class Purchase
    {
        private Customer customer;
        private int amount;

        public Purchase()
        {
        }

        public Purchase(Customer customer, int amount)
        {
            this.customer = customer;
            this.amount = amount;
            customer.Purchases.Add(this);
        }

        public Customer Customer { get { return customer; } }
        public int Amount { get { return amount; } }
    }

    /// <summary>
    /// Stores a customer and its purchases in one transaction and queries the larger purchases in
    /// the next, on the database of the connection ExampleConnection in App.config. The runtime
    /// stores only the classes of an assembly the enhancer has rewritten (VEnhance); what it answers
    /// otherwise is printed.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            IObjectScope scope = Database.Get("ExampleConnection").GetObjectScope();
            try
            {
                scope.Transaction.Begin();
                Customer ann = new Customer("Ann");
                new Purchase(ann, 42);
                new Purchase(ann, 7);
                scope.Add(ann);
                scope.Transaction.Commit();

                scope.Transaction.Begin();
                IQueryResult result = scope.GetOqlQuery("SELECT * FROM PurchaseExtent AS p WHERE p.amount > $1").Execute(10);
                foreach (Purchase p in result)
                {
                    Console.WriteLine(p.Customer.Name + " bought for " + p.Amount);
                }
                scope.Transaction.Commit();
                scope.Dispose();
                return 0;
            }
            catch (OpenAccessException e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
                return 1;
            }
        }
    }
}
