// Stands in for the VendorConnector SOAP service (document/literal, namespace http://vc.fenrara.com/vendorconnector/),
// an outside server the vendor connector modules call. It answers the operations the modules' proxies call from a
// store file it keeps (dealer credentials, vendors with the functions they support, ship methods, prices, shipping
// receipts, invoices) and records each order placed into that file.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace VendorConnectorService
{
    /// <summary>
    /// The service on an HttpListener prefix (e.g. http://127.0.0.1:18653/). Store file layout:
    /// &lt;VendorConnector&gt;
    ///   &lt;Dealer AuthToken="" PassKey=""/&gt;
    ///   &lt;Vendor Name="" Functions="Order,Price,ShippingReceipt_GetByDate,Invoice_GetByDate"/&gt;
    ///   &lt;ShipMethod Vendor="" ShipViaCode="" Carrier=""/&gt;
    ///   &lt;Price Vendor="" ItemNumber="" UOM="EA" Description="" Cost="" Quantity=""/&gt;
    ///   &lt;Receipt Vendor="" Number="" Date="" PONumber=""&gt;&lt;Line PODetailID="" Item="" Description="" Quantity=""/&gt;&lt;/Receipt&gt;
    ///   &lt;Invoice Vendor="" Number="" Date="" PONumber="" Taxes="code;amount|..."&gt;&lt;Line ... Cost="" Freight="" TaxCode=""/&gt;&lt;/Invoice&gt;
    ///   &lt;Order Vendor="" OrderNumber="" PONumber="" Placed=""&gt;(the order as sent)&lt;/Order&gt;
    /// &lt;/VendorConnector&gt;
    /// </summary>
    public class VendorConnectorServer : IDisposable
    {
        public static readonly XNamespace Ns = "http://vc.fenrara.com/vendorconnector/";
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _storeFile;
        private readonly XDocument _store;
        private readonly object _lock = new object();

        public VendorConnectorServer(string prefix, string storeFile)
        {
            _storeFile = storeFile;
            _store = XDocument.Load(storeFile);
            _listener.Prefixes.Add(prefix);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            XElement body;
            int status = 200;
            try
            {
                XDocument request;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    request = XDocument.Parse(reader.ReadToEnd());
                XElement call = request.Root.Element(Soap + "Body").Elements().First();
                lock (_lock)
                    body = new XElement(Ns + (call.Name.LocalName + "Response"), new XElement(Ns + (call.Name.LocalName + "Result"), Call(call)));
            }
            catch (Exception ex)
            {
                status = 500;
                body = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", ex.Message));
            }
            var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body));
            byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.OutputStream.Close();
        }

        private static string Arg(XElement call, string name)
        {
            XElement e = call.Element(Ns + name);
            return e == null ? null : e.Value;
        }

        /// <summary>The content of the operation's Result element.</summary>
        private object Call(XElement call)
        {
            var args = call.Elements().ToList();
            // Every operation the modules call starts with the dealer's token and pass key.
            XElement dealer = _store.Root.Element("Dealer");
            if (args.Count < 2 || args[0].Value != (string)dealer.Attribute("AuthToken") || args[1].Value != (string)dealer.Attribute("PassKey"))
                throw new InvalidOperationException("Invalid dealer credentials.");

            switch (call.Name.LocalName)
            {
                case "getVendorList":
                    return string.Join(",", _store.Root.Elements("Vendor").Select(v => (string)v.Attribute("Name")));
                case "getVendorListByFunction":
                    return string.Join(",", VendorsWith(Arg(call, "functionName")));
                case "getShipMethodsForVendors":
                    return _store.Root.Elements("ShipMethod").Select(s => new XElement(Ns + "ShippingCarrier",
                        new XElement(Ns + "Vendor", (string)s.Attribute("Vendor")),
                        new XElement(Ns + "ShipViaCode", (string)s.Attribute("ShipViaCode")),
                        new XElement(Ns + "Carrier", (string)s.Attribute("Carrier")))).ToArray();
                case "getVendorPricing":
                    return Pricing(Arg(call, "VendorName"), call.Element(Ns + "Items"));
                case "placeVendorOrder":
                    return PlaceOrder(Arg(call, "VendorName"), call.Element(Ns + "Order"));
                case "getVendorShippingReceiptsByDate":
                    return Vouchers("Receipt", call);
                case "getVendorInvoicesByDate":
                    return Vouchers("Invoice", call);
                default:
                    throw new NotSupportedException("Operation " + call.Name.LocalName + " is not offered.");
            }
        }

        private string[] VendorsWith(string function)
        {
            return _store.Root.Elements("Vendor")
                .Where(v => ((string)v.Attribute("Functions") ?? "").Split(',').Select(f => f.Trim()).Contains(function))
                .Select(v => (string)v.Attribute("Name")).ToArray();
        }

        private XElement[] Pricing(string vendor, XElement items)
        {
            var result = new System.Collections.Generic.List<XElement>();
            foreach (XElement item in items.Elements(Ns + "ItemNumberData"))
            {
                string number = (string)item.Element(Ns + "ItemNumber");
                XElement price = _store.Root.Elements("Price").FirstOrDefault(p => (string)p.Attribute("Vendor") == vendor && (string)p.Attribute("ItemNumber") == number);
                if (price == null)
                    continue;
                result.Add(new XElement(Ns + "PriceAndAvailabilityData",
                    new XElement(Ns + "VendorItemNumber", item.Elements()),
                    new XElement(Ns + "UOM", (string)price.Attribute("UOM")),
                    new XElement(Ns + "ItemDescription", (string)price.Attribute("Description")),
                    new XElement(Ns + "ItemPricing", new XElement(Ns + "ItemPriceData", new XElement(Ns + "ItemCost", (string)price.Attribute("Cost")))),
                    new XElement(Ns + "Warehouses", new XElement(Ns + "WarehouseData", new XElement(Ns + "QtyInWarehouse", (string)price.Attribute("Quantity"))))));
            }
            return result.ToArray();
        }

        /// <summary>Records the order and gives it the vendor's next order number; an order the vendor cannot take gets an error.</summary>
        private XElement[] PlaceOrder(string vendor, XElement order)
        {
            string error = "";
            var lines = order.Element(Ns + "Details") == null ? new XElement[0] : order.Element(Ns + "Details").Elements(Ns + "VendorOrderDetail").ToArray();
            if (!VendorsWith("Order").Contains(vendor))
                error = "Vendor " + vendor + " does not take orders.";
            else if (lines.Length == 0)
                error = "The order has no lines.";
            else
            {
                string unknown = lines.Select(l => (string)l.Element(Ns + "ItemNumber"))
                    .FirstOrDefault(n => !_store.Root.Elements("Price").Any(p => (string)p.Attribute("Vendor") == vendor && (string)p.Attribute("ItemNumber") == n));
                if (unknown != null)
                    error = "Vendor " + vendor + " does not sell item " + unknown + ".";
            }
            if (error.Length > 0)
                return new[] { new XElement(Ns + "Error", error) };

            int count = _store.Root.Elements("Order").Count(o => (string)o.Attribute("Vendor") == vendor);
            string number = vendor + "-" + (count + 1).ToString(CultureInfo.InvariantCulture);
            _store.Root.Add(new XElement("Order", new XAttribute("Vendor", vendor), new XAttribute("OrderNumber", number),
                new XAttribute("PONumber", (string)order.Element(Ns + "PONumber") ?? ""),
                new XAttribute("Placed", XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local)), order));
            _store.Save(_storeFile);
            // An accepted order carries no Error element.
            return new[] { new XElement(Ns + "OrderNumber", number) };
        }

        /// <summary>The vendor's receipts or invoices dated from..to, as PurchaseReceiptAndVoucher.</summary>
        private XElement[] Vouchers(string kind, XElement call)
        {
            string vendor = Arg(call, "VendorName");
            DateTime from = XmlConvert.ToDateTime(Arg(call, "FromDate"), XmlDateTimeSerializationMode.Unspecified);
            DateTime to = XmlConvert.ToDateTime(Arg(call, "ToDate"), XmlDateTimeSerializationMode.Unspecified);
            return _store.Root.Elements(kind)
                .Where(d => (string)d.Attribute("Vendor") == vendor && (DateTime)d.Attribute("Date") >= from && (DateTime)d.Attribute("Date") <= to)
                .Select(d => new XElement(Ns + "PurchaseReceiptAndVoucher", new XElement(Ns + "POVoucher",
                    new XElement(Ns + "VendorInvoiceNumber", new XElement(Ns + "Valid", "true"), new XElement(Ns + "Value", (string)d.Attribute("Number"))),
                    new XElement(Ns + "Date", new XElement(Ns + "Value", XmlConvert.ToString((DateTime)d.Attribute("Date"), XmlDateTimeSerializationMode.Unspecified))),
                    Code("PONumber", (string)d.Attribute("PONumber")),
                    d.Attribute("Taxes") == null ? null : Code("POVoucherNumber", (string)d.Attribute("Taxes")),
                    new XElement(Ns + "Details", d.Elements("Line").Select(l => new XElement(Ns + "POVoucherDetail",
                        Code("optItem", (string)l.Attribute("Item")),
                        new XElement(Ns + "PODetailID", new XElement(Ns + "Value", (string)l.Attribute("PODetailID"))),
                        new XElement(Ns + "optDescription", new XElement(Ns + "Valid", "true"), new XElement(Ns + "Value", (string)l.Attribute("Description"))),
                        new XElement(Ns + "Quantity", new XElement(Ns + "Value", (string)l.Attribute("Quantity"))),
                        l.Attribute("Cost") == null ? null : new XElement(Ns + "optCost", new XElement(Ns + "Value", (string)l.Attribute("Cost"))),
                        l.Attribute("Freight") == null ? null : new XElement(Ns + "optFreight", new XElement(Ns + "Value", (string)l.Attribute("Freight"))),
                        l.Attribute("TaxCode") == null ? null : Code("POVoucherNumber", (string)l.Attribute("TaxCode")))))))).ToArray();
        }

        private static XElement Code(string name, string value)
        {
            return new XElement(Ns + name, new XElement(Ns + "Code", new XElement(Ns + "Valid", "true"), new XElement(Ns + "Value", value)));
        }
    }
}
