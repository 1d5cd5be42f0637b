// What the shop's pages do with the Model layer: browse, place an order, and the admin's order list.
using System;
using System.Data;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using Model.Catalog;

class Program
{
    static void Main()
    {
        Console.WriteLine("Categories:");
        foreach (DataRow category in Category.GetAllCategories().Rows)
            Console.WriteLine("  {0} {1}", category["CategoryId"], category["Name"]);

        Console.WriteLine("Roses ({0} products) by price, page 1:", Product.GetCountProductsByCategoryId("1").Rows[0][0]);
        // Page 1, three rows per page, sorted by Price; the order below takes rows 0 and 1 of it,
        // so the category needs at least two products.
        var page = Product.GetProductByCategoryId("1", "Price", 1, 3);
        foreach (DataRow product in page.Rows)
            Console.WriteLine("  {0} {1,-20} {2}", product["ProductId"], product["Name"], product["Price"]);

        Console.WriteLine("Order placed: {0}", Order.AddNewOrder("anna", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "Anna Nguyen",
            "1 Flower Street", "1", "anna@example.com", "F", "0901234567", "Happy birthday!", "4111111111111111"));
        // The new order's id is read back as the user's latest order, so this relies on the insert
        // above having made it the latest; the cast needs an int column.
        int orderId = (int)Order.GetOrderIdLastestByUserName("anna").Rows[0]["OrderId"];
        for (int i = 0; i < 2; i++)
            Console.WriteLine("  order {0}: {1} x {2}, added: {3}", orderId, page.Rows[i]["Name"], i + 1,
                Order.AddNewAOrderDetail(orderId, page.Rows[i]["ProductId"].ToString(), i + 1, (decimal)page.Rows[i]["Price"]));

        // ListView needs a control with ID itemPlaceholder in its layout, where it puts the items;
        // without one, binding fails.
        var list = new ListView
        {
            LayoutTemplate = new CompiledTemplateBuilder(c => c.Controls.Add(new PlaceHolder { ID = "itemPlaceholder" })),
            ItemTemplate = new CompiledTemplateBuilder(c =>
            {
                var item = new Literal();
                item.DataBinding += (s, e) =>
                {
                    // Binding a DataTable hands each item a DataRowView, which this cast relies
                    // on; the text is set in DataBinding, once the container's DataItem is filled
                    // in.
                    var order = (DataRowView)((ListViewDataItem)c).DataItem;
                    item.Text = string.Format("<li>#{0} {1} {2:yyyy-MM-dd HH:mm}</li>\n", order["OrderId"], order["UserName"], order["Time"]);
                };
                c.Controls.Add(item);
            })
        };
        var orders = new Model.Admin.Order.Order();
        orders.FillListView(list, orders.lisorder());
        var html = new StringWriter();
        list.RenderControl(new HtmlTextWriter(html));
        Console.WriteLine("Admin's orders:\n" + html);
    }
}
