/*
 * Reads and writes the data behind a food-ordering service: customers, outlets, categories,
 * products, order pricing, orders, carts, QR codes and admin statistics. Most methods open their
 * own velrotodbEntities context, run LINQ queries or change tracked entities, and dispose the
 * context before returning. The rest run stored procedures through plain ADO.NET: the procedure's
 * rows are loaded into a DataTable, then copied onto objects by matching column names to property
 * names with reflection. Many methods tag their log lines with a random ten-character reference
 * and log their payloads as XML text. Failures are reported in different ways: null, negative
 * codes, Status fields, empty lists or rethrown exceptions.
 */
using LorbeBex.DAL.Models;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace LorbeBex.DAL
{
    /// <summary>
    /// Public methods keep no state between calls; each one creates and disposes its own context or
    /// connection. The only shared members are the static logger and the process-wide Random
    /// instance.
    /// </summary>
    public class DataRepository
    {
        //------------------------------------------------- Common Stored Procedure Calls --------------------------------------------//


        public string logRefNo = "";

        /// <summary>
        /// Runs a stored procedure and returns the first column of the first row as a long. The
        /// procedure must return at least one row; an empty result makes dt.Rows[0] throw. A DBNull
        /// in that cell makes Convert.ToInt64 throw InvalidCastException.
        /// </summary>
        private static long GetData(string SPName, List<SqlParameter> SpParameters)
        {
            DataTable dt = new DataTable();
            // The connection string named SoHoConn must exist in the application config, or the
            // indexer returns null and the .ConnectionString access throws.
            using (SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["SoHoConn"].ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand(SPName, conn))
                {
                    // With CommandType.StoredProcedure, SPName is read as a procedure name and the
                    // parameters are bound by their names, such as "@flag".
                    cmd.CommandType = CommandType.StoredProcedure;

                    if (SpParameters != null)
                    {

                        foreach (var param in SpParameters)
                        {
                            cmd.Parameters.Add(param);
                        }

                    }
                    // The connection is opened only after all parameters are attached. It is
                    // closed when the using block ends, because DataTable.Load reads the whole
                    // result before the reader is disposed.
                    conn.Open();
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        // DataTable.Load builds the columns from the reader's schema and copies
                        // every row, so the table stays usable after the connection is closed.
                        dt.Load(reader);
                    }
                }
            }
            // Only cell [0][0] is read. For example, a procedure returning a single row with value
            // 42 in its first column yields 42L, and any further columns or rows are ignored.
            return Convert.ToInt64(dt.Rows[0][0]);
        }

        /// <summary>
        /// Maps every DataTable row to a new T by copying each column into the public property of
        /// the same name. Names must match exactly, because List.Contains uses ordinal string
        /// equality, so a column "userid" does not fill a property "UserId". Columns with no
        /// matching property are skipped.
        /// </summary>
        private static List<T> FectList<T>(DataTable dt) where T : class
        {
            var columnNames = dt.Columns.Cast<DataColumn>()
                                .Select(c => c.ColumnName)
                                .ToList();

            // GetProperties returns the public instance properties, including read-only ones. A
            // read-only property that matches a column would make SetValue throw, so every mapped
            // property needs a setter.
            var properties = typeof(T).GetProperties();

            return dt.AsEnumerable().Select(row =>
            {
                // Activator.CreateInstance<T> needs a public parameterless constructor on T.
                // Properties with no matching column, or whose cell is DBNull, keep the values the
                // constructor gave them.
                var obj = Activator.CreateInstance<T>();
                foreach (var prop in properties)
                {
                    // DataRow returns DBNull.Value, not null, for SQL NULL. The DBNull test is
                    // what keeps NULL cells from being assigned, so a nullable property stays at
                    // its default.
                    if (columnNames.Contains(prop.Name) && row[prop.Name] != null && row[prop.Name] != DBNull.Value)
                    {
                        // The raw cell value is assigned with no conversion. The property type
                        // must accept the column's CLR type, so a bigint column can fill a long
                        // but not an int; a mismatch makes SetValue throw ArgumentException.
                        prop.SetValue(obj, row[prop.Name]);
                    }
                }
                return obj;
            }).ToList();
        }

        /// <summary>
        /// Same call pattern as GetData, but it returns the first cell as a string and copes with
        /// an empty result by returning null.
        /// </summary>
        private static string GetStringData(string SPName, List<SqlParameter> SpParameters)
        {
            DataTable dt = new DataTable();
            using (SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["SoHoConn"].ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand(SPName, conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    if (SpParameters != null)
                    {

                        foreach (var param in SpParameters)
                        {
                            cmd.Parameters.Add(param);
                        }

                    }
                    conn.Open();
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        dt.Load(reader);
                    }
                }
            }

            // An empty result returns null. A row whose first cell is SQL NULL returns an empty
            // string instead, because Convert.ToString turns DBNull.Value into "". Callers
            // therefore see two different values for "no row" and "NULL value".
            if (dt.Rows.Count > 0)
            {
                return Convert.ToString(dt.Rows[0][0]);
            }

            return null;
        }

        /// <summary>
        /// Public entry for the stored-procedure calls. It runs SPName on the SoHoConn connection
        /// and maps every returned row to T through the DataTable overload. SaveOrder uses it to
        /// call the order procedure.
        /// </summary>
        public static List<T> FectList<T>(string SPName, List<SqlParameter> SpParameters) where T : class
        {
            DataTable dt = new DataTable();
            // The catch rethrows with a bare throw, so connection and procedure errors reach the
            // caller unchanged and keep their original stack trace.
            try
            {
                using (SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["SoHoConn"].ConnectionString))
                {
                    using (SqlCommand cmd = new SqlCommand(SPName, conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        if (SpParameters != null)
                        {

                            foreach (var param in SpParameters)
                            {
                                cmd.Parameters.Add(param);
                            }

                        }
                        conn.Open();
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            dt.Load(reader);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            // Overload resolution picks the private DataTable overload here. Mapping happens after
            // the connection has been disposed, and it works from the in-memory table.
            return FectList<T>(dt);
        }

        /// <summary>
        /// The logger is named after the class. It is shared by all instances and used by every
        /// method that logs.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(DataRepository).Name);

        /// <summary>
        /// Runs a stored procedure and maps only its first row to T. Null means the procedure
        /// returned no rows.
        /// </summary>
        public static T FectSingleRecord<T>(string SPName, List<SqlParameter> SpParameters) where T : class
        {
            DataTable dt = new DataTable();
            // This overload reads the BakeryAppConn connection string, not SoHoConn, so the
            // procedure is run against whatever database that entry names.
            using (SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["BakeryAppConn"].ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand(SPName, conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    if (SpParameters != null)
                    {

                        foreach (var param in SpParameters)
                        {
                            cmd.Parameters.Add(param);
                        }

                    }
                    conn.Open();
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        dt.Load(reader);
                    }
                }
            }
            return FectSingleRecord<T>(dt);
        }


        /// <summary>
        /// Same property-by-column mapping as the list version, applied to one row only.
        /// </summary>
        private static T FectSingleRecord<T>(DataTable dt) where T : class
        {
            // Returning null here lets callers tell "no row" apart from a row whose columns were
            // all NULL, which would give a default-filled object.
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            var columnNames = dt.Columns.Cast<DataColumn>()
                                .Select(c => c.ColumnName)
                                .ToList();

            var properties = typeof(T).GetProperties();
            // Any rows after the first are ignored. If the procedure returns several rows in no
            // set order, the row that is mapped is not fixed.
            var row = dt.Rows[0]; // Get first row only
            var obj = Activator.CreateInstance<T>();

            foreach (var prop in properties)
            {
                if (columnNames.Contains(prop.Name) && row[prop.Name] != null && row[prop.Name] != DBNull.Value)
                {
                    prop.SetValue(obj, row[prop.Name]);
                }
            }

            return obj;
        }


        //------------------------------------------------- Common Stored Procedure Calls --------------------------------------------//

        private static readonly Random _random = Random.Shared;

        /// <summary>
        /// Builds a string of the given length from 62 characters: ten digits plus lower- and
        /// upper-case letters. Each call site in this class passes 10 and uses the result only as
        /// the reference tag in its log lines. A length of 0 gives an empty string; a negative
        /// length makes the StringBuilder constructor throw ArgumentOutOfRangeException.
        /// </summary>
        public static string RandomString(int length)
        {
            // Sixty-two symbols; Next(chars.Length) draws an index from 0 to 61.
            const string chars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
            var result = new StringBuilder(length);

            for (int i = 0; i < length; i++)
            {
                // Random.Shared is one process-wide instance that concurrent calls can use without
                // locking. Tags made this way can repeat, so they group log lines rather than
                // acting as keys.
                result.Append(chars[_random.Next(chars.Length)]);
            }

            return result.ToString();
        }

        /// <summary>
        /// Serializes any object to an XML string for logging. On failure it logs at Info level and
        /// returns an empty string, so logging never stops the caller. A null argument fails at
        /// GetType, is caught, and gives "". Types XmlSerializer cannot handle also give "".
        /// </summary>
        public string ParseObject_XmlString(object obj)
        {
            string xmlString = "";
            try
            {
                // The serializer is built from the runtime type, not the declared type. Passing a
                // long therefore produces XML for a long, and passing an entity produces XML for
                // that entity's class.
                XmlSerializer ser = new XmlSerializer(obj.GetType());

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    ser.Serialize(memoryStream, obj);
                    // Serialize leaves the stream at its end, so it is rewound before reading;
                    // otherwise ReadToEnd would return an empty string.
                    memoryStream.Position = 0;
                    xmlString = new StreamReader(memoryStream).ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                // The exception is passed as the second argument, so log4net records its message
                // and stack under the "ParseObject_XmlString" text.
                Log.Info("ParseObject_XmlString : Exception - ", ex);
            }
            return xmlString;
        }

        /// <summary>
        /// Finds a customer by mobile number or creates one, and returns the customer's Id. For an
        /// existing customer, a first or last name is overwritten only when the request carries a
        /// non-blank value that differs from the stored one. For example, a request with FirstName
        /// "A" and a blank LastName changes only FirstName.
        /// </summary>
        public long Login(DAL_LoginReq dAL_LoginReq)
        {

            // This local hides the instance field of the same name, so every Login call logs under
            // its own tag.
            string logRefNo = RandomString(10);
            using (velrotodbEntities context = new velrotodbEntities())
            {

                // The match is on MobileNo alone; IsActive is not checked here. A customer marked
                // inactive is still found, and its Id is returned.
                var res = context.tbl_FN_Customer.FirstOrDefault(c => c.MobileNo == dAL_LoginReq.MobileNo);
                Log.Info("Login_DAL Layer : Request (" + logRefNo + ") : " + ParseObject_XmlString(dAL_LoginReq.MobileNo));


                if (res != null)
                {
                    bool updateNeeded = false;

                    // IsNullOrWhiteSpace keeps a request with an empty or space-only name from
                    // blanking a stored name.
                    if (!string.IsNullOrWhiteSpace(dAL_LoginReq.FirstName) && res.FirstName != dAL_LoginReq.FirstName)
                    {
                        res.FirstName = dAL_LoginReq.FirstName;
                        updateNeeded = true;
                    }
                    Log.Info("Login_DAL : Request (" + logRefNo + ") : " + ParseObject_XmlString(res));

                    if (!string.IsNullOrWhiteSpace(dAL_LoginReq.LastName) && res.LastName != dAL_LoginReq.LastName)
                    {
                        res.LastName = dAL_LoginReq.LastName;
                        updateNeeded = true;
                    }
                    Log.Info("Login_DAL : Request (" + logRefNo + ") : " + ParseObject_XmlString(res));

                    // SaveChanges runs only when a name actually changed. Modified fields are
                    // stamped only then, so a repeat login with the same data leaves the row
                    // untouched.
                    if (updateNeeded)
                    {
                        res.ModifiedBy = "Web_API";
                        res.ModifiedOn = DateTime.Now;
                        context.SaveChanges();
                    }

                    return res.Id;
                }


                // A new customer is always placed in OrgId 1 and marked active. The names are
                // stored as given, so they may be null or blank here, unlike the update path.
                tbl_FN_Customer CustomerData = new tbl_FN_Customer
                {
                    OrgId = 1,
                    MobileNo = dAL_LoginReq.MobileNo,
                    FirstName = dAL_LoginReq.FirstName,
                    LastName = dAL_LoginReq.LastName,
                    IsActive = true,
                    CreatedOn = DateTime.Now,
                    CreatedBy = "Web_API",
                };

                context.tbl_FN_Customer.Add(CustomerData);

                // After SaveChanges the context writes the database-generated key back into
                // CustomerData.Id, which is what the method returns.
                context.SaveChanges();
                Log.Info("Login_DAL : Request (" + logRefNo + ") : " + ParseObject_XmlString(CustomerData.Id));

                return CustomerData.Id;

            }
        }

        /// <summary>
        /// Returns the customer's Id, names and mobile number, or null when no row has that Id.
        /// Failures are printed to the console and then rethrown.
        /// </summary>
        public DAL_Customer GetCustomer(long UserId)
        {
            string logRefNo = RandomString(10);
            try
            {
                using (velrotodbEntities context = new velrotodbEntities())
                {
                    Log.Info("GetCustomer_DAL : Request (" + logRefNo + ") : " + ParseObject_XmlString(UserId));

                    // The Select projection runs in SQL, so only the four mapped columns are
                    // fetched, not the whole customer entity.
                    var res = context.tbl_FN_Customer
                                     .Where(c => c.Id == UserId)
                                     .Select(c => new DAL_Customer
                                     {
                                         UserId = c.Id,
                                         FirstName = c.FirstName,
                                         LastName = c.LastName,
                                         MobileNo = c.MobileNo
                                     })
                                     .FirstOrDefault();

                    Log.Info("GetCustomer_DAL : Request (" + logRefNo + ") : " + ParseObject_XmlString(res));
                    if (res == null)
                    {
                        return null;
                    }
                    return res;
                }
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack; the console line is the only extra
                // handling.
                Console.WriteLine("Error in GetCustomer: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Updates a customer's first and last name with the same non-blank-and-different rule as
        /// Login. It returns the customer Id, or -5 when no customer has req.UserId.
        /// </summary>
        public long DAL_UpdateProfile(DAL_AddProfileReq dAL_AddProfileReq)
        {
            string logRefNo = RandomString(10);

            using (velrotodbEntities context = new velrotodbEntities())
            {
                var customer = context.tbl_FN_Customer.FirstOrDefault(c => c.Id == dAL_AddProfileReq.UserId);
                // This log line runs before the null check. A missing customer serializes as ""
                // (ParseObject_XmlString catches the null), so nothing is thrown here.
                Log.Info("DAL_UpdateProfile : Request (" + logRefNo + ") : " + ParseObject_XmlString(customer));
                if (customer == null)
                {
                    // -5 is the only failure code this method returns; callers must test for it,
                    // because a valid Id is positive under the usual identity column.
                    return -5;
                }

                bool updateNeeded = false;

                if (!string.IsNullOrWhiteSpace(dAL_AddProfileReq.FirstName) && customer.FirstName != dAL_AddProfileReq.FirstName)
                {
                    customer.FirstName = dAL_AddProfileReq.FirstName;
                    updateNeeded = true;
                }
                Log.Info("DAL_UpdateProfile : Request (" + logRefNo + ") : " + ParseObject_XmlString(customer));
                if (!string.IsNullOrWhiteSpace(dAL_AddProfileReq.LastName) && customer.LastName != dAL_AddProfileReq.LastName)
                {
                    customer.LastName = dAL_AddProfileReq.LastName;
                    updateNeeded = true;
                }
                Log.Info("DAL_UpdateProfile : Request (" + logRefNo + ") : " + ParseObject_XmlString(customer));

                if (updateNeeded)
                {
                    customer.ModifiedBy = "Web_API";
                    customer.ModifiedOn = DateTime.Now;
                    context.SaveChanges();
                }

                // The Id is returned whether or not anything changed, so a successful call does
                // not show whether the row was saved.
                return customer.Id;
            }
        }

        /// <summary>
        /// Lists the active outlets of an organisation, together with a one-line address built from
        /// the address and city rows.
        /// </summary>
        public List<DAL_GetBranchesResp> GetBranches(int OrgId)
        {
            string logRefNo = RandomString(10);
            using (velrotodbEntities context = new velrotodbEntities())
            {
                Log.Info("DAL_GetBranchesResp : Request (" + logRefNo + ") : " + ParseObject_XmlString(OrgId));

                // Both joins are inner joins. An outlet whose AddressId has no address row, or
                // whose address has no matching city row, is left out of the result entirely
                // rather than returned with an empty address. The Address text is five parts
                // joined by ", " in the order Address1, Address2, Landmark, city name, PostalCode.
                // BranchEmail and Website are always empty here, and IsOpen is always false.
                var res = context.tbl_FN_Outlet
                           .Where(outlet => outlet.OrgId == OrgId && outlet.IsActive == true)
                           .Join(context.tbl_FN_Address,
                                 outlet => outlet.AddressId,
                                 address => address.Id,
                                 (outlet, address) => new { outlet, address })
                           .Join(context.tbl_FN_City,
                                 combined => combined.address.CityId,
                                 city => city.Id,
                                 (combined, city) => new DAL_GetBranchesResp
                                 {
                                     BranchId = combined.outlet.Id,
                                     BranchName = combined.outlet.Name,
                                     ContactNo = combined.outlet.ContactNo,
                                     IsDefault = combined.outlet.IsDefault ?? false,
                                     Address = combined.address.Address1 + ", " + combined.address.Address2 + ", " + combined.address.Landmark + ", "+ city.Name + ", " + combined.address.PostalCode,
                                     BranchEmail = "",
                                     Website = "",
                                     IsOpen = false
                                 })
                           .ToList();

                Log.Info("DAL_GetBranchesResp : Request (" + logRefNo + ") : " + ParseObject_XmlString(res));
                return res;
            }
        }

        /// <summary>
        /// Returns the categories of an outlet, or null when the outlet has none. Because of the
        /// Any check, this method never returns an empty list. Unlike GetHomeScreenDetails, it does
        /// not filter on IsActive.
        /// </summary>
        public List<DAL_GetCategoriesResp> GetCategories(int OutletId)
        {
            string logRefNo = RandomString(10);
            using (velrotodbEntities context = new velrotodbEntities())
            {
                Log.Info("GetCategories : Request (" + logRefNo + ") : " + ParseObject_XmlString(OutletId));

                // This is an extra round trip ahead of the main query; its only effect is turning
                // "no categories" into null.
                if (!context.tbl_FN_Category.Any(c => c.OutletId == OutletId))
                {
                    return null;
                }

                Log.Info("GetCategories : Request (" + logRefNo + ") : " + ParseObject_XmlString(OutletId));


                // ShortName is filled from Name, not from DisplayName. Null image sizes and
                // priority become 0, so callers always receive numbers.
                var res = context.tbl_FN_Category
                                 .Where(c => c.OutletId == OutletId)
                                 .Select(c => new DAL_GetCategoriesResp
                                 {
                                     CategoryName = c.Name,
                                     ShortName = c.Name,
                                     Id = c.Id,
                                     ImageURL = c.CategoryImage,
                                     Height = c.ImgHeight ?? 0,
                                     Width = c.ImgWidth ?? 0,
                                     Priority = c.Priority ?? 0
                                 })
                                 .ToList();

                Log.Info("GetCategories : Request (" + logRefNo + ") : " + ParseObject_XmlString(res));
                return res;
            }
        }

        /// <summary>
        /// Builds one entry per active category of an outlet, and repeats the outlet's branch and
        /// address details in every entry. It returns null when the outlet does not exist, and an
        /// empty list when the outlet has no active categories.
        /// </summary>
        public List<DAL_HomeScreenDetailsResp> GetHomeScreenDetails(long OutletId)
        {
            string logRefNo = RandomString(10);
            using (velrotodbEntities context = new velrotodbEntities())
            {
                var outlet = context.tbl_FN_Outlet.Where(o => o.Id == OutletId).FirstOrDefault();
                if (outlet == null)
                {
                    return null;
                }

                // The address may be missing. Every address field below is read with
                // null-propagation, so a missing address gives 0 or null rather than an exception.
                var address = context.tbl_FN_Address.Where(a => a.Id == outlet.AddressId).FirstOrDefault();

                // ToList runs the category query once, before the loop, so the loop does not query
                // the database for each category.
                var categories = context.tbl_FN_Category
                                        .Where(c => c.OutletId == outlet.Id && c.IsActive)
                                        .ToList();

                var res = new List<DAL_HomeScreenDetailsResp>();

                // The loop body uses the same outlet and address for every category; only the
                // first six fields change from one entry to the next.
                foreach (var category in categories)
                {
                    // With no address, Address becomes " ", because null + " " + null concatenates
                    // to a single space. LocalityId copies CityId, and Locality and LandMark both
                    // copy Landmark. IsOpen compares the server's local time of day against the
                    // opening and closing times, inclusive at both ends: with 09:00–22:00, 21:30
                    // is open. It can be true only when OpeningTime is not later than ClosingTime,
                    // so an 18:00–02:00 span is never reported as open. City and State come from
                    // the address's navigation properties.
                    var details = new DAL_HomeScreenDetailsResp
                    {
                        CategoryId = category.Id,
                        CategoryName = category.Name,
                        ShortName = category.DisplayName,
                        ImageURL = category.CategoryImage,
                        Width = category.ImgWidth.GetValueOrDefault(),
                        Height = category.ImgHeight.GetValueOrDefault(),
                        AddressId = address?.Id ?? 0,
                        Address = address?.Address1 + " " + address?.Address2,
                        LocalityId = address?.CityId ?? 0,
                        Locality = address?.Landmark,
                        LandMark = address?.Landmark,
                        CityId = address?.CityId ?? 0,
                        City = address != null ? address.tbl_FN_City?.Name : null,
                        StateId = address?.StateId ?? 0,
                        State = address != null ? address.tbl_FN_State?.Name : null,
                        PincodeId = 0,
                        Pincode = address?.PostalCode,
                        AddressType = (address != null && address.IsDefault.GetValueOrDefault()) ? "Default" : "Other",
                        BranchId = outlet.Id,
                        BranchName = outlet.Name,
                        BranchAddress = outlet.Location,
                        BranchContact = outlet.ContactNo,
                        BranchEmail = "",
                        Website = "",
                        IsOpen = outlet.OpeningTime.HasValue && outlet.ClosingTime.HasValue
                                 && DateTime.Now.TimeOfDay >= outlet.OpeningTime.Value
                                 && DateTime.Now.TimeOfDay <= outlet.ClosingTime.Value
                    };

                    res.Add(details);
                }

                // The list is built fully in memory before the context is disposed, so callers
                // never touch the context.
                return res;
            }
        }


        /// <summary>
        /// Lists the active products of a category, each joined with its image row.
        /// </summary>
        public List<DAL_ProductResp> GetProducts(long CategoryId)
        {
            string logRefNo = RandomString(10);
            using (velrotodbEntities context = new velrotodbEntities())
            {
                Log.Info("GetProducts : Request (" + logRefNo + ") : " + ParseObject_XmlString(CategoryId));

                // This is an inner join to tbl_FN_ProductImages. A product with no image row is
                // left out, and a product with two image rows appears twice. DisplayPrice and
                // ActualPrice both carry P.Price.
                var query = context.tbl_FN_Products
                                   .Where(P => P.CategoryId == CategoryId && P.IsActive == true)
                                   .Join(context.tbl_FN_ProductImages,
                                         P => P.Id,
                                         PI => PI.ProductId,
                                         (P, PI) => new DAL_ProductResp
                                         {
                                             ProductId = P.Id,
                                             ProductName = P.Name,
                                             ProductImage = PI.Image1,
                                             DisplayDesc = P.Description,
                                             DisplayName = P.DisplayName,
                                             DisplayPrice = P.Price,
                                             ActualPrice = P.Price,
                                             Height = PI.Height ?? 0,
                                             Width = PI.Width ?? 0,
                                             IsCustomizable = P.IsCustomizable,
                                             IsVeg = P.IsVeg
                                         });


                Log.Info("GetProducts : Request (" + logRefNo + ") : " + ParseObject_XmlString(query));
                // The query is deferred until this call. ToList must run inside the using block,
                // because the context is disposed when the method returns.
                return query.ToList();
            }
        }

        /// <summary>
        /// Returns one active product with its image data, or null when the product is missing,
        /// inactive, or has no image row.
        /// </summary>
        public DAL_ProductResp GetProductById(long productId)
        {
            string logRefNo = RandomString(10);
            using (velrotodbEntities context = new velrotodbEntities())
            {
                Log.Info($"GetProductById : Request ({logRefNo}) : ProductId = {productId}");

                var query = context.tbl_FN_Products
                    .Where(P => P.Id == productId && P.IsActive == true)
                    .Join(context.tbl_FN_ProductImages,
                          P => P.Id,
                          PI => PI.ProductId,
                          (P, PI) => new DAL_ProductResp
                          {
                              ProductId = P.Id,
                              ProductName = P.Name,
                              ProductImage = PI.Image1,
                              DisplayDesc = P.Description,
                              DisplayName = P.DisplayName,
                              DisplayPrice = P.Price,
                              ActualPrice = P.Price,
                              Height = PI.Height ?? 0,
                              Width = PI.Width ?? 0,
                              IsCustomizable = P.IsCustomizable,
                              IsVeg = P.IsVeg
                          });

                // With several image rows, FirstOrDefault takes one of them without any ordering,
                // so which image is returned is not fixed.
                var result = query.FirstOrDefault();

                Log.Info("GetProductById : Response (" + logRefNo + ") : " + ParseObject_XmlString(result));
                return result;
            }
        }

        /// <summary>
        /// Works out an order's totals from catalogue prices, ignoring any prices sent by the
        /// client. Worked example: one product at 100 with quantity 2 and one add-on at 20 gives
        /// 200 + 40 = 240. Active SGST and CGST rows at 9 each add 21.6 apiece. A flat active
        /// charge of 10 then makes TotalOrderPrice 240 + 43.2 + 10 = 293.2.
        /// </summary>
        public async Task<DAL_OrderPriceResp> DAL_CalculateOrderPrice(DAL_OrderPriceReq req)
        {
            string logRefNo = RandomString(10);
            using (velrotodbEntities dbContext = new velrotodbEntities())
            {
                DAL_OrderPriceResp response = new DAL_OrderPriceResp();
                Log.Info("DAL_CalculateOrderPrice : Request (" + logRefNo + ") : " + ParseObject_XmlString(req.UserId));

                try
                {
                    decimal totalProductPrice = 0;
                    decimal totalGst = 0;
                    decimal totalCharges = 0;

                    // Each product, and each of its add-ons, costs one awaited database lookup, so
                    // an order with n products and m add-ons makes n + m queries. req.Products
                    // must not be null.
                    foreach (DAL_OPProduct productReq in req.Products)
                    {
                        var product = await dbContext.tbl_FN_Products
                            .Where(p => p.Id == productReq.ProductId)
                            .FirstOrDefaultAsync();

                        if (product == null)
                        {
                            // An unknown product id stops the whole calculation. The outer catch
                            // rewraps this exception, so callers see "Error calculating order
                            // price: Product with ID … not found."
                            throw new Exception($"Product with ID {productReq.ProductId} not found.");
                        }

                        // Quantity multiplies the catalogue price; a quantity of 0 adds nothing.
                        decimal productPrice = product.Price * productReq.Quantity;
                        totalProductPrice += productPrice;

                        Log.Info("DAL_CalculateOrderPrice : Product (" + logRefNo + ") : " + ParseObject_XmlString(productPrice));

                        if (productReq.Addons != null)
                        {
                            foreach (DAL_OPAddons addonReq in productReq.Addons)
                            {
                                var addon = await dbContext.tbl_FN_AddOnItem
                                    .Where(a => a.Id == addonReq.AddOnItemId)
                                    .FirstOrDefaultAsync();

                                if (addon == null)
                                {
                                    throw new Exception($"Addon with ID {addonReq.AddOnItemId} not found.");
                                }

                                // The add-on price is multiplied by the product's Quantity, not by
                                // the add-on's own quantity, and it is added into
                                // totalProductPrice. GST is therefore charged on add-ons too.
                                decimal addonPrice = addon.Price * productReq.Quantity;
                                totalProductPrice += addonPrice;
                            }
                        }

                        Log.Info("DAL_CalculateOrderPrice : Updated Total (" + logRefNo + ") : " + ParseObject_XmlString(totalProductPrice));
                    }

                    // Every active charge row applies to every order; none is filtered by outlet
                    // or order type.
                    var charges = await dbContext.tbl_FN_Charges
                        .Where(c => c.IsActive)
                        .ToListAsync();

                    decimal sgst = 0;
                    decimal cgst = 0;

                    foreach (var charge in charges)
                    {
                        // The name must equal "SGST" or "CGST" exactly. GST rows are read as a
                        // percentage of the product total, and each assignment overwrites the last
                        // one, so with two active SGST rows only the later row counts.
                        if (charge.ChargeName == "SGST" || charge.ChargeName == "CGST")
                        {
                            decimal percentage = charge.ChargeValue.GetValueOrDefault(); // assuming % stored directly
                            decimal gstAmount = (totalProductPrice * percentage) / 100;

                            if (charge.ChargeName == "SGST")
                                sgst = gstAmount;
                            else if (charge.ChargeName == "CGST")
                                cgst = gstAmount;

                            // do not add to totalCharges
                        }
                        else
                        {
                            // Any other charge is added as a flat amount, whatever the order size;
                            // a null ChargeValue adds 0.
                            totalCharges += charge.ChargeValue.GetValueOrDefault();
                        }
                    }

                    Log.Info("DAL_CalculateOrderPrice : Total Charges (" + logRefNo + ") : " + ParseObject_XmlString(totalCharges));

                    totalGst = sgst + cgst;


                    response.SGST = sgst;
                    response.CGST = cgst;
                    response.TotalProductPrice = totalProductPrice;
                    response.TotalGST = totalGst;
                    response.TotalCharge = totalCharges;
                    // The order total is the product and add-on total, plus GST, plus the flat
                    // charges.
                    response.TotalOrderPrice = totalProductPrice + totalGst + totalCharges;

                    Log.Info("DAL_CalculateOrderPrice : Final Response (" + logRefNo + ") : " + ParseObject_XmlString(response));

                    return response;
                }
                catch (Exception ex)
                {
                    // Only the inner exception's message is carried into the new exception, so its
                    // type and stack trace do not reach the caller.
                    throw new Exception($"Error calculating order price: {ex.Message}");
                }
            }
        }
        
        
        /// <summary>
        /// Returns a customer's orders, newest first, each with its products and their add-ons. Any
        /// failure yields an empty Orders list, so a failure and a customer with no orders look the
        /// same to the caller.
        /// </summary>
        public DAL_GetOrderRespInfo DAL_GetOrder(long UserId)
        {
            DAL_GetOrderRespInfo jsonResponse = new DAL_GetOrderRespInfo();
            try
            {
                using (var context = new velrotodbEntities())
                {
                    // The payment reference and the amount each come from the first payment row of
                    // the order, with no ordering. An order with several payments shows one of
                    // them, and an order with none gets the default value. Add-ons are matched on
                    // both OrderId and OrderProductId.
                    var res = context.tbl_FN_Order
                                .Where(o => o.CustomerId == UserId)
                                .OrderByDescending(o => o.OrderDate)
                                .Select(o => new Order
                                {
                                    OrderId = o.Id,
                                    PayReferenceNo = context.tbl_FN_OrderPayment
                                                          .Where(p => p.OrderId == o.Id)
                                                          .Select(p => p.RefNo)
                                                          .FirstOrDefault(),
                                    OrderStatus = o.Status,
                                    OrderedDate = o.OrderDate,
                                    OrderPrice = context.tbl_FN_OrderPayment
                                                      .Where(p => p.OrderId == o.Id)
                                                      .Select(p => p.TransAmount)
                                                      .FirstOrDefault(),
                                    OrderProducts = o.tbl_FN_OrderProducts
                                        .Select(p => new GetOrderProduct
                                        {
                                            ProductId = p.ProductId,
                                            ProductName = p.tbl_FN_Products.Name,
                                            ProductPrice = p.ProductPrice,
                                            Quantity = p.Quantity,
                                            IsVeg = p.tbl_FN_Products.IsVeg,
                                            GetProductAddOns = p.tbl_FN_OrderAddons
                                                .Where(a => a.OrderId == o.Id && a.OrderProductId == p.Id)
                                                .Select(a => new GetProductAddOn
                                                {
                                                    AddOnItem = a.AddOnItemId,
                                                    AddOnItemName = a.tbl_FN_AddOnItem.Name
                                                }).ToList()
                                        }).ToList()
                                })
                                .ToList();

                    jsonResponse.Orders = res;
                }

            }
            catch (Exception ex)
            {
                // The message goes only to the console; nothing is written to the log4net logger
                // here.
                Console.WriteLine(ex.Message);
                jsonResponse = new DAL_GetOrderRespInfo() { Orders = new List<Order>() }; // Return empty object properly initialized
            }

            return jsonResponse;
        }

        /// <summary>
        /// Sends each request row to the prc_FN_AddOrderDetails procedure, and collects every row
        /// that the procedure returns, in input order. The flag chooses which parameters are sent:
        /// 1 for the order header, 2 for an order product, 3 for an add-on. Any other flag sends no
        /// parameters at all.
        /// </summary>
        public List<DAL_OrderRespInfo> SaveOrder(List<DAL_OrderReqInfo> dAL_OrderReqInfo)
        {
            var response = new List<DAL_OrderRespInfo>();
            try
            {
                // Each row is a separate procedure call on its own connection, and no transaction
                // is opened here. An exception stops the loop, and the rows already collected are
                // not returned.
                foreach (var order in dAL_OrderReqInfo)
                {
                    List<SqlParameter> spParameters = new List<SqlParameter>();

                    var flag = order.flag;
                    // The header call sends no @OrderId, while flags 2 and 3 do, so product and
                    // add-on rows need an OrderId that the caller already has. The parameter named
                    // @BranchId carries order.OutletId.
                    if (flag == 1)
                    {
                        // INSERT ORDER MAIN
                        spParameters.Add(new SqlParameter("@flag", SqlDbType.Int) { Value = flag });
                        spParameters.Add(new SqlParameter("@UserId", SqlDbType.BigInt) { Value = order.UserId });
                        spParameters.Add(new SqlParameter("@BranchId", SqlDbType.Int) { Value = order.OutletId });
                        spParameters.Add(new SqlParameter("@OrderTypeId", SqlDbType.Int) { Value = order.OrderTypeId });
                        spParameters.Add(new SqlParameter("@CGST", SqlDbType.Decimal) { Value = order.CGST });
                        spParameters.Add(new SqlParameter("@SGST", SqlDbType.Decimal) { Value = order.SGST });
                        spParameters.Add(new SqlParameter("@IGST", SqlDbType.Decimal) { Value = order.IGST });
                        spParameters.Add(new SqlParameter("@GST", SqlDbType.Decimal) { Value = order.GST });
                        spParameters.Add(new SqlParameter("@HandlingFee", SqlDbType.Decimal) { Value = order.HandlingFee });
                        spParameters.Add(new SqlParameter("@Price", SqlDbType.Decimal) { Value = order.ProductsPrice });
                        spParameters.Add(new SqlParameter("@OrderPrice", SqlDbType.Decimal) { Value = order.OrderPrice });
                        spParameters.Add(new SqlParameter("@TableNo", SqlDbType.Int) { Value = order.TableNo });
                        spParameters.Add(new SqlParameter("@TipAmount", SqlDbType.Decimal) { Value = order.TipAmount });
                        spParameters.Add(new SqlParameter("@ProductId", SqlDbType.BigInt) { Value = order.ProductId });
                        spParameters.Add(new SqlParameter("@Quantity", SqlDbType.Int) { Value = order.Quantity });
                        spParameters.Add(new SqlParameter("@ProductPrice", SqlDbType.Decimal) { Value = order.ProductPrice });
                        spParameters.Add(new SqlParameter("@AddOnItemId", SqlDbType.BigInt) { Value = order.AddOnItemId });
                    }
                    // Product rows send the order, product, quantity and unit price. The totals
                    // are not resent.
                    if (flag == 2)
                    {
                        // INSERT ORDER PRODUCTS

                        spParameters.Add(new SqlParameter("@flag", SqlDbType.Int) { Value = flag });
                        spParameters.Add(new SqlParameter("@UserId", SqlDbType.BigInt) { Value = order.UserId });
                        spParameters.Add(new SqlParameter("@OrderId", SqlDbType.BigInt) { Value = order.OrderId });
                        spParameters.Add(new SqlParameter("@ProductId", SqlDbType.BigInt) { Value = order.ProductId });
                        spParameters.Add(new SqlParameter("@Quantity", SqlDbType.Int) { Value = order.Quantity });
                        spParameters.Add(new SqlParameter("@ProductPrice", SqlDbType.Decimal) { Value = order.ProductPrice });
                    }
                    // Add-on rows send the add-on item and the product it belongs to, but no
                    // quantity or price.
                    if (flag == 3)
                    {
                        // INSERT ORDER ADDONS
                        spParameters.Add(new SqlParameter("@flag", SqlDbType.Int) { Value = flag });
                        spParameters.Add(new SqlParameter("@UserId", SqlDbType.BigInt) { Value = order.UserId });
                        spParameters.Add(new SqlParameter("@OrderId", SqlDbType.BigInt) { Value = order.OrderId });
                        spParameters.Add(new SqlParameter("@AddOnItemId", SqlDbType.BigInt) { Value = order.AddOnItemId });
                        spParameters.Add(new SqlParameter("@ProductId", SqlDbType.BigInt) { Value = order.ProductId });
                    }

                    // The parameter list is built fresh for each row, so no SqlParameter is
                    // attached to more than one command.
                    var spResponse = FectList<DAL_OrderRespInfo>("[prc_FN_AddOrderDetails]", spParameters);

                    response.AddRange(spResponse);
                }
            }
            catch (Exception ex)
            {
                // throw ex rethrows the same exception object, but the stack trace now starts at
                // this line.
                throw ex;
            }
            return response;
        }

        /// <summary>
        /// Returns the active order types, or null when the user is missing or inactive. Any
        /// exception gives an empty list, so null and an empty list mean different things to the
        /// caller.
        /// </summary>
        public List<DAL_GetOrderTypeResp> GetOrderType(long UserId)
        {
            string logRefNo = RandomString(10);
            try
            {
                using (velrotodbEntities context = new velrotodbEntities())
                {
                    Log.Info("GetOrderType : Request (" + logRefNo + ") : " + ParseObject_XmlString(UserId));

                    // Any translates to an EXISTS query, so the customer row itself is not loaded.
                    bool userExists = context.tbl_FN_Customer.Any(c => c.Id == UserId && c.IsActive);

                    Log.Info("GetOrderType : Request (" + logRefNo + ") : " + ParseObject_XmlString(userExists));
                    if (!userExists)
                    {
                        return null;
                    }

                    var orderTypes = context.tbl_FN_OrderType
                        .Where(o => o.IsActive)
                        .Select(o => new DAL_GetOrderTypeResp
                        {
                            OrderType = o.Type,
                            TypeId = o.Id
                        })
                        .ToList();
                    Log.Info("GetOrderType : Request (" + logRefNo + ") : " + ParseObject_XmlString(orderTypes));

                    return orderTypes;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // An error is reported only on the console; the caller receives an ordinary empty
                // list.
                return new List<DAL_GetOrderTypeResp>();
            }
        }

        /// <summary>
        /// Returns every active charge with a null value read as 0, or null for a missing or
        /// inactive user. Unlike GetOrderType, exceptions here reach the caller.
        /// </summary>
        public List<DAL_GetChargesResp> GetCharges(long UserId)
        {
            string logRefNo = RandomString(10);
            using (velrotodbEntities context = new velrotodbEntities())
            {
                Log.Info("GetCharges : Request (" + logRefNo + ") : " + ParseObject_XmlString(UserId));

                bool userExists = context.tbl_FN_Customer.Any(c => c.Id == UserId && c.IsActive);
                Log.Info("GetCharges : Request (" + logRefNo + ") : " + ParseObject_XmlString(userExists));

                if (!userExists)
                {
                    return null;
                }

                // These are the same charge rows that DAL_CalculateOrderPrice applies, so this
                // list shows what pricing will use.
                var charges = context.tbl_FN_Charges
                    .Where(o => o.IsActive) 
                    .Select(o => new DAL_GetChargesResp
                    {
                        ChargeName = o.ChargeName,
                        ChargeValue = o.ChargeValue ?? 0
                    })
                    .ToList();

                Log.Info("GetCharges : Request (" + logRefNo + ") : " + ParseObject_XmlString(charges));

                return charges;
            }
        }

        /// <summary>
        /// Returns all orders placed today, newest first, with customer name, table number,
        /// products and priced add-ons. The Admin argument is not read by the query.
        /// </summary>
        public DAL_GetOrderRespInfo DAL_GetTodayOrders(long Admin)
        {
            DAL_GetOrderRespInfo jsonResponse = new DAL_GetOrderRespInfo();
            try
            {
                using (var context = new velrotodbEntities())
                {
                    // The day runs from UTC midnight to the next UTC midnight, half-open. This can
                    // differ from the local-time DateTime.Today used by getDashboard and
                    // GetOrdersSummary.
                    var today = DateTime.UtcNow.Date;
                    var tomorrow = today.AddDays(1);

                    // CustomerName joins FirstName and LastName with no separator between them. A
                    // null TableNo becomes 0. Add-ons come through an inner join to
                    // tbl_FN_AddOnItem, so an order add-on whose item row is missing is dropped
                    // from the list.
                    var res = context.tbl_FN_Order
                                .Where(o => o.OrderDate >= today && o.OrderDate < tomorrow)
                                .OrderByDescending(o => o.OrderDate)
                                .Select(o => new Order
                                {
                                    OrderId = o.Id,
                                    PayReferenceNo = context.tbl_FN_OrderPayment
                                                          .Where(p => p.OrderId == o.Id)
                                                          .Select(p => p.RefNo)
                                                          .FirstOrDefault(),
                                    CustomerName = context.tbl_FN_Customer
                                                          .Where(c => c.Id == o.CustomerId)
                                                          .Select(c => c.FirstName + c.LastName)
                                                          .FirstOrDefault(),
                                    TableNo = o.TableNo ?? 0,
                                    OrderStatus = o.Status,
                                    OrderedDate = o.OrderDate,
                                    OrderPrice = context.tbl_FN_OrderPayment
                                                      .Where(p => p.OrderId == o.Id)
                                                      .Select(p => p.TransAmount)
                                                      .FirstOrDefault(),
                                    OrderProducts = context.tbl_FN_OrderProducts
                                        .Where(p => p.OrderId == o.Id)
                                        .Select(p => new GetOrderProduct
                                        {
                                            ProductId = p.ProductId,
                                            ProductName = p.tbl_FN_Products.Name,
                                            ProductPrice = p.ProductPrice,
                                            Quantity = p.Quantity,
                                            IsVeg = p.tbl_FN_Products.IsVeg,
                                            GetProductAddOns = (from a in context.tbl_FN_OrderAddons
                                                                join addOn in context.tbl_FN_AddOnItem
                                                                    on a.AddOnItemId equals addOn.Id
                                                                where a.OrderProductId == p.Id
                                                                      && a.OrderId == o.Id
                                                                select new GetProductAddOn
                                                                {
                                                                    AddOnItem = a.AddOnItemId,
                                                                    AddOnItemName = addOn.Name,
                                                                    IsVeg = addOn.IsVeg,
                                                                    Price = addOn.Price
                                                                }).ToList()
                                        }).ToList()
                                })
                                .ToList();

                    jsonResponse.Orders = res;
                }
            }
            catch (Exception ex)
            {
                // As in DAL_GetOrder, a failure becomes an empty Orders list, and the message goes
                // only to the console.
                Console.WriteLine(ex.Message);
                jsonResponse = new DAL_GetOrderRespInfo() { Orders = new List<Order>() }; // Return empty object properly initialized
            }

            return jsonResponse;
        }

        /// <summary>
        /// Returns the Id of the active admin whose MobileNo and Password both equal the given
        /// values, or -1 when none matches.
        /// </summary>
        public int AdminLogin(string UserName, string Password)
        {
            using (velrotodbEntities context = new velrotodbEntities())
            {
                // Both values are compared inside the SQL query, using the column collation's
                // equality rules.
                var admin = context.tbl_FN_AdminLogin.FirstOrDefault(a => a.MobileNo == UserName && a.Password == Password && a.IsActive);
                if (admin != null)
                {
                    return admin.Id;
                }
                return -1;
            }
        }

        /// <summary>
        /// Sets an order's status text. It returns -1 for an unknown admin, -2 for an unknown
        /// order, and 1 on success.
        /// </summary>
        public int UpdateOrderStatus(int AdminId, int OrderId, string OrderStatus)
        {
            using (velrotodbEntities context = new velrotodbEntities())
            {

                // Only the admin's existence is checked; IsActive is not read here.
                if(!context.tbl_FN_AdminLogin.Any(a => a.Id == AdminId))
                {
                    return -1;
                }
                var ExistOrder = context.tbl_FN_Order.FirstOrDefault(o => o.Id == OrderId);

                if (ExistOrder == null)
                {
                    return -2;
                }

                // Any string is stored. The statistics methods count only the exact values
                // "NewOrder", "Preparing", "Completed" and "Cancelled", so other spellings drop
                // out of those counts.
                ExistOrder.Status = OrderStatus;
                ExistOrder.ModifiedBy = AdminId.ToString();
                ExistOrder.ModifiedOn = DateTime.Now;

                context.SaveChanges();

                return 1;
            }
        }


        /// <summary>
        /// Counts orders and sums completed revenue for today, this week and this month, or returns
        /// null for an unknown admin. Each of the nine figures is a separate query, so together
        /// with the admin check the method makes ten round trips.
        /// </summary>
        public DAL_GetDashboard getDashboard(int AdminId)
        {
            
            using (velrotodbEntities context = new velrotodbEntities())
            {
                if (!context.tbl_FN_AdminLogin.Any(a => a.Id == AdminId))
                {
                    return null;
                }

                DateTime today = DateTime.Today;
                // DayOfWeek counts Sunday as 0, so weeks start on Sunday. On a Wednesday (3),
                // weekStart is three days earlier; on a Sunday, it is today.
                DateTime weekStart = today.AddDays(-(int)today.DayOfWeek);
                DateTime monthStart = new DateTime(today.Year, today.Month, 1);

                // The windows have no upper bound, so an order dated later than today is counted
                // as well. Revenue joins each order to its payment rows, and an order with two
                // payments contributes both. Sum is taken over decimal? so an empty set gives
                // null, which ?? turns into 0; a non-nullable Sum would throw on an empty set.
                var dashboard = new DAL_GetDashboard
                {
                    TodayOrders = context.tbl_FN_Order.Count(o => o.OrderDate >= today),
                    TodayRevenue = context.tbl_FN_Order
                        .Join(context.tbl_FN_OrderPayment, o => o.Id, p => p.OrderId, (o, p) => new { o, p })
                        .Where(x => x.o.OrderDate >= today && x.o.Status == "Completed")
                        .Sum(x => (decimal?)x.p.TransAmount) ?? 0,
                    TodayCancelled = context.tbl_FN_Order.Count(o => o.OrderDate >= today && o.Status == "Cancelled"),

                    WeeklyOrders = context.tbl_FN_Order.Count(o => o.OrderDate >= weekStart),
                    WeeklyRevenue = context.tbl_FN_Order
                        .Join(context.tbl_FN_OrderPayment, o => o.Id, p => p.OrderId, (o, p) => new { o, p })
                        .Where(x => x.o.OrderDate >= weekStart && x.o.Status == "Completed")
                        .Sum(x => (decimal?)x.p.TransAmount) ?? 0,
                    WeeklyCancelled = context.tbl_FN_Order.Count(o => o.OrderDate >= weekStart && o.Status == "Cancelled"),

                    MonthlyOrders = context.tbl_FN_Order.Count(o => o.OrderDate >= monthStart),
                    MonthlyRevenue = context.tbl_FN_Order
                        .Join(context.tbl_FN_OrderPayment, o => o.Id, p => p.OrderId, (o, p) => new { o, p })
                        .Where(x => x.o.OrderDate >= monthStart && x.o.Status == "Completed")
                        .Sum(x => (decimal?)x.p.TransAmount) ?? 0,
                    MonthlyCancelled = context.tbl_FN_Order.Count(o => o.OrderDate >= monthStart && o.Status == "Cancelled"),
                };
                return dashboard;
            }
        }



        /// <summary>
        /// Counts today's orders by status, and completed and cancelled orders for this week and
        /// this month, or returns null for an unknown admin. The windows match getDashboard: local
        /// midnight, a Sunday week start, and the first of the month.
        /// </summary>
        public DAL_GetOrdersSummaryResp GetOrdersSummary(int AdminId)
        {
            using (velrotodbEntities context = new velrotodbEntities())
            {

                if (!context.tbl_FN_AdminLogin.Any(a => a.Id == AdminId))
                {
                    return null;
                }

                DateTime today = DateTime.Today;
                DateTime weekStart = today.AddDays(-(int)today.DayOfWeek);
                DateTime monthStart = new DateTime(today.Year, today.Month, 1);

                // Each count is its own query, making eight round trips after the admin check. On
                // the first of a month, the monthly and today windows are identical.
                var summary = new DAL_GetOrdersSummaryResp
                {
                    NewOrder = context.tbl_FN_Order.Count(o => o.OrderDate >= today && o.Status == "NewOrder"),
                    Preparing = context.tbl_FN_Order.Count(o => o.OrderDate >= today && o.Status == "Preparing"),
                    TodayCancelled = context.tbl_FN_Order.Count(o => o.OrderDate >= today && o.Status == "Cancelled"),
                    TodayCompleted = context.tbl_FN_Order.Count(o => o.OrderDate >= today && o.Status == "Completed"),

                    WeeklyCompleted = context.tbl_FN_Order.Count(o => o.OrderDate >= weekStart && o.Status == "Completed"),
                    WeeklyCancelled = context.tbl_FN_Order.Count(o => o.OrderDate >= weekStart && o.Status == "Cancelled"),
                    MonthlyCompleted = context.tbl_FN_Order.Count(o => o.OrderDate >= monthStart && o.Status == "Completed"),
                    MonthlyCancelled = context.tbl_FN_Order.Count(o => o.OrderDate >= monthStart && o.Status == "Cancelled")
                };

                return summary;
            }
        }

        /// <summary>
        /// Reports completed orders of TypeId 1 over the current month and the four before it, with
        /// revenue for each month, or returns null for an unknown admin. TotalTakeaways and
        /// TotalOnline are always 0.
        /// </summary>
        public DAL_GetRevenueResp GetRevenue(int AdminId)
        {
            using (velrotodbEntities context = new velrotodbEntities())
            {
                if (!context.tbl_FN_AdminLogin.Any(a => a.Id == AdminId))
                {
                    return null;
                }

                var today = DateTime.UtcNow;

                // In June, for example, fourMonthsAgo is 1 February and endOfCurrentMonth is 1
                // July, so the window covers February to June: five calendar months. The month
                // boundaries are taken from UTC now.
                var fourMonthsAgo = new DateTime(today.Year, today.Month, 1)
                                         .AddMonths(-4); // Start of the month

                var endOfCurrentMonth = new DateTime(today.Year, today.Month, 1)
                                            .AddMonths(1); // End of current month (exclusive)

                // ToList brings the matching orders into memory, so the grouping and formatting
                // below run in .NET rather than in SQL.
                var totalDineInCompletedOrders = context.tbl_FN_Order
                    .Where(o => o.OrderDate >= fourMonthsAgo && o.OrderDate < endOfCurrentMonth && o.TypeId == 1 && o.Status == "Completed")
                    .ToList();

                var totalDineIn = totalDineInCompletedOrders.Count;

                // Only months that have at least one order appear in the list, newest first. Each
                // month's revenue is the sum of every payment row of every order in it. The month
                // name follows the current culture, so "MMMM yyyy" gives localized month names.
                var monthWiseRevenue = totalDineInCompletedOrders
                   .GroupBy(o => new { o.OrderDate.Year, o.OrderDate.Month })
                   .OrderByDescending(g => g.Key.Year).ThenByDescending(g => g.Key.Month)
                   .Select(g => new Month
                   {
                       MonthName = new DateTime(g.Key.Year, g.Key.Month, 1).ToString("MMMM yyyy"),
                       Revenue = g.Sum(o => o.tbl_FN_OrderPayment.Sum(p => p.TransAmount))
                   })
                   .ToList();

                // TotalDineIn counts orders, not revenue, across the whole five-month window.
                var response = new DAL_GetRevenueResp
                {
                    TotalDineIn = totalDineIn,
                    TotalTakeaways = 0,
                    TotalOnline = 0,
                    Months = monthWiseRevenue
                };

                return response;
            }
        }




        /// <summary>
        /// Stores a QR code record for a table number and size, and returns its new Id, or -1 for
        /// an unknown admin. The record does not store which admin created it.
        /// </summary>
        public int AddQRCode(int AdminId, int TableNo, string Size)
        {
            using (velrotodbEntities context = new velrotodbEntities())
            {
                if (!context.tbl_FN_AdminLogin.Any(a => a.Id == AdminId))
                {
                    return -1;
                }

                var qrCode = new tbl_FN_QRCode
                {
                    TableNo = TableNo,
                    Size = Size,
                    CreatedDate = DateTime.Now
                };

                context.tbl_FN_QRCode.Add(qrCode);
                context.SaveChanges();

                // qrCode.Id is filled in by SaveChanges from the database-generated key.
                return qrCode.Id;
            }
        }

        /// <summary>
        /// Returns every QR code record, not just those of this admin, or null when the admin does
        /// not exist.
        /// </summary>
        public List<DAL_GetQRCodeResp> GetQRCode(int AdminId)
        {
            using (velrotodbEntities context = new velrotodbEntities())
            {
                if (!context.tbl_FN_AdminLogin.Any(a => a.Id == AdminId))
                {
                    return null;
                }

                // No ordering is applied, so the list comes back in whatever order the database
                // returns.
                var qrCodes = context.tbl_FN_QRCode
                    .Select(qr => new DAL_GetQRCodeResp
                    {
                        TableNo= qr.TableNo,
                        Size=qr.Size,
                        CreatedDate=qr.CreatedDate
                    })
                    .ToList();

                return qrCodes;
            }
        }

        /// <summary>
        /// Creates a new cart with its items and add-ons, and reports the result in the response's
        /// Status and Message rather than by throwing. TotalAmount is stored as sent; it is not
        /// recomputed from the items.
        /// </summary>
        public DAL_CartResponse AddCart(DAL_AddCartReq req)
        {
            string logRefNo = RandomString(10);
            DAL_CartResponse response = new DAL_CartResponse();
            using (velrotodbEntities dbContext = new velrotodbEntities())
            {
                try
                {
                    Log.Info("AddCart_DAL : Request (" + logRefNo + ") : " + ParseObject_XmlString(req));

                    // Insert Cart
                    var cart = new tbl_FN_Cart
                    {
                        CustomerId = req.CustomerId,
                        OrgId = req.OrgId,
                        TotalAmount = req.TotalAmount,
                        IsCheckedOut = false,
                        CreatedBy = req.CustomerId,
                        CreatedOn = DateTime.Now,
                        IsActive = true
                    };

                    dbContext.tbl_FN_Cart.Add(cart);
                    // The cart is saved first so that its generated Id can be used as CartId for
                    // the items.
                    dbContext.SaveChanges();

                    foreach (var item in req.CartItems)
                    {
                        var cartItem = new tbl_FN_CartItem
                        {
                            CartId = cart.Id,
                            ProductId = item.ProductId,
                            Quantity = item.Quantity,
                            UnitPrice = item.UnitPrice,
                           
                            CreatedOn = DateTime.Now,
                            CreatedBy = req.CustomerId,
                            IsActive = true
                        };
                        dbContext.tbl_FN_CartItem.Add(cartItem);
                        // Each item is saved on its own so that cartItem.Id exists before its
                        // add-ons point to it. No transaction surrounds these saves, so rows
                        // written before an exception stay in the database while the response
                        // reports Status 0.
                        dbContext.SaveChanges();

                        if (item.AddOnItems != null && item.AddOnItems.Count > 0)
                        {
                       
                            foreach (var addOn in item.AddOnItems)
                            {
                                var cartAddOn = new tbl_FN_CartAddOnItem
                                {
                                    CartItemId = cartItem.Id,
                                    AddOnItemId = addOn.AddOnItemId,
                                    Quantity = addOn.Quantity,
                                    UnitPrice = addOn.UnitPrice,
                                    
                                    CreatedOn = DateTime.Now,
                                    CreatedBy = req.CustomerId,
                                    IsActive = true
                                };
                                dbContext.tbl_FN_CartAddOnItem.Add(cartAddOn);
                            }

                            // All add-ons of one item are saved in a single SaveChanges.
                            dbContext.SaveChanges();
                        }
                    }
                      
                    response.Status = 1;
                    response.CartId = cart.Id;
                    response.Message = "Cart added successfully";

                    Log.Info($"AddCart_DAL : Success ({logRefNo}) : CartId={cart.Id}");
                }
                catch (Exception ex)
                {
                    // A null CartItems list ends up here as a NullReferenceException after the
                    // cart row has been saved. The caller sees Status 0 with the exception's
                    // message.
                    Log.Error($"AddCart_DAL : Exception ({logRefNo})", ex);
                    response.Status = 0;
                    response.Message = ex.Message;
                }
            }
            return response;
        }

        /// <summary>
        /// Loads an active cart with its active items and their active add-ons. Not found and
        /// failure are both reported through Status 0 and Message instead of null.
        /// </summary>
        public DAL_GetCartResp GetCart(long cartId)
        {
            string logRefNo = RandomString(10);
            DAL_GetCartResp response = new DAL_GetCartResp();

            try
            {
                using (velrotodbEntities dbContext = new velrotodbEntities())
                {
                    Log.Info($"GetCart_DAL : Request ({logRefNo}) : CartId={cartId}");

                    var cart = dbContext.tbl_FN_Cart.FirstOrDefault(c => c.Id == cartId && c.IsActive == true);

                    // An inactive cart counts as not found.
                    if (cart == null)
                    {
                        response.Status = 0;
                        response.Message = "INVALID CART ID";
                        return response;
                    }

                    response.CartId = cart.Id;
                    response.CustomerId = cart.CustomerId;
                    response.OrgId = cart.OrgId;
                    response.TotalAmount = cart.TotalAmount;
                    response.IsCheckedOut = cart.IsCheckedOut;

                    // Items and add-ons are filtered on IsActive separately, so an active item can
                    // come back with an empty add-on list. Product and add-on names and IsVeg come
                    // from the related catalogue rows.
                    response.CartItems = dbContext.tbl_FN_CartItem
                        .Where(ci => ci.CartId == cart.Id && ci.IsActive == true)
                        .Select(ci => new GetCartItemResp
                        {
                            CartItemId = ci.Id,
                            ProductId = (int)ci.ProductId,
                            IsVeg = ci.tbl_FN_Products.IsVeg,
                            ProductName = ci.tbl_FN_Products.Name,
                            Quantity = ci.Quantity,
                            UnitPrice = ci.UnitPrice,
                            TotalPrice = ci.TotalPrice,
                            AddOnItems = dbContext.tbl_FN_CartAddOnItem
                                .Where(ai => ai.CartItemId == ci.Id && ai.IsActive == true)
                                .Select(ai => new GetCartAddOnItemResp
                                {
                                    CartAddOnItemId = ai.Id,
                                    AddOnItemId = ai.AddOnItemId,
                                    IsVeg = ai.tbl_FN_AddOnItem.IsVeg,
                                    CartAddOnItemName = ai.tbl_FN_AddOnItem.Name,
                                    Quantity = ai.Quantity,
                                    UnitPrice = ai.UnitPrice,
                                    TotalPrice = ai.TotalPrice
                                })
                                .ToList()
                        }).ToList();

                    response.Status = 1;
                    response.Message = "SUCCESS";

                    Log.Info($"GetCart_DAL : Response ({logRefNo}) : {ParseObject_XmlString(response)}");
                }
            }
            catch (Exception ex)
            {
                // The exception message is returned to the caller as Message.
                response.Status = 0;
                response.Message = ex.Message;

                Log.Error($"GetCart_DAL : Exception ({logRefNo})", ex);
            }

            return response;
        }

        /// <summary>
        /// Makes a cart's items and add-ons match the request inside one transaction. It returns 1
        /// on success and -1 on any error. If req.CartId does not name an active cart, a new cart
        /// is created instead, and its Id is not returned.
        /// </summary>
        public int DAL_UpdateCart(DAL_UpdateCartReq req)
        {
            try
            {
                using (var dbContext = new velrotodbEntities())
                {
                    // SaveChanges calls inside this block join the transaction. When an exception
                    // skips Commit, disposing the transaction rolls back every row written here,
                    // including a newly created cart.
                    using (var transaction = dbContext.Database.BeginTransaction())
                    {
                        var existingCart = dbContext.tbl_FN_Cart.FirstOrDefault(x => x.Id == req.CartId && x.IsActive == true);

                        // An inactive cart with that Id is not reused; a fresh cart row is created
                        // in its place.
                        if (existingCart == null)
                        {
                            existingCart = new tbl_FN_Cart
                            {
                                CustomerId = req.CustomerId,
                                OrgId = req.OrgId,
                                TotalAmount = req.TotalAmount,
                                IsCheckedOut = req.IsCheckedOut,
                                IsActive = true,
                                CreatedBy = req.CustomerId,
                                CreatedOn = DateTime.Now
                            };
                            dbContext.tbl_FN_Cart.Add(existingCart);
                            dbContext.SaveChanges();
                        }
                        else
                        {
                            existingCart.TotalAmount = req.TotalAmount;
                            existingCart.IsCheckedOut = req.IsCheckedOut;
                            existingCart.ModifiedBy = req.CustomerId;
                            existingCart.ModifiedOn = DateTime.Now;
                        }

                        // This loads all items of the cart, including inactive ones, so inactive
                        // items can also be removed below.
                        var existingItems = dbContext.tbl_FN_CartItem.Where(x => x.CartId == existingCart.Id).ToList();

                        foreach (var existingItem in existingItems)
                        {
                            // Items are matched to the request by ProductId. An item whose product
                            // is not in the request is deleted together with its add-ons; a null
                            // CartItems list deletes every item.
                            if (req.CartItems == null || !req.CartItems.Any(x => x.ProductId == existingItem.ProductId))
                            {
                                var existingAddOns = dbContext.tbl_FN_CartAddOnItem.Where(a => a.CartItemId == existingItem.Id).ToList();
                                dbContext.tbl_FN_CartAddOnItem.RemoveRange(existingAddOns);
                                dbContext.tbl_FN_CartItem.Remove(existingItem);
                            }
                        }

                        if (req.CartItems != null)
                        {
                            foreach (var item in req.CartItems)
                            {
                                // Each lookup queries the database. If the same ProductId appears
                                // twice in the request, the first occurrence is saved or updated,
                                // and the second one finds that row and overwrites it, so the
                                // later values win.
                                var cartItem = dbContext.tbl_FN_CartItem
                                    .FirstOrDefault(x => x.CartId == existingCart.Id && x.ProductId == item.ProductId);

                                if (cartItem == null)
                                {
                                    cartItem = new tbl_FN_CartItem
                                    {
                                        CartId = existingCart.Id,
                                        ProductId = item.ProductId,
                                        Quantity = item.Quantity,
                                        UnitPrice = item.UnitPrice,
                                        TotalPrice = item.TotalPrice,
                                        CreatedBy = req.CustomerId,
                                        CreatedOn = DateTime.Now,
                                        IsActive = true
                                    };
                                    dbContext.tbl_FN_CartItem.Add(cartItem);
                                    // A new item is saved at once so that its Id is available as
                                    // CartItemId for its add-ons.
                                    dbContext.SaveChanges();
                                }
                                else
                                {
                                    cartItem.Quantity = item.Quantity;
                                    cartItem.UnitPrice = item.UnitPrice;
                                    cartItem.TotalPrice = item.TotalPrice;
                                    cartItem.ModifiedBy = req.CustomerId;
                                    cartItem.ModifiedOn = DateTime.Now;
                                }

                                if (item.AddOnItems != null)
                                {
                                    foreach (var addOn in item.AddOnItems)
                                    {
                                        // Add-ons are matched on CartItemId and AddOnItemId and
                                        // are inserted or updated. Add-ons of an item that are
                                        // absent from the request are left as they are.
                                        var cartAddOn = dbContext.tbl_FN_CartAddOnItem
                                            .FirstOrDefault(x => x.CartItemId == cartItem.Id && x.AddOnItemId == addOn.AddOnItemId);

                                        if (cartAddOn == null)
                                        {
                                            dbContext.tbl_FN_CartAddOnItem.Add(new tbl_FN_CartAddOnItem
                                            {
                                                CartItemId = cartItem.Id,
                                                AddOnItemId = addOn.AddOnItemId,
                                                Quantity = addOn.Quantity,
                                                UnitPrice = addOn.UnitPrice,
                                                TotalPrice = addOn.TotalPrice,
                                                CreatedBy = req.CustomerId,
                                                CreatedOn = DateTime.Now,
                                                IsActive = true
                                            });
                                        }
                                        else
                                        {
                                            cartAddOn.Quantity = addOn.Quantity;
                                            cartAddOn.UnitPrice = addOn.UnitPrice;
                                            cartAddOn.TotalPrice = addOn.TotalPrice;
                                            cartAddOn.ModifiedBy = req.CustomerId;
                                            cartAddOn.ModifiedOn = DateTime.Now;
                                        }
                                    }
                                }
                            }
                        }

                        // This final save writes the deletions, the updates and any add-ons still
                        // pending. Commit then makes them permanent together with the earlier
                        // saves.
                        dbContext.SaveChanges();
                        transaction.Commit();

                        return 1;
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged, and -1 is the only signal returned to the caller; the
                // transaction is rolled back when it is disposed.
                Log.Error("DAL_UpdateCart : Exception", ex);
                return -1;
            }
        }
    }
}
