/*
 * Tests the admin Model classes for customers and orders: listing, searching by name or by a whole
 * SELECT, approving or blocking a customer, an order's products, and filling a ListView from a
 * table. The customers are expected to be exactly anna, binh and chris. Orders come from the
 * shared Orders helper under user names that carry a fresh GUID, so a search by that GUID sees
 * only this test's orders. Render builds a ListView whose items print UserName, lets the given
 * call fill it and returns the HTML.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Model.Admin.Order;
using Model.Common;
using Xunit;

public class AdminTests
{
    /// <summary>
    /// UserId of the customer binh, compared as a string with the UserId column.
    /// </summary>
    const string Binh = "6f1c2a10-0000-4000-8000-000000000002";
    readonly Model.Admin.Customer.Customer customers = new Model.Admin.Customer.Customer();

    [Fact]
    public void FindCustomers()
    {
        Assert.Equal(new[] { "anna", "binh", "chris" }, customers.lisCus().Column<string>("UserName"));
        Assert.Equal(new[] { "anna", "binh", "chris" }, DataAccess.GetAllCustomers().Column<string>("UserName"));
        Assert.Equal(new[] { "chris" }, customers.SearchCusByName("hri").Column<string>("UserName"));
        // The filter takes a whole SELECT; only chris is expected to have IsApproved 0.
        Assert.Equal(new[] { "chris" }, customers.SearhCusByfilter("SELECT * FROM Customers WHERE IsApproved = 0").Column<string>("UserName"));
    }

    [Fact]
    public void ApproveOrBlockACustomer()
    {
        // Reads binh's IsApproved afresh on each call, so each assertion sees the state after the
        // update before it.
        Func<object> approved = () => customers.lisCus().Rows.Cast<DataRow>().Single(r => (string)r["UserId"] == Binh)["IsApproved"];
        // Blocking before approving leaves binh approved at the end, which the IsApproved 0 query
        // in FindCustomers relies on.
        customers.updateUser(Binh, false);
        Assert.Equal(false, approved());
        customers.updateUser(Binh, true);
        Assert.Equal(true, approved());
    }

    [Fact]
    public void FindOrders()
    {
        string tag = Guid.NewGuid().ToString("N");
        int first = Orders.Place("rose-" + tag, (1, 1)), second = Orders.Place("lily-" + tag, (2, 1)), third = Orders.Place("lily-" + tag, (3, 1));
        var orders = new Order();

        Assert.Contains(first, orders.lisorder().Column<int>("OrderId"));
        Assert.Contains(second, DataAccess.GetAllOrders().Column<int>("OrderId"));
        Assert.Equal(new[] { "rose-" + tag }, orders.selectById(first.ToString()).Column<string>("UserName"));
        // The shared tag matches all three user names, and the orders are expected in the order
        // they were placed.
        Assert.Equal(new[] { first, second, third }, orders.searchOrderByCusName(tag).Column<int>("OrderId"));
        Assert.Equal(new[] { second, third }, orders.getOrderOfCus("lily-" + tag).Column<int>("OrderId"));
        Assert.Equal(new[] { first },
            orders.SearhOrderByfilter("SELECT * FROM Orders WHERE UserName = 'rose-" + tag + "'").Column<int>("OrderId"));
        // A bad query is expected to surface as SqlException, not as an empty table.
        Assert.Throws<SqlException>(() => orders.SearhOrderByfilter("SELECT * FROM NoSuchTable"));
    }

    [Fact]
    public void ProductsOfAnOrder()
    {
        int orderId = Orders.Place("guest-" + Guid.NewGuid(), (1, 2), (4, 3));
        var lines = new Order().getProductOfOrder(orderId.ToString());
        Assert.Equal(new[] { "Red Rose Bouquet", "Yellow Tulips" }, lines.Column<string>("Name"));
        Assert.Equal(new[] { 2, 3 }, lines.Column<int>("Quantity"));
        // Each line keeps the catalog price that Orders.Place copied into it.
        Assert.Equal(new[] { 45.50m, 29.90m }, lines.Column<decimal>("Price"));
    }

    static string Render(Action<ListView> fill)
    {
        var list = new ListView
        {
            LayoutTemplate = new CompiledTemplateBuilder(c => c.Controls.Add(new PlaceHolder { ID = "itemPlaceholder" })),
            ItemTemplate = new CompiledTemplateBuilder(c =>
            {
                var item = new Literal();
                item.DataBinding += (s, e) => item.Text = "<li>" + DataBinder.Eval(((ListViewDataItem)c).DataItem, "UserName") + "</li>";
                c.Controls.Add(item);
            })
        };
        fill(list);
        var html = new StringWriter();
        list.RenderControl(new HtmlTextWriter(html));
        return html.ToString();
    }

    [Fact]
    public void ShowATableInAListView()
    {
        var table = customers.lisCus();
        // The optional span lets the items pass whether bare or wrapped in one span.
        Assert.Matches("^(<span>)?<li>anna</li><li>binh</li><li>chris</li>(</span>)?$", Render(list => customers.FillListView(list, table)));
        var orders = new Order();
        // Order's FillListView is given a customer table; the names containing n are anna and
        // binh.
        Assert.Matches("^(<span>)?<li>anna</li><li>binh</li>(</span>)?$", Render(list => orders.FillListView(list, customers.SearchCusByName("n"))));
    }
}
