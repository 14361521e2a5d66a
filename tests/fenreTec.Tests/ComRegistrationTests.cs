using System;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;

namespace fenreTec.Tests
{
    /// <summary>What registering fenreTec.dll for COM (regasm) rests on.</summary>
    public class ComRegistrationTests
    {
        [Fact]
        public void EachComInterfaceAndEachComClass_HasAGuidOfItsOwn()
        {
            // Interface IDs and class IDs are registered apart, so each kind is checked on its own.
            var types = typeof(SSI).Assembly.GetExportedTypes().Where(t => t.IsDefined(typeof(GuidAttribute), false));
            foreach (var kind in types.GroupBy(t => t.IsInterface))
                Assert.Empty(kind.GroupBy(t => t.GUID).Where(g => g.Count() > 1).Select(g => string.Join(" and ", g.Select(t => t.Name))));
        }
    }
}
