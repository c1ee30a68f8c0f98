// Stands in for the app's server: the "System 5" SOAP web service (IService, namespace http://tempuri.org/,
// binding BasicHttpBinding_IService) and the licence web service (/LicenseService/license.asmx). This file is
// the HTTP/1.1 listener on 127.0.0.1 and the SOAP 1.1 document/literal wrapped dispatcher: each request body's
// wrapper element <Op> is read with XmlSerializer into the parameters of the proxy method Op (the app's own
// proxy classes are the contract), Service.Op is called, and its value is written as <OpResponse><OpResult>.
// Absolute-form request targets (POST http://host/path HTTP/1.1) are accepted, so the server also answers as
// the HTTP proxy through which the device reaches the licence URL.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using SELDANOR.MobileApps.AndroidWCFService;
using SELDANOR.MobileApps.WCFLicenseService;

namespace SELDANOR.Stubs.Server
{
    public static class Program
    {
        const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        const string LicencePath = "/LicenseService/license.asmx";

        static Service service;
        static bool quiet;

        public static int Main(string[] args)
        {
            int port = 8085;
            string data = Path.Combine(AppContext.BaseDirectory, "seed.json");
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length)
                    port = int.Parse(args[++i]);
                else if (args[i] == "--data" && i + 1 < args.Length)
                    data = args[++i];
                else if (args[i] == "--quiet")
                    quiet = true;
                else
                {
                    Console.Error.WriteLine("usage: Server [--port N] [--data seed.json] [--quiet]");
                    return 2;
                }
            }

            service = new Service(Store.Load(data));
            foreach (Type contract in new[] { typeof(BasicHttpBinding_IService), typeof(License) })
                foreach (MethodInfo method in contract.GetMethods().Where(m => m.GetCustomAttribute<SoapDocumentMethodAttribute>() != null))
                    if (Operation.FindHandler(method) == null)
                        Console.Error.WriteLine("[server] warning: no handler for " + contract.Name + "." + method.Name);

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("[server] listening on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/ (data " + data + ")");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        public static void Log(string line)
        {
            if (!quiet)
                Console.WriteLine("[server] " + line);
        }

