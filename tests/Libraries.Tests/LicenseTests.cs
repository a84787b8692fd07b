using System;
using EELLicense;
using Xunit;

namespace Libraries.Tests
{
    public class LicenseTests
    {
        [Fact]
        public void ActivateOnlyWithDate_IsRefusedAsExpired()
        {
            var manager = new LicenseManager();
            var error = Assert.Throws<Exception>(() => manager.ActivateOnlyWithDate());
            Assert.Contains("有効期限が切れています", error.Message);
            Assert.Equal(ActivationResult.Free, manager.ResultStatus);
        }
    }
}
