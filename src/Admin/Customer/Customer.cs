/*
 * Admin-side customer queries that return DataTables for binding. lisCus goes through the shared
 * DataAccess.GetData helper. The search and update methods each open their own SqlConnection from
 * the conn string, run one command, fill a new DataTable and dispose the connection in a finally
 * block. Exceptions from those three methods reach the caller. FillListView binds any of the
 * returned tables to a ListView.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.UI.WebControls;

namespace Model.Admin.Customer
{
    /// <summary>
    /// Summary description for Customer
    /// </summary>
    public class Customer
    {
        /// <summary>
        /// Read in the field initializer, so constructing a Customer throws if no connection string
        /// of this name is configured.
        /// </summary>
        public string conn = ConfigurationManager.ConnectionStrings["OnlineFloralShopConnection"].ConnectionString;
        /// <summary>
        /// Each direct-query method assigns a fresh table here before returning it, so the field
        /// holds only the latest result.
        /// </summary>
        DataTable dt;
        public DataTable lisCus()
        {

            // Exceptions inside GetData are swallowed, so this returns an empty table on failure,
            // never null.
            return Model.Common.DataAccess.GetData(null, null, "GetAllCustomers");
        }
        /// <summary>
        /// The dt parameter hides the field of the same name; a null table binds an empty list.
        /// </summary>
        public void FillListView(ListView list, DataTable dt)
        {
            list.DataSource = dt;
            list.DataBind();
        }
        public DataTable SearchCusByName(string name)
        {
            SqlConnection conn = new SqlConnection(this.conn);
            dt = new DataTable();
            // The local conn hides the string field, and this.conn above picks the field
            // explicitly.
            conn.Open();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "searchCusByName";
                cmd.Parameters.Add("@Name", SqlDbType.NVarChar);
                cmd.Parameters["@Name"].Value = name;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // Fill opens nothing itself here because the connection is already open, and it
                // appends every row the procedure selects.
                da.Fill(dt);
                return (dt);
            }
            finally
            {
                // Runs whether Fill succeeds or throws, so the connection is closed before the
                // table is returned or the exception propagates.
                if (conn != null) conn.Dispose();
            }
        }
        public DataTable SearhCusByfilter(String sql)
        {
            SqlConnection conn = new SqlConnection(this.conn);
            dt = new DataTable();
            conn.Open();
            try
            {
                // This two-argument constructor leaves CommandType as Text, so sql is run as given
                // rather than as a procedure name.
                SqlCommand cmd = new SqlCommand(sql, conn);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                return (dt);
            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
        }
        public DataTable updateUser(string userId, bool isapproved)
        {
            SqlConnection conn = new SqlConnection(this.conn);
            dt = new DataTable();
            conn.Open();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection= conn;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "Updateuser";
                cmd.Parameters.Add("@UserId", SqlDbType.NVarChar);
                cmd.Parameters["@UserId"].Value = userId;
                cmd.Parameters.Add("@IsAproved", SqlDbType.Bit);
                cmd.Parameters["@IsAproved"].Value = isapproved;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // Fill is used instead of ExecuteNonQuery, so the result is whatever rows
                // Updateuser selects, or an empty table if it selects none.
                da.Fill(dt);
                return (dt);
            }
            finally
            {
                if (conn != null) conn.Dispose();
            }
        }
    }
}
