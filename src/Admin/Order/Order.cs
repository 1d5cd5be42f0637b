/*
 * Admin-side order queries that return DataTables for ListView binding. lisorder delegates to the
 * shared DataAccess.GetData helper. The remaining queries each open their own SqlConnection from
 * the conn string and run one command. Each one fills a DataTable and disposes the connection in a
 * finally block, so connection failures and procedure errors propagate to the caller. selectById,
 * searchOrderByCusName, getOrderOfCus and getProductOfOrder each call a stored procedure with a
 * single NVarChar parameter. SearhOrderByfilter runs caller-supplied text. A typical flow fetches
 * orders with one of these, then passes an OrderId to getProductOfOrder for its lines.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.UI.WebControls;

namespace Model.Admin.Order
{
    /// <summary>
    /// Summary description for Order
    /// </summary>
    public class Order
    {
        /// <summary>
        /// Initialised per instance, so creating an Order throws if this connection string name is
        /// absent from configuration.
        /// </summary>
        public string conn = ConfigurationManager.ConnectionStrings["OnlineFloralShopConnection"].ConnectionString;
        /// <summary>
        /// Only SearhOrderByfilter assigns this field; the other query methods declare a local dt
        /// that hides it.
        /// </summary>
        DataTable dt;
        public DataTable lisorder()
        {

            // Returns an empty table rather than throwing when the query fails, because GetData
            // catches all exceptions.
            return Model.Common.DataAccess.GetData(null, null, "GetAllOrders");
        }
        /// <summary>
        /// Binding happens immediately, so the ListView's templates must already be set before this
        /// call.
        /// </summary>
        public void FillListView(ListView list, DataTable dt)
        {
            list.DataSource = dt;
            list.DataBind();
        }
        public DataTable selectById(string id)
        {
            SqlConnection conn = new SqlConnection(this.conn);
            // Opened before the try block, so a failure to open propagates directly to the caller.
            conn.Open();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "selectOrder_By_OrderId";
                cmd.Parameters.Add("@OrderId", SqlDbType.NVarChar);
                cmd.Parameters["@OrderId"].Value = id;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // A local table, so calls to this method leave the dt field unchanged.
                DataTable dt = new DataTable();
                da.Fill(dt);
                return (dt);
            }
            finally
            {
                // Ensures the connection is released after Fill, whether it returns rows or
                // throws.
                if (conn != null)
                    conn.Dispose();
            }
        }
        public DataTable searchOrderByCusName(String username)
        {
            SqlConnection conn = new SqlConnection(this.conn);
            conn.Open();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "SearchOrderByCusName";
                cmd.Parameters.Add("@Name", SqlDbType.NVarChar);
                cmd.Parameters["@Name"].Value = username;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                return (dt);
            }
            finally
            {
                if (conn != null)
                    conn.Dispose();
            }
        }
        /// <summary>
        /// sql is executed as CommandType.Text, the SqlCommand default, and its result rows are
        /// stored in the dt field as well as returned.
        /// </summary>
        public DataTable SearhOrderByfilter(String sql)
        {
            SqlConnection conn = new SqlConnection(this.conn);
            dt = new DataTable();
            conn.Open();
            try
            {
                SqlCommand cmd = new SqlCommand(sql, conn);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                return (dt);
            }
            finally
            {
                if (conn != null)
                    conn.Dispose();
            }
        }
        public DataTable getOrderOfCus(string UserName)
        {
            SqlConnection conn = new SqlConnection(this.conn);
            conn.Open();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "getOrderOfCus";
                cmd.Parameters.Add("@UserName", SqlDbType.NVarChar);
                cmd.Parameters["@UserName"].Value = UserName;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                return (dt);
            }
            finally
            {
                if (conn != null)
                    conn.Dispose();
            }
        }
        /// <summary>
        /// OrderId is sent as NVarChar even though it names an order key, so the procedure handles
        /// any conversion.
        /// </summary>
        public DataTable getProductOfOrder(String OrderId)
        {
            SqlConnection conn = new SqlConnection(this.conn);
            conn.Open();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "GetProductInOrder";
                cmd.Parameters.Add("@OrderId", SqlDbType.NVarChar);
                cmd.Parameters["@OrderId"].Value = OrderId;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataTable dt = new DataTable();
                da.Fill(dt);
                return (dt);
            }
            finally
            {
                if (conn != null)
                    conn.Dispose();
            }
        }
    }
}
