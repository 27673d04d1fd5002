/*
 * xUnit tests that run DataRepository's cart and table QR code calls against the database and
 * check what they store and return. Each test makes the rows it needs through Seed, and the
 * private AddCart helper builds the shared two-item cart that the GetCart and DAL_UpdateCart tests
 * start from. Results are checked through the repository's own read calls and, where those can't
 * show that a row is gone, directly through a velrotodbEntities context.
 */
using System.Collections.Generic;
using System.Linq;
using LorbeBex.DAL;
using Xunit;

namespace LorbeBex.DAL.Tests
{
    public class CartTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so each test gets its own
        /// repository.
        /// </summary>
        private readonly DataRepository _repository = new DataRepository();

        [Fact]
        public void AddQRCode_and_GetQRCode_keep_the_tables_codes_for_a_known_admin()
        {
            int adminId = Seed.Admin().Id;
            int tableNo = Seed.Unique();

            int id = _repository.AddQRCode(adminId, tableNo, "A4");

            Assert.True(id > 0);
            // Assert.Single with a predicate picks this table's one code out of all the admin's
            // codes, which may include those of other tests.
            Assert.Equal("A4", Assert.Single(_repository.GetQRCode(adminId), q => q.TableNo == tableNo).Size);
            // An admin id of -1 matches no admin: AddQRCode answers -1 and GetQRCode answers null,
            // not an empty list.
            Assert.Equal(-1, _repository.AddQRCode(-1, tableNo, "A5"));
            Assert.Null(_repository.GetQRCode(-1));
        }

        /// <summary>
        /// A cart of two products, the second with two add-ons, of which the second isn't veg.
        /// </summary>
        private (long CartId, tbl_FN_Products First, tbl_FN_Products Second, tbl_FN_AddOnItem[] AddOns) AddCart(int customerId)
        {
            var first = Seed.Product(100);
            var second = Seed.Product(60);
            // Only the first two add-ons go into the cart; the third, priced 35, is kept for
            // DAL_UpdateCart_makes_the_cart_items_those_given to add later.
            var addOns = new[] { Seed.AddOn(15), Seed.AddOn(25, isVeg: false), Seed.AddOn(35) };
            // Product ids are long but the item request takes int, hence the casts; TotalAmount
            // 320 is sent as is, and GetCart later reads the same 320 back.
            var response = _repository.AddCart(new DAL_AddCartReq
            {
                CustomerId = customerId, OrgId = 1, TotalAmount = 320,
                CartItems = new List<DAL_CartItemReq>
                {
                    new DAL_CartItemReq { ProductId = (int)first.Id, Quantity = 1, UnitPrice = 100 },
                    new DAL_CartItemReq
                    {
                        ProductId = (int)second.Id, Quantity = 2, UnitPrice = 60,
                        AddOnItems = addOns.Take(2).Select(a => new DAL_CartAddOnItemReq { AddOnItemId = a.Id, Quantity = 2, UnitPrice = a.Price }).ToList()
                    }
                }
            });
            // Status 1 with this exact message marks success;
            // AddCart_without_items_answers_status_0_with_the_message covers the failure answer.
            Assert.Equal((1, "Cart added successfully"), (response.Status, response.Message));
            return (response.CartId, first, second, addOns);
        }

        [Fact]
        public void AddCart_stores_the_items_and_addons_that_GetCart_returns()
        {
            int customerId = Seed.Customer().Id;
            var (cartId, first, second, addOns) = AddCart(customerId);

            var cart = _repository.GetCart(cartId);

            // 1L and 320m give the expected tuple the same long and decimal element types as the
            // cart's OrgId and TotalAmount, so the two tuples compare equal.
            Assert.Equal((1, cartId, customerId, 1L, 320m), (cart.Status, cart.CartId, cart.CustomerId, cart.OrgId, cart.TotalAmount));
            Assert.Equal(2, cart.CartItems.Count);
            var one = cart.CartItems.Single(i => i.ProductId == first.Id);
            Assert.Equal((first.Name, 1, 100m), (one.ProductName, one.Quantity, one.UnitPrice));
            // The first line was sent with no add-ons and must come back with an empty list, since
            // Assert.Empty fails on null.
            Assert.Empty(one.AddOnItems);
            var two = cart.CartItems.Single(i => i.ProductId == second.Id);
            // Ordering by unit price, 15 before 25, keeps the check from depending on the order
            // GetCart returns add-ons in; the 25 add-on was seeded as not veg.
            Assert.Equal(new[] { (addOns[0].Name, 15m, 2, true), (addOns[1].Name, 25m, 2, false) },
                two.AddOnItems.OrderBy(a => a.UnitPrice).Select(a => (a.CartAddOnItemName, a.UnitPrice, a.Quantity, a.IsVeg)));
        }

