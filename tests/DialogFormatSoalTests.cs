using System.Windows.Forms;
using AsistenSkripsi.TaskPane;
using Xunit;

namespace AsistenSkripsi.Tests
{
    public class DialogFormatSoalTests
    {
        [Fact]
        public void Smoke()
        {
            using (var d = new DialogFormatSoal("Esai")) { Assert.Null(d.ResultString); }
        }
    }
}
