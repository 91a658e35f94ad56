using System;
using ImportCFDI.BusinessLayer;
using Xunit;

public class CLS_ImportMessageTests
{
    [Fact]
    public void ProgressUsesTheCounterAdvancedByEachRead()
    {
        CLS_ImportMessage message = new CLS_ImportMessage { Total = 8 };
        // Each read of Counter advances it, and Progress reads it once more: 4 of 8 is 50.
        Assert.Equal(new[] { 1, 2, 3 }, new[] { message.Counter, message.Counter, message.Counter });
        Assert.Equal(50, message.Progress);
        message.Total = 0;
        Assert.Throws<OverflowException>(() => message.Progress);
    }
}
