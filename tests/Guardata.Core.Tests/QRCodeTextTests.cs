using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using Xunit;

namespace Guardata.Core.Tests
{
    /// <summary>
    /// The text of the QR code a printed CFDI carries (GAD's print format): SAT's verification
    /// address from CFDI 3.3 on, the printed expression before.
    /// </summary>
    public class QRCodeTextTests
    {
        [Theory]
        [InlineData("4.0", "https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?id=U-1&re=AAA010101AAA&rr=BBB010101BBB&tt=1160.5&fe=12345678")]
        [InlineData("3.3", "https://verificacfdi.facturaelectronica.sat.gob.mx/default.aspx?id=U-1&re=AAA010101AAA&rr=BBB010101BBB&tt=1160.5&fe=12345678")]
        [InlineData("3.2", "?re=AAA010101AAA&rr=BBB010101BBB&tt=0000001160.500000&id=U-1")]
        public void TheTextFollowsTheVersion(string Version, string Text)
        {
            Assert.Equal(Text, CLS_QRCodeBAL.GetQRText(1160.5, Version, "SELLO+/==12345678", "AAA010101AAA", "BBB010101BBB", "U-1"));
        }
    }
}