        /// <summary>Serves the requests of one connection (HTTP/1.1 keep-alive) until the client closes it.</summary>
        static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream network = client.GetStream())
                {
                    BufferedStream input = new BufferedStream(network);
                    while (true)
                    {
                        string requestLine = ReadLine(input);
                        if (requestLine == null)
                            return;
                        if (requestLine.Length == 0)
                            continue;
                        string[] parts = requestLine.Split(' ');
                        if (parts.Length != 3)
                            return;
                        Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        string line;
                        while (!string.IsNullOrEmpty(line = ReadLine(input)))
                        {
                            int colon = line.IndexOf(':');
                            if (colon > 0)
                                headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                        }
                        if (line == null)
                            return;
                        string value;
                        if (headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                            Write(network, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                        byte[] body = ReadBody(input, headers);

                        // Origin form "/path" or absolute form "http://host[:port]/path" (a request sent to a proxy).
                        string path = parts[1];
                        int scheme = path.IndexOf("://", StringComparison.Ordinal);
                        if (scheme > 0 && !path.StartsWith("/"))
                        {
                            int slash = path.IndexOf('/', scheme + 3);
                            path = slash < 0 ? "/" : path.Substring(slash);
                        }
                        int query = path.IndexOf('?');
                        if (query >= 0)
                            path = path.Substring(0, query);

                        string contentType;
                        int status;
                        byte[] content = Handle(parts[0], path, body, out status, out contentType);
                        bool close = parts[2] == "HTTP/1.0" || (headers.TryGetValue("Connection", out value) && value.Equals("close", StringComparison.OrdinalIgnoreCase));
                        string head = "HTTP/1.1 " + status + " " + (status == 200 ? "OK" : status == 500 ? "Internal Server Error" : status == 404 ? "Not Found" : "Method Not Allowed") + "\r\n"
                            + "Content-Type: " + contentType + "\r\nContent-Length: " + content.Length + "\r\n"
                            + (close ? "Connection: close\r\n" : "") + "\r\n";
                        Write(network, Encoding.ASCII.GetBytes(head));
                        Write(network, content);
                        if (close)
                            return;
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (SocketException)
            {
            }
        }

        static void Write(Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        /// <summary>One header line without its CR LF; null at the end of the stream.</summary>
        static string ReadLine(Stream input)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = input.ReadByte()) >= 0)
            {
                if (b == '\n')
                    return line.ToString().TrimEnd('\r');
                line.Append((char)b);
            }
            return line.Length > 0 ? line.ToString() : null;
        }

        static byte[] ReadBody(Stream input, Dictionary<string, string> headers)
        {
            MemoryStream body = new MemoryStream();
            string value;
            if (headers.TryGetValue("Transfer-Encoding", out value) && value.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                while (true)
                {
                    string size = ReadLine(input) ?? "0";
                    int length = Convert.ToInt32(size.Split(';')[0].Trim(), 16);
                    if (length == 0)
                    {
                        while (!string.IsNullOrEmpty(ReadLine(input)))
                        {
                        }
                        break;
                    }
                    Copy(input, body, length);
                    ReadLine(input);
                }
            }
            else if (headers.TryGetValue("Content-Length", out value))
                Copy(input, body, int.Parse(value));
            return body.ToArray();
        }

        static void Copy(Stream input, Stream output, int length)
        {
            byte[] buffer = new byte[8192];
            while (length > 0)
            {
                int read = input.Read(buffer, 0, Math.Min(buffer.Length, length));
                if (read <= 0)
                    throw new IOException("The connection closed inside a request body.");
                output.Write(buffer, 0, read);
                length -= read;
            }
        }

        static byte[] Handle(string method, string path, byte[] body, out int status, out string contentType)
        {
            status = 200;
            contentType = "text/plain; charset=utf-8";
            if (method == "GET" && path == "/_store")
            {
                contentType = "application/json; charset=utf-8";
                lock (service.Store)
                    return Encoding.UTF8.GetBytes(service.Store.ToJson());
            }
            if (method == "GET")
                return Encoding.UTF8.GetBytes("System 5 stand-in: POST SOAP 1.1 requests to any path; the licence service is " + LicencePath + "; GET /_store shows the store.\n");
            if (method != "POST")
            {
                status = 405;
                return new byte[0];
            }

            contentType = "text/xml; charset=utf-8";
            Type contract = path.EndsWith(LicencePath, StringComparison.OrdinalIgnoreCase) ? typeof(License) : typeof(BasicHttpBinding_IService);
            string name = "?";
            try
            {
                XmlReader reader = XmlReader.Create(new MemoryStream(body), new XmlReaderSettings { IgnoreWhitespace = true, IgnoreComments = true, DtdProcessing = DtdProcessing.Prohibit });
                reader.MoveToContent();
                if (!reader.IsStartElement("Envelope", SoapNamespace))
                    throw new SoapFault("Client", "The request is not a SOAP 1.1 envelope.");
                reader.ReadStartElement();
                reader.MoveToContent();
                while (reader.IsStartElement() && !reader.IsStartElement("Body", SoapNamespace))
                    reader.Skip();
                if (!reader.IsStartElement("Body", SoapNamespace) || reader.IsEmptyElement)
                    throw new SoapFault("Client", "The SOAP request has no body.");
                reader.ReadStartElement();
                reader.MoveToContent();
                name = reader.LocalName;
                Operation operation = Operation.Get(contract, name, reader.NamespaceURI);
                if (operation == null)
                    throw new SoapFault("Client", "The " + contract.Name + " service at " + path + " has no operation {" + reader.NamespaceURI + "}" + name + ".");
                object[] arguments = operation.ReadRequest(reader);
                lock (service.Store)
                {
                    object result = operation.Call(service, arguments);
                    Log(name + "(" + string.Join(", ", arguments.Select(Describe)) + ") -> " + Describe(result));
                    return operation.WriteResponse(result);
                }
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                SoapFault fault = e as SoapFault ?? new SoapFault(e is InvalidOperationException && e.InnerException != null ? "Client" : "Server", e.Message + (e.InnerException != null ? " " + e.InnerException.Message : ""));
                Log(name + " fault " + fault.Code + ": " + fault.Message);
                status = 500;
                return fault.ToEnvelope();
            }
        }

        static string Describe(object value)
        {
            if (value == null)
                return "null";
            if (value is Array)
                return "[" + ((Array)value).Length + "]";
            if (value is string)
                return "\"" + (((string)value).Length > 60 ? ((string)value).Substring(0, 60) + "..." : (string)value) + "\"";
            if (value is BaseDataObject)
                return value.GetType().Name + " " + ((BaseDataObject)value).ID;
            return value.GetType().IsPrimitive || value is Guid ? value.ToString() : value.GetType().Name;
        }

        /// <summary>
        /// One web method of a contract class: the XmlSerializer mappings of its request wrapper (the parameters)
        /// and response wrapper (&lt;Op&gt;Result), built as the SOAP client stand-in builds them, and its handler.
        /// </summary>
        sealed class Operation
        {
            static readonly ConcurrentDictionary<(Type, string), Operation> operations = new ConcurrentDictionary<(Type, string), Operation>();

            MethodInfo handler;
            ParameterInfo[] parameters;
            string requestNamespace;
            string responseElement;
            string responseNamespace;
            XmlSerializer requestSerializer;
            XmlSerializer responseSerializer;

            public static MethodInfo FindHandler(MethodInfo method)
            {
                Type[] types = method.GetParameters().Select(p => p.ParameterType).ToArray();
                MethodInfo handler = typeof(Service).GetMethod(method.Name, BindingFlags.Public | BindingFlags.Instance, null, types, null);
                return handler != null && handler.ReturnType == method.ReturnType ? handler : null;
            }

            public static Operation Get(Type contract, string name, string ns)
            {
                Operation operation = operations.GetOrAdd((contract, name), key => Create(key.Item1, key.Item2));
                return operation != null && operation.requestNamespace == ns ? operation : null;
            }

            static Operation Create(Type contract, string name)
            {
                MethodInfo method = contract.GetMethods().FirstOrDefault(m => m.Name == name && m.GetCustomAttribute<SoapDocumentMethodAttribute>() != null);
                MethodInfo handler = method == null ? null : FindHandler(method);
                if (handler == null)
                    return null;
                SoapDocumentMethodAttribute soap = method.GetCustomAttribute<SoapDocumentMethodAttribute>();
                string bindingNamespace = contract.GetCustomAttribute<System.Web.Services.WebServiceBindingAttribute>()?.Namespace ?? "http://tempuri.org/";
                Operation operation = new Operation
                {
                    handler = handler,
                    parameters = method.GetParameters(),
                    requestNamespace = soap.RequestNamespace ?? bindingNamespace,
                    responseElement = name + "Response",
                    responseNamespace = soap.ResponseNamespace ?? bindingNamespace,
                };
                XmlReflectionMember[] request = operation.parameters.Select(p => new XmlReflectionMember { MemberName = p.Name, MemberType = p.ParameterType, XmlAttributes = new XmlAttributes(p) }).ToArray();
                XmlReflectionMember[] response = new[] { new XmlReflectionMember { MemberName = name + "Result", MemberType = method.ReturnType, XmlAttributes = new XmlAttributes(method.ReturnTypeCustomAttributes) } };
                XmlReflectionImporter importer = new XmlReflectionImporter();
                XmlMembersMapping requestMapping = importer.ImportMembersMapping(name, operation.requestNamespace, request, true);
                XmlMembersMapping responseMapping = importer.ImportMembersMapping(operation.responseElement, operation.responseNamespace, response, true);
                // One mapping per FromMappings call, as in the client stand-in (members mappings of equal member types clash).
                operation.requestSerializer = XmlSerializer.FromMappings(new XmlMapping[] { requestMapping })[0];
                operation.responseSerializer = XmlSerializer.FromMappings(new XmlMapping[] { responseMapping })[0];
                return operation;
            }

            /// <summary>Reads the wrapper element the reader is on; a missing value-type parameter gets its default.</summary>
            public object[] ReadRequest(XmlReader reader)
            {
                object[] values = (object[])this.requestSerializer.Deserialize(reader);
                for (int i = 0; i < values.Length; i++)
                    if (values[i] == null && this.parameters[i].ParameterType.IsValueType)
                        values[i] = Activator.CreateInstance(this.parameters[i].ParameterType);
                return values;
            }

            public object Call(Service target, object[] arguments)
            {
                return this.handler.Invoke(target, arguments);
            }

            public byte[] WriteResponse(object result)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                    {
                        writer.WriteStartDocument();
                        writer.WriteStartElement("soap", "Envelope", SoapNamespace);
                        writer.WriteAttributeString("xmlns", "xsi", null, XmlSchema.InstanceNamespace);
                        writer.WriteAttributeString("xmlns", "xsd", null, XmlSchema.Namespace);
                        writer.WriteStartElement("Body", SoapNamespace);
                        this.responseSerializer.Serialize(writer, new object[] { result });
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                    }
                    return stream.ToArray();
                }
            }
        }
    }

    /// <summary>A SOAP 1.1 fault: faultcode soap:Client (the request is wrong) or soap:Server.</summary>
    public class SoapFault : Exception
    {
        public SoapFault(string code, string message)
            : base(message)
        {
            this.Code = code;
        }

        public string Code { get; }

        public byte[] ToEnvelope()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("soap", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                    writer.WriteStartElement("soap", "Body", "http://schemas.xmlsoap.org/soap/envelope/");
                    writer.WriteStartElement("soap", "Fault", "http://schemas.xmlsoap.org/soap/envelope/");
                    writer.WriteElementString("faultcode", "soap:" + this.Code);
                    writer.WriteElementString("faultstring", this.Message);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                }
                return stream.ToArray();
            }
        }
    }
}
