// Stands in for System.Web.Services.Protocols.SoapHttpClientProtocol (System.Web.Services, .NET Framework):
// the base class of generated SOAP proxies. Invoke sends a SOAP 1.1 document/literal wrapped request built
// with XmlSerializer from the calling proxy method's parameters, POSTs it with HttpClient (through the
// process's default proxy settings, e.g. the http_proxy environment variable) and reads the
// <OpResponse><OpResult> element back. A SOAP fault is raised as SoapException, an HTTP or network
// error as WebException, as the real class does.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web.Services.Description;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace System.Web.Services.Protocols
{
    /// <summary>
    /// Works like the .NET Framework proxy base class for a narrower case: it sends only SOAP 1.1
    /// document/literal wrapped requests, built with XmlSerializer and posted through one of two
    /// process-wide HttpClient instances. The real class also offers a SoapVersion setting for SOAP
    /// 1.2 and asynchronous Begin/End calls.
    /// </summary>
    public class SoapHttpClientProtocol : Component
    {
        const string SoapEnvelopeNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        const string DefaultNamespace = "http://tempuri.org/";

        static readonly ConcurrentDictionary<(Type, string), SoapMethod> methods = new ConcurrentDictionary<(Type, string), SoapMethod>();
        static readonly Lazy<HttpClient> plainClient = new Lazy<HttpClient>(() => CreateClient(false));
        static readonly Lazy<HttpClient> credentialClient = new Lazy<HttpClient>(() => CreateClient(true));

        public SoapHttpClientProtocol()
        {
            this.Timeout = 100000;
        }

        /// <summary>The address the requests are posted to.</summary>
        public string Url { get; set; }

        /// <summary>Sends the process's default credentials when the service asks for them.</summary>
        public bool UseDefaultCredentials { get; set; }

        /// <summary>Time in milliseconds a call may take before it fails with a WebException (Timeout); -1 waits forever.</summary>
        public int Timeout { get; set; }

        /// <summary>
        /// Calls the operation of the proxy method named <paramref name="methodName"/> with the values of its
        /// in and ref parameters, and returns the return value followed by the out and ref values.
        /// </summary>
        protected object[] Invoke(string methodName, object[] parameters)
        {
            SoapMethod method = methods.GetOrAdd((this.GetType(), methodName), key => SoapMethod.Create(key.Item1, key.Item2));
            if (string.IsNullOrEmpty(this.Url))
                throw new InvalidOperationException("The Url property on the proxy class must be set before a web method is called.");

            using HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, this.Url);
            ByteArrayContent content = new ByteArrayContent(method.WriteRequest(parameters ?? new object[0]));
            content.Headers.ContentType = new MediaTypeHeaderValue("text/xml") { CharSet = "utf-8" };
            request.Content = content;
            request.Headers.TryAddWithoutValidation("SOAPAction", "\"" + method.Action + "\"");

            // The real class makes a new web request for each call, using its own Credentials,
            // Proxy and CookieContainer properties. Here UseDefaultCredentials is the only
            // setting, and it picks one of two shared clients.
            HttpClient client = this.UseDefaultCredentials ? credentialClient.Value : plainClient.Value;
            using (CancellationTokenSource timeout = new CancellationTokenSource(this.Timeout < 0 ? System.Threading.Timeout.Infinite : this.Timeout))
            {
                HttpResponseMessage response;
                try
                {
                    response = client.Send(request, HttpCompletionOption.ResponseContentRead, timeout.Token);
                }
                catch (OperationCanceledException e) when (timeout.IsCancellationRequested)
                {
                    throw new WebException("The operation has timed out", e, WebExceptionStatus.Timeout, null);
                }
                catch (HttpRequestException e)
                {
                    throw new WebException(e.Message, e, ToStatus(e.HttpRequestError), null);
                }

                using (response)
                {
                    byte[] body;
                    using (MemoryStream buffer = new MemoryStream())
                    {
                        response.Content.ReadAsStream().CopyTo(buffer);
                        body = buffer.ToArray();
                    }
                    string mediaType = response.Content.Headers.ContentType?.MediaType;
                    bool isXml = mediaType != null && mediaType.EndsWith("xml", StringComparison.OrdinalIgnoreCase);

                    if (!response.IsSuccessStatusCode)
                    {
                        // The real class reads a SOAP fault out of a 500 answer; any other error page is an HTTP error.
                        if (isXml)
                        {
                            SoapException fault = null;
                            try
                            {
                                fault = method.ReadFault(body);
                            }
                            catch (XmlException)
                            {
                            }
                            if (fault != null)
                                throw fault;
                        }
                        throw new WebException(string.Format("The request failed with HTTP status {0}: {1}.", (int)response.StatusCode, response.ReasonPhrase),
                            null, WebExceptionStatus.ProtocolError, null);
                    }
                    if (!isXml)
                        throw new InvalidOperationException(string.Format("Client found response content type of '{0}', but expected 'text/xml'.", response.Content.Headers.ContentType));
                    return method.ReadResponse(body);
                }
            }
        }

        static HttpClient CreateClient(bool useDefaultCredentials)
        {
            // Proxy left null with UseProxy on: the handler takes HttpClient.DefaultProxy, which reads
            // http_proxy/https_proxy/no_proxy from the environment.
            SocketsHttpHandler handler = new SocketsHttpHandler
            {
                UseProxy = true,
                Credentials = useDefaultCredentials ? CredentialCache.DefaultCredentials : null,
            };
            return new HttpClient(handler) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        }

        static WebExceptionStatus ToStatus(HttpRequestError error)
        {
            switch (error)
            {
                case HttpRequestError.NameResolutionError:
                    return WebExceptionStatus.NameResolutionFailure;
                case HttpRequestError.ConnectionError:
                case HttpRequestError.ProxyTunnelError:
                    return WebExceptionStatus.ConnectFailure;
                case HttpRequestError.SecureConnectionError:
                    return WebExceptionStatus.SecureChannelFailure;
                case HttpRequestError.ResponseEnded:
                case HttpRequestError.InvalidResponse:
                    return WebExceptionStatus.ReceiveFailure;
                default:
                    return WebExceptionStatus.UnknownError;
            }
        }

        /// <summary>
        /// One web method of a proxy class: its SOAPAction and the XmlSerializer mappings of the request
        /// wrapper (in and ref parameters) and of the response wrapper (&lt;Op&gt;Result, then out and ref parameters).
        /// </summary>
        sealed class SoapMethod
        {
            public string Action;
            string requestElement;
            string requestNamespace;
            string responseElement;
            string responseNamespace;
            int requestCount;
            XmlSerializer requestSerializer;
            XmlSerializer responseSerializer;

            public static SoapMethod Create(Type proxyType, string methodName)
            {
                MethodInfo methodInfo = null;
                SoapDocumentMethodAttribute soap = null;
                foreach (MethodInfo candidate in proxyType.GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (candidate.Name != methodName)
                        continue;
                    soap = candidate.GetCustomAttribute<SoapDocumentMethodAttribute>();
                    // This lookup finds only methods marked with SoapDocumentMethodAttribute. The
                    // real class also accepts methods marked with SoapRpcMethodAttribute.
                    if (soap != null)
                    {
                        methodInfo = candidate;
                        break;
                    }
                }
                if (methodInfo == null)
                    throw new ArgumentException(string.Format("{0} has no public web method {1} marked with SoapDocumentMethodAttribute.", proxyType.FullName, methodName), "methodName");
                // The real class also handles encoded use and the bare parameter style. This stub
                // refuses both with NotSupportedException.
                if (soap.Use == SoapBindingUse.Encoded || soap.ParameterStyle == SoapParameterStyle.Bare)
                    throw new NotSupportedException("Only document/literal wrapped web methods are supported (" + methodName + ").");

                WebServiceBindingAttribute binding = proxyType.GetCustomAttribute<WebServiceBindingAttribute>(true);
                string bindingNamespace = binding?.Namespace ?? DefaultNamespace;

                SoapMethod method = new SoapMethod();
                method.requestElement = methodName;
                method.requestNamespace = soap.RequestNamespace ?? bindingNamespace;
                method.responseElement = methodName + "Response";
                method.responseNamespace = soap.ResponseNamespace ?? bindingNamespace;
                method.Action = soap.Action ?? (bindingNamespace.TrimEnd('/') + "/" + methodName);

                List<XmlReflectionMember> requestMembers = new List<XmlReflectionMember>();
                List<XmlReflectionMember> responseMembers = new List<XmlReflectionMember>();
                if (methodInfo.ReturnType != typeof(void))
                    responseMembers.Add(new XmlReflectionMember
                    {
                        MemberName = methodName + "Result",
                        MemberType = methodInfo.ReturnType,
                        XmlAttributes = new XmlAttributes(methodInfo.ReturnTypeCustomAttributes),
                    });
                foreach (ParameterInfo parameter in methodInfo.GetParameters())
                {
                    bool byRef = parameter.ParameterType.IsByRef;
                    bool isOut = byRef && parameter.IsOut && !parameter.IsIn;
                    XmlReflectionMember member = new XmlReflectionMember
                    {
                        MemberName = parameter.Name,
                        MemberType = byRef ? parameter.ParameterType.GetElementType() : parameter.ParameterType,
                        XmlAttributes = new XmlAttributes(parameter),
                    };
                    if (!isOut)
                        requestMembers.Add(member);
                    if (byRef)
                        responseMembers.Add(member);
                }
                method.requestCount = requestMembers.Count;

                XmlReflectionImporter importer = new XmlReflectionImporter();
                XmlMembersMapping requestMapping = importer.ImportMembersMapping(method.requestElement, method.requestNamespace, requestMembers.ToArray(), true);
                XmlMembersMapping responseMapping = importer.ImportMembersMapping(method.responseElement, method.responseNamespace, responseMembers.ToArray(), true);
                // One mapping per call and no type: .NET keys members mappings by their member types alone, so two
                // mappings in one call (or in its per-type cache) may clash, e.g. (string deviceID) and (string GetBotURLResult).
                method.requestSerializer = XmlSerializer.FromMappings(new XmlMapping[] { requestMapping })[0];
                method.responseSerializer = XmlSerializer.FromMappings(new XmlMapping[] { responseMapping })[0];
                return method;
            }

            public byte[] WriteRequest(object[] parameters)
            {
                if (parameters.Length != this.requestCount)
                    throw new ArgumentException(string.Format("{0} takes {1} parameters, {2} were given.", this.requestElement, this.requestCount, parameters.Length), "parameters");
                using (MemoryStream stream = new MemoryStream())
                {
                    XmlWriterSettings settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false) };
                    using (XmlWriter writer = XmlWriter.Create(stream, settings))
                    {
                        writer.WriteStartDocument();
                        // The envelope is always SOAP 1.1. Unlike the real class, no SoapVersion
                        // setting can switch it to SOAP 1.2.
                        writer.WriteStartElement("soap", "Envelope", SoapEnvelopeNamespace);
                        writer.WriteAttributeString("xmlns", "xsi", null, XmlSchema.InstanceNamespace);
                        writer.WriteAttributeString("xmlns", "xsd", null, XmlSchema.Namespace);
                        writer.WriteStartElement("Body", SoapEnvelopeNamespace);
                        this.requestSerializer.Serialize(writer, parameters);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        writer.WriteEndDocument();
                    }
                    return stream.ToArray();
                }
            }

            public object[] ReadResponse(byte[] body)
            {
                using (XmlReader reader = OpenBody(body))
                {
                    if (reader.IsStartElement("Fault", SoapEnvelopeNamespace))
                        throw ReadFaultElement(reader);
                    if (!reader.IsStartElement(this.responseElement, this.responseNamespace))
                        throw new InvalidOperationException(string.Format("The response holds <{0} xmlns='{1}'>, expected <{2} xmlns='{3}'>.",
                            reader.LocalName, reader.NamespaceURI, this.responseElement, this.responseNamespace));
                    return (object[])this.responseSerializer.Deserialize(reader);
                }
            }

            /// <summary>The SOAP fault in the body, or null when the body holds none.</summary>
            public SoapException ReadFault(byte[] body)
            {
                using (XmlReader reader = OpenBody(body))
                {
                    if (reader.IsStartElement("Fault", SoapEnvelopeNamespace))
                        return ReadFaultElement(reader);
                    return null;
                }
            }

            /// <summary>Opens the envelope and leaves the reader on the first element inside soap:Body.</summary>
            static XmlReader OpenBody(byte[] body)
            {
                XmlReader reader = XmlReader.Create(new MemoryStream(body), new XmlReaderSettings { IgnoreWhitespace = true, IgnoreComments = true, DtdProcessing = DtdProcessing.Prohibit });
                reader.MoveToContent();
                if (!reader.IsStartElement("Envelope", SoapEnvelopeNamespace))
                    throw new InvalidOperationException("The response is not a SOAP 1.1 envelope.");
                reader.ReadStartElement();
                while (reader.IsStartElement() && !reader.IsStartElement("Body", SoapEnvelopeNamespace))
                    reader.Skip();
                if (!reader.IsStartElement("Body", SoapEnvelopeNamespace) || reader.IsEmptyElement)
                    throw new InvalidOperationException("The SOAP response has no body.");
                reader.ReadStartElement();
                reader.MoveToContent();
                return reader;
            }

            /// <summary>Reads soap:Fault (faultcode, faultstring, faultactor; detail is skipped) into a SoapException.</summary>
            static SoapException ReadFaultElement(XmlReader reader)
            {
                XmlQualifiedName code = XmlQualifiedName.Empty;
                string message = string.Empty;
                string actor = null;
                if (reader.IsEmptyElement)
                    return new SoapException(message, code, actor);
                reader.ReadStartElement();
                reader.MoveToContent();
                while (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.LocalName == "faultcode")
                    {
                        // The prefix of the code is resolved inside faultcode, against the declarations in scope there.
                        bool empty = reader.IsEmptyElement;
                        reader.ReadStartElement();
                        string prefixed = empty ? string.Empty : reader.ReadContentAsString().Trim();
                        int colon = prefixed.IndexOf(':');
                        string prefix = colon < 0 ? string.Empty : prefixed.Substring(0, colon);
                        code = new XmlQualifiedName(prefixed.Substring(colon + 1), reader.LookupNamespace(prefix) ?? string.Empty);
                        if (!empty)
                            reader.ReadEndElement();
                    }
                    else if (reader.LocalName == "faultstring")
                        message = reader.ReadElementContentAsString();
                    else if (reader.LocalName == "faultactor")
                        actor = reader.ReadElementContentAsString();
                    else
                        reader.Skip();
                    reader.MoveToContent();
                }
                // The SoapException built here has no Detail. The real client copies the fault's
                // detail element into SoapException.Detail.
                return new SoapException(message, code, actor);
            }
        }
    }
}
