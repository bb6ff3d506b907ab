/*
 * Checks that clBase writes settings and fuel codes to the Base folder so that a second, fresh
 * instance reads them back, and that clAZSconf turns station columns and prices into JSON and a
 * price string. The first test deletes Base under the startup path, writes through one clBase and
 * reads through another. The second builds a clAZSconf in memory and parses what json() returns.
 * Tests in the assembly run one at a time because BaseTests and WorkTests both delete and rewrite
 * the same Base folder.
 */
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FuelUpCalnolio.Tests
{
    public class BaseTests
    {
        [Fact]
        public void SettingsAndFuelCodesAreReadBackFromBase()
        {
            // Deleting Base first makes the default visible: a fuel with nothing saved gives "0".
            if (Directory.Exists(Application.StartupPath + "/Base")) Directory.Delete(Application.StartupPath + "/Base", true);
            var b = new clBase();
            Assert.Equal("0", b.FuelsKodASU("propane"));
            b.PathASU = "/tmp/azs";
            b.net_type = 1;
            // Slot 3 is saved with code "40", and FuelsID("40") later gives "a92", so slot 3 is
            // a92.
            b.FuelsSave(3, "40");
            b.FuelsSave("a95", "60");
            // An id that is not in the fuel list leaves nothing to find, so both lookups below
            // give "" rather than "0".
            b.FuelsSave("nofuel", "70");
            var n = new clBase();
            Assert.Equal("/tmp/azs", n.PathASU);
            Assert.Equal(1, n.net_type);
            Assert.Equal("a92", n.FuelsID("40"));
            Assert.Equal("60", n.FuelsKodASU("a95"));
            Assert.Equal("", n.FuelsID("70"));
            Assert.Equal("", n.FuelsKodASU("nofuel"));
        }

        [Fact]
        public void StationJsonAndPrices()
        {
            var c = new clAZSconf
            {
                StationExtendedId = "00007",
                Columns = new[] { new Columns { Key = "1", Fuels = new[] { "a92", "a95" } }, new Columns { Key = "2", Fuels = new[] { "diesel" } } },
                Price = new[] { new stPrice("a92", "52,30"), new stPrice("a95", "56.10") }
            };
            var j = JObject.Parse(c.json());
            Assert.Equal("00007", (string)j["StationExtendedId"]);
            Assert.Equal(new[] { "a92", "a95" }, j["Columns"]["1"]["Fuels"].ToObject<string[]>());
            Assert.Equal(new[] { "diesel" }, j["Columns"]["2"]["Fuels"].ToObject<string[]>());
            // The comma in "52,30" becomes a dot, and pairs are joined with & in array order.
            Assert.Equal("a92=52.30&a95=56.10", c.json_price());
        }
    }
}
