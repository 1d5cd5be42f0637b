using System.Linq;
using System;
using System.Data;
using Model.Common;
using System.Data.SqlClient;

namespace Model.Catalog
{
    /// <summary>
    /// Class contains methods to get Data from ECommerce database about Order
    /// </summary>
    public class Order
    {
        #region Public Methods 

        /// <summary>
        /// Method that return all Locations
        /// </summary>
        /// <returns>DataTable</returns>
        public static DataTable GetAllLocations()
        {
            try
            {
                return DataAccess.GetData(null, null, "GetAllLocations");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Method that returns Location have Locationid
        /// </summary>
        /// <param name="LocationId">LocationId</param>
        /// <returns>DataTable</returns>
        public static DataTable GetLocationByLocationId(string LocationId)
        {
            try
            {
                string[] ParamName = new string[] { "@LocationId" };
                object[] ParamValue = new object[] { LocationId };

                return DataAccess.GetData(ParamName, ParamValue, "GetLocationByLocationId");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Method that return all Messages
        /// </summary>
        /// <returns>DataTable</returns>
        public static DataTable GetAllMessages()
        {
            try
            {
                return DataAccess.GetData(null, null, "GetAllMessages");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Method that returns Message have Messageid
        /// </summary>
        /// <param name="MessageId">MessageId</param>
        /// <returns>DataTable</returns>
        public static DataTable GetMessageByMessageId(string MessageId)
        {
            try
            {
                string[] ParamName = new string[] { "@MessageId" };
                object[] ParamValue = new object[] { MessageId };

                return DataAccess.GetData(ParamName, ParamValue, "GetMessageByMessageId");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Method that returns Messages have Categoryid
        /// </summary>
        /// <param name="CategoryId">CategoryId</param>
        /// <returns>DataTable</returns>
        public static DataTable GetMessagesByCategoryId(string CategoryId)
        {
            try
            {
                string[] ParamName = new string[] { "@CategoryId" };
                object[] ParamValue = new object[] { CategoryId };

                // The procedure name has no "By", unlike the method. It has to match the database
                // name exactly as written.
                return DataAccess.GetData(ParamName, ParamValue, "GetMessagesCategoryId");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Method that add new Order to Database 
        /// </summary>
        /// <param name="Username">UserName</param>
        /// <param name="Time">Time</param>
        /// <param name="Name">Name</param>
        /// <param name="Address">Address</param>
        /// <param name="LocationId">LocationId</param>
        /// <param name="Email">Email</param>
        /// <param name="Sex">Sex</param>
        /// <param name="Phone">Phone</param>
        /// <param name="MessageContent">MessageContent</param>
        /// <param name="CardNumber">CardNumber</param>
        /// <returns>Int</returns>
        public static int AddNewOrder(string Username, string Time, string Name, string Address, string LocationId, string Email, string Sex, string Phone, string MessageContent, string CardNumber)
        {           
            // The two arrays pair by position. Entry 3 of the names, "@Address", takes entry 3 of
            // the values, Address. A new field goes at the same index in both; each holds ten
            // entries now.
            string[] ParamName = new string[] { "@Username", "@Time", "@Name", "@Address", "@LocationId", "@Email", "@Sex", "@Phone", "@MessageContent", "@CardNumber" };
            object[] ParamValue = new object[] { Username, Time, Name, Address, LocationId, Email, Sex, Phone, MessageContent, CardNumber };

            try
            {
                // This returns the row count the procedure reports, not the new order's id. It is
                // 0 when DataAccess swallows a failure, and -1 if the procedure sets NOCOUNT on.
                return DataAccess.InsertUpdate(ParamName, ParamValue, "InsertNewOrder");
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        /// <summary>
        /// Method that add new OrderDetail to database
        /// </summary>
        /// <param name="OrderId">OrderId</param>
        /// <param name="ProductId">ProductId</param>
        /// <param name="Quantity">Quantity</param>
        /// <param name="Price">Price</param>
        /// <returns>Int</returns>
        public static int AddNewAOrderDetail(int OrderId, string ProductId, int Quantity, decimal Price)
        {
            // "@price" is kept in lower case as written. It must match the procedure's parameter
            // name.
            string[] ParamName = new string[] { "@OrderId", "@ProductId", "@Quantity", "@price" };
            object[] ParamValue = new object[] { OrderId, ProductId, Quantity, Price };

            try
            {
                // A result of 0 cannot be told apart from a failed insert, because DataAccess maps
                // errors to 0.
                return DataAccess.InsertUpdate(ParamName, ParamValue, "InsertOrderDetails");
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        /// <summary>
        /// Method release orderid of current user
        /// </summary>
        /// <param name="Username">UserName</param>
        /// <returns>DataTable</returns>
        public static DataTable GetOrderIdLastestByUserName(string Username)
        {
            try
            {
                string[] ParamName = new string[] { "@Username" };
                object[] ParamValue = new object[] { Username };
                // AddNewAOrderDetail needs an int order id, which AddNewOrder does not return.
                // This lookup by user name is the query in this class that yields an order id.
                return DataAccess.GetData(ParamName, ParamValue, "GetOrderIdLastestByUserName");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        #endregion
    }

    /// <summary>
    /// This class is empty. It shares its name with Model.Admin.Customer.Customer, so files that
    /// import both namespaces must qualify it.
    /// </summary>
    public class Customer
    {
    }
}
