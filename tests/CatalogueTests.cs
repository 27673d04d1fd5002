/*
 * xUnit tests of DataRepository's customer, outlet, category, product, pricing, order type and
 * charge calls, run against the database. Private helpers seed an outlet with its city, state and
 * address, a category of that outlet and the shared charge rows, and each test then compares the
 * repository's answers field by field. Several reads are expected to give null, not an empty list,
 * when nothing matches. The pricing test is async because DAL_CalculateOrderPrice returns a task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LorbeBex.DAL;
using Xunit;

namespace LorbeBex.DAL.Tests
{
    public class CatalogueTests
    {
        private readonly DataRepository _repository = new DataRepository();

        [Fact]
        public void Login_creates_a_customer_once_and_then_changes_the_names_given()
        {
            // Builds the mobile number from a Seed number with a leading 7, so the first Login is
            // expected to create the customer.
            var mobileNo = "7" + Seed.Unique();
            long id = _repository.Login(new DAL_LoginReq { MobileNo = mobileNo, FirstName = "Ravi", LastName = "Kumar" });
            // The second sign-in gives only FirstName; the test expects the same id back, the new
            // first name and the earlier LastName kept.
            long again = _repository.Login(new DAL_LoginReq { MobileNo = mobileNo, FirstName = "Ravi K" });

            Assert.Equal(id, again);
            var customer = _repository.GetCustomer(id);
            Assert.Equal(("Ravi K", "Kumar", mobileNo), (customer.FirstName, customer.LastName, customer.MobileNo));
            using (var context = new velrotodbEntities())
            {
                var row = context.tbl_FN_Customer.Single(c => c.Id == id);
                // OrgId and IsActive are not in GetCustomer's profile, so the row is read directly
                // to check that Login set them to 1 and true.
                Assert.Equal((1, true), (row.OrgId, row.IsActive));
            }
        }

        [Fact]
        public void GetCustomer_returns_the_profile_or_null_for_an_unknown_id()
        {
            var customer = Seed.Customer();

            var profile = _repository.GetCustomer(customer.Id);

            // The test expects Seed.Customer to name the customer Asha Rao.
            Assert.Equal((customer.Id, "Asha", "Rao", customer.MobileNo), (profile.UserId, profile.FirstName, profile.LastName, profile.MobileNo));
            Assert.Null(_repository.GetCustomer(-1));
        }

        [Fact]
        public void DAL_UpdateProfile_changes_the_names_given_or_answers_minus_5_for_an_unknown_user()
        {
            var customer = Seed.Customer();

            // Only LastName is sent; FirstName must stay Asha, so a field left null is not written
            // over.
            long id = _repository.DAL_UpdateProfile(new DAL_AddProfileReq { UserId = customer.Id, LastName = "Iyer" });

            Assert.Equal(customer.Id, id);
            var profile = _repository.GetCustomer(customer.Id);
            Assert.Equal(("Asha", "Iyer"), (profile.FirstName, profile.LastName));
            // -5 is the answer for a user id with no customer row.
            Assert.Equal(-5, _repository.DAL_UpdateProfile(new DAL_AddProfileReq { UserId = -1, FirstName = "X" }));
        }

        /// <summary>
        /// Seeds a city, state and address, then an outlet open from midnight to 23:59:59, so it
        /// counts as open at nearly any time the test runs.
        /// </summary>
        private static tbl_FN_Outlet Outlet(int orgId, bool isActive = true)
        {
            var city = Seed.Add(new tbl_FN_City { Name = "Bengaluru" });
            var state = Seed.Add(new tbl_FN_State { Name = "Karnataka" });
            var address = Seed.Add(new tbl_FN_Address
            {
                Address1 = "12 MG Road", Address2 = "Block B", Landmark = "Near Park", CityId = city.Id, StateId = state.Id, PostalCode = "560001", IsDefault = true
            });
            return Seed.Add(new tbl_FN_Outlet
            {
                OrgId = orgId, Name = "Indiranagar", Location = "100 Feet Road", ContactNo = "080123", AddressId = address.Id, IsDefault = true,
                OpeningTime = TimeSpan.Zero, ClosingTime = new TimeSpan(23, 59, 59), IsActive = isActive
            });
        }

        /// <summary>
        /// Seeds one category of the outlet with fixed names, image b.png, height 40, width 60 and
        /// priority 2, active unless told otherwise.
        /// </summary>
        private static tbl_FN_Category Category(int outletId, bool isActive = true) => Seed.Add(new tbl_FN_Category
        {
            OutletId = outletId, Name = "Breakfast", DisplayName = "Morning", CategoryImage = "b.png", ImgHeight = 40, ImgWidth = 60, Priority = 2, IsActive = isActive
        });

        [Fact]
        public void GetBranches_lists_the_active_outlets_of_the_organisation_with_the_address_text()
        {
            int orgId = Seed.Unique();
            var outlet = Outlet(orgId);
            // A second, inactive outlet of the same organisation, which GetBranches must leave out
            // for Assert.Single to pass.
            Outlet(orgId, isActive: false);

            var branch = Assert.Single(_repository.GetBranches(orgId));

            Assert.Equal((outlet.Id, "Indiranagar", "080123", true), (branch.BranchId, branch.BranchName, branch.ContactNo, branch.IsDefault));
            // The branch address joins Address1, Address2, Landmark, city name and postal code
            // with a comma and space; the state is not in it.
            Assert.Equal("12 MG Road, Block B, Near Park, Bengaluru, 560001", branch.Address);
        }

        [Fact]
        public void GetCategories_lists_the_outlet_categories_or_null_when_it_has_none()
        {
            var outlet = Outlet(Seed.Unique());
            var category = Category(outlet.Id);

            var listed = Assert.Single(_repository.GetCategories(outlet.Id));

            Assert.Equal((category.Id, "Breakfast", "b.png", 40, 60, 2), (listed.Id, listed.CategoryName, listed.ImageURL, listed.Height, listed.Width, listed.Priority));
            // A fresh outlet with no categories gives null, not an empty list.
            Assert.Null(_repository.GetCategories(Outlet(Seed.Unique()).Id));
        }

        [Fact]
        public void GetHomeScreenDetails_gives_a_row_per_active_category_with_the_outlet_address_or_null()
        {
            var outlet = Outlet(Seed.Unique());
            var category = Category(outlet.Id);
            // An inactive category of the same outlet, which the home screen rows must leave out.
            Category(outlet.Id, isActive: false);

            var row = Assert.Single(_repository.GetHomeScreenDetails(outlet.Id));

            Assert.Equal((category.Id, "Breakfast", "Morning"), (row.CategoryId, row.CategoryName, row.ShortName));
            // Here Address joins only Address1 and Address2 with a space, and the address seeded
            // with IsDefault true shows as Default.
            Assert.Equal(("12 MG Road Block B", "Bengaluru", "Karnataka", "560001", "Default"), (row.Address, row.City, row.State, row.Pincode, row.AddressType));
            // BranchAddress comes from the outlet's Location, and IsOpen is true since the seeded
            // hours span nearly the whole day.
            Assert.Equal((outlet.Id, "100 Feet Road", "080123", true), (row.BranchId, row.BranchAddress, row.BranchContact, row.IsOpen));
            Assert.Null(_repository.GetHomeScreenDetails(-1));
        }

        [Fact]
        public void GetProducts_and_GetProductById_give_active_products_with_their_image()
        {
            // A Seed number serves as the category id, and of the two products made in it only the
            // active one is expected back.
            long categoryId = Seed.Unique();
            var product = Seed.Product(120, categoryId);
            var inactive = Seed.Product(80, categoryId, isActive: false);
            foreach (var p in new[] { product, inactive })
            {
                // Both products get an image, so the inactive one can be left out only for its
                // flag, not for a missing image.
                Seed.Add(new tbl_FN_ProductImages { ProductId = p.Id, Image1 = "dosa.png", Height = 30, Width = 50 });
            }

            var listed = Assert.Single(_repository.GetProducts(categoryId));
            var one = _repository.GetProductById(product.Id);

            foreach (var p in new[] { listed, one })
            {
                // GetProducts and GetProductById must give the same fields; DisplayPrice is the
                // product's price of 120.
                Assert.Equal((product.Id, product.Name, 120m, "dosa.png", 30, 50, true), (p.ProductId, p.ProductName, p.DisplayPrice, p.ProductImage, p.Height, p.Width, p.IsVeg));
            }
            // An inactive product gives null, just like an id with no row.
            Assert.Null(_repository.GetProductById(inactive.Id));
            Assert.Null(_repository.GetProductById(-1));
        }

        /// <summary>
        /// The active charges are the same for every caller, so they are put in once.
        /// </summary>
        private static void Charges()
        {
            // Writes SGST and CGST at 2.5 percent, Packing 10 and an inactive Delivery 50, but
            // only into an empty table; if any charge row is there already, nothing is added and
            // the tests read the rows they find.
            using (var context = new velrotodbEntities())
            {
                if (context.tbl_FN_Charges.Any())
                {
                    return;
                }
                context.tbl_FN_Charges.Add(new tbl_FN_Charges { ChargeName = "SGST", ChargeValue = 2.5m, IsActive = true });
                context.tbl_FN_Charges.Add(new tbl_FN_Charges { ChargeName = "CGST", ChargeValue = 2.5m, IsActive = true });
                context.tbl_FN_Charges.Add(new tbl_FN_Charges { ChargeName = "Packing", ChargeValue = 10m, IsActive = true });
                context.tbl_FN_Charges.Add(new tbl_FN_Charges { ChargeName = "Delivery", ChargeValue = 50m, IsActive = false });
                context.SaveChanges();
            }
        }

        [Fact]
        public async Task DAL_CalculateOrderPrice_adds_products_addons_gst_percentages_and_flat_charges()
        {
            Charges();
            var product = Seed.Product(100);
            var addOn = Seed.AddOn(20);
            // One line: the product at 100, quantity 2, with one add-on at 20.
            var line = new DAL_OPProduct { ProductId = (int)product.Id, Quantity = 2, Addons = new List<DAL_OPAddons> { new DAL_OPAddons { AddOnItemId = addOn.Id } } };

            var price = await _repository.DAL_CalculateOrderPrice(new DAL_OrderPriceReq { Products = new List<DAL_OPProduct> { line } });

            // Worked: product 100 x 2 = 200 plus add-on 20 x 2 = 40 gives 240; SGST and CGST are
            // each 2.5% of 240 = 6, so GST is 12; Packing, the only active flat charge, adds 10;
            // 240 + 12 + 10 = 262, with the inactive Delivery left out.
            Assert.Equal((240m, 6m, 6m, 12m, 10m, 262m), (price.TotalProductPrice, price.SGST, price.CGST, price.TotalGST, price.TotalCharge, price.TotalOrderPrice));
            // An unknown add-on id must throw; ThrowsAsync passes only for exactly
            // System.Exception, not a subclass.
            line.Addons[0].AddOnItemId = -1;
            await Assert.ThrowsAsync<Exception>(() => _repository.DAL_CalculateOrderPrice(new DAL_OrderPriceReq { Products = new List<DAL_OPProduct> { line } }));
            // The add-on id is still -1, so this call has both the product and the add-on unknown.
            line.ProductId = -1;
            await Assert.ThrowsAsync<Exception>(() => _repository.DAL_CalculateOrderPrice(new DAL_OrderPriceReq { Products = new List<DAL_OPProduct> { line } }));
        }

        [Fact]
        public void GetOrderType_lists_active_types_for_an_active_customer_only()
        {
            // Order types are seeded per test, so the list may hold types of other tests and the
            // checks look for these ids rather than count.
            var active = Seed.Add(new tbl_FN_OrderType { Type = "Dine in", IsActive = true });
            var inactive = Seed.Add(new tbl_FN_OrderType { Type = "Drive through", IsActive = false });

            var types = _repository.GetOrderType(Seed.Customer().Id);

            Assert.Contains(types, t => t.TypeId == active.Id && t.OrderType == "Dine in");
            Assert.DoesNotContain(types, t => t.TypeId == inactive.Id);
            // An inactive customer and an id with no row both give null, not an empty list.
            Assert.Null(_repository.GetOrderType(Seed.Customer(isActive: false).Id));
            Assert.Null(_repository.GetOrderType(-1));
        }

        [Fact]
        public void GetCharges_lists_the_active_charges_for_a_known_customer()
        {
            Charges();

            var charges = _repository.GetCharges(Seed.Customer().Id);

            // Checked by name and value, since the table may hold charges other than those seeded
            // here; the inactive Delivery must not appear.
            Assert.Contains(charges, c => c.ChargeName == "SGST" && c.ChargeValue == 2.5m);
            Assert.DoesNotContain(charges, c => c.ChargeName == "Delivery");
            // An unknown customer id gives null.
            Assert.Null(_repository.GetCharges(-1));
        }
    }
}
