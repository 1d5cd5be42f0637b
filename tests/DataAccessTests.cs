/*
 * Expects a missing procedure to give an empty table or 0, not an exception.
 */
using Model.Common;
using Xunit;

public class DataAccessTests
{
    [Fact]
    public void AFailedCall()
    {
        Assert.Empty(DataAccess.GetData(null, null, "NoSuchProcedure").Rows);
        Assert.Equal(0, DataAccess.InsertUpdate(new[] { "@ProductId" }, new object[] { "1" }, "NoSuchProcedure"));
    }
}
