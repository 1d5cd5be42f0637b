/*
 * Tests the catalog's product queries on six products: sorting by a named column, paging in a
 * category, details and related products, reviews and best sellers.
 */
using System;
using System.Data;
using System.Linq;
using Model.Catalog;
using Xunit;

public class ProductTests
{
    [Fact]
    public void ListProductsSorted()
    {
        var names = Product.GetAllProducts("Name").Column<string>("Name");
        Assert.Equal(6, names.Length);
        Assert.Equal(names.OrderBy(n => n, StringComparer.OrdinalIgnoreCase), names);

        var prices = Product.GetAllProducts("Price").Column<decimal>("Price");
        Assert.Equal(prices.OrderBy(p => p), prices);
        Assert.Equal(29.90m, prices[0]);

        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Product.GetAllProducts("Colour").Column<int>("ProductId"));
    }

    [Fact]
    public void CategoryProductsPageByPage()
    {
        // Page 2 at one row per page by price is the second cheapest rose.
        var second = Product.GetProductByCategoryId("1", "Price", 2, 1);
        Assert.Equal("Red Rose Bouquet", Assert.Single(second.Rows.Cast<DataRow>())["Name"]);
        // The count comes back as a long, hence 3L.
        Assert.Equal(3L, Product.GetCountProductsByCategoryId("1").Rows[0][0]);

        // Page 2 of two rows holds only the last of the three roses.
        Assert.Equal(new[] { "White Rose Basket" }, Product.GetProductByCategoryId("1", "Price", 2, 2).Column<string>("Name"));
    }

    [Fact]
    public void ProductPage()
    {
        var detail = Assert.Single(Product.GetProductDetailByProductId("4").Rows.Cast<DataRow>());
        Assert.Equal("Yellow Tulips", detail["Name"]);
        Assert.Equal(29.90m, detail["Price"]);

        Assert.Equal(new[] { 5 }, Product.GetProductsRelate("4").Column<int>("ProductId"));
    }

    [Fact]
    public void Reviews()
    {
        long before = (long)Product.GetCountReviewByProductId("2").Rows[0][0];
        string content = "Lovely — " + Guid.NewGuid();
        // Name and text carry non-ASCII characters and a GUID, so the review found is this one,
        // with its Unicode intact.
        Assert.Equal(1, Product.AddReview("2", "Zoë", "zoe@example.com", content));

        // Taking row 0 of page 1 assumes the newest review comes first.
        var first = Product.GetReviewByProductId("2", 1, 5).Rows[0];
        Assert.Equal("Zoë", first["Author"]);
        Assert.Equal(content, first["Content"]);
        Assert.Equal(before + 1, Product.GetCountReviewByProductId("2").Rows[0][0]);

        // A review of a product that does not exist is expected to add nothing.
        Assert.Equal(0, Product.AddReview("999", "Zoë", "zoe@example.com", content));
    }

    [Fact]
    public void BestSellers()
    {
        // 500 of product 6 is meant to make it the top seller; Quantity is read as a decimal.
        Orders.Place("best-" + Guid.NewGuid(), (6, 500));

        var best = Product.GetProductsBestSell().Rows[0];
        Assert.Equal(6, best["ProductId"]);
        Assert.True((decimal)best["Quantity"] >= 500);
    }
}
