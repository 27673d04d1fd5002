using System;
using System.Threading;
using LorbeBex.DAL;
using Xunit;

// The tests share one database, and some count all of today's orders: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorbeBex.DAL.Tests
{
    /// <summary>
    /// Puts the rows that a test needs into the database, through the model.
    /// </summary>
    static class Seed
    {
        private static int _next = (int)(DateTime.Now.Ticks / 10000 % 100000000);

        /// <summary>
        /// A number that no other row of this run or an earlier one has.
        /// </summary>
        public static int Unique() => Interlocked.Increment(ref _next);

        public static T Add<T>(T row) where T : class
        {
            using (var context = new velrotodbEntities())
            {
                context.Set<T>().Add(row);
                context.SaveChanges();
            }
            return row;
        }

        public static tbl_FN_Customer Customer(bool isActive = true) => Add(new tbl_FN_Customer
        {
            OrgId = 1, FirstName = "Asha", LastName = "Rao", MobileNo = "9" + Unique(), IsActive = isActive, CreatedBy = "test", CreatedOn = DateTime.Now
        });

        public static tbl_FN_Products Product(decimal price, long categoryId = 0, bool isActive = true) => Add(new tbl_FN_Products
        {
            CategoryId = categoryId, Name = "Dosa " + Unique(), DisplayName = "Dosa", Description = "Crisp", Price = price, IsVeg = true, IsActive = isActive
        });

        public static tbl_FN_AddOnItem AddOn(decimal price, bool isVeg = true) => Add(new tbl_FN_AddOnItem { Name = "Chutney " + Unique(), Price = price, IsVeg = isVeg });

        public static tbl_FN_AdminLogin Admin(bool isActive = true) => Add(new tbl_FN_AdminLogin { MobileNo = "8" + Unique(), Password = "secret", IsActive = isActive });
    }
}