        [Fact]
        public void AddCart_without_items_answers_status_0_with_the_message()
        {
            var response = _repository.AddCart(new DAL_AddCartReq { CustomerId = Seed.Customer().Id, OrgId = 1 });

            Assert.Equal(0, response.Status);
            Assert.False(string.IsNullOrEmpty(response.Message));
        }

        [Fact]
        public void GetCart_of_an_unknown_or_inactive_cart_answers_INVALID_CART_ID()
        {
            // An inactive cart written straight into the table; GetCart must answer it as it
            // answers an id with no row.
            var inactive = Seed.Add(new tbl_FN_Cart { CustomerId = 1, OrgId = 1, CreatedOn = System.DateTime.Now, IsActive = false });

            foreach (var cartId in new[] { -1, inactive.Id })
            {
                var cart = _repository.GetCart(cartId);
                Assert.Equal((0, "INVALID CART ID"), (cart.Status, cart.Message));
            }
        }

        [Fact]
        public void DAL_UpdateCart_makes_the_cart_items_those_given()
        {
            int customerId = Seed.Customer().Id;
            var (cartId, first, second, addOns) = AddCart(customerId);

            // The update sends only the second product, now quantity 3 at 180, with the third
            // add-on, and a new TotalAmount of 500.
            int result = _repository.DAL_UpdateCart(new DAL_UpdateCartReq
            {
                CartId = (int)cartId, CustomerId = customerId, OrgId = 1, TotalAmount = 500,
                CartItems = new List<DAL_UpdateCartItemReq>
                {
                    new DAL_UpdateCartItemReq
                    {
                        ProductId = (int)second.Id, Quantity = 3, UnitPrice = 60, TotalPrice = 180,
                        AddOnItems = new List<DAL_CartAddOnItemReq> { new DAL_CartAddOnItemReq { AddOnItemId = addOns[2].Id, Quantity = 3, UnitPrice = 35, TotalPrice = 105 } }
                    }
                }
            });

            Assert.Equal(1, result);
            var cart = _repository.GetCart(cartId);
            Assert.Equal(500m, cart.TotalAmount);
            var item = Assert.Single(cart.CartItems);
            Assert.Equal(((int)second.Id, 3, 180m), (item.ProductId, item.Quantity, item.TotalPrice));
            // The second product's line keeps its two earlier add-ons and gains the third, so
            // three names come back, sorted so the check doesn't depend on order.
            Assert.Equal(new[] { addOns[0].Name, addOns[1].Name, addOns[2].Name }, item.AddOnItems.Select(a => a.CartAddOnItemName).OrderBy(n => n));
            using (var context = new velrotodbEntities())
            {
                // Read straight from the table so that any row of the dropped first product left
                // behind, active or not, fails the test.
                var firstItems = context.tbl_FN_CartItem.Where(i => i.ProductId == first.Id).Select(i => i.Id).ToList();
                Assert.Empty(firstItems);
            }
        }

        [Fact]
        public void DAL_UpdateCart_of_an_unknown_cart_creates_it()
        {
            int customerId = Seed.Customer().Id;
            var product = Seed.Product(90);

            // CartId -1 matches no cart, and the update makes a new cart for the customer instead
            // of failing.
            int result = _repository.DAL_UpdateCart(new DAL_UpdateCartReq
            {
                CartId = -1, CustomerId = customerId, OrgId = 1, TotalAmount = 90,
                CartItems = new List<DAL_UpdateCartItemReq> { new DAL_UpdateCartItemReq { ProductId = (int)product.Id, Quantity = 1, UnitPrice = 90, TotalPrice = 90 } }
            });

            Assert.Equal(1, result);
            long cartId;
            using (var context = new velrotodbEntities())
            {
                // Single expects the fresh customer to have exactly one cart, the one the update
                // made.
                cartId = context.tbl_FN_Cart.Single(c => c.CustomerId == customerId).Id;
            }
            Assert.Equal((int)product.Id, Assert.Single(_repository.GetCart(cartId).CartItems).ProductId);
        }
    }
}
