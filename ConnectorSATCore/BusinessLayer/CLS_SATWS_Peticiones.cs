/*
 * Runs the certificate-signed mass download exchange with the SAT web services in three calls that
 * must come in order. A request for issued or received CFDIs returns an IdSolicitud, a
 * verification of that id returns package ids, and a download per package id writes a zip file
 * under a folder named after the IdSolicitud. Every request method first authenticates with the
 * PFX certificate for a token, then sends it in a WRAP Authorization header through either a
 * hand-built SOAP string or a generated WCF client. Failures surface as returned messages, null
 * results or the OnRequestError event rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Xml.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

using CLS_WebService;
using static CLS_WebService.SOAP;
using ConnectorSATCore.SolicitaDescargaService;

using ConnectorSATCore.EntityObjects;
using ConnectorSATCore.EntityObjects.Interfaces;
using ConnectorSATCore.EntityObjects.Enumeradores;

namespace ConnectorSATCore.BusinessLayer {
    /// <summary>
    /// Keeps one certificate for its whole life and uses it for both authentication and request
    /// signatures. Every token and signature helper reloads the certificate from its FullName path
    /// with its Password, so that file must stay readable while the instance is in use. Each public
    /// operation gets its own token in a local variable, so the operations share no call state
    /// apart from the ISolicitud object they update.
    /// </summary>
    public class CLS_SATWS_Peticiones {
        // https://cfdidescargamasivasolicitud.clouda.sat.gob.mx/Autenticacion/Autenticacion.svc para producción
        // https://cfdidescargamasivasolicitud.clouda.sat.gob.mx/VerificaSolicitudDescargaService.svc para producción
        // https://cfdidescargamasiva.clouda.sat.gob.mx/DescargaMasivaService.svc para producción
        // POST https://cfdidescargamasivasolicitud.clouda.sat.gob.mx/SolicitaDescargaService.svc?wsdl HTTP/1.1

        private readonly ICertificate Certificate;

        /// <summary>
        /// Win32 imports used only by CreateTagForm to find a window by its title, bring it to the
        /// front and change its show state.
        /// </summary>
        [DllImport("User32.dll")]
        static extern IntPtr SetForegroundWindow(int hWnd);
        [DllImport("user32.dll")] static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        [DllImport("User32.dll")] static extern int FindWindow(string ClassName, string WindowName);

        /// <summary>
        /// Raised by VerifyRequestWSSAT and VerifyRequestWSSATNew when they catch an exception,
        /// with the exception itself as sender and its message as the argument. Those methods then
        /// return null, so a subscriber is the only place the cause can be seen.
        /// </summary>
        public event EventHandler<string> OnRequestError;
        public string MssgGral { get; set; }

        private string token = string.Empty;

        /// <summary>
        /// Uses a certificate object supplied by the caller; GetToken and the Signature helpers
        /// read its FullName and Password.
        /// </summary>
        public CLS_SATWS_Peticiones(ICertificate certificate) {
            Certificate = certificate;
        }

        /// <summary>
        /// Builds the certificate entity from a PFX file path and its password; everything later
        /// reloads the certificate from that path.
        /// </summary>
        public CLS_SATWS_Peticiones(string FileNamePfX, string PasswordPfx, string ConnectionString = "") {
            Certificate = new EntityObjects.Certificate(FileNamePfX, PasswordPfx);
        }


        #region Solicitudes SAT
        #region SendRequestWSSAT
        /// <summary>
        /// Submits one download request and reports the outcome as a string. It is empty when the
        /// service answers CodEstatus "5000"; otherwise it is the service's Mensaje, a fixed
        /// fallback text, or any caught exception message prefixed with "SendRequestWSSAT:". The
        /// request is treated as issued when SolicitudInfo.RFCEmisor is non-blank and as received
        /// otherwise. The IdSolicitud it writes back into SolicitudInfo is what the verify methods
        /// need next.
        /// </summary>
        public string SendRequestWSSAT(ISolicitud SolicitudInfo, TipoDescargaMasivaTerceros Tipo = TipoDescargaMasivaTerceros.CFDI, Estado_Comprobante EstadoComprobante = Estado_Comprobante.Vigente_Cancelado, Complemento _Complemento = Complemento.Todos) {
            // Authentication, the Cancelado check and the web call all sit inside this try, so no
            // exception escapes. A failed token call, for instance, comes back as
            // "SendRequestWSSAT:" plus its message.
            try {
                // Obtenemos el token de autenticación
                var token = GetToken(Certificate);

                // Objeto por si las dudas
                SolicitudDescargaMasivaTerceroEmitidos emitedsInfo = null;
                SolicitudDescargaMasivaTerceroRecibidos receivedInfo = null;

                // Validamos si es emitidos o Recibidos
                var isEmited = !string.IsNullOrWhiteSpace(SolicitudInfo.RFCEmisor);

                // Ahora si verificamos
                if(isEmited) {
                    // Generamos el objeto
                    emitedsInfo = new SolicitudDescargaMasivaTerceroEmitidos {
                        EstadoComprobante = ((Tipo == TipoDescargaMasivaTerceros.CFDI) ? "Vigente" : "Todos"),
                        RfcSolicitante = SolicitudInfo.RFCSolicitante,
                        RfcEmisor = SolicitudInfo.RFCEmisor,
                        RfcReceptores = (string.IsNullOrEmpty(SolicitudInfo.RFCReceptor)) ? new String[] { "" } : new String[] { SolicitudInfo.RFCReceptor },
                        FechaInicial = Convert.ToDateTime(SolicitudInfo.FechaInicial.ToString("s")),
                        FechaFinal = Convert.ToDateTime(SolicitudInfo.FechaFinal.ToString("s")),
                        TipoSolicitud = (TipoDescargaMasivaTerceros)Convert.ToInt32(((Tipo == TipoDescargaMasivaTerceros.CFDI) ? 1 : 0)),
                        Signature = SignatureSolicitaDescargaService(Certificate)
                    };
                } else {
                    // Generamos el objeto
                    receivedInfo = new SolicitudDescargaMasivaTerceroRecibidos
                    {
                        EstadoComprobante = ((Tipo == TipoDescargaMasivaTerceros.CFDI) ? "Vigente" : "Todos"),
                        RfcSolicitante = SolicitudInfo.RFCSolicitante,
                        RfcReceptor = SolicitudInfo.RFCReceptor,
                        FechaInicial = Convert.ToDateTime(SolicitudInfo.FechaInicial.ToString("s")),
                        FechaFinal = Convert.ToDateTime(SolicitudInfo.FechaFinal.ToString("s")),
                        TipoSolicitud = (TipoDescargaMasivaTerceros)Convert.ToInt32(((Tipo == TipoDescargaMasivaTerceros.CFDI) ? 1 : 0)),
                        Signature = SignatureSolicitaDescargaService(Certificate)
                    };
                }

                // Configuramos para el complemento
                if(_Complemento != Complemento.Todos) {
                    if(emitedsInfo != null) emitedsInfo.Complemento = _Complemento.ToString();
                    if(receivedInfo != null) receivedInfo.Complemento = _Complemento.ToString();
                }

                // Ahora configuramos para el estado del comprobante
                switch(EstadoComprobante) {
                    case Estado_Comprobante.Cancelado:
                        // Validamos que no se haya usado en los parámetros
                        if(Tipo == TipoDescargaMasivaTerceros.CFDI) throw new Exception("Solo se pueden obtener solicitudes de CFDIs vigentes.");
                        // Si pasa, entonces agregamos a la solicitud
                        if(emitedsInfo != null) emitedsInfo.EstadoComprobante = "Cancelado";
                        if(receivedInfo != null) receivedInfo.EstadoComprobante = "Cancelado";
                        break;
                    case Estado_Comprobante.Vigente:
                        if(emitedsInfo != null) emitedsInfo.EstadoComprobante = "Vigente";
                        if(receivedInfo != null) receivedInfo.EstadoComprobante = "Vigente";
                        break;
                }

                // Generamos la solicitud
                var maker = new SOAP(Properties.Settings.Default.SolicitaDescargaServiceUrl);
                // Now build the custom request
                var soapRequest = BuildRequestPOSTNew(emitedsInfo, receivedInfo, token);
                // Declare an object to get the response
                var soapResponse = new WsResponseInfo();

                // Ahora invocaremos el webservice
                soapResponse = maker.Invoke(soapRequest);

                // Convertimos responseSAT
                var responseSAT = ConvertToResponseSAT(soapResponse, isEmited);

                // Validamos la respuesta
                if(responseSAT == null) throw new Exception("No se obtuvo la respuesta de la solicitud");

                // Asignamos datos
                SolicitudInfo.IdSolicitud = responseSAT.IdSolicitud;
                // Together with IdSolicitud above, these write-backs run only once a reply was
                // parsed, so an exception before this point leaves SolicitudInfo unchanged.
                SolicitudInfo.CodEstatus = responseSAT.CodEstatus;
                SolicitudInfo.Mensaje = responseSAT.Mensaje;

                // A missing CodEstatus attribute arrives as an empty string and counts as failure.
                // A failure with an empty Mensaje falls back to the fixed text, so a failed call
                // never returns an empty string.
                return SolicitudInfo.CodEstatus.Equals("5000") ? string.Empty : (string.IsNullOrEmpty(responseSAT.Mensaje) ? "SendRequestWSSAT:No se obtuvo la respuesta de la solicitud" : responseSAT.Mensaje);
            } catch(Exception ex) {
                // Every exception becomes a message prefixed with the method name; a null parse
                // result, for example, yields "SendRequestWSSAT:No se obtuvo la respuesta de la
                // solicitud".
                return string.Format("SendRequestWSSAT:{0}", ex.Message);
            }

        }
        #region Lógica funciones anteriores para comms
        /// <summary>
        /// Maps a SOAP reply to the request result by reading the IdSolicitud, CodEstatus and
        /// Mensaje attributes of the emitted or received result element, chosen by isEmited. It
        /// returns null when the reply object or its RequestXml is null. Otherwise it returns an
        /// object in which any missing element or attribute gives an empty string, so a reply of
        /// another shape yields empty fields rather than an error.
        /// </summary>
        private RespuestaSolicitudDescMasTercero ConvertToResponseSAT(WsResponseInfo responseLorvavex, bool isEmited) {
            RespuestaSolicitudDescMasTercero responseSAT = null;

            if(responseLorvavex != null && responseLorvavex.RequestXml != null) {
                string IdSolicitud = string.Empty;
                string CodEstatus = string.Empty;
                string Mensaje = string.Empty;
                // The two branches differ only in the response and result element names. Both
                // paths go Envelope, Body, response element, result element, and end with an
                // attribute name that carries no namespace.
                if(isEmited) {
                    IdSolicitud = GetValueFromResponse(responseLorvavex.ResponseXml, new string[] {
                    "{http://schemas.xmlsoap.org/soap/envelope/}Envelope",
                    "{http://schemas.xmlsoap.org/soap/envelope/}Body",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}SolicitaDescargaEmitidosResponse",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}SolicitaDescargaEmitidosResult",
                    "IdSolicitud"
                });

                    CodEstatus = GetValueFromResponse(responseLorvavex.ResponseXml, new string[] {
                    "{http://schemas.xmlsoap.org/soap/envelope/}Envelope",
                    "{http://schemas.xmlsoap.org/soap/envelope/}Body",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}SolicitaDescargaEmitidosResponse",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}SolicitaDescargaEmitidosResult",
                    "CodEstatus"
                });

                    Mensaje = GetValueFromResponse(responseLorvavex.ResponseXml, new string[] {
                    "{http://schemas.xmlsoap.org/soap/envelope/}Envelope",
                    "{http://schemas.xmlsoap.org/soap/envelope/}Body",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}SolicitaDescargaEmitidosResponse",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}SolicitaDescargaEmitidosResult",
                    "Mensaje"
                });
                } else {
                    IdSolicitud = GetValueFromResponse(responseLorvavex.ResponseXml, new string[] {
                    "{http://schemas.xmlsoap.org/soap/envelope/}Envelope",
                    "{http://schemas.xmlsoap.org/soap/envelope/}Body",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}SolicitaDescargaRecibidosResponse",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}SolicitaDescargaRecibidosResult",
                    "IdSolicitud"
                });

                    CodEstatus = GetValueFromResponse(responseLorvavex.ResponseXml, new string[] {
                    "{http://schemas.xmlsoap.org/soap/envelope/}Envelope",
                    "{http://schemas.xmlsoap.org/soap/envelope/}Body",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}SolicitaDescargaRecibidosResponse",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}SolicitaDescargaRecibidosResult",
                    "CodEstatus"
                });

                    Mensaje = GetValueFromResponse(responseLorvavex.ResponseXml, new string[] {
                    "{http://schemas.xmlsoap.org/soap/envelope/}Envelope",
                    "{http://schemas.xmlsoap.org/soap/envelope/}Body",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}SolicitaDescargaRecibidosResponse",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}SolicitaDescargaRecibidosResult",
                    "Mensaje"
                });
                }

                // Built even when every field came back empty, so the null check in
                // SendRequestWSSAT only catches a null reply or a null RequestXml.
                responseSAT = new RespuestaSolicitudDescMasTercero {
                    IdSolicitud = IdSolicitud,
                    CodEstatus = CodEstatus,
                    Mensaje = Mensaje
                };
            }

            return responseSAT;
        }


        /// <summary>
        /// Walks tree from the document root. The first name is looked up as the root element, each
        /// middle name as a child of the previous element, and the last name as an attribute of the
        /// element reached. Names written as "{namespace}local" convert to namespace-qualified
        /// XNames. Example: for Envelope, Body, Response, Result, "CodEstatus", where Result
        /// carries CodEstatus="5000", the loop descends four elements and returns "5000".
        /// </summary>
        private static string GetValueFromResponse(XDocument XD, string[] tree) {
            string getValue = string.Empty;
            XElement xFather = null;
            var index = 0;
            foreach(var item in tree) {
                if(index == 0) {
                    xFather = XD.Element(item);
                } else if(index == tree.Length - 1) {
                    try {
                        // A missing attribute is answered before the read, and the catch turns any
                        // other exception in this step into an empty string as well.
                        if(xFather.Attributes(item).Count() == 0) return string.Empty;
                        getValue = xFather?.Attribute(item)?.Value ?? string.Empty;
                    } catch(Exception) {
                        return string.Empty;
                    }
                } else {
                    xFather = xFather.Element(item);
                }
                index++;
                // Checked after every step, including the first, so a wrong root or a missing
                // child ends the walk with an empty result instead of a NullReferenceException on
                // the next Element call.
                if(xFather == null) return string.Empty;
            }

            return getValue;
        }

        #endregion


        /// <summary>
        /// Prepares the HTTP POST and SOAP body for the emitted or received download request,
        /// chosen by whether emitedRequest is non-null. The SOAP action goes into both
        /// WsRequestInfo.SoapAction and the SOAPAction header, and the token goes into the
        /// Authorization header. The SOAP helper therefore receives a request ready to send, built
        /// against the same SolicitaDescargaServiceUrl that SendRequestWSSAT gives its constructor.
        /// </summary>
        private WsRequestInfo BuildRequestPOSTNew(SolicitudDescargaMasivaTerceroEmitidos emitedRequest, SolicitudDescargaMasivaTerceroRecibidos receivedRequest, string token) {
            WsRequestInfo response = new WsRequestInfo();

            string strServiceUrl = Properties.Settings.Default.SolicitaDescargaServiceUrl;

            var typePackage = (emitedRequest != null) ? "Emitidos" : "Recibidos";

            response.SoapAction = "http://DescargaMasivaTerceros.sat.gob.mx/ISolicitaDescargaService/SolicitaDescarga" + typePackage;

            response.MethodName = "SolicitaDescarga" + typePackage;
            response.CustomHttpRequest = (HttpWebRequest)WebRequest.Create(strServiceUrl);
            response.CustomHttpRequest.UserAgent = "RalleNia";
            response.CustomHttpRequest.Method = "POST";
            response.CustomHttpRequest.Headers.Add("SOAPAction", "http://DescargaMasivaTerceros.sat.gob.mx/ISolicitaDescargaService/SolicitaDescarga" + typePackage);
            response.CustomHttpRequest.Headers.Add("Authorization", string.Format("WRAP access_token=\"{0}\"", token));
            response.CustomHttpRequest.ContentType = "text/xml;charset=\"utf-8\"";
            response.CustomHttpRequest.Accept = "text/xml";
            response.CustomHttpRequest.Timeout = 3600000;  // 1 hora

            // Iniciamos el envelope
            StringBuilder spWs = new StringBuilder();
            spWs.AppendLine("<?xml version=\"1.0\" encoding=\"utf - 8\"?>");
            spWs.AppendLine("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">");
            spWs.AppendLine("<soap:Body>");
            spWs.AppendLine(string.Format("<SolicitaDescarga" + typePackage + " xmlns=\"http://DescargaMasivaTerceros.sat.gob.mx\">"));
            // The solicitud start tag is left open here. AppendSolicitudToBodyNew writes its
            // attributes and the closing ">", so it must run before AppendSignatureToBodyNew,
            // whose Signature element becomes a child of solicitud. Swapping the two calls would
            // put Signature inside the unfinished start tag and break the XML.
            spWs.AppendLine("<solicitud ");

            AppendSolicitudToBodyNew(ref spWs, emitedRequest, receivedRequest);
            AppendSignatureToBodyNew(ref spWs, emitedRequest, receivedRequest);
            spWs.AppendLine("</solicitud>");
            spWs.AppendLine(string.Format("</SolicitaDescarga" + typePackage + ">"));
            spWs.AppendLine("</soap:Body>");
            spWs.AppendLine("</soap:Envelope>");

            var strCustomBody = spWs.ToString();
            response.CustomSoapRequestString = strCustomBody;
            return response;
        }

        /// <summary>
        /// Writes the solicitud attributes one per line and closes the start tag on
        /// RfcACuentaTerceros, which is always empty. Complemento and EstadoComprobante are written
        /// only when non-blank, and only RFC values get "&amp;" escaped. Only the issued layout
        /// adds an RfcReceptores child. When emitedRequest is null, receivedRequest must be
        /// non-null, or the first property read throws.
        /// </summary>
        private void AppendSolicitudToBodyNew(ref StringBuilder spWs, SolicitudDescargaMasivaTerceroEmitidos emitedRequest, SolicitudDescargaMasivaTerceroRecibidos receivedRequest) {
            if(emitedRequest != null) {
                if(!string.IsNullOrWhiteSpace(emitedRequest.Complemento))
                    spWs.AppendLine(string.Format("Complemento=\"{0}\"", emitedRequest.Complemento));
                if(!string.IsNullOrWhiteSpace(emitedRequest.EstadoComprobante))
                    spWs.AppendLine(string.Format("EstadoComprobante=\"{0}\"", emitedRequest.EstadoComprobante));

                // The "s" format has no fractional seconds and no offset, matching the rounding
                // already done in SendRequestWSSAT.
                spWs.AppendLine(string.Format("FechaInicial=\"{0}\"", emitedRequest.FechaInicial.ToString("s")));
                spWs.AppendLine(string.Format("FechaFinal=\"{0}\"", emitedRequest.FechaFinal.ToString("s")));
                // Replace runs over the whole formatted line, but only the RFC value can hold an
                // ampersand, so an RFC containing A&B is sent with A&amp;B.
                spWs.AppendLine(string.Format("RfcEmisor=\"{0}\"", emitedRequest.RfcEmisor).Replace("&", "&amp;"));
                spWs.AppendLine(string.Format("RfcSolicitante=\"{0}\"", emitedRequest.RfcSolicitante).Replace("&", "&amp;"));
                // TipoSolicitud is formatted through the enum's ToString, so the attribute carries
                // the member name rather than its number.
                spWs.AppendLine(string.Format("TipoSolicitud=\"{0}\"", emitedRequest.TipoSolicitud));
                // The ">" at the end of this line closes the solicitud start tag, so any attribute
                // added after this line would land in element content instead.
                spWs.AppendLine(string.Format("RfcACuentaTerceros=\"{0}\">", string.Empty));
                spWs.AppendLine("<RfcReceptores>");
                // Only the first receptor is written. A null or empty array, or a blank first
                // entry, produces an empty RfcReceptor element, and entries after index 0 are
                // ignored. SendRequestWSSAT always passes a one-element array, blank when no
                // receptor was given.
                if(emitedRequest.RfcReceptores != null && emitedRequest.RfcReceptores.Count() > 0) {
                    if(!string.IsNullOrWhiteSpace(emitedRequest.RfcReceptores[0]?.ToString()))
                        spWs.AppendLine(string.Format("<RfcReceptor>{0}</RfcReceptor>", emitedRequest.RfcReceptores[0].ToString()).Replace("&", "&amp;"));
                    else
                        spWs.AppendLine("<RfcReceptor/>");
                } else {
                    spWs.AppendLine("<RfcReceptor/>");
                }
                spWs.AppendLine("</RfcReceptores>");
            } else {
                // The received layout has no child element of its own before the Signature, and
                // its RfcReceptor is an attribute rather than an element.
                if(!string.IsNullOrWhiteSpace(receivedRequest.Complemento))
                    spWs.AppendLine(string.Format("Complemento=\"{0}\"", receivedRequest.Complemento));
                if(!string.IsNullOrWhiteSpace(receivedRequest.EstadoComprobante))
                    spWs.AppendLine(string.Format("EstadoComprobante=\"{0}\"", receivedRequest.EstadoComprobante));
                spWs.AppendLine(string.Format("FechaInicial=\"{0}\"", receivedRequest.FechaInicial.ToString("s")));
                spWs.AppendLine(string.Format("FechaFinal=\"{0}\"", receivedRequest.FechaFinal.ToString("s")));
                spWs.AppendLine(string.Format("RfcReceptor=\"{0}\"", receivedRequest.RfcReceptor).Replace("&", "&amp;"));
                spWs.AppendLine(string.Format("RfcSolicitante=\"{0}\"", receivedRequest.RfcSolicitante).Replace("&", "&amp;"));
                spWs.AppendLine(string.Format("TipoSolicitud=\"{0}\"", receivedRequest.TipoSolicitud));
                spWs.AppendLine(string.Format("RfcACuentaTerceros=\"{0}\">", string.Empty));
            }
        }

        /// <summary>
        /// Serializes the SignatureType of whichever request is non-null into an XML-DSig Signature
        /// element that sets its own default namespace. DigestValue, SignatureValue and the raw
        /// certificate bytes are Base64-encoded, while issuer name and serial number go in as text.
        /// The algorithm URIs are fixed text, so the "Algorithm" strings set by the Signature
        /// helpers never reach this XML. Values are copied as produced, and nothing is computed
        /// over the body here.
        /// </summary>
        private void AppendSignatureToBodyNew(ref StringBuilder spWs, SolicitudDescargaMasivaTerceroEmitidos emitedRequest, SolicitudDescargaMasivaTerceroRecibidos receivedRequest) {
            string DigestValue = string.Empty;
            string SignatureValue = string.Empty;
            string IssuerName = string.Empty;
            string SerialNumber = string.Empty;
            string X509Ceritificate = string.Empty;
            if(emitedRequest != null) {
                DigestValue = Convert.ToBase64String(emitedRequest.Signature.SignedInfo.Reference.DigestValue);
                SignatureValue = Convert.ToBase64String(emitedRequest.Signature.SignatureValue, 0, emitedRequest.Signature.SignatureValue.Length);
                IssuerName = emitedRequest.Signature.KeyInfo.X509Data.X509IssuerSerial.X509IssuerName;
                SerialNumber = emitedRequest.Signature.KeyInfo.X509Data.X509IssuerSerial.X509SerialNumber;
                X509Ceritificate = Convert.ToBase64String(emitedRequest.Signature.KeyInfo.X509Data.X509Certificate, 0, emitedRequest.Signature.KeyInfo.X509Data.X509Certificate.Length);
            } else {
                DigestValue = Convert.ToBase64String(receivedRequest.Signature.SignedInfo.Reference.DigestValue);
                SignatureValue = Convert.ToBase64String(receivedRequest.Signature.SignatureValue, 0, receivedRequest.Signature.SignatureValue.Length);
                IssuerName = receivedRequest.Signature.KeyInfo.X509Data.X509IssuerSerial.X509IssuerName;
                SerialNumber = receivedRequest.Signature.KeyInfo.X509Data.X509IssuerSerial.X509SerialNumber;
                X509Ceritificate = Convert.ToBase64String(receivedRequest.Signature.KeyInfo.X509Data.X509Certificate, 0, receivedRequest.Signature.KeyInfo.X509Data.X509Certificate.Length);
            }

            spWs.AppendLine("<Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\">");
            spWs.AppendLine("<SignedInfo>");
            spWs.AppendLine("<CanonicalizationMethod Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n20010315\"/>");
            spWs.AppendLine("<SignatureMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#rsa-sha1\"/>");
            spWs.AppendLine("<Reference URI=\"\">");
            spWs.AppendLine("<Transforms>");
            spWs.AppendLine("<Transform Algorithm=\"http://www.w3.org/2000/09/xmldsig#envelopedsignature\"/>");
            spWs.AppendLine("</Transforms>");
            spWs.AppendLine("<DigestMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#sha1\"/>");
            spWs.AppendLine(string.Format("<DigestValue>{0}</DigestValue>", DigestValue));
            spWs.AppendLine("</Reference>");
            spWs.AppendLine("</SignedInfo>");
            spWs.AppendLine(string.Format("<SignatureValue>{0}</SignatureValue>", SignatureValue));
            spWs.AppendLine("<KeyInfo>");
            spWs.AppendLine("<X509Data>");
            spWs.AppendLine("<X509IssuerSerial>");
            spWs.AppendLine(string.Format("<X509IssuerName>{0}</X509IssuerName>", IssuerName));
            spWs.AppendLine(string.Format("<X509SerialNumber>{0}</X509SerialNumber>", SerialNumber));
            spWs.AppendLine("</X509IssuerSerial>");
            spWs.AppendLine(string.Format("<X509Certificate>{0}</X509Certificate>", X509Ceritificate));
            spWs.AppendLine("</X509Data>");
            spWs.AppendLine("</KeyInfo>");
            spWs.AppendLine("</Signature>");
        }

        /// <summary>
        /// Builds a SignatureType for the Requester proxy from the PFX at path. DigestValue
        /// receives the certificate hash from GetCertHash, SignatureValue the public key bytes from
        /// GetPublicKey, and KeyInfo the issuer name, the serial number as a hex string and the DER
        /// bytes from RawData. Every Algorithm field gets the literal "Algorithm". No request
        /// content is involved, so for the same file the result is the same on every call.
        /// </summary>
        public ConnectorSATCore.Requester.SignatureType SignatureRequester(string path, string password) {
            // Each call loads the PFX again from disk, and only public certificate data is read
            // from it below.
            var certificate = new X509Certificate2(path, password, X509KeyStorageFlags.DefaultKeySet);
            var signature = new ConnectorSATCore.Requester.SignatureType {
                SignedInfo = new ConnectorSATCore.Requester.SignedInfoType {
                    CanonicalizationMethod = new ConnectorSATCore.Requester.CanonicalizationMethodType {
                        Algorithm = "Algorithm"
                    },
                    SignatureMethod = new ConnectorSATCore.Requester.SignatureMethodType {
                        Algorithm = "Algorithm"
                    },
                    Reference = new ConnectorSATCore.Requester.ReferenceType() {
                        DigestMethod = new ConnectorSATCore.Requester.DigestMethodType() {
                            Algorithm = "Algorithm"
                        },
                        DigestValue = certificate.GetCertHash()
                    }
                },
                SignatureValue = certificate.GetPublicKey(),
                KeyInfo = new ConnectorSATCore.Requester.KeyInfoType {
                    X509Data = new ConnectorSATCore.Requester.X509DataType {
                        X509IssuerSerial = new ConnectorSATCore.Requester.X509IssuerSerialType {
                            X509IssuerName = certificate.IssuerName.Name,
                            X509SerialNumber = certificate.GetSerialNumberString()
                        },
                        X509Certificate = certificate.RawData
                    }
                }
            };

            return signature;
        }

        /// <summary>
        /// Reads the path and password from the certificate entity and delegates; the other
        /// Signature wrappers follow the same pattern.
        /// </summary>
        public SignatureType SignatureSolicitaDescargaService(ICertificate certificate) {
            return SignatureSolicitaDescargaService(certificate.FullName, certificate.Password);
        }

        /// <summary>
        /// Same construction as SignatureRequester, but for the SolicitaDescargaService proxy
        /// types. Each generated proxy declares its own classes, so the objects cannot be shared
        /// across proxies. SendRequestWSSAT calls this for the request object it builds, and
        /// AppendSignatureToBodyNew later Base64-encodes its byte fields.
        /// </summary>
        public SignatureType SignatureSolicitaDescargaService(string path, string password) {
            // A wrong path or password throws here; inside SendRequestWSSAT that becomes the
            // returned "SendRequestWSSAT:" message.
            var certificate = new X509Certificate2(path, password, X509KeyStorageFlags.DefaultKeySet);
            var signature = new SignatureType {
                SignedInfo = new SignedInfoType {
                    CanonicalizationMethod = new CanonicalizationMethodType {
                        Algorithm = "Algorithm"
                    },
                    SignatureMethod = new SignatureMethodType {
                        Algorithm = "Algorithm"
                    },
                    Reference = new ReferenceType() {
                        DigestMethod = new DigestMethodType() {
                            Algorithm = "Algorithm"
                        },
                        DigestValue = certificate.GetCertHash()
                    }
                },
                SignatureValue = certificate.GetPublicKey(),
                KeyInfo = new KeyInfoType {
                    X509Data = new X509DataType {
                        X509IssuerSerial = new X509IssuerSerialType {
                            X509IssuerName = certificate.IssuerName.Name,
                            X509SerialNumber = certificate.GetSerialNumberString()
                        },
                        X509Certificate = certificate.RawData
                    }
                }
            };

            return signature;
        }

        /// <summary>
        /// Variant producing the Solicitud proxy's SignatureType, with the same field contents as
        /// SignatureSolicitaDescargaService.
        /// </summary>
        public ConnectorSATCore.Solicitud.SignatureType SignatureSolicitaDescargaServiceNew(ICertificate certificate) {
            return SignatureSolicitaDescargaServiceNew(certificate.FullName, certificate.Password);
        }

        public ConnectorSATCore.Solicitud.SignatureType SignatureSolicitaDescargaServiceNew(string path, string password) {
            var certificate = new X509Certificate2(path, password, X509KeyStorageFlags.DefaultKeySet);
            var signature = new ConnectorSATCore.Solicitud.SignatureType {
                SignedInfo = new ConnectorSATCore.Solicitud.SignedInfoType {
                    CanonicalizationMethod = new ConnectorSATCore.Solicitud.CanonicalizationMethodType {
                        Algorithm = "Algorithm"
                    },
                    SignatureMethod = new ConnectorSATCore.Solicitud.SignatureMethodType {
                        Algorithm = "Algorithm"
                    },
                    Reference = new ConnectorSATCore.Solicitud.ReferenceType() {
                        DigestMethod = new ConnectorSATCore.Solicitud.DigestMethodType() {
                            Algorithm = "Algorithm"
                        },
                        DigestValue = certificate.GetCertHash()
                    }
                },
                SignatureValue = certificate.GetPublicKey(),
                KeyInfo = new ConnectorSATCore.Solicitud.KeyInfoType {
                    X509Data = new ConnectorSATCore.Solicitud.X509DataType {
                        X509IssuerSerial = new ConnectorSATCore.Solicitud.X509IssuerSerialType {
                            X509IssuerName = certificate.IssuerName.Name,
                            X509SerialNumber = certificate.GetSerialNumberString()
                        },
                        X509Certificate = certificate.RawData
                    }
                }
            };

            return signature;
        }
        #endregion

        #region VerifyRequestWSSAT
        /// <summary>
        /// Verifies a submitted request through the generated WCF client, so
        /// SolicitudInfo.IdSolicitud must already hold the id SendRequestWSSAT wrote back. Package
        /// ids become both a list of CLS_PaqueteInfo and one pipe-joined string, so ids P1 and P2
        /// give IdsPaquete "P1|P2". SolicitudInfo.Status is updated from EstadoSolicitud. Any
        /// exception, including a null reply, raises OnRequestError and returns null, so callers
        /// must test for null before reading the result.
        /// </summary>
        public IVerificacion VerifyRequestWSSAT(ISolicitud SolicitudInfo) {
            try {
                var token = GetToken(Certificate);

                ConnectorSATCore.VerificaSolicitudDescargaService.VerificaSolicitudDescargaMasivaTercero request = new ConnectorSATCore.VerificaSolicitudDescargaService.VerificaSolicitudDescargaMasivaTercero {
                    IdSolicitud = SolicitudInfo.IdSolicitud,
                    RfcSolicitante = SolicitudInfo.RFCSolicitante,
                    Signature = SignatureVerifierService(Certificate)
                };

                var SolicitaDescarga = new ConnectorSATCore.VerificaSolicitudDescargaService.VerificaSolicitudDescargaServiceClient();
                // Both timeouts are set to ten minutes on the binding before the scope below first
                // touches InnerChannel.
                SolicitaDescarga.Endpoint.Binding.SendTimeout = new TimeSpan(0, 10, 0);
                SolicitaDescarga.Endpoint.Binding.ReceiveTimeout = new TimeSpan(0, 10, 0);

                ConnectorSATCore.VerificaSolicitudDescargaService.RespuestaVerificaSolicitudDescMasTercero status = null;

                // The scope makes OperationContext.Current refer to this client's channel. The
                // HTTP header property added inside applies only to calls made within the using
                // block, so the Authorization header reaches this VerificaSolicitudDescarga call
                // and no later call on the same client.
                using(new OperationContextScope(SolicitaDescarga.InnerChannel)) {

                    HttpRequestMessageProperty httpRequestProperty = new HttpRequestMessageProperty();
                    httpRequestProperty.Headers["Authorization"] = "WRAP access_token=\"" + token + "\"";

                    OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = httpRequestProperty;

                    status = SolicitaDescarga.VerificaSolicitudDescarga(request);
                }


                if(status == null) { throw new Exception("No se obtuvo la respuesta de la verificación"); }


                List<IPaquete> l_Paquetes = new List<IPaquete>();
                // When IdsPaquetes is null, the list stays empty and IdsPaquete below becomes an
                // empty string.
                if(status.IdsPaquetes != null)
                    foreach(var package in status.IdsPaquetes) {
                        l_Paquetes.Add(new CLS_PaqueteInfo { IdPaquete = package, });
                    }

                // EstadoSolicitud is kept twice, as text in EstadoSolicitud and as the original
                // value in Status; Status is also copied back to SolicitudInfo.
                IVerificacion VerificacionInfo = new CLS_VerificacionInfo {
                    EstadoSolicitud = status.EstadoSolicitud.ToString(),
                    CodigoEstadoSolicitud = status.CodigoEstadoSolicitud,
                    CodEstatus = status.CodEstatus,
                    Mensaje = status.Mensaje,
                    NumeroCFDIs = status.NumeroCFDIs,
                    RFCSolicitante = SolicitudInfo.RFCSolicitante,
                    IdSolicitud = SolicitudInfo.IdSolicitud,
                    IdsPaquete = (status.IdsPaquetes != null) ? string.Join("|", status.IdsPaquetes) : string.Empty,
                    Paquetes = l_Paquetes,
                    Status = status.EstadoSolicitud,
                };

                SolicitudInfo.Status = VerificacionInfo.Status;

                return VerificacionInfo;
            } catch(Exception ex) {
                // The exception object is passed as the event sender; with no subscriber the error
                // is dropped, and only the null return remains.
                OnRequestError?.Invoke(ex, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Builds the Verifier proxy's SignatureType with the same field mapping as the other
        /// Signature helpers. SignatureVerificaSolicitudService produces identical content for the
        /// same type.
        /// </summary>
        public ConnectorSATCore.Verifier.SignatureType SignatureVerifier(ICertificate certificate) {
            return SignatureVerifier(certificate.FullName, certificate.Password);
        }

        public ConnectorSATCore.Verifier.SignatureType SignatureVerifier(string path, string password) {
            var certificate = new X509Certificate2(path, password, X509KeyStorageFlags.DefaultKeySet);
            var signature = new ConnectorSATCore.Verifier.SignatureType {
                SignedInfo = new ConnectorSATCore.Verifier.SignedInfoType {
                    CanonicalizationMethod = new ConnectorSATCore.Verifier.CanonicalizationMethodType {
                        Algorithm = "Algorithm"
                    },
                    SignatureMethod = new ConnectorSATCore.Verifier.SignatureMethodType {
                        Algorithm = "Algorithm"
                    },
                    Reference = new ConnectorSATCore.Verifier.ReferenceType() {
                        DigestMethod = new ConnectorSATCore.Verifier.DigestMethodType() {
                            Algorithm = "Algorithm"
                        },
                        DigestValue = certificate.GetCertHash()
                    }
                },
                SignatureValue = certificate.GetPublicKey(),
                KeyInfo = new ConnectorSATCore.Verifier.KeyInfoType {
                    X509Data = new ConnectorSATCore.Verifier.X509DataType {
                        X509IssuerSerial = new ConnectorSATCore.Verifier.X509IssuerSerialType {
                            X509IssuerName = certificate.IssuerName.Name,
                            X509SerialNumber = certificate.GetSerialNumberString()
                        },
                        X509Certificate = certificate.RawData
                    }
                }
            };

            return signature;
        }

        /// <summary>
        /// Signature for the proxy used by VerifyRequestWSSAT. Unlike the hand-built paths, the WCF
        /// client serializes this object itself, so this class does no Base64 encoding for it.
        /// </summary>
        public ConnectorSATCore.VerificaSolicitudDescargaService.SignatureType SignatureVerifierService(ICertificate certificate) {
            return SignatureVerifierService(certificate.FullName, certificate.Password);
        }

        public ConnectorSATCore.VerificaSolicitudDescargaService.SignatureType SignatureVerifierService(string path, string password) {
            var certificate = new X509Certificate2(path, password, X509KeyStorageFlags.DefaultKeySet);
            var signature = new ConnectorSATCore.VerificaSolicitudDescargaService.SignatureType {
                SignedInfo = new ConnectorSATCore.VerificaSolicitudDescargaService.SignedInfoType {
                    CanonicalizationMethod = new ConnectorSATCore.VerificaSolicitudDescargaService.CanonicalizationMethodType {
                        Algorithm = "Algorithm"
                    },
                    SignatureMethod = new ConnectorSATCore.VerificaSolicitudDescargaService.SignatureMethodType {
                        Algorithm = "Algorithm"
                    },
                    Reference = new ConnectorSATCore.VerificaSolicitudDescargaService.ReferenceType() {
                        DigestMethod = new ConnectorSATCore.VerificaSolicitudDescargaService.DigestMethodType() {
                            Algorithm = "Algorithm"
                        },
                        DigestValue = certificate.GetCertHash()
                    }
                },
                SignatureValue = certificate.GetPublicKey(),
                KeyInfo = new ConnectorSATCore.VerificaSolicitudDescargaService.KeyInfoType {
                    X509Data = new ConnectorSATCore.VerificaSolicitudDescargaService.X509DataType {
                        X509IssuerSerial = new ConnectorSATCore.VerificaSolicitudDescargaService.X509IssuerSerialType {
                            X509IssuerName = certificate.IssuerName.Name,
                            X509SerialNumber = certificate.GetSerialNumberString()
                        },
                        X509Certificate = certificate.RawData
                    }
                }
            };

            return signature;
        }

        /// <summary>
        /// Hand-built SOAP counterpart of VerifyRequestWSSAT. It signs a Verifier request, builds
        /// the POST with BuildVerifyPOST, sends it through the SOAP helper and parses the reply
        /// with ConvertToResponseVerifiySAT. From that reply it fills CLS_VerificacionInfo, the
        /// package list and SolicitudInfo.Status exactly as VerifyRequestWSSAT does. Failures
        /// likewise raise OnRequestError and return null.
        /// </summary>
        public IVerificacion VerifyRequestWSSATNew(ISolicitud SolicitudInfo, ConnectorSATCore.Requester.TipoDescargaMasivaTerceros Tipo = ConnectorSATCore.Requester.TipoDescargaMasivaTerceros.CFDI, Estado_Comprobante EstadoComprobante = Estado_Comprobante.Vigente_Cancelado, Complemento _Complemento = Complemento.Todos) {
            try {
                // Obtenemos el token de autenticación
                var token = GetToken(Certificate);

                ConnectorSATCore.Verifier.VerificaSolicitudDescargaMasivaTercero request = new ConnectorSATCore.Verifier.VerificaSolicitudDescargaMasivaTercero {
                    IdSolicitud = SolicitudInfo.IdSolicitud,
                    RfcSolicitante = SolicitudInfo.RFCSolicitante,
                    Signature = SignatureVerificaSolicitudService(Certificate)
                };

                // Both the URL given to the SOAP helper and the one BuildVerifyPOST uses for its
                // HttpWebRequest come from VerificaSolicitudDescargaServiceUrl, so a settings
                // change affects both.
                var maker = new SOAP(Properties.Settings.Default.VerificaSolicitudDescargaServiceUrl);
                // Now build the custom request
                var soapRequest = BuildVerifyPOST(request, token);
                // Declare an object to get the response
                var soapResponse = new WsResponseInfo();

                // Ahora invocaremos el webservice
                soapResponse = maker.Invoke(soapRequest);

                // Convertimos responseSAT
                var status = ConvertToResponseVerifiySAT(soapResponse);

                // Validamos la respuesta
                if(status == null) throw new Exception("No se obtuvo la respuesta de la solicitud");

                List<IPaquete> l_Paquetes = new List<IPaquete>();
                if(status.IdsPaquetes != null)
                    foreach(var package in status.IdsPaquetes) {
                        l_Paquetes.Add(new CLS_PaqueteInfo { IdPaquete = package, });
                    }

                IVerificacion VerificacionInfo = new CLS_VerificacionInfo {
                    EstadoSolicitud = status.EstadoSolicitud.ToString(),
                    CodigoEstadoSolicitud = status.CodigoEstadoSolicitud,
                    CodEstatus = status.CodEstatus,
                    Mensaje = status.Mensaje,
                    NumeroCFDIs = status.NumeroCFDIs,
                    RFCSolicitante = SolicitudInfo.RFCSolicitante,
                    IdSolicitud = SolicitudInfo.IdSolicitud,
                    IdsPaquete = (status.IdsPaquetes != null) ? string.Join("|", status.IdsPaquetes) : string.Empty,
                    Paquetes = l_Paquetes,
                    Status = status.EstadoSolicitud,
                };

                SolicitudInfo.Status = VerificacionInfo.Status;

                return VerificacionInfo;
            } catch(Exception ex) {
                OnRequestError?.Invoke(ex, ex.Message);
                return null;
            }
        }

        #region Lógica funciones anteriores para comms

        /// <summary>
        /// Reads CodEstatus, EstadoSolicitud, CodigoEstadoSolicitud, NumeroCFDIs and Mensaje as
        /// attributes of VerificaSolicitudDescargaResult, and reads the package ids from its
        /// children. It builds the same response type the WCF client returns, which lets
        /// VerifyRequestWSSATNew reuse the mapping of VerifyRequestWSSAT unchanged. It returns null
        /// when the reply or its RequestXml is null.
        /// </summary>
        private ConnectorSATCore.VerificaSolicitudDescargaService.RespuestaVerificaSolicitudDescMasTercero ConvertToResponseVerifiySAT(WsResponseInfo responseLorvavex) {
            ConnectorSATCore.VerificaSolicitudDescargaService.RespuestaVerificaSolicitudDescMasTercero responseSAT = null;

            if(responseLorvavex != null && responseLorvavex.RequestXml != null) {
                string CodEstatus = GetValueFromResponse(responseLorvavex.ResponseXml, new string[] {
                    "{http://schemas.xmlsoap.org/soap/envelope/}Envelope",
                    "{http://schemas.xmlsoap.org/soap/envelope/}Body",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}VerificaSolicitudDescargaResponse",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}VerificaSolicitudDescargaResult",
                    "CodEstatus"
                });

                string EstadoSolicitud = GetValueFromResponse(responseLorvavex.ResponseXml, new string[] {
                    "{http://schemas.xmlsoap.org/soap/envelope/}Envelope",
                    "{http://schemas.xmlsoap.org/soap/envelope/}Body",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}VerificaSolicitudDescargaResponse",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}VerificaSolicitudDescargaResult",
                    "EstadoSolicitud"
                });

                string CodigoEstadoSolicitud = GetValueFromResponse(responseLorvavex.ResponseXml, new string[] {
                    "{http://schemas.xmlsoap.org/soap/envelope/}Envelope",
                    "{http://schemas.xmlsoap.org/soap/envelope/}Body",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}VerificaSolicitudDescargaResponse",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}VerificaSolicitudDescargaResult",
                    "CodigoEstadoSolicitud"
                });

                string NumeroCFDIs = GetValueFromResponse(responseLorvavex.ResponseXml, new string[] {
                    "{http://schemas.xmlsoap.org/soap/envelope/}Envelope",
                    "{http://schemas.xmlsoap.org/soap/envelope/}Body",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}VerificaSolicitudDescargaResponse",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}VerificaSolicitudDescargaResult",
                    "NumeroCFDIs"
                });

                string Mensaje = GetValueFromResponse(responseLorvavex.ResponseXml, new string[] {
                    "{http://schemas.xmlsoap.org/soap/envelope/}Envelope",
                    "{http://schemas.xmlsoap.org/soap/envelope/}Body",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}VerificaSolicitudDescargaResponse",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}VerificaSolicitudDescargaResult",
                    "Mensaje"
                });

                // GetListValueFromResponse ignores the name of the last path entry and collects
                // every child of the Result element, so the IdsPaquetes name here is never
                // matched.
                List<string> l_Paquetes = GetListValueFromResponse(responseLorvavex.ResponseXml, new string[] {
                    "{http://schemas.xmlsoap.org/soap/envelope/}Envelope",
                    "{http://schemas.xmlsoap.org/soap/envelope/}Body",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}VerificaSolicitudDescargaResponse",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}VerificaSolicitudDescargaResult",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}IdsPaquetes"
                });

                // EstadoSolicitud is parsed without a guard, so an empty value throws
                // FormatException, which the caller reports through OnRequestError. An empty
                // NumeroCFDIs becomes 0. Attribute values "3" and "120" give EstadoSolicitud 3 and
                // NumeroCFDIs 120.
                responseSAT = new ConnectorSATCore.VerificaSolicitudDescargaService.RespuestaVerificaSolicitudDescMasTercero {
                    CodEstatus = CodEstatus,
                    EstadoSolicitud = int.Parse(EstadoSolicitud),
                    CodigoEstadoSolicitud = CodigoEstadoSolicitud,
                    NumeroCFDIs = (!string.IsNullOrEmpty(NumeroCFDIs)) ? int.Parse(NumeroCFDIs) : 0,
                    Mensaje = Mensaje,
                    IdsPaquetes = l_Paquetes.ToArray()
                };
            }

            return responseSAT;
        }

        /// <summary>
        /// Walks tree like GetValueFromResponse, but at the last entry it ignores the name and
        /// collects the Value of every child node of the element reached, in document order. An
        /// element without child elements gives an empty list. So does a missing element on the
        /// way, or any failure such as a child that is not an element failing the XElement cast. A
        /// Result holding two children with text P1 and P2 yields P1 then P2.
        /// </summary>
        private static List<string> GetListValueFromResponse(XDocument XD, string[] tree) {
            var l_IdsPackages = new List<string>();
            XElement xFather = null;
            var index = 0;
            foreach(var item in tree) {
                if(index == 0) {
                    xFather = XD.Element(item);
                } else if(index == tree.Length - 1) {
                    try {
                        if(!xFather.HasElements) return new List<string>() { };
                        foreach(var xNode in xFather.Nodes())
                            l_IdsPackages.Add(((XElement)xNode).Value);
                    } catch(Exception) {
                        return new List<string> { };
                    }
                } else {
                    xFather = xFather.Element(item);
                }
                index++;
                if(xFather == null) return new List<string> { };
            }

            return l_IdsPackages;
        }



        /// <summary>
        /// Prepares the VerificaSolicitudDescarga POST with the same headers as
        /// BuildRequestPOSTNew. Its des:solicitud start tag is closed inline with IdSolicitud and
        /// RfcSolicitante, leaving AppendSignatureToBodyVerify to add the Signature as a child. The
        /// des and xd prefixes are declared on the Envelope, but the Signature element sets its own
        /// default namespace instead of using xd.
        /// </summary>
        private WsRequestInfo BuildVerifyPOST(ConnectorSATCore.Verifier.VerificaSolicitudDescargaMasivaTercero request, string token) {
            WsRequestInfo response = new WsRequestInfo();
            string strServiceUrl = Properties.Settings.Default.VerificaSolicitudDescargaServiceUrl;
            response.SoapAction = "http://DescargaMasivaTerceros.sat.gob.mx/IVerificaSolicitudDescargaService/VerificaSolicitudDescarga";
            response.MethodName = "VerificaSolicitudDescarga";
            response.CustomHttpRequest = (HttpWebRequest)WebRequest.Create(strServiceUrl);
            response.CustomHttpRequest.UserAgent = "RalleNia";
            response.CustomHttpRequest.Method = "POST";
            response.CustomHttpRequest.Headers.Add("SOAPAction", "http://DescargaMasivaTerceros.sat.gob.mx/IVerificaSolicitudDescargaService/VerificaSolicitudDescarga");
            response.CustomHttpRequest.Headers.Add("Authorization", string.Format("WRAP access_token=\"{0}\"", token));
            response.CustomHttpRequest.ContentType = "text/xml;charset=\"utf-8\"";

            response.CustomHttpRequest.Accept = "text/xml";
            response.CustomHttpRequest.Timeout = 3600000;  // 1 hora

            StringBuilder spWs = new StringBuilder();
            spWs.AppendLine("<?xml version=\"1.0\" encoding=\"utf - 8\"?>");
            spWs.AppendLine("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:des=\"http://DescargaMasivaTerceros.sat.gob.mx\" xmlns:xd=\"http://www.w3.org/2000/09/xmldsig#\">");
            spWs.AppendLine("<soap:Body>");
            spWs.AppendLine("<des:VerificaSolicitudDescarga>");
            // Only the RFC has "&" escaped and IdSolicitud is inserted as given; a null
            // RfcSolicitante throws on Replace before anything is sent.
            spWs.AppendLine(string.Format("<des:solicitud IdSolicitud=\"{0}\" RfcSolicitante=\"{1}\">", request.IdSolicitud, request.RfcSolicitante.Replace("&", "&amp;")));

            AppendSignatureToBodyVerify(ref spWs, request);
            spWs.AppendLine("</des:solicitud>");
            spWs.AppendLine("</des:VerificaSolicitudDescarga>");
            spWs.AppendLine("</soap:Body>");
            spWs.AppendLine("</soap:Envelope>");
            var strCustomBody = spWs.ToString();
            response.CustomSoapRequestString = strCustomBody;

            return response;
        }

        /// <summary>
        /// Same Signature layout as AppendSignatureToBodyNew, read from the single Verifier
        /// request. The digest, signature value and certificate bytes are Base64-encoded, and
        /// issuer and serial are written as text.
        /// </summary>
        private void AppendSignatureToBodyVerify(ref StringBuilder spWs, ConnectorSATCore.Verifier.VerificaSolicitudDescargaMasivaTercero request) {
            var DigestValue = Convert.ToBase64String(request.Signature.SignedInfo.Reference.DigestValue);
            var SignatureValue = Convert.ToBase64String(request.Signature.SignatureValue, 0, request.Signature.SignatureValue.Length);
            var IssuerName = request.Signature.KeyInfo.X509Data.X509IssuerSerial.X509IssuerName;
            var SerialNumber = request.Signature.KeyInfo.X509Data.X509IssuerSerial.X509SerialNumber;
            var X509Ceritificate = Convert.ToBase64String(request.Signature.KeyInfo.X509Data.X509Certificate, 0, request.Signature.KeyInfo.X509Data.X509Certificate.Length);
            spWs.AppendLine("<Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\">");
            spWs.AppendLine("<SignedInfo>");
            spWs.AppendLine("<CanonicalizationMethod Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n20010315\"/>");
            spWs.AppendLine("<SignatureMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#rsa-sha1\"/>");
            spWs.AppendLine("<Reference URI=\"\">");
            spWs.AppendLine("<Transforms>");
            spWs.AppendLine("<Transform Algorithm=\"http://www.w3.org/2000/09/xmldsig#envelopedsignature\"/>");
            spWs.AppendLine("</Transforms>");
            spWs.AppendLine("<DigestMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#sha1\"/>");
            spWs.AppendLine(string.Format("<DigestValue>{0}</DigestValue>", DigestValue));
            spWs.AppendLine("</Reference>");
            spWs.AppendLine("</SignedInfo>");
            spWs.AppendLine(string.Format("<SignatureValue>{0}</SignatureValue>", SignatureValue));
            spWs.AppendLine("<KeyInfo>");
            spWs.AppendLine("<X509Data>");
            spWs.AppendLine("<X509IssuerSerial>");
            spWs.AppendLine(string.Format("<X509IssuerName>{0}</X509IssuerName>", IssuerName));
            spWs.AppendLine(string.Format("<X509SerialNumber>{0}</X509SerialNumber>", SerialNumber));
            spWs.AppendLine("</X509IssuerSerial>");
            spWs.AppendLine(string.Format("<X509Certificate>{0}</X509Certificate>", X509Ceritificate));
            spWs.AppendLine("</X509Data>");
            spWs.AppendLine("</KeyInfo>");
            spWs.AppendLine("</Signature>");
        }

        /// <summary>
        /// Signature for the hand-built verify path; AppendSignatureToBodyVerify later
        /// Base64-encodes its byte fields.
        /// </summary>
        public ConnectorSATCore.Verifier.SignatureType SignatureVerificaSolicitudService(ICertificate certificate) {
            return SignatureVerificaSolicitudService(certificate.FullName, certificate.Password);
        }

        public ConnectorSATCore.Verifier.SignatureType SignatureVerificaSolicitudService(string path, string password) {
            var certificate = new X509Certificate2(path, password, X509KeyStorageFlags.DefaultKeySet);
            var signature = new ConnectorSATCore.Verifier.SignatureType {
                SignedInfo = new ConnectorSATCore.Verifier.SignedInfoType {
                    CanonicalizationMethod = new ConnectorSATCore.Verifier.CanonicalizationMethodType {
                        Algorithm = "Algorithm"
                    },
                    SignatureMethod = new ConnectorSATCore.Verifier.SignatureMethodType {
                        Algorithm = "Algorithm"
                    },
                    Reference = new ConnectorSATCore.Verifier.ReferenceType() {
                        DigestMethod = new ConnectorSATCore.Verifier.DigestMethodType() {
                            Algorithm = "Algorithm"
                        },
                        DigestValue = certificate.GetCertHash()
                    }
                },
                SignatureValue = certificate.GetPublicKey(),
                KeyInfo = new ConnectorSATCore.Verifier.KeyInfoType {
                    X509Data = new ConnectorSATCore.Verifier.X509DataType {
                        X509IssuerSerial = new ConnectorSATCore.Verifier.X509IssuerSerialType {
                            X509IssuerName = certificate.IssuerName.Name,
                            X509SerialNumber = certificate.GetSerialNumberString()
                        },
                        X509Certificate = certificate.RawData
                    }
                }
            };

            return signature;
        }

        #endregion
        #endregion

        #region DownloadFromSWSATOneByOne
        /// <summary>
        /// Downloads one package through the hand-built SOAP path and saves it as
        /// "&lt;IdPaquete&gt;.zip" in a folder named after SolicitudInfo.IdSolicitud. It returns a
        /// CLS_DescargaInfo carrying the reply's CodEstatus and Mensaje, or null on any failure,
        /// whose message is appended to ErrorMssgOutput with no separator. CodEstatus is not
        /// compared with "5000" here, so a reply with no package still writes a zero-length zip and
        /// returns its CodEstatus.
        /// </summary>
        public IDescarga DownloadFromSWSATOneByOneNew(ISolicitud SolicitudInfo, string PathDownload, ref string ErrorMssgOutput, IPaquete iPaquete) {
            IDescarga DescargaInfo = null;
            try {
                // CreateDirectory also creates any missing parent folders of PathDownload.
                string FullPathDownload = Path.Combine(PathDownload, SolicitudInfo.IdSolicitud);
                if(!Directory.Exists(FullPathDownload))
                    Directory.CreateDirectory(FullPathDownload);

                // The inner try covers the token, the web call and the file write, and the outer
                // one covers folder creation. Both append to the same message and leave
                // DescargaInfo null.
                try {
                    // Obtenemos el token de autenticación
                    var token = GetToken(Certificate);

                    var request = new ConnectorSATCore.Downloader.PeticionDescargaMasivaTerceros {
                        IdPaquete = iPaquete.IdPaquete,
                        RfcSolicitante = SolicitudInfo.RFCSolicitante,
                        Signature = SignatureDescargaSolicitudService(Certificate)
                    };

                    var maker = new SOAP(Properties.Settings.Default.DescargaMasivaServiceUrl);
                    // Now build the custom request
                    var soapRequest = BuildDownloadPOST(request, token);
                    // Declare an object to get the response
                    var soapResponse = new WsResponseInfo();

                    // Ahora invocaremos el webservice
                    soapResponse = maker.Invoke(soapRequest);

                    // Convertimos responseSAT
                    var responseSAT = ConvertToResponseDownloadSAT(soapResponse);

                    // Validamos la respuesta
                    if(responseSAT == null) throw new Exception("No se obtuvo la respuesta de la solicitud");

                    string sNombrePaquete = string.Format("{0}.zip", iPaquete.IdPaquete);
                    // Folder and file name are joined with a literal backslash, so package P1
                    // lands in the request folder as P1.zip.
                    string FullPathNomZip = string.Format(@"{0}\{1}", FullPathDownload, sNombrePaquete);

                    // File.Create replaces any file of the same name, so downloading a package
                    // twice keeps only the latest copy.
                    FileStream oFS_ZIP = File.Create(FullPathNomZip);
                    // The MemoryStream from ConvertToResponseDownloadSAT starts at position 0, so
                    // CopyTo writes the whole package.
                    responseSAT.Paquete.CopyTo(oFS_ZIP);
                    oFS_ZIP.Close();

                    DescargaInfo = new CLS_DescargaInfo {
                        CodEstatus = responseSAT.respuesta.CodEstatus,
                        Mensaje = responseSAT.respuesta.Mensaje,
                        IdPaquete = iPaquete.IdPaquete,
                        IdSolicitud = SolicitudInfo.IdSolicitud,
                        RFCSolicitante = SolicitudInfo.RFCSolicitante,
                        NombreZip = sNombrePaquete,
                        RutaZip = FullPathNomZip
                    };
                } catch(Exception ex) {
                    ErrorMssgOutput += ex.Message;
                }
            } catch(Exception ex) {
                ErrorMssgOutput += ex.Message;
            }

            return DescargaInfo;
        }

        #region Lógica funciones anteriores para comms
        /// <summary>
        /// Splits the download reply. CodEstatus and Mensaje are attributes of the respuesta
        /// element in the SOAP Header, while the package is the text of the first child under
        /// RespuestaDescargaMasivaTercerosSalida in the Body. The package is Base64-decoded into a
        /// MemoryStream, so the whole zip sits in memory before the caller writes it. Invalid
        /// Base64 throws FormatException to the caller, and a null reply or RequestXml gives null.
        /// </summary>
        private ConnectorSATCore.Downloader.RespuestaDescargaMasivaTercerosSalida ConvertToResponseDownloadSAT(WsResponseInfo responseLorvavex) {
            ConnectorSATCore.Downloader.RespuestaDescargaMasivaTercerosSalida responseSAT = null;

            if(responseLorvavex != null && responseLorvavex.RequestXml != null) {
                string CodEstatus = GetValueFromResponse(responseLorvavex.ResponseXml, new string[] {
                    "{http://schemas.xmlsoap.org/soap/envelope/}Envelope",
                    "{http://schemas.xmlsoap.org/soap/envelope/}Header",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}respuesta",
                    "CodEstatus"
                });

                string Mensaje = GetValueFromResponse(responseLorvavex.ResponseXml, new string[] {
                    "{http://schemas.xmlsoap.org/soap/envelope/}Envelope",
                    "{http://schemas.xmlsoap.org/soap/envelope/}Header",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}respuesta",
                    "Mensaje"
                });

                string Paquete = GetValueStreamFromResponse(responseLorvavex.ResponseXml, new string[] {
                    "{http://schemas.xmlsoap.org/soap/envelope/}Envelope",
                    "{http://schemas.xmlsoap.org/soap/envelope/}Body",
                    "{http://DescargaMasivaTerceros.sat.gob.mx}RespuestaDescargaMasivaTercerosSalida",
                    "Paquete"
                });

                responseSAT = new ConnectorSATCore.Downloader.RespuestaDescargaMasivaTercerosSalida();
                // Makes sure respuesta exists before its fields are set, whatever the generated
                // constructor does.
                if(responseSAT.respuesta == null) { responseSAT.respuesta = new ConnectorSATCore.Downloader.RespuestaDescargaMasivaTerceros(); }
                responseSAT.respuesta.CodEstatus = CodEstatus;
                responseSAT.respuesta.Mensaje = Mensaje;

                // An empty Paquete string decodes to zero bytes rather than failing.
                byte[] bytes = Convert.FromBase64String(Paquete);
                responseSAT.Paquete = new MemoryStream(bytes);
            }

            return responseSAT;
        }

        /// <summary>
        /// Walks tree like GetValueFromResponse, but at the last entry it ignores the name and
        /// returns the Value of the first child node of the element reached. It returns an empty
        /// string for an element without children, for a missing element on the way, and for a
        /// first child that is not an element.
        /// </summary>
        private static string GetValueStreamFromResponse(XDocument XD, string[] tree) {
            string getValue = string.Empty;
            XElement xFather = null;
            var index = 0;
            foreach(var item in tree) {
                if(index == 0) {
                    xFather = XD.Element(item);
                } else if(index == tree.Length - 1) {
                    try {
                        foreach(var xNode in xFather.Nodes()) {
                            getValue = ((System.Xml.Linq.XElement)(xNode)).Value;
                            break;
                        }
                    } catch(Exception) {
                        return string.Empty;
                    }
                } else {
                    xFather = xFather.Element(item);
                }
                index++;
                if(xFather == null) return string.Empty;
            }

            return getValue;
        }


        /// <summary>
        /// Prepares the Descargar POST with the same header set as the other builders. The
        /// des:peticionDescarga element gets its IdPaquete and RfcSolicitante attributes inline,
        /// followed by the Signature from AppendSignatureToBodyDownload as its child.
        /// </summary>
        private WsRequestInfo BuildDownloadPOST(ConnectorSATCore.Downloader.PeticionDescargaMasivaTerceros request, string token) {
            WsRequestInfo response = new WsRequestInfo();
            string strServiceUrl = Properties.Settings.Default.DescargaMasivaServiceUrl;
            response.SoapAction = "http://DescargaMasivaTerceros.sat.gob.mx/IDescargaMasivaTercerosService/Descargar";
            response.MethodName = "Descargar";
            response.CustomHttpRequest = (HttpWebRequest)WebRequest.Create(strServiceUrl);
            response.CustomHttpRequest.UserAgent = "RalleNia";
            response.CustomHttpRequest.Method = "POST";
            response.CustomHttpRequest.Headers.Add("SOAPAction", "http://DescargaMasivaTerceros.sat.gob.mx/IDescargaMasivaTercerosService/Descargar");
            response.CustomHttpRequest.Headers.Add("Authorization", string.Format("WRAP access_token=\"{0}\"", token));
            response.CustomHttpRequest.ContentType = "text/xml;charset=\"utf-8\"";
            response.CustomHttpRequest.Accept = "text/xml";
            response.CustomHttpRequest.Timeout = 3600000;  // 1 hora

            StringBuilder spWs = new StringBuilder();
            spWs.AppendLine("<?xml version=\"1.0\" encoding=\"utf - 8\"?>");
            spWs.AppendLine("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:des=\"http://DescargaMasivaTerceros.sat.gob.mx\" xmlns:xd=\"http://www.w3.org/2000/09/xmldsig#\">");
            spWs.AppendLine("<soap:Body>");
            spWs.AppendLine("<des:PeticionDescargaMasivaTercerosEntrada>");
            // As in BuildVerifyPOST, only RfcSolicitante is escaped, and a null RFC throws before
            // sending.
            spWs.AppendLine(string.Format("<des:peticionDescarga IdPaquete=\"{0}\" RfcSolicitante=\"{1}\">", request.IdPaquete, request.RfcSolicitante.Replace("&", "&amp;")));

            AppendSignatureToBodyDownload(ref spWs, request);
            spWs.AppendLine("</des:peticionDescarga>");
            spWs.AppendLine("</des:PeticionDescargaMasivaTercerosEntrada>");
            spWs.AppendLine("</soap:Body>");
            spWs.AppendLine("</soap:Envelope>");
            var strCustomBody = spWs.ToString();
            response.CustomSoapRequestString = strCustomBody;

            return response;
        }

        /// <summary>
        /// Same Signature layout as the other Append helpers, read from the Downloader request
        /// signed by SignatureDescargaSolicitudService.
        /// </summary>
        private void AppendSignatureToBodyDownload(ref StringBuilder spWs, ConnectorSATCore.Downloader.PeticionDescargaMasivaTerceros request) {
            var DigestValue = Convert.ToBase64String(request.Signature.SignedInfo.Reference.DigestValue);
            var SignatureValue = Convert.ToBase64String(request.Signature.SignatureValue, 0, request.Signature.SignatureValue.Length);
            var IssuerName = request.Signature.KeyInfo.X509Data.X509IssuerSerial.X509IssuerName;
            var SerialNumber = request.Signature.KeyInfo.X509Data.X509IssuerSerial.X509SerialNumber;
            var X509Ceritificate = Convert.ToBase64String(request.Signature.KeyInfo.X509Data.X509Certificate, 0, request.Signature.KeyInfo.X509Data.X509Certificate.Length);

            spWs.AppendLine("<Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\">");
            spWs.AppendLine("<SignedInfo>");
            spWs.AppendLine("<CanonicalizationMethod Algorithm=\"http://www.w3.org/TR/2001/REC-xml-c14n20010315\"/>");
            spWs.AppendLine("<SignatureMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#rsa-sha1\"/>");
            spWs.AppendLine("<Reference URI=\"\">");
            spWs.AppendLine("<Transforms>");
            spWs.AppendLine("<Transform Algorithm=\"http://www.w3.org/2000/09/xmldsig#envelopedsignature\"/>");
            spWs.AppendLine("</Transforms>");
            spWs.AppendLine("<DigestMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#sha1\"/>");
            spWs.AppendLine(string.Format("<DigestValue>{0}</DigestValue>", DigestValue));
            spWs.AppendLine("</Reference>");
            spWs.AppendLine("</SignedInfo>");
            spWs.AppendLine(string.Format("<SignatureValue>{0}</SignatureValue>", SignatureValue));
            spWs.AppendLine("<KeyInfo>");
            spWs.AppendLine("<X509Data>");
            spWs.AppendLine("<X509IssuerSerial>");
            spWs.AppendLine(string.Format("<X509IssuerName>{0}</X509IssuerName>", IssuerName));
            spWs.AppendLine(string.Format("<X509SerialNumber>{0}</X509SerialNumber>", SerialNumber));
            spWs.AppendLine("</X509IssuerSerial>");
            spWs.AppendLine(string.Format("<X509Certificate>{0}</X509Certificate>", X509Ceritificate));
            spWs.AppendLine("</X509Data>");
            spWs.AppendLine("</KeyInfo>");
            spWs.AppendLine("</Signature>");
        }

        public ConnectorSATCore.Downloader.SignatureType SignatureDescargaSolicitudService(ICertificate certificate) {
            return SignatureDescargaSolicitudService(certificate.FullName, certificate.Password);
        }

        /// <summary>
        /// Downloader proxy signature for the hand-built download path; the WCF download paths use
        /// SignatureDownloader, whose field mapping is the same.
        /// </summary>
        public ConnectorSATCore.Downloader.SignatureType SignatureDescargaSolicitudService(string path, string password) {
            var certificate = new X509Certificate2(path, password, X509KeyStorageFlags.DefaultKeySet);
            var signature = new ConnectorSATCore.Downloader.SignatureType {
                SignedInfo = new ConnectorSATCore.Downloader.SignedInfoType {
                    CanonicalizationMethod = new ConnectorSATCore.Downloader.CanonicalizationMethodType {
                        Algorithm = "Algorithm"
                    },
                    SignatureMethod = new ConnectorSATCore.Downloader.SignatureMethodType {
                        Algorithm = "Algorithm"
                    },
                    Reference = new ConnectorSATCore.Downloader.ReferenceType() {
                        DigestMethod = new ConnectorSATCore.Downloader.DigestMethodType() {
                            Algorithm = "Algorithm"
                        },
                        DigestValue = certificate.GetCertHash()
                    }
                },
                SignatureValue = certificate.GetPublicKey(),
                KeyInfo = new ConnectorSATCore.Downloader.KeyInfoType {
                    X509Data = new ConnectorSATCore.Downloader.X509DataType {
                        X509IssuerSerial = new ConnectorSATCore.Downloader.X509IssuerSerialType {
                            X509IssuerName = certificate.IssuerName.Name,
                            X509SerialNumber = certificate.GetSerialNumberString()
                        },
                        X509Certificate = certificate.RawData
                    }
                }
            };

            return signature;
        }

        /// <summary>
        /// No recomendado por posibles problemas de memoria
        /// </summary>
        public List<IDescarga> DownloadFromSWSAT(ISolicitud SolicitudInfo, CLS_VerificacionInfo VerificacionInfo, string PathDownload, ref string ErrorMssgOutput) {
            // Downloads every package listed in VerificacionInfo through one WCF client, with a
            // fresh token and signature per package. A package counts only when the reply and its
            // stream are present and CodEstatus is "5000". Otherwise its message is appended to
            // ErrorMssgOutput and the loop moves to the next package. The returned list therefore
            // holds only the packages saved to disk, possibly none.
            List<IDescarga> l_Descargas = new List<IDescarga>();
            try {
                string FullPathDownload = Path.Combine(PathDownload, SolicitudInfo.IdSolicitud);
                if(!Directory.Exists(FullPathDownload))
                    Directory.CreateDirectory(FullPathDownload);
                var servicio = new ConnectorSATCore.Downloader.DescargaMasivaTercerosServiceClient();
                // The cast to CLS_PaqueteInfo fails for any other IPaquete implementation. That
                // exception lands in the outer catch and stops the remaining packages, unlike a
                // single package's failure.
                foreach(CLS_PaqueteInfo iPaquete in VerificacionInfo.Paquetes) {
                    try {
                        var token = GetToken(Certificate);
                        var request = new ConnectorSATCore.Downloader.PeticionDescargaMasivaTerceros {
                            IdPaquete = iPaquete.IdPaquete,
                            RfcSolicitante = SolicitudInfo.RFCSolicitante,
                            Signature = SignatureDownloader(Certificate)
                        };
                        // Each package gets its own scope, so the header set inside applies only
                        // to that package's Descargar call with its own token.
                        using(new OperationContextScope(servicio.InnerChannel)) {
                            HttpRequestMessageProperty RequestProperty = new HttpRequestMessageProperty();
                            RequestProperty.Headers[HttpRequestHeader.Authorization] = $"WRAP access_token=\"{token}\"";
                            OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = RequestProperty;

                            ConnectorSATCore.Downloader.RespuestaDescargaMasivaTerceros respuesta;
                            System.IO.Stream WSstream;

                            // Descargar returns the status object and hands the zip through the
                            // out stream, which is copied straight to the file below.
                            respuesta = servicio.Descargar(request, out WSstream);



                            if(respuesta == null) {
                                // Messages carry "|" and a line break so several package failures
                                // stay apart in ErrorMssgOutput.
                                throw new Exception($"No se pudo obtener respuesta del IdPaquete {iPaquete.IdPaquete}|{Environment.NewLine}");
                            }

                            if(WSstream == null) {
                                throw new Exception($"No se pudo obtener el archivo zip del IdPaquete {iPaquete.IdPaquete}|{Environment.NewLine}");
                            }
                            // Checked after the stream is known to exist, so a status other than
                            // "5000" writes no file even when a stream arrived.
                            if(respuesta.CodEstatus != "5000") {
                                throw new Exception($"No se pudo obtener el IdPaquete {iPaquete.IdPaquete}.|{Environment.NewLine} CodEstatus:{respuesta.CodEstatus} |{Environment.NewLine} Mensaje:{respuesta.Mensaje}| {Environment.NewLine}");
                            }

                            string sNombrePaquete = string.Format("{0}.zip", iPaquete.IdPaquete);
                            string FullPathNomZip = string.Format(@"{0}\{1}", FullPathDownload, sNombrePaquete);

                            FileStream oFS_ZIP = File.Create(FullPathNomZip);
                            WSstream.CopyTo(oFS_ZIP);
                            oFS_ZIP.Close();

                            l_Descargas.Add(new CLS_DescargaInfo {
                                CodEstatus = respuesta.CodEstatus,
                                Mensaje = respuesta.Mensaje,
                                IdPaquete = iPaquete.IdPaquete,
                                IdSolicitud = SolicitudInfo.IdSolicitud,
                                RFCSolicitante = SolicitudInfo.RFCSolicitante,
                                NombreZip = sNombrePaquete,
                                RutaZip = FullPathNomZip
                            });
                        }
                    } catch(Exception ex) {
                        // A failure of one package is recorded, and the loop continues with the
                        // next.
                        ErrorMssgOutput += ex.Message;
                    }
                }
            } catch(Exception ex) {
                ErrorMssgOutput += ex.Message;
            }
            return l_Descargas;

        }

        /// <summary>
        /// Single-package WCF counterpart of DownloadFromSWSAT, with the same checks and file
        /// naming. It returns the saved package's CLS_DescargaInfo, or null with the message
        /// appended to ErrorMssgOutput. When the reply's CodEstatus is not "5000", it first copies
        /// that code into SolicitudInfo.CodEstatus and then throws, so the caller can still read
        /// the code after a null return.
        /// </summary>
        public IDescarga DownloadFromSWSATOneByOne(ISolicitud SolicitudInfo, string PathDownload, ref string ErrorMssgOutput, IPaquete iPaquete) {
            IDescarga DescargaInfo = null;
            try {
                string FullPathDownload = Path.Combine(PathDownload, SolicitudInfo.IdSolicitud);
                if(!Directory.Exists(FullPathDownload))
                    Directory.CreateDirectory(FullPathDownload);
                // A new client is created for each call, unlike DownloadFromSWSAT, which reuses
                // one client for all packages.
                var servicio = new ConnectorSATCore.Downloader.DescargaMasivaTercerosServiceClient();
                try {
                    var token = GetToken(Certificate);
                    var request = new ConnectorSATCore.Downloader.PeticionDescargaMasivaTerceros {
                        IdPaquete = iPaquete.IdPaquete,
                        RfcSolicitante = SolicitudInfo.RFCSolicitante,
                        Signature = SignatureDownloader(Certificate)
                    };
                    using(new OperationContextScope(servicio.InnerChannel)) {
                        HttpRequestMessageProperty RequestProperty = new HttpRequestMessageProperty();
                        RequestProperty.Headers[HttpRequestHeader.Authorization] = $"WRAP access_token=\"{token}\"";
                        OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = RequestProperty;
                        System.IO.Stream WSstream;
                        // The status object comes back as the return value and the zip comes
                        // through the out stream; both are checked for null before use.
                        ConnectorSATCore.Downloader.RespuestaDescargaMasivaTerceros respuesta = servicio.Descargar(request, out WSstream);

                        if(respuesta == null) {
                            throw new Exception($"No se pudo obtener respuesta del IdPaquete {iPaquete.IdPaquete}|{Environment.NewLine}");
                        }

                        if(WSstream == null) {
                            throw new Exception($"No se pudo obtener el archivo zip del IdPaquete {iPaquete.IdPaquete}|{Environment.NewLine}");
                        }
                        if(respuesta.CodEstatus != "5000") {
                            SolicitudInfo.CodEstatus = respuesta.CodEstatus;
                        }
                        if(respuesta.CodEstatus != "5000") {
                            throw new Exception($"No se pudo obtener el IdPaquete {iPaquete.IdPaquete}.{Environment.NewLine} CodEstatus:{respuesta.CodEstatus} {Environment.NewLine} Mensaje:{respuesta.Mensaje}| {Environment.NewLine}");
                        }

                        string sNombrePaquete = string.Format("{0}.zip", iPaquete.IdPaquete);
                        string FullPathNomZip = string.Format(@"{0}\{1}", FullPathDownload, sNombrePaquete);
                        FileStream oFS_ZIP = File.Create(FullPathNomZip);
                        WSstream.CopyTo(oFS_ZIP);
                        oFS_ZIP.Close();

                        DescargaInfo = new CLS_DescargaInfo {
                            CodEstatus = respuesta.CodEstatus,
                            Mensaje = respuesta.Mensaje,
                            IdPaquete = iPaquete.IdPaquete,
                            IdSolicitud = SolicitudInfo.IdSolicitud,
                            RFCSolicitante = SolicitudInfo.RFCSolicitante,
                            NombreZip = sNombrePaquete,
                            RutaZip = FullPathNomZip
                        };
                    }
                } catch(Exception ex) {
                    ErrorMssgOutput += ex.Message;
                }
            } catch(Exception ex) {
                ErrorMssgOutput += ex.Message;
            }
            return DescargaInfo;
        }

        public ConnectorSATCore.Downloader.SignatureType SignatureDownloader(ICertificate certificate) {
            return SignatureDownloader(certificate.FullName, certificate.Password);
        }

        public ConnectorSATCore.Downloader.SignatureType SignatureDownloader(string path, string password) {
            var certificate = new X509Certificate2(path, password, X509KeyStorageFlags.DefaultKeySet);
            var signature = new ConnectorSATCore.Downloader.SignatureType {
                SignedInfo = new ConnectorSATCore.Downloader.SignedInfoType {
                    CanonicalizationMethod = new ConnectorSATCore.Downloader.CanonicalizationMethodType {
                        Algorithm = "Algorithm"
                    },
                    SignatureMethod = new ConnectorSATCore.Downloader.SignatureMethodType {
                        Algorithm = "Algorithm"
                    },
                    Reference = new ConnectorSATCore.Downloader.ReferenceType() {
                        DigestMethod = new ConnectorSATCore.Downloader.DigestMethodType() {
                            Algorithm = "Algorithm"
                        },
                        DigestValue = certificate.GetCertHash()
                    }
                },
                SignatureValue = certificate.GetPublicKey(),
                KeyInfo = new ConnectorSATCore.Downloader.KeyInfoType {
                    X509Data = new ConnectorSATCore.Downloader.X509DataType {
                        X509IssuerSerial = new ConnectorSATCore.Downloader.X509IssuerSerialType {
                            X509IssuerName = certificate.IssuerName.Name,
                            X509SerialNumber = certificate.GetSerialNumberString()
                        },
                        X509Certificate = certificate.RawData
                    }
                }
            };

            return signature;
        }
        #endregion

        #endregion
        #endregion

        /// <summary>
        /// Delegates to the path overload. Every request method calls this first, so each operation
        /// authenticates anew and gets its own token.
        /// </summary>
        public string GetToken(ICertificate certificate) {
            return GetToken(certificate.FullName, certificate.Password);
        }

        /// <summary>
        /// Authenticates against AutenticacionUrl and returns the token string that callers put in
        /// the WRAP Authorization header. The binding uses HTTPS for transport and signs the SOAP
        /// message with the client certificate, so the certificate loaded below must carry its
        /// private key. A wrong password or a rejected certificate throws to the caller, and each
        /// request method catches it.
        /// </summary>
        public string GetToken(string FileName, string Pass) {
            var securityBinding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential);

            securityBinding.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.Certificate;
            var endpointAddress = new EndpointAddress(Properties.Settings.Default.AutenticacionUrl);
            var autenticacionService = new ConnectorSATCore.Authenticator.AutenticacionClient(securityBinding, endpointAddress);

            // Replaces the process-wide server certificate callback on every call. It accepts a
            // server certificate only when there are no SSL policy errors, and it affects every
            // later HTTPS connection that goes through ServicePointManager in this process.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
                (sender, serverCertificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None
            );

            // MachineKeySet imports the private key into the machine key store, which needs rights
            // to that store. PersistKeySet leaves the key there after the object is released, and
            // Exportable marks it as exportable. This differs from the DefaultKeySet load in the
            // Signature helpers.
            var certificateFIEL = new X509Certificate2(FileName, Pass, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
            autenticacionService.ClientCredentials.ClientCertificate.Certificate = certificateFIEL;
            // A single call whose string result is returned unchanged.
            var token = autenticacionService.Autentica();

            return token;
        }

        #region Utilerias
        /// <summary>
        /// Converts a DER certificate and an encrypted PKCS#8 private key into PKCS#12 bytes
        /// protected by keyPass. BouncyCastle decrypts the key, the certificate is converted to a
        /// BouncyCastle certificate, and both go into a Pkcs12Store as one key entry with a
        /// one-certificate chain. The saved store is re-encoded with definite lengths before it is
        /// returned. Any failure, such as a wrong password or malformed input, is written to Trace
        /// and yields null.
        /// </summary>
        public byte[] CerKey2Pfx(byte[] DataCer, byte[] DataKey, string keyPass) {
            try {
                byte[] pfx = null;
                byte[] cer = DataCer;
                byte[] key = DataKey;
                System.Security.Cryptography.X509Certificates.X509Certificate2 cert_tmp = new System.Security.Cryptography.X509Certificates.X509Certificate2(cer);
                // The key is decrypted here, so a wrong keyPass fails at this step; the same
                // password later protects the saved store.
                Org.BouncyCastle.Crypto.AsymmetricKeyParameter Key = Org.BouncyCastle.Security.PrivateKeyFactory.DecryptKey(keyPass.ToCharArray(), new System.IO.MemoryStream(key));
                Org.BouncyCastle.X509.X509Certificate cert = new Org.BouncyCastle.X509.X509Certificate(Org.BouncyCastle.Security.DotNetUtilities.FromX509Certificate(cert_tmp).CertificateStructure);
                Org.BouncyCastle.Pkcs.X509CertificateEntry[] chain = { new Org.BouncyCastle.Pkcs.X509CertificateEntry(cert) };
                Org.BouncyCastle.Pkcs.Pkcs12Store store = new Org.BouncyCastle.Pkcs.Pkcs12Store();
                store.SetKeyEntry("", new Org.BouncyCastle.Pkcs.AsymmetricKeyEntry(Key), chain);
                using(System.IO.MemoryStream ms = new System.IO.MemoryStream()) {
                    // A fresh SecureRandom supplies the randomness used when the store is
                    // encrypted, so two calls with the same input can give different bytes.
                    store.Save(ms, keyPass.ToCharArray(), new Org.BouncyCastle.Security.SecureRandom());
                    pfx = ms.ToArray();
                }
                // Re-encodes the PKCS#12 data with definite lengths, using keyPass again to read
                // and rewrite it.
                return Pkcs12Utilities.ConvertToDefiniteLength(pfx, keyPass.ToCharArray());
            } catch(Exception ex) {
                Trace.WriteLine("Error: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Builds a window tag of the form text|[code], so "Descarga" and "7" give "Descarga|[7]".
        /// If a process named Taldedor is running and a top-level window has exactly that title, it
        /// brings that window forward, shows it with command 9 and returns an empty string.
        /// Otherwise, including when no such process exists, it returns the tag for the caller to
        /// use. An empty result therefore means the window is already there.
        /// </summary>
        public string CreateTagForm(string _TextForm, string code) {
            string Tag = $"{_TextForm}|[{code}]";
            Process[] pros = Process.GetProcessesByName("Taldedor");
            foreach(Process p in pros) {
                // FindWindow searches by title alone and ignores p, so the search is the same for
                // every matching process, and the first hit ends the loop.
                int prosID = FindWindow(null, Tag);
                if(prosID != 0) {
                    try {
                        // The handle found by FindWindow is passed to both calls; any error from
                        // them is swallowed, and the empty result still reports that the window
                        // was found.
                        SetForegroundWindow(prosID);
                        ShowWindow((IntPtr)prosID, 9);
                    } catch {

                    }

                    return string.Empty;
                }
            }

            return Tag;
        }



        #endregion
    }
}
