/*
 * Tests the ordering side of the catalog Model: delivery locations, card messages, and placing an
 * order through checkout's calls. Orders.Place adds the order, finds its id as the user's latest
 * order, then adds one detail per line at the product's price, expecting each call to report one
 * row. Table.Column turns one column into a typed array for comparing.
 */
using System;
using System.Data;
using System.Linq;
using Model.Catalog;
using Xunit;

public class OrderTests
{
    [Fact]
    public void DeliveryLocations()
    {
        Assert.Equal(3, Order.GetAllLocations().Rows.Count);
        Assert.Equal("Ho Chi Minh City", Assert.Single(Order.GetLocationByLocationId("2").Rows.Cast<DataRow>())["Name"]);
    }

    [Fact]
    public void CardMessages()
    {
        Assert.Equal(4, Order.GetAllMessages().Rows.Count);
        Assert.Equal("Congratulations!", Assert.Single(Order.GetMessageByMessageId("3").Rows.Cast<DataRow>())["Content"]);
        Assert.Equal(new[] { "Happy birthday!", "With all my love" },
            Order.GetMessagesByCategoryId("1").Column<string>("Content"));
    }

    [Fact]
    public void PlaceAnOrder()
    {
        string user = "guest-" + Guid.NewGuid();
        int orderId = Orders.Place(user, (1, 2), (4, 1));

        var order = Assert.Single(new Model.Admin.Order.Order().selectById(orderId.ToString()).Rows.Cast<DataRow>());
        Assert.Equal(user, order["UserName"]);
        // Place always sends this fixed time, so the stored Time must equal it exactly.
        Assert.Equal(new DateTime(2026, 12, 13, 10, 30, 0), order["Time"]);
        // A detail for an order id 1000 past the new one is expected to add nothing.
        Assert.Equal(0, Order.AddNewAOrderDetail(orderId + 1000, "1", 1, 45.50m));
    }
}

/// <summary>Places an order as the shop's checkout does, one line per (product, quantity), at the product's price.</summary>
static class Orders
{
    public static int Place(string user, params (int Product, int Quantity)[] lines)
    {
        Assert.Equal(1, Order.AddNewOrder(user, "2026-12-13 10:30:00", "Anna Nguyen", "1 Flower Street", "1",
            "anna@example.com", "F", "0901234567", "Happy birthday!", "4111111111111111"));
        int orderId = (int)Assert.Single(Order.GetOrderIdLastestByUserName(user).Rows.Cast<DataRow>())["OrderId"];
        foreach (var line in lines)
        {
            decimal price = (decimal)Model.Catalog.Product.GetProductDetailByProductId(line.Product.ToString()).Rows[0]["Price"];
            Assert.Equal(1, Order.AddNewAOrderDetail(orderId, line.Product.ToString(), line.Quantity, price));
        }
        return orderId;
    }
}

static class Table
{
    /// <summary>
    /// The cast unboxes, so T must be the column's exact type: a count column read as int would
    /// throw.
    /// </summary>
    public static T[] Column<T>(this DataTable table, string name) => table.Rows.Cast<DataRow>().Select(r => (T)r[name]).ToArray();
}
