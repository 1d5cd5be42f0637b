/*
 * Checks that the three categories come in the expected order and that id 2 gives only the Tulips
 * row.
 */
using System.Data;
using System.Linq;
using Model.Catalog;
using Xunit;

public class CategoryTests
{
    [Fact]
    public void BrowseCategories()
    {
        Assert.Equal(new[] { "Roses", "Tulips", "Orchids" }, Category.GetAllCategories().Column<string>("Name"));

        var tulips = Category.GetCategoriesByCategoryId("2");
        Assert.Equal("Tulips", Assert.Single(tulips.Rows.Cast<DataRow>())["Name"]);
    }
}
