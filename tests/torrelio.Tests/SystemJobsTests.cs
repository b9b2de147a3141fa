using System.Collections;
using torrelio;
using Xunit;

namespace torrelio.Tests
{
    public class SystemJobsTests
    {
        [Fact]
        public void AuthUtilGrantsOnlyListedFunctionsIgnoringCase()
        {
            ArrayList rows = new ArrayList();
            rows.Add(new Hashtable { { "kino_id", "A10" } });
            rows.Add(new Hashtable { { "kino_id", "b02" } });
            AuthUtil.setKinoList(rows);
            Assert.True(AuthUtil.checkAuth("a10"));
            Assert.True(AuthUtil.checkAuth("B02"));
            Assert.False(AuthUtil.checkAuth("a1"));
        }
    }
}
