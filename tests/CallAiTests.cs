using System;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    // PintasLicenseManager.CallAiAsync speaks the gateway protocol of SidebarWpfView.CallAiApi; the stand-in answers
    // `{"content": …}` with the last user message it was sent.
    public class CallAiTests
    {
        [Fact]
        public void Reply_IsTheGatewaysContent()
        {
            using (new PintasService())
            {
                const string prompt = "Perbaiki: \"data di analisa\"\nmenjadi kalimat baku — é";
                string reply = PintasLicenseManager.CallAiAsync(prompt, "Anda editor bahasa Indonesia.", 10000).GetAwaiter().GetResult();

                Assert.Equal(prompt, reply);
            }
        }

        [Fact]
        public void ServiceDown_FailsWithAMessage()
        {
            using (new PintasService())
            {
                PintasLicenseManager.HostingApiBaseUrl = PintasService.DeadAddress();
                var ex = Assert.ThrowsAny<Exception>(() => PintasLicenseManager.CallAiAsync("Halo", null, 10000).GetAwaiter().GetResult());

                Assert.StartsWith("Layanan AI tidak dapat dihubungi: ", ex.Message);
            }
        }
    }
}
