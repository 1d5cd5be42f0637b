/*
 * Central stored-procedure runner shared by the catalog and admin classes. GetData fills a
 * DataTable from a procedure, and InsertUpdate runs one and returns the affected-row count. Both
 * build SqlParameters by pairing paramName[i] with paramValue[i], and both open and dispose a
 * connection on each call. Both catch every exception, so GetData yields an empty table and
 * InsertUpdate yields 0 instead of throwing. GetAllCustomers and GetAllOrders are thin wrappers
 * over GetData.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace Model.Common
{
    /// <summary>
    /// Summary description for DataAccess
    /// </summary>
    public class DataAccess
    {
        /// <summary>
        /// Static, so it is read once on first use of the class; a missing entry surfaces as a
        /// TypeInitializationException.
        /// </summary>
        private static string conn = ConfigurationManager.ConnectionStrings["OnlineFloralShopConnection"].ConnectionString;
        public DataAccess() { }

        /// <summary>
        /// Method that returns all Customer
        /// </summary>
        /// <returns>DataTable</returns>
        public static DataTable GetAllCustomers()
        {
           // The same call Customer.lisCus makes, so both return identical data.
           return GetData(null, null, "GetAllCustomers");
        }

        /// <summary>
        /// method that returns all Orders
        /// </summary>
        /// <returns>DataTable</returns>
        public static DataTable GetAllOrders()
        {
            return GetData(null, null, "GetAllOrders");
        }


        /// <summary>
        /// Method that add or update information of database
        /// </summary>
        /// <param name="paramName">parameter name</param>
        /// <param name="paramValue">parameter value</param>
        /// <param name="procedureName">procedure name</param>
        /// <returns>int</returns>
        public static int InsertUpdate(string[] paramName, object[] paramValue, string procedureName)
        {
            // The outer try turns any failure, including Open or parameter building, into a return
            // of 0.
            try
            {
                SqlConnection conn = new SqlConnection(DataAccess.conn);
                conn.Open();
                try
                {
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = conn;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = procedureName;
                    // Null paramName means no parameters; otherwise paramValue must have at least
                    // as many entries, or the index throws and the catch returns 0.
                    if (paramName != null)
                    {
                        SqlParameter[] param = new SqlParameter[paramName.Length];
                        for (int i = 0; i < paramName.Length; i++)
                        {
                            // Pairs by position; for example, names {"@OrderId","@ProductId"} with
                            // values {5,"P1"} give @OrderId=5 and @ProductId=P1.
                            param[i] = new SqlParameter(paramName[i], paramValue[i]);
                        }
                        cmd.Parameters.AddRange(param);
                    }
                    // Rows affected by the procedure; it is -1 when the procedure sets NOCOUNT ON,
                    // and 0 here can also mean a failure.
                    return cmd.ExecuteNonQuery();
                }
                finally
                {
                    if (conn != null)
                        conn.Dispose();
                }

            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Method that get information of database
        /// </summary>
        /// <param name="paramName">parameter name</param>
        /// <param name="paramValue">parameter value</param>
        /// <param name="procedureName">procedure name</param>
        /// <returns>DataTable</returns>
        public static DataTable GetData(string[] paramName, object[] paramValue, string procedureName)
        {
            // Created before the try so the catch can return it instead of null.
            DataTable dt = new DataTable();
            try
            {
                SqlConnection conn = new SqlConnection(DataAccess.conn);
                conn.Open();
                try
                {
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = conn;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = procedureName;
                    // The same positional pairing rule as InsertUpdate applies, with a length
                    // mismatch caught below.
                    if (paramName != null)
                    {
                        SqlParameter[] param = new SqlParameter[paramName.Length];
                        for (int i = 0; i < paramName.Length; i++)
                        {
                            param[i] = new SqlParameter(paramName[i], paramValue[i]);
                        }
                        cmd.Parameters.AddRange(param);
                    }
                    SqlDataAdapter da = new SqlDataAdapter(cmd);

                    // The adapter reads all rows of the procedure's first result set into dt.
                    da.Fill(dt);
                    return dt;
                }
                finally
                {
                    if (conn != null)
                        conn.Dispose();
                }
            } catch (Exception)
            {
                // Callers cannot tell a failure from an empty result, and rows loaded before an
                // error may remain in the table.
                return dt;
            }
        }
    }
   
}
