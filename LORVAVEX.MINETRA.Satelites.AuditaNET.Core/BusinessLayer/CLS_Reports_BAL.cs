/*
 * Registers a fixed set of stored reports. Each method pairs a string key, a script body read from
 * the project resources and a list of filter questions, passes them with a description to
 * CLS_ReportsDAL.GetOrCreateReport, and returns its integer result. Most methods build their
 * question list inline. GetOrCreateBusquedaAvanzadaMejorada instead runs
 * GetOrCreateBusquedaAvanzadaMejoradaGuardata first and reads that report's questions back through
 * CLS_ReportDAL, so that call order is built in. No state is kept between calls, because every
 * method creates its own data-layer object. Some methods wrap failures in a new Exception prefixed
 * with a method name, and the others rethrow the original.
 */
using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Has no fields apart from the key constants, so any instance will do and each method can be
    /// called on its own. Only GetOrCreateBusquedaAvanzadaMejorada calls another method of this
    /// class.
    /// </summary>
    public class CLS_Reports_BAL
    {
        /// <summary>
        /// Key passed as the first argument to GetOrCreateReport by
        /// GetOrCreateBusquedaAvanzadaMejoradaGuardata, the 17-question paged search. Editing the
        /// text changes the key that every later call passes.
        /// </summary>
        public const string BusquedaAvanzadaMejoradaComprobantesImportados = "BusquedaAvanzadaMejoradaComprobantesImportados";
        /// <summary>
        /// Key used by GetOrCreateBusquedaAvanzadaMejorada. That report takes its questions from
        /// the report registered under the key above, not from a list of its own.
        /// </summary>
        public const string BusquedaAvanzadaMejoradaComprobantesImportadosSAT = "BusquedaAvanzadaMejoradaComprobantesImportadosSAT";
        /// <summary>
        /// Key used by GetOrCreateResumenBusquedaAvanzadaMejorada, the summary method without a
        /// suffix. Go by the calls below when pairing keys with methods, not by the suffixes in the
        /// names.
        /// </summary>
        public const string ResumenBusquedaAvanzadaMejoradaSAT = "ResumenBusquedaAvanzadaMejoradaSAT";
        /// <summary>
        /// Key used by GetOrCreateResumenBusquedaAvanzadaMejoradaGuardata, even though this
        /// constant is the one without the SAT suffix.
        /// </summary>
        public const string ResumenBusquedaAvanzadaMejorada = "ResumenBusquedaAvanzadaMejorada";
        /// <summary>
        /// Key for the single-question help lookup registered by
        /// GetOrCreateAutoayudaBusquedaAvanzadaMejoradaSAT.
        /// </summary>
        public const string AutoayudaBusquedaAvanzadaMejoradaSAT = "AutoayudaBusquedaAvanzadaMejoradaSAT";
        /// <summary>
        /// Key for the twin help lookup registered by GetOrCreateAutoayudaBusquedaAvanzadaMejorada.
        /// It uses the same question but a different script resource.
        /// </summary>
        public const string AutoayudaBusquedaAvanzadaMejorada = "AutoayudaBusquedaAvanzadaMejorada";

        public int GetOrCreateBusquedaAvanzadaMejoradaGuardata()
        {
            try
            {
                // The date filters come first (date type, year, month, start, end). Then come
                // origin, type, both RFCs, status, serie and folio, a sign and amount pair, page
                // number, UUID and page size. Every entry has an empty default, compares with
                // "Igual a" and is declared TEXTO, so year, month and page number are declared as
                // text.
                List<CLS_ReportQuestionInfo> relatedQuestions = new List<CLS_ReportQuestionInfo>
                {
                    new CLS_ReportQuestionInfo
                    {
                        // Obligatorio is true on this entry and on only three others in this list.
                        // The remaining thirteen entries are optional.
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "Tipo de fecha", FilterName = "@TIPOFECHA",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "ANIO", FilterName = "@ANIO",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "MES", FilterName = "@MES",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "Fecha Inicial", FilterName = "@FHAINI",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "Fecha Final", FilterName = "@FHAFIN",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "Origen", FilterName = "@ORIGEN",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "Tipo", FilterName = "@TIPO",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "RFC Emisor", FilterName = "@RFCEMISOR",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "RFC Receptor",
                        FilterName = "@RFCRECEPTOR", FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "Estatus", FilterName = "@ESTATUS",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "Serie", FilterName = "@SERIE",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "FOLIO", FilterName = "@FOLIO",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "SIGNO", FilterName = "@SIGNO",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "CANTIDAD", FilterName = "@CANTIDAD",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "Numero de pagina", FilterName = "@NUMPAGINA",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "UUID", FilterName = "@UUID",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "Cantidad de comprobantes por pagina", FilterName = "@PAGINAR",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    }
                };
                // The script text comes from the compiled resources, so changing the query means
                // editing that resource rather than this method.
                string body = Resources.scr_Guardata_BusquedaAvanzadaMejorada;
                // A new data-layer object is created for this call alone. Nothing is shared with
                // the other methods.
                CLS_ReportsDAL reportesDal = new CLS_ReportsDAL();
                // Passes the key, the script, the questions and a display description. Whatever
                // integer GetOrCreateReport returns is returned unchanged.
                return reportesDal.GetOrCreateReport(BusquedaAvanzadaMejoradaComprobantesImportados, body, relatedQuestions,"Busqueda Avanzada Mejorada de Comprobantes Importados");
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception whose message is the name of the method that threw
                // plus the original message. For example, a failure raised inside
                // GetOrCreateReport with message "timeout" surfaces as "GetOrCreateReport:
                // timeout". TargetSite names the method where the exception arose, which can lie
                // deep inside the data layer. The original type, stack trace and inner exception
                // are not kept, so callers can only match on the text.
                throw new Exception(string.Format("{0}: {1}", ex.TargetSite.Name, ex.Message));
            }
        }

        /// <summary>
        /// Registers the paged advanced search over the CFDI of gMaestraSAT, using the AuditaNet
        /// script, with the filters of the Guardata search.
        /// </summary>
        public int GetOrCreateBusquedaAvanzadaMejorada()
        {
            // Calls GetOrCreateBusquedaAvanzadaMejoradaGuardata first so the 17-question report is
            // registered before its questions are read back by the integer it returns. The read
            // goes through CLS_ReportDAL from another namespace, not the CLS_ReportsDAL used for
            // writing. This report's filters are therefore whatever is stored for that other
            // report, not a list kept in this method.
            List<CLS_ReportQuestionInfo> relatedQuestions = new LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.CLS_ReportDAL().GetReportQuestions(GetOrCreateBusquedaAvanzadaMejoradaGuardata());
            // There is no try block here. An error from the call above arrives already wrapped
            // with its method-name prefix, while an error from this line propagates as thrown.
            return new CLS_ReportsDAL().GetOrCreateReport(BusquedaAvanzadaMejoradaComprobantesImportadosSAT, Resources.scr_AuditaNet_BusquedaAvanzadaMejorada, relatedQuestions,
                "Busqueda Avanzada Mejorada de Comprobantes Importados SAT");
        }

        /// <summary>
        /// Registers the monthly summary under ResumenBusquedaAvanzadaMejoradaSAT. Its 15 questions
        /// are the paged search list without the page number and page size entries, so no paging
        /// values reach this report.
        /// </summary>
        public int GetOrCreateResumenBusquedaAvanzadaMejorada()
        {
            try
            {
                // Same order, types and Obligatorio flags as the paged list. Nothing ties these
                // inline lists together, so a filter added to one must be added by hand to the
                // others.
                List<CLS_ReportQuestionInfo> relatedQuestions = new List<CLS_ReportQuestionInfo>
                {
                    new CLS_ReportQuestionInfo
                    {
                        // Date type is required here as in the paged list. The year, month and
                        // start and end dates that follow stay optional.
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "Tipo de fecha", FilterName = "@TIPOFECHA",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "ANIO", FilterName = "@ANIO",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "MES", FilterName = "@MES",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "Fecha Inicial", FilterName = "@FHAINI",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "Fecha Final", FilterName = "@FHAFIN",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "Origen", FilterName = "@ORIGEN",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "Tipo", FilterName = "@TIPO",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "RFC Emisor", FilterName = "@RFCEMISOR",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "RFC Receptor",
                        FilterName = "@RFCRECEPTOR", FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "Estatus", FilterName = "@ESTATUS",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "Serie", FilterName = "@SERIE",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "FOLIO", FilterName = "@FOLIO",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "SIGNO", FilterName = "@SIGNO",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "CANTIDAD", FilterName = "@CANTIDAD",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "UUID", FilterName = "@UUID",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    }
                };
                // This summary script resource differs from the one used by
                // GetOrCreateResumenBusquedaAvanzadaMejoradaGuardata, although both methods send
                // identical questions.
                string body = Resources.scr_AuditaNet_ResumenMensualBusquedaAvanzadaMejorada;
                // A separate data-layer instance is used, as in every method of this class.
                CLS_ReportsDAL reportesDal = new CLS_ReportsDAL();
                // Uses the SAT-suffixed summary key and returns GetOrCreateReport's integer as is.
                return reportesDal.GetOrCreateReport(ResumenBusquedaAvanzadaMejoradaSAT, body, relatedQuestions, "Resumen Busqueda Avanzada Mejorada de Comprobantes Importados SAT");
            }
            catch (Exception ex)
            {
                // Wraps the failure the same way as GetOrCreateBusquedaAvanzadaMejoradaGuardata,
                // so the message starts with the name of the method that threw.
                throw new Exception(string.Format("{0}: {1}", ex.TargetSite.Name, ex.Message));
            }
        }

        /// <summary>
        /// Twin of GetOrCreateResumenBusquedaAvanzadaMejorada. It sends the same 15 questions but
        /// uses the unsuffixed ResumenBusquedaAvanzadaMejorada key and its own summary script
        /// resource.
        /// </summary>
        public int GetOrCreateResumenBusquedaAvanzadaMejoradaGuardata()
        {
            try
            {
                // Duplicate of the summary filter list above. Keep both lists in step when
                // editing, since neither is built from the other.
                List<CLS_ReportQuestionInfo> relatedQuestions = new List<CLS_ReportQuestionInfo>
                {
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "Tipo de fecha", FilterName = "@TIPOFECHA",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "ANIO", FilterName = "@ANIO",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "MES", FilterName = "@MES",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "Fecha Inicial", FilterName = "@FHAINI",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "Fecha Final", FilterName = "@FHAFIN",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "Origen", FilterName = "@ORIGEN",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "Tipo", FilterName = "@TIPO",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "RFC Emisor", FilterName = "@RFCEMISOR",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "RFC Receptor",
                        FilterName = "@RFCRECEPTOR", FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "Estatus", FilterName = "@ESTATUS",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "Serie", FilterName = "@SERIE",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "FOLIO", FilterName = "@FOLIO",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "SIGNO", FilterName = "@SIGNO",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "CANTIDAD", FilterName = "@CANTIDAD",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    },
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = false, DefaultValue = "", FilterPrompt = "UUID", FilterName = "@UUID",
                        FieldType = "TEXTO", CompareOperator = "Igual a"
                    }
                };
                // This summary script resource is the counterpart of the one read in
                // GetOrCreateResumenBusquedaAvanzadaMejorada.
                string body = Resources.scr_Guardata_ResumenMensualBusquedaAvanzadaMejorada;
                CLS_ReportsDAL reportesDal = new CLS_ReportsDAL();
                // Passes the unsuffixed summary key with its own description text and returns the
                // integer unchanged.
                return reportesDal.GetOrCreateReport(ResumenBusquedaAvanzadaMejorada, body, relatedQuestions, "Resumen Busqueda Avanzada Mejorada de Comprobantes Importados");
            }
            catch (Exception ex)
            {
                // Same method-name prefix wrapping as the other search and summary methods.
                throw new Exception(string.Format("{0}: {1}", ex.TargetSite.Name, ex.Message));
            }
        }

        public int GetOrCreateAutoayudaBusquedaAvanzadaMejoradaSAT()
        {
            try
            {
                // One question only, so the whole input to this report is the single @DATOSFILTROS
                // parameter.
                List<CLS_ReportQuestionInfo> relatedQuestions = new List<CLS_ReportQuestionInfo>
                {
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "Datos del Filtro",
                        FilterName = "@DATOSFILTROS", FieldType = "TEXTO", CompareOperator = "Igual a"
                    }
                };
                // This body resource's name starts with SP_ rather than the scr_ prefix of the
                // search scripts. It is passed to GetOrCreateReport in the same way.
                string body = Resources.SP_AuditaNet_AutoayudaBusquedaAvanzadaMejorada;
                CLS_ReportsDAL reportesDal = new CLS_ReportsDAL();
                // Returns GetOrCreateReport's integer for the SAT-suffixed help key.
                return reportesDal.GetOrCreateReport(AutoayudaBusquedaAvanzadaMejoradaSAT, body, relatedQuestions, "Autoayuda para los campos abiertos de Busqueda Avanzada Mejorada de Comprobantes Importados SAT");
            }
            catch (Exception)
            {
                // Rethrows the original exception with its type and stack trace intact, unlike the
                // search and summary methods, which replace it with a prefixed plain Exception.
                throw;
            }
        }

        public int GetOrCreateAutoayudaBusquedaAvanzadaMejorada()
        {
            try
            {
                List<CLS_ReportQuestionInfo> relatedQuestions = new List<CLS_ReportQuestionInfo>
                {
                    new CLS_ReportQuestionInfo
                    {
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "Datos del Filtro",
                        FilterName = "@DATOSFILTROS", FieldType = "TEXTO", CompareOperator = "Igual a"
                    }
                };
                // This body resource is the counterpart of the one in
                // GetOrCreateAutoayudaBusquedaAvanzadaMejoradaSAT.
                string body = Resources.SP_GUARDATA_AutoayudaBusquedaAvanzadaMejorada;
                CLS_ReportsDAL reportesDal = new CLS_ReportsDAL();
                // Returns the integer for the unsuffixed help key unchanged.
                return reportesDal.GetOrCreateReport(AutoayudaBusquedaAvanzadaMejorada, body, relatedQuestions, "Autoayuda para los campos abiertos de Busqueda Avanzada Mejorada de Comprobantes Importados");
            }
            catch (Exception)
            {
                // Rethrows the original exception unchanged, as in the other help method.
                throw;
            }
        }

        /// <summary>
        /// Registers a fiscal analysis report under a literal key that has no constant in this
        /// class, so callers cannot refer to it through a constant. Unlike the other methods, every
        /// one of its five questions is flagged Obligatorio.
        /// </summary>
        public int GetOrCreateReportCFDIfiscal_SOLSAVEL()
        {
            try
            {
                // @AgrupacionId and @CanceladoSAT are declared NUMERO, while year, month and
                // voucher type stay TEXTO. These parameter names use mixed case, unlike the
                // upper-case names elsewhere in the class.
                List<CLS_ReportQuestionInfo> relatedQuestions = new List<CLS_ReportQuestionInfo>
                {
                    new CLS_ReportQuestionInfo
                    {
                        // The year prompt here is spelled with Ñ, while the other methods use the
                        // plain "ANIO" prompt for the same @ANIO parameter.
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "AÑO",
                        FilterName = "@ANIO", FieldType = "TEXTO", CompareOperator = "Igual a"
                    }
                    ,new CLS_ReportQuestionInfo
                    {
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "MES",
                        FilterName = "@MES", FieldType = "TEXTO", CompareOperator = "Igual a"
                    }
                    ,new CLS_ReportQuestionInfo
                    {
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "idAgrupacion",
                        FilterName = "@AgrupacionId", FieldType = "NUMERO", CompareOperator = "Igual a"
                    }
                    ,new CLS_ReportQuestionInfo
                    {
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "comprobante",
                        FilterName = "@tipocomprobante", FieldType = "TEXTO", CompareOperator = "Igual a"
                    }
                    ,new CLS_ReportQuestionInfo
                    {
                        Obligatorio = true, DefaultValue = "", FilterPrompt = "idcancelado",
                        FilterName = "@CanceladoSAT", FieldType = "NUMERO", CompareOperator = "Igual a"
                    }
                };
                // The script body comes from its own resource entry and shares no text with the
                // search scripts.
                string body = Resources.ReporteAnalisisCFDI_Solsavel;
                CLS_ReportsDAL reportesDal = new CLS_ReportsDAL();
                // The key string is written inline. Renaming it must be done here and wherever
                // else the same text is typed.
                return reportesDal.GetOrCreateReport("Get_Report_Analisis_CFDIFiscal_SOLSAVEL", body, relatedQuestions, "Reporte de analisis fiscal para el cliente solsavel");
            }
            catch (Exception)
            {
                // Rethrows the original exception unchanged, so this method adds no prefix to the
                // message.
                throw;
            }
        }
    }
}
