using FenteTia.CutOpening.Mui;
using Xunit;

namespace FenteTia.CutOpening.Tests
{
    public class MuiTests
    {
        [Fact]
        public void KeyInResourceGivesResourceText()
        {
            Assert.Equal("Добавить", CutOpeningMui.GetString("buttonAdd", "Add"));
        }

        [Fact]
        public void KeyMissingFromResourceGivesDefault()
        {
            Assert.Equal("Config path", CutOpeningMui.GetString("cPathConfiguration", "Config path"));
        }
    }
}
