using System.Linq;
using System;
using System.Data;
using Model.Common;

namespace Model.Catalog
{
    /// <summary>
    /// Class contains methods to get Data from ECommerce database about Category
    /// </summary>
    public class Category
    {
        #region Public Methods

        /// <summary>
        /// Method that returns all Categories
        /// </summary>
        /// <returns>DataTable</returns>
        public static DataTable GetAllCategories()
        {
            try
            {
                // DataAccess.GetData handles its own failures and returns an empty table. Callers
                // should check the row count and not only for null.
                return DataAccess.GetData(null, null, "GetAllCategories");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Method that return all CAtegory have CategoryId
        /// </summary>
        /// <param name="CategoryId">CategoryId</param>
        /// <returns>DataTable</returns>
        public static DataTable GetCategoriesByCategoryId(string CategoryId)
        {
            // Names and values are paired by position. This procedure gets one parameter.
            string[] ParamName = new string[] { "@CategoryId" };
            object[] ParamValue = new object[] { CategoryId };

            try
            {
                return DataAccess.GetData(ParamName, ParamValue, "GetCategoriesByCategoryId");
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        #endregion
    }
}
