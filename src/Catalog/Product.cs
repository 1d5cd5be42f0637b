using System.Linq;
using System;
using System.Data;
using Model.Common;

namespace Model.Catalog
{
    /// <summary>
    /// Class contains methods to get Data from ECommerce database about Product
    /// </summary>
    public class Product
    {
        #region Public Methods

        /// <summary>
        /// Method that returns all product
        /// </summary>
        /// <param name="OrderBy">Order by</param>
        /// <returns>DataTable</returns>
        public static DataTable GetAllProducts(string OrderBy)
        {
            // GetData catches its own exceptions. The usual failure result here is therefore an
            // empty table, not null.
            try
            {
                // OrderBy is not checked here. Whatever string the caller gives reaches the
                // procedure unchanged.
                string[] ParamName = new string[] { "@OrderBy" };
                object[] ParamValue = new object[] { OrderBy };
                return DataAccess.GetData(ParamName, ParamValue, "GetAllProducts");
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Method that returns a list of product have category product id
        /// </summary>
        /// <param name="CategoryId">Category id</param>
        /// <param name="OrderBy">Order by</param>
        /// <param name="PageIndex">Page index</param>
        /// <param name="PageSize">Page size</param>
        /// <returns>DataTable</returns>
        public static DataTable GetProductByCategoryId(string CategoryId, string OrderBy, int PageIndex, int PageSize)
        {
            try
            {
                // PageIndex and PageSize are not range-checked. Zero or negative values go to the
                // procedure as given.
                string[] ParamName = new string[] { "@CategoryId", "@OrderBy", "@PageIndex", "@PageSize" };
                object[] ParamValue = new object[] { CategoryId, OrderBy, PageIndex, PageSize };
                return DataAccess.GetData(ParamName, ParamValue, "GetProductByCategoryId");
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Method that returns product have product id
        /// </summary>
        /// <param name="ProductId">Product id</param>
        /// <returns>DataTable</returns>
        public static DataTable GetProductDetailByProductId(string ProductId)
        {
            try
            {
                string[] ParamName = new string[] { "@ProductId" };
                object[] ParamValue = new object[] { ProductId };
                // The procedure name ends in "ProductID" with a capital D, unlike the method name.
                return DataAccess.GetData(ParamName, ParamValue, "GetProductDetailByProductID");
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Method that returns reviews page have product id
        /// </summary>
        /// <param name="ProductId">Product Id</param>
        /// <param name="PageIndex">Page index</param>
        /// <param name="PageSize">Page size</param>
        /// <returns>DataTable</returns>
        public static DataTable GetReviewByProductId(string ProductId, int PageIndex, int PageSize)
        {
            try
            {
                string[] ParamName = new string[] { "@ProductId", "@PageIndex", "@PageSize" };
                // The paging values pass through unchecked, the same as in GetProductByCategoryId.
                object[] ParamValue = new object[] { ProductId, PageIndex, PageSize };
                return DataAccess.GetData(ParamName, ParamValue, "GetReviewByProductId");
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Method that add new review to database
        /// </summary>
        /// <param name="ProductId">Product Id</param>
        /// <param name="Author">Author</param>
        /// <param name="Email">Email</param>
        /// <param name="Content">Content</param>
        /// <returns>int</returns>
        public static int AddReview(string ProductId, string Author, string Email, string Content)
        {
            string[] ParamName = new string[] { "@ProductId", "@Author", "@Email", "@Content" };
            object[] ParamValue = new object[] { ProductId, Author, Email, Content };

            try
            {
                // The row count from the procedure, or 0 on any failure. A 0 does not say which of
                // the two happened.
                return DataAccess.InsertUpdate(ParamName, ParamValue, "AddReview");
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Method that return products related to product id
        /// </summary>
        /// <param name="ProductId">product id</param>
        /// <returns>DataTable</returns>
        public static DataTable GetProductsRelate(string ProductId)
        {
            try
            {
                string[] ParamName = new string[] { "@ProductId" };
                object[] ParamValue = new object[] { ProductId };
                return DataAccess.GetData(ParamName, ParamValue, "GetProductsRelate");
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Method that return all reviews of product have product id
        /// </summary>
        /// <param name="ProductId">Product Id</param>
        /// <returns>DataTable</returns>
        public static DataTable GetCountReviewByProductId(string ProductId)
        {
            try
            {
                string[] ParamName = new string[] { "@ProductId" };
                object[] ParamValue = new object[] { ProductId };
                // If the query fails inside DataAccess, the caller gets an empty table, not null.
                return DataAccess.GetData(ParamName, ParamValue, "GetCountReviewByProductId");
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Method that return all Products have category product id
        /// </summary>
        /// <param name="CategoryId">CategoryId</param>
        /// <returns>DataTable</returns>
        public static DataTable GetCountProductsByCategoryId(string CategoryId)
        {
            try
            {
                string[] ParamName = new string[] { "@CategoryId" };
                object[] ParamValue = new object[] { CategoryId };
                return DataAccess.GetData(ParamName, ParamValue, "GetCountProductsByCategoryId");
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Method that returns a list of product best sell
        /// </summary>
        /// <returns>DataTable</returns>
        public static DataTable GetProductsBestSell()
        {
            try
            {
                // Null for both arrays means the procedure is called with no parameters.
                return DataAccess.GetData(null, null, "GetProductsBestSell");
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    }
}
