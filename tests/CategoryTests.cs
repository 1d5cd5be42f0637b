using System.Data;
using System.Linq;
using Model.Catalog;
using Xunit;

public class CategoryTests
{
    [Fact]
    public void BrowseCategories()
    {
        var names = Category.GetAllCategories().Rows.Cast<DataRow>().Select(r => (string)r["Name"]);
        Assert.Equal(new[] { "Roses", "Tulips", "Orchids" }, names);

        var tulips = Category.GetCategoriesByCategoryId("2");
        Assert.Equal("Tulips", Assert.Single(tulips.Rows.Cast<DataRow>())["Name"]);
    }
}
