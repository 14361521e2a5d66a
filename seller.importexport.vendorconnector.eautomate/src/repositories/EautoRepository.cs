using System;
using seller.importexport.vendorconnector.eautomate.db;

namespace seller.importexport.vendorconnector.eautomate.repositories
{
    /// <summary>Mother class of the repositories over the company database; each call opens its own connection.</summary>
    public abstract class EautoRepository
    {
        protected IDbConnectionFactory _Connectionfactory { get; }

        public EautoRepository(IDbConnectionFactory connectionfactory)
        {
            if (connectionfactory == null) throw new ArgumentNullException("connectionfactory");
            _Connectionfactory = connectionfactory;
        }
    }
}
