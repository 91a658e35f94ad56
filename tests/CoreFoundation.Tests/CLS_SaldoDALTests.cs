using System;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.DefaultBooks;
using Xunit;

public class CLS_SaldoDALTests
{
    [Fact]
    public void AccountInYearCheckReportsAFailedLookupUnderItsName()
    {
        // The failed lookup surfaces as a plain Exception prefixed with class and method.
        Exception ex = Assert.Throws<Exception>(() => new CLS_SaldoDAL().ExisteCuentaEnAnio("1101", "2023"));
        Assert.StartsWith("CLS_SaldoDAL.ExisteCuentaEnAnio:", ex.Message);
    }
}
