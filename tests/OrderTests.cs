/*
 * Exercises DataRepository against the database. Each test seeds its own rows through Seed, calls
 * the repository, then checks what it returns or what the tables hold afterwards. Most tests start
 * from PlaceOrder, which builds one order in two SaveOrder calls and returns the rows it used.
 * AssertProducts then checks how a read method nests that order's lines and add-on. Where other
 * orders of the same day also count, the test compares values read before and after, not fixed
 * totals.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LorbeBex.DAL;
using Xunit;

namespace LorbeBex.DAL.Tests
{
    public class OrderTests
    {
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so nothing carries between
        /// tests through this field.
        /// </summary>
        private readonly DataRepository _repository = new DataRepository();

        /// <summary>
        /// An order placed as a caller places it: flag 1 with the first product, flag 2 with the
        /// second, flag 3 with an add-on for the second.
        /// </summary>
        private (DAL_OrderRespInfo Order, tbl_FN_Customer Customer, tbl_FN_Products First, tbl_FN_Products Second, tbl_FN_AddOnItem AddOn) PlaceOrder()
        {
            var customer = Seed.Customer();
            var first = Seed.Product(100);
            var second = Seed.Product(60);
            var addOn = Seed.AddOn(15);
            // The flag 1 request carries the order header (customer, outlet, table, prices and
            // taxes) together with the first product line. The test expects exactly one response
            // back.
            var placed = _repository.SaveOrder(new List<DAL_OrderReqInfo>
            {
                new DAL_OrderReqInfo { flag = 1, UserId = customer.Id, OutletId = 1, OrderTypeId = 1, TableNo = 7, ProductsPrice = 235, OrderPrice = 250, CGST = 5, SGST = 5, HandlingFee = 5, ProductId = first.Id, Quantity = 1, ProductPrice = 100 }
            });
            // Assert.Single fails if flag 1 answered no response or several. Its OrderId ties the
            // later requests to this order.
            long orderId = Assert.Single(placed).OrderId;
            // The flag 3 add-on names the same ProductId as the flag 2 line, which is how
            // AssertProducts later finds it under the second product.
            placed.AddRange(_repository.SaveOrder(new List<DAL_OrderReqInfo>
            {
                new DAL_OrderReqInfo { flag = 2, UserId = customer.Id, OrderId = orderId, ProductId = second.Id, Quantity = 2, ProductPrice = 120 },
                new DAL_OrderReqInfo { flag = 3, UserId = customer.Id, OrderId = orderId, ProductId = second.Id, AddOnItemId = addOn.Id }
            }));
            // All three responses must report the same order, so a flag 2 or 3 request that opened
            // a new order fails here.
            Assert.All(placed, p => Assert.Equal(orderId, p.OrderId));
            // placed[0] is the flag 1 response, which carries the amount, payment reference and
            // date.
            return (placed[0], customer, first, second, addOn);
        }

        private static void AssertProducts(List<GetOrderProduct> products, tbl_FN_Products first, tbl_FN_Products second, tbl_FN_AddOnItem addOn)
        {
            // Two products, not three: the flag 3 add-on must appear nested under its product, not
            // as a product of its own.
            Assert.Equal(2, products.Count);
            var one = products.Single(p => p.ProductId == first.Id);
            var two = products.Single(p => p.ProductId == second.Id);
            // The expected prices come from the requests, not the catalogue. The second product
            // was seeded at 60 but ordered at 120, so a read that took the product table's Price
            // would show 60.
            Assert.Equal((first.Name, 1, 100m), (one.ProductName, one.Quantity, one.ProductPrice));
            Assert.Equal((second.Name, 2, 120m), (two.ProductName, two.Quantity, two.ProductPrice));
            Assert.Empty(one.GetProductAddOns);
            // Assert.Single runs first and fails unless the second product has exactly one add-on,
            // so the later [0] index is in range.
            Assert.Equal((addOn.Id, addOn.Name), (Assert.Single(two.GetProductAddOns).AddOnItem, two.GetProductAddOns[0].AddOnItemName));
        }

        [Fact]
        public void SaveOrder_places_the_order_with_its_payment_and_DAL_GetOrder_shows_it()
        {
            var (order, customer, first, second, addOn) = PlaceOrder();

            // OrderAmount is the OrderPrice 250 of the flag 1 request, not its ProductsPrice 235.
            Assert.Equal((250m, (long)customer.Id), (order.OrderAmount, order.UserId));
            Assert.False(string.IsNullOrEmpty(order.PayReferenceNo));
            // OrderedDate is a string; only its yyyy-MM-dd prefix is compared with today's local
            // date.
            Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), order.OrderedDate);

            // A freshly seeded customer has no other orders, so the history must hold exactly this
            // one.
            var history = Assert.Single(_repository.DAL_GetOrder(customer.Id).Orders);
            Assert.Equal((order.OrderId, order.PayReferenceNo, "NewOrder", 250m), (history.OrderId, history.PayReferenceNo, history.OrderStatus, history.OrderPrice));
            AssertProducts(history.OrderProducts, first, second, addOn);
        }

        [Fact]
        public void DAL_GetOrder_lists_the_newest_order_first()
        {
            var customer = PlaceOrder().Customer;
            // A minimal flag 1 request with no product line, placed after the first order, so it
            // is the newer of the two.
            var newer = _repository.SaveOrder(new List<DAL_OrderReqInfo> { new DAL_OrderReqInfo { flag = 1, UserId = customer.Id, OrderTypeId = 1, OrderPrice = 30 } })[0];

            var orders = _repository.DAL_GetOrder(customer.Id).Orders;

            Assert.Equal(2, orders.Count);
            Assert.Equal(newer.OrderId, orders[0].OrderId);
        }

        [Fact]
        public void FectSingleRecord_maps_the_first_row_of_a_procedure_on_BakeryAppConn_or_answers_null()
        {
            var customer = Seed.Customer();
            var parameters = new List<SqlParameter>
            {
                new SqlParameter("@flag", SqlDbType.Int) { Value = 1 },
                new SqlParameter("@UserId", SqlDbType.BigInt) { Value = (long)customer.Id },
                new SqlParameter("@OrderTypeId", SqlDbType.Int) { Value = 1 },
                new SqlParameter("@OrderPrice", SqlDbType.Decimal) { Value = 42.5m }
            };

            // Called statically with the procedure name and raw parameters, using flag 1 and
            // fields like those of the first SaveOrder request.
            var order = DataRepository.FectSingleRecord<DAL_OrderRespInfo>("[prc_FN_AddOrderDetails]", parameters);

            Assert.Equal(((long)customer.Id, 42.5m), (order.UserId, order.OrderAmount));
            Assert.True(order.OrderId > 0);

            var none = new List<SqlParameter>
            {
                new SqlParameter("@flag", SqlDbType.Int) { Value = 2 },
                new SqlParameter("@OrderId", SqlDbType.BigInt) { Value = -1L }
            };
            // Flag 2 with OrderId -1 refers to no order. The expected answer is null, not an
            // exception.
            Assert.Null(DataRepository.FectSingleRecord<DAL_OrderRespInfo>("[prc_FN_AddOrderDetails]", none));
        }

        [Fact]
        public void AdminLogin_returns_the_id_or_minus_1()
        {
            var admin = Seed.Admin();
            var inactive = Seed.Admin(isActive: false);

            // Only the seeded password for an active admin succeeds. A wrong password, an inactive
            // admin and an unknown number each answer -1.
            Assert.Equal(admin.Id, _repository.AdminLogin(admin.MobileNo, "secret"));
            Assert.Equal(-1, _repository.AdminLogin(admin.MobileNo, "wrong"));
            Assert.Equal(-1, _repository.AdminLogin(inactive.MobileNo, "secret"));
            Assert.Equal(-1, _repository.AdminLogin("unknown", "secret"));
        }

        [Fact]
        public void DAL_GetTodayOrders_shows_the_order_with_customer_table_payment_and_addons()
        {
            var (order, _, first, second, addOn) = PlaceOrder();

            // Other orders from today may be listed, so the test picks its own order by id.
            var today = _repository.DAL_GetTodayOrders(Seed.Admin().Id).Orders.Single(o => o.OrderId == order.OrderId);

            // CustomerName is expected as Seed's FirstName and LastName joined with no space.
            // TableNo 7 comes from the flag 1 request.
            Assert.Equal(("AshaRao", 7, order.PayReferenceNo, 250m), (today.CustomerName, today.TableNo, today.PayReferenceNo, today.OrderPrice));
            AssertProducts(today.OrderProducts, first, second, addOn);
            // The add-on price 15 comes from the seeded add-on row, since no request states it.
            Assert.Equal((15m, true), (today.OrderProducts.Single(p => p.ProductId == second.Id).GetProductAddOns[0].Price, addOn.IsVeg));
        }

        [Fact]
        public void UpdateOrderStatus_returns_1_or_minus_1_for_an_unknown_admin_or_minus_2_for_an_unknown_order()
        {
            int orderId = (int)PlaceOrder().Order.OrderId;
            int adminId = Seed.Admin().Id;

            // An unknown admin with a real order answers -1, and a real admin with an unknown
            // order answers -2.
            Assert.Equal(-1, _repository.UpdateOrderStatus(-1, orderId, "Preparing"));
            Assert.Equal(-2, _repository.UpdateOrderStatus(adminId, -1, "Preparing"));
            Assert.Equal(1, _repository.UpdateOrderStatus(adminId, orderId, "Preparing"));
            using (var context = new velrotodbEntities())
            {
                var row = context.tbl_FN_Order.Single(o => o.Id == orderId);
                // ModifiedBy holds the admin id as text.
                Assert.Equal(("Preparing", adminId.ToString()), (row.Status, row.ModifiedBy));
            }
        }

        [Fact]
        public void A_status_change_moves_the_dashboard_summary_and_revenue()
        {
            int adminId = Seed.Admin().Id;
            int orderId = (int)PlaceOrder().Order.OrderId;
            int cancelledId = (int)PlaceOrder().Order.OrderId;
            // Baselines are read after both orders exist and before any status change.
            var dashboard = _repository.getDashboard(adminId);
            var summary = _repository.GetOrdersSummary(adminId);
            var revenue = _repository.GetRevenue(adminId);

            // Moving the order to Preparing takes one from NewOrder into Preparing.
            _repository.UpdateOrderStatus(adminId, orderId, "Preparing");
            var preparing = _repository.GetOrdersSummary(adminId);
            _repository.UpdateOrderStatus(adminId, orderId, "Completed");
            _repository.UpdateOrderStatus(adminId, cancelledId, "Cancelled");

            var dashboardAfter = _repository.getDashboard(adminId);
            // TodayOrders is unchanged because both orders were already counted in the baseline.
            // Only the completed order adds its 250 to revenue, while the cancelled one adds 1 to
            // the cancelled counts.
            Assert.Equal((dashboard.TodayOrders, dashboard.TodayRevenue + 250, dashboard.TodayCancelled + 1), (dashboardAfter.TodayOrders, dashboardAfter.TodayRevenue, dashboardAfter.TodayCancelled));
            Assert.Equal((dashboard.WeeklyRevenue + 250, dashboard.MonthlyRevenue + 250, dashboard.MonthlyCancelled + 1), (dashboardAfter.WeeklyRevenue, dashboardAfter.MonthlyRevenue, dashboardAfter.MonthlyCancelled));
            Assert.Equal((summary.NewOrder - 1, summary.Preparing + 1), (preparing.NewOrder, preparing.Preparing));
            var summaryAfter = _repository.GetOrdersSummary(adminId);
            // NewOrder falls by 2, one completed and one cancelled. Preparing is back at its
            // baseline because the first order moved on to Completed.
            Assert.Equal((summary.NewOrder - 2, summary.Preparing, summary.TodayCompleted + 1, summary.TodayCancelled + 1), (summaryAfter.NewOrder, summaryAfter.Preparing, summaryAfter.TodayCompleted, summaryAfter.TodayCancelled));
            Assert.Equal((summary.WeeklyCompleted + 1, summary.MonthlyCancelled + 1), (summaryAfter.WeeklyCompleted, summaryAfter.MonthlyCancelled));
            var revenueAfter = _repository.GetRevenue(adminId);
            var month = DateTime.Now.ToString("MMMM yyyy");
            // TotalDineIn grows by one only, so the cancelled order adds nothing to it.
            Assert.Equal(revenue.TotalDineIn + 1, revenueAfter.TotalDineIn);
            // The current month may be missing from the baseline list and then counts as 0.
            // Afterwards it must exist and be 250 higher.
            Assert.Equal((revenue.Months.SingleOrDefault(m => m.MonthName == month)?.Revenue ?? 0) + 250, revenueAfter.Months.Single(m => m.MonthName == month).Revenue);

            // Admin id -1 makes all three reads answer null.
            Assert.Null(_repository.getDashboard(-1));
            Assert.Null(_repository.GetOrdersSummary(-1));
            Assert.Null(_repository.GetRevenue(-1));
        }
    }
}
