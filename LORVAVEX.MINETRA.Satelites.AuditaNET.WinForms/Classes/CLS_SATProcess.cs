using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    /// <summary>
    /// The search of CFDIs in the SAT portal that the download screens drive through a hidden
    /// WebBrowser. The screen keeps the state of the search here (static): the step it is in
    /// (CurrentStep) and the page it waits for (CurrentLink), the types of CFDI to search
    /// (issued, received), the date ranges, RFCs or UUIDs each one goes through, and the CFDIs
    /// found. Each page the browser completes moves the search one step: on the query page of a
    /// type, NextRankInvoice / NextRankReceived (or NextUUID*) fill the portal's filters range by
    /// range, click Buscar, wait for the list and keep what it shows. The CFDIs found are saved
    /// with the process (CLS_SATProcess_DAL) and, while the search goes on, downloaded and
    /// imported in the background (LaunchDownload, LaunchImport, LaunchImportReceived); the
    /// screen's timer waits for them and then shows the report (LaunchReport). The portal answers
    /// its filters and Buscar by partial postbacks, which the search waits for (WaitForPortal);
    /// when it does not answer, the page is loaded again and the search goes on from there.
    /// </summary>
    public class CLS_SATProcess
    {
        #region Tipos
        public enum CFDIType
        {
            Invoice = 0,
            Received = 1
        }

        public enum SATStep
        {
            None,
            Quiet,
            GoToSelectCFDIType,
            IntoSelectCFDIType,
            OnlyRefresh,
            Logout,
            SearchFinished,
            SearchFailed
        }
        #endregion

        #region Portal
        /// <summary>
        /// The portal lists at most this many CFDIs a search; a range that has more is split.
        /// </summary>
        public const int MaxResults = 500;

        /// <summary>
        /// Searches made on one load of the query page; then it is loaded again (the portal stops
        /// answering a page that has searched too long) and the search goes on where it stopped.
        /// </summary>
        public const int MaxClickSearch = 40;

        /// <summary>
        /// Seconds to wait for the portal to answer a search.
        /// </summary>
        public const int SearchTimeout = 90;

        public const string DefaultPortalAddress = "https://portalcfdi.facturaelectronica.sat.gob.mx/";

        /// <summary>
        /// The address of the SAT's CFDI portal: the setting PortalCFDI of the program's
        /// configuration, the SAT's by default.
        /// </summary>
        public static string PortalAddress
        {
            get
            {
                string Address = ConfigurationManager.AppSettings["PortalCFDI"];
                return string.IsNullOrWhiteSpace(Address) ? DefaultPortalAddress : Address.Trim();
            }
        }

        // Controls of the query pages of the portal (ConsultaEmisor.aspx, ConsultaReceptor.aspx).
        private const string IdSearchPanel = "ctl00_MainContent_UpnlBusqueda";
        private const string IdByDate = "ctl00_MainContent_RdoFechas";
        private const string IdByUUID = "ctl00_MainContent_RdoFolioFiscal";
        private const string IdUUID = "ctl00_MainContent_TxtUUID";
        private const string IdRFCReceptor = "ctl00_MainContent_TxtRfcReceptor";
        private const string IdRFCEmisor = "ctl00_MainContent_TxtRfcEmisor";
        private const string IdInitialDate = "ctl00_MainContent_CldFechaInicial2_Calendario_text";
        private const string IdInitialTime = "ctl00_MainContent_CldFechaInicial2_";
        private const string IdFinalDate = "ctl00_MainContent_CldFechaFinal2_Calendario_text";
        private const string IdFinalTime = "ctl00_MainContent_CldFechaFinal2_";
        private const string IdDate = "ctl00_MainContent_CldFecha_";
        private const string IdCFDIStatus = "ctl00_MainContent_DdlEstadoComprobante";
        private const string IdCancellationStatus = "ctl00_MainContent_DdlEstatusCancelacion";
        private const string IdComplements = "ddlComplementos";
        private const string IdSearch = "ctl00_MainContent_BtnBusqueda";
        private const string IdLimit = "ctl00_MainContent_PnlLimiteRegistros";
        #endregion

        #region Estado de la búsqueda
        /// <summary>
        /// The step the search is in; Quiet while none runs (the screens close only then).
        /// </summary>
        public static SATStep CurrentStep { get; set; } = SATStep.Quiet;
        public static string CurrentLink { get; set; }
        public static CFDIType CurrentCFDIType { get; set; }
        public static CLS_SATProcess_Info CurrentSettings { get; set; }
        public static CLS_GeneralConfig_Info GeneralConfig { get; set; }
        public static CLS_CompaniaInfo CompanyInfo { get; set; }

        /// <summary>
        /// The process was started by a parameter of the menu: its report is not shown.
        /// </summary>
        public static bool IsAutoImport { get; set; }

        /// <summary>
        /// The search keeps what the portal lists (dtMetadata) instead of downloading it.
        /// </summary>
        public static bool IsMetadata { get; set; }

        /// <summary>
        /// The search looks for the cancelled CFDIs and marks them cancelled in the project;
        /// on its second pass (SearchCancelledInProcess) for the current ones whose cancellation
        /// is in process (CANCEnProceso).
        /// </summary>
        public static bool SearchCancelled { get; set; }
        public static bool SearchCancelledInProcess { get; set; }

        /// <summary>
        /// The search of the issued (received) CFDIs stopped to load the query page again; it goes
        /// on with the ranges left when the page is back.
        /// </summary>
        public static bool ExpiredNumClickSearch { get; set; }
        public static bool ExpiredNumClickSearchReceived { get; set; }

        /// <summary>
        /// The starts of the ranges that listed more than the portal shows and could not be split,
        /// each followed by a comma.
        /// </summary>
        public static string Times500Invoices { get; set; }
        public static string Times500Received { get; set; }

        /// <summary>
        /// The range being searched.
        /// </summary>
        public static DateTime CurrentInitialDate { get; set; }
        public static DateTime CurrentFinalDate { get; set; }

        public static string CurrentRFC { get; set; }
        public static string CurrentUUID { get; set; }

        /// <summary>
        /// CFDIs the cancelled search marked cancelled: in all, issued and received.
        /// </summary>
        public static int AmountUUIDsCancelled { get; set; }
        public static int AmountUUIDsInvoicesCancelled { get; set; }
        public static int AmountUUIDsReceivedCancelled { get; set; }

        private static volatile bool _DownloadRunning;
        private static volatile bool _ImportRunning;
        private static volatile bool _ImportReceivedRunning;

        public static bool DownloadRunning { get { return _DownloadRunning; } }
        public static bool ImportRunning { get { return _ImportRunning; } }
        public static bool ImportReceivedRunning { get { return _ImportReceivedRunning; } }

        /// <summary>
        /// The progress of a search of the portal's list (IsMetadata): its Tag holds the seconds
        /// to search, the seconds searched and the type being searched ("total|done|type"), and
        /// its value the percentage.
        /// </summary>
        public static ProgressBarControl ProgressMetadata { get; set; }

        /// <summary>
        /// The types of CFDI to search (CFDIType, Finished), in the order they are searched.
        /// </summary>
        public static DataTable CFDITypeSelected { get; set; }

        /// <summary>
        /// The ranges of dates to search (CFDIType, InitialDate, FinalDate, Processed).
        /// </summary>
        public static DataTable AllRanks { get; set; }

        /// <summary>
        /// The whole months the received CFDIs are searched by first (InitialDate, FinalDate,
        /// Processed).
        /// </summary>
        public static DataTable MonthsOfReceived { get; set; }

        /// <summary>
        /// The CFDIs found, before they are saved with the process.
        /// </summary>
        public static DataTable SATProcessCFDI { get; set; }

        /// <summary>
        /// The cancelled CFDIs found by the cancelled search, before they are marked.
        /// </summary>
        public static DataTable SATProcessCANC { get; set; }

        /// <summary>
        /// The complements the portal can search by (Value, Text); NO APLICA (0) first.
        /// </summary>
        public static DataTable AllComplements { get; set; }

        public static DataTable RFCs { get; set; }
        public static DataTable UUIDs { get; set; }

        /// <summary>
        /// The current CFDIs whose cancellation is in process.
        /// </summary>
        public static DataTable CANCEnProceso { get; set; }

        /// <summary>
        /// What the portal lists when the search keeps the list (IsMetadata).
        /// </summary>
        public static DataTable dtMetadata { get; set; }

        private static DataTable AllCFDIStatus;
        private static DataTable AllCancellationStatus;
        private static int ReloadsByDate;
        #endregion

        #region Tipos de CFDI
        /// <summary>
        /// Queues the type to search; a type queued anew starts its ranges anew.
        /// </summary>
        public static void AddCFDIType(CFDIType Type)
        {
            if (CFDITypeSelected == null)
            {
                CFDITypeSelected = NewTable("CFDITypeSelected", "CFDIType", typeof(int), "Finished", typeof(bool));
            }
            DataRow Row = CFDITypeSelected.AsEnumerable().FirstOrDefault(r => r.Field<int>("CFDIType") == (int)Type);
            if (Row == null)
            {
                CFDITypeSelected.Rows.Add((int)Type, false);
            }
            else
            {
                Row["Finished"] = false;
            }
            if (Type == CFDIType.Invoice)
            {
                ExpiredNumClickSearch = false;
            }
            else
            {
                ExpiredNumClickSearchReceived = false;
            }
            ReloadsByDate = 0;
        }

        public static bool CanFindCFDIType()
        {
            return CFDITypeSelected != null && CFDITypeSelected.AsEnumerable().Any(r => !r.Field<bool>("Finished"));
        }

        /// <summary>
        /// The first type queued that is not finished.
        /// </summary>
        public static CFDIType GetNextType()
        {
            DataRow Row = CFDITypeSelected == null ? null : CFDITypeSelected.AsEnumerable().FirstOrDefault(r => !r.Field<bool>("Finished"));
            if (Row == null)
            {
                throw new InvalidOperationException("No queda tipo de comprobante por buscar.");
            }
            return (CFDIType)Row.Field<int>("CFDIType");
        }

        public static void SetCFDITypeAsFinished(CFDIType Type)
        {
            if (CFDITypeSelected == null) return;
            foreach (DataRow Row in CFDITypeSelected.Rows)
            {
                if (Row.Field<int>("CFDIType") == (int)Type) Row["Finished"] = true;
            }
        }

        public static void SetAllCFDITypeAsFinished()
        {
            if (CFDITypeSelected == null) return;
            foreach (DataRow Row in CFDITypeSelected.Rows)
            {
                Row["Finished"] = true;
            }
        }
        #endregion

        #region RFCs
        /// <summary>
        /// Queues the RFC the CFDIs of the type are searched by (the receiver's of the issued,
        /// the issuer's of the received).
        /// </summary>
        public static void AddRFC(string RFC, CFDIType Type)
        {
            if (RFCs == null) VerifyRFCsColumns();
            string Value = RFC.Trim().ToUpper();
            if (!RFCs.AsEnumerable().Any(r => r.Field<string>("RFC") == Value && r.Field<int>("CFDIType") == (int)Type))
            {
                RFCs.Rows.Add(Value, (int)Type, false);
            }
        }

        /// <summary>
        /// Whether the current type is searched by RFC.
        /// </summary>
        public static bool HasRFC()
        {
            return CurrentRFCRows().Any();
        }

        public static bool CanGetNextRFC()
        {
            return CurrentRFCRows().Any(r => !r.Field<bool>("Processed"));
        }

        /// <summary>
        /// No RFC of the current type has been searched yet.
        /// </summary>
        public static bool IsFirstRFC()
        {
            return !CurrentRFCRows().Any(r => r.Field<bool>("Processed"));
        }

        public static string GetNextRFC()
        {
            DataRow Row = CurrentRFCRows().FirstOrDefault(r => !r.Field<bool>("Processed"));
            return Row == null ? string.Empty : Row.Field<string>("RFC");
        }

        public static void SetRFCAsProcessed(string RFC)
        {
            foreach (DataRow Row in CurrentRFCRows().Where(r => r.Field<string>("RFC") == RFC))
            {
                Row["Processed"] = true;
            }
        }

        public static void SetAllRFCsAsProcessed()
        {
            if (RFCs == null) return;
            foreach (DataRow Row in RFCs.Rows)
            {
                Row["Processed"] = true;
            }
        }

        private static IEnumerable<DataRow> CurrentRFCRows()
        {
            return RFCs == null ? Enumerable.Empty<DataRow>() : RFCs.AsEnumerable().Where(r => r.Field<int>("CFDIType") == (int)CurrentCFDIType).ToList();
        }
        #endregion

        #region UUIDs
        public static void AddUUID(string UUID, CFDIType Type)
        {
            if (UUIDs == null) VerifyUUIDsColumns();
            string Value = UUID.Trim().ToUpper();
            if (!UUIDs.AsEnumerable().Any(r => r.Field<string>("UUID") == Value && r.Field<int>("CFDIType") == (int)Type))
            {
                UUIDs.Rows.Add(Value, (int)Type, false);
            }
        }

        /// <summary>
        /// Whether a UUID of the current type is left to search.
        /// </summary>
        public static bool CanGetNextUUID()
        {
            return CurrentUUIDRows().Any(r => !r.Field<bool>("Processed"));
        }

        public static string GetNextUUID()
        {
            DataRow Row = CurrentUUIDRows().FirstOrDefault(r => !r.Field<bool>("Processed"));
            return Row == null ? string.Empty : Row.Field<string>("UUID");
        }

        public static void SetUUIDAsProcessed(string UUID)
        {
            foreach (DataRow Row in CurrentUUIDRows().Where(r => r.Field<string>("UUID") == UUID))
            {
                Row["Processed"] = true;
            }
        }

        private static IEnumerable<DataRow> CurrentUUIDRows()
        {
            return UUIDs == null ? Enumerable.Empty<DataRow>() : UUIDs.AsEnumerable().Where(r => r.Field<int>("CFDIType") == (int)CurrentCFDIType).ToList();
        }
        #endregion

        #region Rangos
        /// <summary>
        /// The ranges the issued CFDIs between the dates are searched by: IntervalDays days each
        /// (the last one up to the final date).
        /// </summary>
        public static void SetInitialsRanksInvoice(DateTime InitialDate, DateTime FinalDate, CFDIType Type)
        {
            RemoveRanks(Type);
            int Interval = GeneralConfig == null || GeneralConfig.IntervalDays < 1 ? 1 : GeneralConfig.IntervalDays;
            DateTime Start = InitialDate;
            while (Start <= FinalDate)
            {
                DateTime End = Start.Date.AddDays(Interval).AddSeconds(-1);
                if (End > FinalDate) End = FinalDate;
                AllRanks.Rows.Add((int)Type, Start, End, false);
                Start = End.AddSeconds(1);
            }
        }

        /// <summary>
        /// The ranges the received CFDIs between the dates are searched by: the portal searches
        /// them by day or by whole month, so with TryMonth the months the dates cover whole go to
        /// MonthsOfReceived and the other days, one range each, to AllRanks.
        /// </summary>
        public static void SetInitialsRanksReceived(DateTime InitialDate, DateTime FinalDate, CFDIType Type)
        {
            RemoveRanks(Type);
            if (MonthsOfReceived == null)
            {
                MonthsOfReceived = NewTable("MonthsOfReceived", "InitialDate", typeof(DateTime), "FinalDate", typeof(DateTime), "Processed", typeof(bool));
            }
            MonthsOfReceived.Rows.Clear();
            bool TryMonth = GeneralConfig != null && GeneralConfig.TryMonth;
            DateTime Day = InitialDate.Date;
            while (Day <= FinalDate)
            {
                DateTime MonthStart = new DateTime(Day.Year, Day.Month, 1);
                DateTime MonthEnd = MonthStart.AddMonths(1).AddSeconds(-1);
                if (TryMonth && InitialDate <= MonthStart && FinalDate >= MonthEnd)
                {
                    MonthsOfReceived.Rows.Add(MonthStart, MonthEnd, false);
                    Day = MonthStart.AddMonths(1);
                }
                else
                {
                    DateTime Start = Day < InitialDate ? InitialDate : Day;
                    DateTime End = Day.AddDays(1).AddSeconds(-1);
                    AllRanks.Rows.Add((int)Type, Start, End > FinalDate ? FinalDate : End, false);
                    Day = Day.AddDays(1);
                }
            }
        }

        /// <summary>
        /// Marks every range and month as searched: the search ends on the next page.
        /// </summary>
        public static void SetAllRanksAsProcessed()
        {
            foreach (DataTable Table in new[] { AllRanks, MonthsOfReceived })
            {
                if (Table == null) continue;
                foreach (DataRow Row in Table.Rows)
                {
                    Row["Processed"] = true;
                }
            }
        }

        private static void RemoveRanks(CFDIType Type)
        {
            if (AllRanks == null)
            {
                AllRanks = NewTable("AllRanks", "CFDIType", typeof(int), "InitialDate", typeof(DateTime), "FinalDate", typeof(DateTime), "Processed", typeof(bool));
            }
            foreach (DataRow Row in AllRanks.Select("CFDIType = " + (int)Type))
            {
                AllRanks.Rows.Remove(Row);
            }
        }

        private static DataRow NextRank(CFDIType Type)
        {
            return AllRanks == null ? null : AllRanks.AsEnumerable()
                .Where(r => r.Field<int>("CFDIType") == (int)Type && !r.Field<bool>("Processed"))
                .OrderBy(r => r.Field<DateTime>("InitialDate")).FirstOrDefault();
        }

        /// <summary>
        /// The ranges a range with more CFDIs than the portal lists is searched by instead: its
        /// days when it takes more than one, else the parts of the day (PartDay of a day each);
        /// none when it cannot be split further.
        /// </summary>
        private static List<Tuple<DateTime, DateTime>> SplitRank(DateTime InitialDate, DateTime FinalDate, int PartDay)
        {
            List<Tuple<DateTime, DateTime>> Ranks = new List<Tuple<DateTime, DateTime>>();
            if (InitialDate.Date != FinalDate.Date)
            {
                for (DateTime Day = InitialDate.Date; Day <= FinalDate; Day = Day.AddDays(1))
                {
                    DateTime Start = Day < InitialDate ? InitialDate : Day;
                    DateTime End = Day.AddDays(1).AddSeconds(-1);
                    Ranks.Add(Tuple.Create(Start, End > FinalDate ? FinalDate : End));
                }
                return Ranks;
            }
            if (PartDay <= 1)
            {
                return Ranks;
            }
            double Part = 86400.0 / PartDay;
            if ((FinalDate - InitialDate).TotalSeconds < Part)
            {
                return Ranks;
            }
            for (int i = 0; i < PartDay; i++)
            {
                DateTime Start = InitialDate.Date.AddSeconds(Math.Floor(i * Part));
                DateTime End = InitialDate.Date.AddSeconds(Math.Floor((i + 1) * Part) - 1);
                if (End < InitialDate || Start > FinalDate) continue;
                Ranks.Add(Tuple.Create(Start < InitialDate ? InitialDate : Start, End > FinalDate ? FinalDate : End));
            }
            return Ranks;
        }
        #endregion

        #region Tablas
        public static void VerifySATProcessCFDIColumns()
        {
            SATProcessCFDI = Verify(SATProcessCFDI, "SATProcessCFDI", "SessionId", typeof(int), "CFDIType", typeof(int), "UUID", typeof(string), "URL", typeof(string),
                "RFCEmisor", typeof(string), "RazonSocialEmisor", typeof(string), "RFCReceptor", typeof(string), "RazonSocialReceptor", typeof(string),
                "FechaEmision", typeof(DateTime), "FechaCertificacion", typeof(DateTime), "Total", typeof(decimal), "TipoComprobante", typeof(string),
                "Cancelled", typeof(bool), "DateCancellation", typeof(DateTime), "Downloaded", typeof(int), "Imported", typeof(int));
        }

        public static void VerifySATProcessCANCColumns()
        {
            SATProcessCANC = Verify(SATProcessCANC, "SATProcessCANC", "UUID", typeof(string), "CFDIType", typeof(int), "DateCancellation", typeof(DateTime));
            // The second pass of the cancelled search (in process) adds to the first one's counts.
            if (!SearchCancelledInProcess)
            {
                AmountUUIDsCancelled = 0;
                AmountUUIDsInvoicesCancelled = 0;
                AmountUUIDsReceivedCancelled = 0;
            }
        }

        public static void VerifyCANCEnProcesoColumns()
        {
            CANCEnProceso = Verify(CANCEnProceso, "CANCEnProceso", "UUID", typeof(string), "CFDIType", typeof(int), "RFCEmisor", typeof(string), "RFCReceptor", typeof(string), "Estatus", typeof(string));
        }

        public static void VerifyRFCsColumns()
        {
            RFCs = Verify(RFCs, "RFCs", "RFC", typeof(string), "CFDIType", typeof(int), "Processed", typeof(bool));
        }

        public static void VerifyUUIDsColumns()
        {
            UUIDs = Verify(UUIDs, "UUIDs", "UUID", typeof(string), "CFDIType", typeof(int), "Processed", typeof(bool));
        }

        public static void VerifyMetadataColumns()
        {
            dtMetadata = Verify(dtMetadata, "Metadata", "UUID", typeof(string), "RFCEmisor", typeof(string), "RazonSocialEmisor", typeof(string), "RFCReceptor", typeof(string),
                "RazonSocialReceptor", typeof(string), "FechaEmision", typeof(DateTime), "FechaCertificacion", typeof(DateTime), "Total", typeof(decimal),
                "TipoComprobante", typeof(string), "Vigente", typeof(bool), "FechaCancelacion", typeof(DateTime));
        }

        /// <summary>
        /// The table, empty and with every column (created when there is none).
        /// </summary>
        private static DataTable Verify(DataTable Table, string Name, params object[] Columns)
        {
            if (Table == null)
            {
                return NewTable(Name, Columns);
            }
            Table.Rows.Clear();
            for (int i = 0; i < Columns.Length; i += 2)
            {
                if (!Table.Columns.Contains((string)Columns[i]))
                {
                    Table.Columns.Add((string)Columns[i], (Type)Columns[i + 1]);
                }
                // In their order again: the rows are added by position (a screen may have removed some).
                Table.Columns[(string)Columns[i]].SetOrdinal(i / 2);
            }
            return Table;
        }

        private static DataTable NewTable(string Name, params object[] Columns)
        {
            DataTable Table = new DataTable(Name);
            for (int i = 0; i < Columns.Length; i += 2)
            {
                Table.Columns.Add((string)Columns[i], (Type)Columns[i + 1]);
            }
            return Table;
        }
        #endregion

        #region Listas de selección
        /// <summary>
        /// Fills the combo with NO APLICA and the complements the portal offered the last time its
        /// query page was read.
        /// </summary>
        public static void VerifyComplementsTable(ComboBoxEdit Combo)
        {
            AllComplements = NewTable("AllComplements", "Value", typeof(string), "Text", typeof(string));
            AllComplements.Rows.Add("0", "NO APLICA");
            try
            {
                foreach (DataRow Row in CLS_SATProcess_DAL.GetComplements().Rows)
                {
                    AllComplements.Rows.Add(Row["Value"].ToString(), Row["Text"].ToString());
                }
            }
            catch (Exception)
            {
                // Without the list saved, only NO APLICA is offered.
            }
            Fill(Combo, AllComplements);
        }

        /// <summary>
        /// Fills the combo with the states of a CFDI: Todos (-1), Cancelado (0), Vigente (1).
        /// </summary>
        public static void VerifyCFDIStatusTable(ComboBoxEdit Combo)
        {
            AllCFDIStatus = NewTable("AllCFDIStatus", "Value", typeof(string), "Text", typeof(string));
            AllCFDIStatus.Rows.Add("-1", "Todos");
            AllCFDIStatus.Rows.Add("0", "Cancelado");
            AllCFDIStatus.Rows.Add("1", "Vigente");
            Fill(Combo, AllCFDIStatus);
        }

        /// <summary>
        /// Fills the combo with the states of the cancellation a CFDI of that state (0 cancelled,
        /// 1 current) can be in; Todos (0) first.
        /// </summary>
        public static void VerifyCancellationStatusTable(ComboBoxEdit Combo, string CFDIStatus)
        {
            AllCancellationStatus = NewTable("AllCancellationStatus", "Value", typeof(string), "Text", typeof(string));
            AllCancellationStatus.Rows.Add("0", "Todos");
            string[] States = CFDIStatus == "0"
                ? new[] { "Cancelado sin aceptación", "Cancelado con aceptación", "Plazo vencido" }
                : new[] { "En proceso", "Solicitud rechazada" };
            foreach (string State in States)
            {
                AllCancellationStatus.Rows.Add(State, State);
            }
            Fill(Combo, AllCancellationStatus);
        }

        /// <summary>
        /// The value of the complement of that text; -1 when the combo does not offer it.
        /// </summary>
        public static string GetValueFromCombo(ComboBoxEdit Combo, string Text)
        {
            return GetValue(Combo, AllComplements, Text);
        }

        public static string GetTextFromCombo(ComboBoxEdit Combo, string Value)
        {
            return GetText(Combo, AllComplements, Value);
        }

        public static string GetValueFromComboCFDIStatus(ComboBoxEdit Combo, string Text)
        {
            return GetValue(Combo, AllCFDIStatus, Text);
        }

        public static string GetTextFromComboCFDIStatus(ComboBoxEdit Combo, string Value)
        {
            return GetText(Combo, AllCFDIStatus, Value);
        }

        public static string GetValueFromComboCancellationStatus(ComboBoxEdit Combo, string Text)
        {
            return GetValue(Combo, AllCancellationStatus, Text);
        }

        public static string GetTextFromComboCancellationStatus(ComboBoxEdit Combo, string Value)
        {
            return GetText(Combo, AllCancellationStatus, Value);
        }

        private static void Fill(ComboBoxEdit Combo, DataTable Table)
        {
            Combo.Properties.Items.Clear();
            foreach (DataRow Row in Table.Rows)
            {
                Combo.Properties.Items.Add(Row["Text"].ToString());
            }
        }

        private static string GetValue(ComboBoxEdit Combo, DataTable Table, string Text)
        {
            if (Table == null || string.IsNullOrEmpty(Text) || !Combo.Properties.Items.Contains(Text))
            {
                return "-1";
            }
            DataRow Row = Table.AsEnumerable().FirstOrDefault(r => r.Field<string>("Text") == Text);
            return Row == null ? "-1" : Row.Field<string>("Value");
        }

        private static string GetText(ComboBoxEdit Combo, DataTable Table, string Value)
        {
            DataRow Row = Table == null ? null : Table.AsEnumerable().FirstOrDefault(r => r.Field<string>("Value") == Value);
            return Row == null || !Combo.Properties.Items.Contains(Row.Field<string>("Text")) ? null : Row.Field<string>("Text");
        }
        #endregion

        #region Páginas del portal
        /// <summary>
        /// Sets the query page in the browser to search by dates. Empty when it is ready; else
        /// the page is being loaded again (the portal did not answer) and the search goes on
        /// when it is back.
        /// </summary>
        public static string SelectByDate(WebBrowser Browser)
        {
            HtmlDocument Document = QueryPage(Browser);
            ReadComplements(Document);
            if (!IsChecked(Document.GetElementById(IdByDate)))
            {
                Document.GetElementById(IdByDate).InvokeMember("click");
                if (!WaitForPortal(Browser, SearchTimeout))
                {
                    return Reload(Browser, "La búsqueda por fechas no respondió.");
                }
            }
            ReloadsByDate = 0;
            return string.Empty;
        }

        /// <summary>
        /// Searches the issued CFDIs range by range (AllRanks) and keeps what the portal lists;
        /// after MaxClickSearch searches the page is loaded again (ExpiredNumClickSearch) and the
        /// search goes on there.
        /// </summary>
        public void NextRankInvoice(WebBrowser Browser, ctrlProgress Progress)
        {
            ExpiredNumClickSearch = false;
            int Clicks = 0;
            DataRow Rank;
            while ((Rank = NextRank(CFDIType.Invoice)) != null)
            {
                if (Clicks >= MaxClickSearch)
                {
                    ExpiredNumClickSearch = true;
                    Reload(Browser, null);
                    return;
                }
                Clicks++;
                SearchRank(Browser, Progress, CFDIType.Invoice, Rank, GeneralConfig == null ? 1 : GeneralConfig.PartDay1);
            }
        }

        /// <summary>
        /// Searches the received CFDIs: first the whole months (MonthsOfReceived), then the days
        /// (AllRanks); a month that lists more than the portal shows is searched by its days.
        /// </summary>
        public void NextRankReceived(WebBrowser Browser, ctrlProgress Progress)
        {
            ExpiredNumClickSearchReceived = false;
            int Clicks = 0;
            while (true)
            {
                if (Clicks >= MaxClickSearch && (NextMonth() != null || NextRank(CFDIType.Received) != null))
                {
                    ExpiredNumClickSearchReceived = true;
                    Reload(Browser, null);
                    return;
                }
                DataRow Month = NextMonth();
                if (Month != null)
                {
                    Clicks++;
                    DateTime Start = Month.Field<DateTime>("InitialDate");
                    DateTime End = Month.Field<DateTime>("FinalDate");
                    SetCurrentRank(Progress, CFDIType.Received, Start, End);
                    DataTable Listing = Search(Browser, CFDIType.Received, Start, End, true);
                    if (Listing == null)
                    {
                        foreach (Tuple<DateTime, DateTime> Day in SplitRank(Start, End, 1))
                        {
                            AllRanks.Rows.Add((int)CFDIType.Received, Day.Item1, Day.Item2, false);
                        }
                    }
                    else
                    {
                        KeepResults(Listing, CFDIType.Received);
                        AddProgressMetadata(Start, End);
                    }
                    Month["Processed"] = true;
                    continue;
                }
                DataRow Rank = NextRank(CFDIType.Received);
                if (Rank == null)
                {
                    return;
                }
                Clicks++;
                SearchRank(Browser, Progress, CFDIType.Received, Rank, GeneralConfig == null ? 1 : GeneralConfig.PartDay2);
            }
        }

        /// <summary>
        /// Searches the issued CFDI of CurrentUUID and keeps it.
        /// </summary>
        public void NextUUIDInvoice(WebBrowser Browser, ctrlProgress Progress)
        {
            SearchUUID(Browser, CFDIType.Invoice);
        }

        public void NextUUIDReceived(WebBrowser Browser, ctrlProgress Progress)
        {
            SearchUUID(Browser, CFDIType.Received);
        }

        private static void SearchRank(WebBrowser Browser, ctrlProgress Progress, CFDIType Type, DataRow Rank, int PartDay)
        {
            DateTime Start = Rank.Field<DateTime>("InitialDate");
            DateTime End = Rank.Field<DateTime>("FinalDate");
            SetCurrentRank(Progress, Type, Start, End);
            DataTable Listing = Search(Browser, Type, Start, End, false);
            if (Listing == null)
            {
                List<Tuple<DateTime, DateTime>> Parts = SplitRank(Start, End, PartDay);
                if (Parts.Count == 0)
                {
                    if (Type == CFDIType.Invoice)
                        Times500Invoices += Start.ToString("yyyy-MM-dd HH:mm:ss") + ",";
                    else
                        Times500Received += Start.ToString("yyyy-MM-dd HH:mm:ss") + ",";
                    AddProgressMetadata(Start, End);
                }
                foreach (Tuple<DateTime, DateTime> Part in Parts)
                {
                    AllRanks.Rows.Add((int)Type, Part.Item1, Part.Item2, false);
                }
            }
            else
            {
                KeepResults(Listing, Type);
                AddProgressMetadata(Start, End);
            }
            Rank["Processed"] = true;
        }

        private static DataRow NextMonth()
        {
            return MonthsOfReceived == null ? null : MonthsOfReceived.AsEnumerable().FirstOrDefault(r => !r.Field<bool>("Processed"));
        }

        private static void SetCurrentRank(ctrlProgress Progress, CFDIType Type, DateTime Start, DateTime End)
        {
            CurrentInitialDate = Start;
            CurrentFinalDate = End;
            if (Progress != null)
            {
                Progress.Refresh(Start, End, (int)Type);
            }
        }

        /// <summary>
        /// Fills the filters of the query page for the range, clicks Buscar and reads the list;
        /// null when the range has more CFDIs than the portal lists.
        /// </summary>
        private static DataTable Search(WebBrowser Browser, CFDIType Type, DateTime Start, DateTime End, bool WholeMonth)
        {
            HtmlDocument Document = QueryPage(Browser);
            if (Type == CFDIType.Invoice)
            {
                SetValue(Document, IdInitialDate, Start.ToString("dd/MM/yyyy"));
                SetTime(Document, IdInitialTime, "DdlHora", "DdlMinuto", "DdlSegundo", Start);
                SetValue(Document, IdFinalDate, End.ToString("dd/MM/yyyy"));
                SetTime(Document, IdFinalTime, "DdlHora", "DdlMinuto", "DdlSegundo", End);
            }
            else
            {
                SetValue(Document, IdDate + "DdlAnio", Start.Year.ToString());
                SetValue(Document, IdDate + "DdlMes", Start.Month.ToString());
                SetValue(Document, IdDate + "DdlDia", WholeMonth ? "0" : Start.Day.ToString("00"));
                SetTime(Document, IdDate, "DdlHora", "DdlMinuto", "DdlSegundo", WholeMonth ? Start.Date : Start);
                SetTime(Document, IdDate, "DdlHoraFin", "DdlMinutoFin", "DdlSegundoFin", WholeMonth ? Start.Date.AddDays(1).AddSeconds(-1) : End);
            }
            SetFilters(Document, Type);
            return Find(Browser);
        }

        private static void SearchUUID(WebBrowser Browser, CFDIType Type)
        {
            HtmlDocument Document = QueryPage(Browser);
            if (!IsChecked(Document.GetElementById(IdByUUID)))
            {
                Document.GetElementById(IdByUUID).InvokeMember("click");
                if (!WaitForPortal(Browser, SearchTimeout))
                {
                    throw new Exception("El portal del SAT no respondió a la búsqueda por folio fiscal.");
                }
                Document = QueryPage(Browser);
            }
            SetValue(Document, IdUUID, CurrentUUID);
            DataTable Listing = Find(Browser);
            if (Listing != null)
            {
                KeepResults(Listing, Type);
            }
        }

        /// <summary>
        /// The RFC, state, cancellation and complement the search filters by; a filter the page
        /// lacks is an error only when the search asks for it.
        /// </summary>
        private static void SetFilters(HtmlDocument Document, CFDIType Type)
        {
            string RFC = HasRFC() ? CurrentRFC : string.Empty;
            SetFilter(Document, Type == CFDIType.Invoice ? IdRFCReceptor : IdRFCEmisor, RFC, RFC.Length > 0);
            string Status = CurrentSettings == null ? string.Empty : CurrentSettings.CFDIStatus;
            if (SearchCancelled)
            {
                Status = SearchCancelledInProcess ? "1" : "0";
            }
            SetFilter(Document, IdCFDIStatus, string.IsNullOrEmpty(Status) ? "-1" : Status, !string.IsNullOrEmpty(Status));
            string Cancellation = SearchCancelledInProcess ? "En proceso" : (CurrentSettings == null ? string.Empty : CurrentSettings.CancellationStatus);
            if (!string.IsNullOrEmpty(Cancellation))
            {
                HtmlElement Select = Document.GetElementById(IdCancellationStatus);
                if (Select == null)
                {
                    throw new Exception(string.Format("El portal del SAT no mostró el filtro {0}.", IdCancellationStatus));
                }
                SelectByText(Select, Cancellation);
            }
            string Complement = CurrentSettings == null ? string.Empty : CurrentSettings.Complement;
            SetFilter(Document, IdComplements, string.IsNullOrEmpty(Complement) ? "-1" : Complement, !string.IsNullOrEmpty(Complement));
        }

        private static void SetFilter(HtmlDocument Document, string Id, string Value, bool Required)
        {
            if (Required || Document.GetElementById(Id) != null)
            {
                SetValue(Document, Id, Value);
            }
        }

        /// <summary>
        /// Clicks Buscar and reads the list; null when the portal says it has more than it lists.
        /// </summary>
        private static DataTable Find(WebBrowser Browser)
        {
            QueryPage(Browser).GetElementById(IdSearch).InvokeMember("click");
            if (!WaitForPortal(Browser, SearchTimeout))
            {
                throw new Exception("El portal del SAT no respondió a la búsqueda.");
            }
            HtmlDocument Document = QueryPage(Browser);
            if (IsShown(Document.GetElementById(IdLimit)))
            {
                return null;
            }
            DataTable Listing = CLS_SATBot.FormatTable();
            new CLS_SATBot().getResultsDataTable(Browser, Listing);
            return Listing.Rows.Count >= MaxResults ? null : Listing;
        }

        /// <summary>
        /// Keeps what the portal listed: the list itself (IsMetadata); the cancelled CFDIs, marked
        /// cancelled in the project (SearchCancelled); the current ones whose cancellation is in
        /// process (SearchCancelledInProcess); else the CFDIs, saved with the process, that the
        /// download and the import of their type take from there.
        /// </summary>
        private static void KeepResults(DataTable Listing, CFDIType Type)
        {
            if (IsMetadata)
            {
                foreach (DataRow Row in Listing.Rows)
                {
                    string UUID = Row["UUID"].ToString();
                    if (dtMetadata.Select(string.Format("UUID = '{0}'", UUID.Replace("'", "''"))).Length > 0) continue;
                    dtMetadata.Rows.Add(UUID, Row["RFC Emisor"], Row["Razón Social Emisor"], Row["RFC Receptor"], Row["Razón Social Receptor"],
                        Row["Fecha de Emisión"], Row["Fecha de Timbrado"], Row["Total"], Row["Tipo Comprobante"],
                        !IsCancelled(Row), Row["Fecha de Cancelación"]);
                }
                return;
            }
            if (SearchCancelled && SearchCancelledInProcess)
            {
                foreach (DataRow Row in Listing.Rows)
                {
                    if (Row["Estatus de Proceso de Cancelación"].ToString().IndexOf("proceso", StringComparison.OrdinalIgnoreCase) < 0) continue;
                    CANCEnProceso.Rows.Add(Row["UUID"], (int)Type, Row["RFC Emisor"], Row["RFC Receptor"], Row["Estatus de Proceso de Cancelación"]);
                }
                return;
            }
            if (SearchCancelled)
            {
                SATProcessCANC.Rows.Clear();
                foreach (DataRow Row in Listing.Rows)
                {
                    if (!IsCancelled(Row)) continue;
                    SATProcessCANC.Rows.Add(Row["UUID"], (int)Type, Row["Fecha de Cancelación"]);
                }
                int Cancelled = CLS_SATProcess_DAL.SetCancelledByUUIDs(SATProcessCANC);
                AmountUUIDsCancelled += Cancelled;
                if (Type == CFDIType.Invoice)
                    AmountUUIDsInvoicesCancelled += Cancelled;
                else
                    AmountUUIDsReceivedCancelled += Cancelled;
                return;
            }
            foreach (DataRow Row in Listing.Rows)
            {
                SATProcessCFDI.Rows.Add(CurrentSettings.Id, (int)Type, Row["UUID"], Row["XML"], Row["RFC Emisor"], Row["Razón Social Emisor"],
                    Row["RFC Receptor"], Row["Razón Social Receptor"], Row["Fecha de Emisión"], Row["Fecha de Timbrado"], Row["Total"],
                    Row["Tipo Comprobante"], IsCancelled(Row), Row["Fecha de Cancelación"], CLS_SATProcess_DAL.Pending, CLS_SATProcess_DAL.Pending);
            }
            if (SATProcessCFDI.Rows.Count == 0)
            {
                return;
            }
            CLS_SATProcess_DAL.InsertCFDI(SATProcessCFDI);
            SATProcessCFDI.Rows.Clear();
            LaunchDownload();
            if (Type == CFDIType.Invoice && !ImportRunning)
            {
                LaunchImport();
            }
            if (Type == CFDIType.Received && !ImportReceivedRunning)
            {
                LaunchImportReceived();
            }
        }

        private static bool IsCancelled(DataRow Row)
        {
            return Row["Estado"].ToString().Trim().Equals("Cancelado", StringComparison.OrdinalIgnoreCase);
        }

        private static void AddProgressMetadata(DateTime Start, DateTime End)
        {
            if (!IsMetadata || ProgressMetadata == null)
            {
                return;
            }
            string[] Values = (ProgressMetadata.Tag ?? "0|0").ToString().Split('|');
            double Total = Number(Values[0]);
            double Done = (Values.Length > 1 ? Number(Values[1]) : 0) + (End - Start).TotalSeconds + 1;
            ProgressMetadata.Tag = string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}", Total, Done, CurrentCFDIType == CFDIType.Invoice ? "Emitidos" : "Recibidos");
            ProgressMetadata.EditValue = Total <= 0 ? 100 : (int)Math.Min(100, Math.Round(Done * 100 / Total));
        }

        private static double Number(string Text)
        {
            double Value;
            return double.TryParse(Text, NumberStyles.Any, CultureInfo.InvariantCulture, out Value) || double.TryParse(Text, NumberStyles.Any, CultureInfo.CurrentCulture, out Value) ? Value : 0;
        }

        /// <summary>
        /// Saves the complements the query page offers, for the screens' lists.
        /// </summary>
        private static void ReadComplements(HtmlDocument Document)
        {
            HtmlElement Select = Document.GetElementById(IdComplements);
            if (Select == null) return;
            DataTable Complements = NewTable("Complements", "Value", typeof(string), "Text", typeof(string));
            foreach (HtmlElement Option in Select.GetElementsByTagName("option"))
            {
                string Value = Option.GetAttribute("value");
                if (string.IsNullOrEmpty(Value) || Value == "-1" || Value == "0") continue;
                Complements.Rows.Add(Value, Option.InnerText == null ? Value : Option.InnerText.Trim());
            }
            if (Complements.Rows.Count > 0)
            {
                try
                {
                    CLS_SATProcess_DAL.SaveComplements(Complements);
                }
                catch (Exception)
                {
                    // The list is only offered again; the search does not need it.
                }
            }
        }

        /// <summary>
        /// The document of the query page; an error when the browser is not on it.
        /// </summary>
        private static HtmlDocument QueryPage(WebBrowser Browser)
        {
            HtmlDocument Document = Browser == null ? null : Browser.Document;
            if (Document == null || Document.GetElementById(IdSearchPanel) == null || Document.GetElementById(IdSearch) == null)
            {
                throw new Exception("El portal del SAT no mostró la página de consulta.");
            }
            return Document;
        }

        /// <summary>
        /// Loads the page the search waits for again; the message, when there is one, says why.
        /// After three loads that did not help the search fails.
        /// </summary>
        private static string Reload(WebBrowser Browser, string Message)
        {
            if (Message != null && ++ReloadsByDate > 3)
            {
                throw new Exception("El portal del SAT no respondió. " + Message);
            }
            CurrentStep = SATStep.IntoSelectCFDIType;
            Browser.Navigate(CurrentLink);
            return Message;
        }

        /// <summary>
        /// Waits, keeping the screen alive, until the portal has answered what was clicked: the
        /// page is loaded and no partial postback is running. False when it took more than the
        /// seconds given.
        /// </summary>
        private static bool WaitForPortal(WebBrowser Browser, int Seconds)
        {
            DateTime Limit = DateTime.Now.AddSeconds(Seconds);
            DateTime Quiet = DateTime.MaxValue;
            while (DateTime.Now < Limit)
            {
                Application.DoEvents();
                Thread.Sleep(100);
                bool Busy = Browser.IsBusy || Browser.ReadyState != WebBrowserReadyState.Complete || IsInAsyncPostBack(Browser);
                if (Busy)
                {
                    Quiet = DateTime.MaxValue;
                }
                else if (Quiet == DateTime.MaxValue)
                {
                    Quiet = DateTime.Now;
                }
                else if ((DateTime.Now - Quiet).TotalMilliseconds >= 500)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsInAsyncPostBack(WebBrowser Browser)
        {
            try
            {
                object Result = Browser.Document.InvokeScript("eval", new object[] { "(typeof Sys !== 'undefined' && Sys.WebForms && Sys.WebForms.PageRequestManager.getInstance().get_isInAsyncPostBack()) ? 1 : 0" });
                return Result != null && Convert.ToInt32(Result) == 1;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool IsChecked(HtmlElement Element)
        {
            if (Element == null)
            {
                throw new Exception("El portal del SAT no mostró la página de consulta.");
            }
            string Checked = Element.GetAttribute("checked");
            return !string.IsNullOrEmpty(Checked) && !Checked.Equals("false", StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsShown(HtmlElement Element)
        {
            if (Element == null) return false;
            string Style = (Element.Style ?? string.Empty).Replace(" ", string.Empty).ToLower();
            return !Style.Contains("display:none") && !Style.Contains("visibility:hidden") && !string.IsNullOrWhiteSpace(Element.InnerText);
        }

        private static void SetValue(HtmlDocument Document, string Id, string Value)
        {
            HtmlElement Element = Document.GetElementById(Id);
            if (Element == null)
            {
                throw new Exception(string.Format("El portal del SAT no mostró el filtro {0}.", Id));
            }
            Element.SetAttribute("value", Value);
        }

        private static void SetTime(HtmlDocument Document, string Prefix, string Hour, string Minute, string Second, DateTime Time)
        {
            SetValue(Document, Prefix + Hour, Time.Hour.ToString());
            SetValue(Document, Prefix + Minute, Time.Minute.ToString());
            SetValue(Document, Prefix + Second, Time.Second.ToString());
        }

        private static void SelectByText(HtmlElement Select, string Text)
        {
            foreach (HtmlElement Option in Select.GetElementsByTagName("option"))
            {
                if (Option.InnerText != null && Option.InnerText.Trim().Equals(Text, StringComparison.OrdinalIgnoreCase))
                {
                    Select.SetAttribute("value", Option.GetAttribute("value"));
                    return;
                }
            }
        }
        #endregion

        #region Descarga e importación
        /// <summary>
        /// Starts, when it is not running, the download of the CFDIs of the current process: it
        /// goes on while the search finds more and ends when the search is over and none is
        /// left.
        /// </summary>
        public static void LaunchDownload()
        {
            if (_DownloadRunning) return;
            int Id = CurrentSettings.Id;
            CLS_GeneralConfig_Info Config = GeneralConfig;
            _DownloadRunning = true;
            new Thread(() =>
            {
                try
                {
                    Download(Id, Config);
                }
                catch (Exception ex)
                {
                    TryAddMessage(Id, "Descarga: " + ex.Message);
                }
                finally
                {
                    _DownloadRunning = false;
                }
            }) { IsBackground = true, Name = "SATDownload" }.Start();
        }

        /// <summary>
        /// Starts the import of the issued CFDIs of the current process.
        /// </summary>
        public static void LaunchImport()
        {
            if (_ImportRunning) return;
            _ImportRunning = true;
            StartImport(CFDIType.Invoice, () => _ImportRunning = false);
        }

        /// <summary>
        /// Starts the import of the received CFDIs of the current process.
        /// </summary>
        public static void LaunchImportReceived()
        {
            if (_ImportReceivedRunning) return;
            _ImportReceivedRunning = true;
            StartImport(CFDIType.Received, () => _ImportReceivedRunning = false);
        }

        /// <summary>
        /// Shows the summary of the current process (not shown when it ran from the menu's
        /// parameters).
        /// </summary>
        public static void LaunchReport()
        {
            new CLS_Execute().PerformShowImportResults(CurrentSettings.Id, IsAutoImport ? 1 : 0);
        }

        /// <summary>
        /// Shows the summary of the cancelled search ('*' between its figures).
        /// </summary>
        public static void LaunchReportCancelled(string Stadistics)
        {
            new CLS_Execute().PerformShowCancelledResults(Stadistics);
        }

        private static void StartImport(CFDIType Type, Action Finished)
        {
            CLS_SATProcess_Info Settings = CurrentSettings;
            CLS_GeneralConfig_Info Config = GeneralConfig;
            CLS_CompaniaInfo Company = CompanyInfo;
            new Thread(() =>
            {
                try
                {
                    Import(Settings, Config, Company ?? new CLS_CompaniaBAL().GetCompaniaInfo(), Type);
                }
                catch (Exception ex)
                {
                    TryAddMessage(Settings.Id, "Importación: " + ex.Message);
                }
                finally
                {
                    Finished();
                }
            }) { IsBackground = true, Name = "SATImport" + Type }.Start();
        }

        /// <summary>
        /// The folder the CFDIs of the type of a process are downloaded to.
        /// </summary>
        private static string GetFolder(CLS_GeneralConfig_Info Config, int Id, CFDIType Type)
        {
            string Folder = Type == CFDIType.Invoice ? Config.FolderFacturasEmitidas : Config.FolderFacturasRecibidas;
            return Path.Combine(Path.GetFullPath(Folder), Id.ToString());
        }

        private static void Download(int Id, CLS_GeneralConfig_Info Config)
        {
            XMLSATHandler Handler = new XMLSATHandler();
            while (true)
            {
                bool SearchFinished = CLS_SATProcess_DAL.IsSearchFinished(Id);
                DataTable Pending = CLS_SATProcess_DAL.GetCFDIsToDownload(Id);
                if (Pending.Rows.Count == 0)
                {
                    if (SearchFinished) break;
                    Thread.Sleep(2000);
                    continue;
                }
                string Cookie = XMLSATHandler.getCookie(PortalAddress);
                if (string.IsNullOrEmpty(Cookie))
                {
                    Cookie = CLS_SATProcess_DAL.GetCookie(Id);
                }
                foreach (DataRow Row in Pending.Rows)
                {
                    int IdCFDI = Convert.ToInt32(Row["Id"]);
                    try
                    {
                        string Folder = GetFolder(Config, Id, (CFDIType)Convert.ToInt32(Row["CFDIType"]));
                        Directory.CreateDirectory(Folder);
                        Handler.downloadXML(Row["UUID"].ToString(), Folder, Row["URL"].ToString(), Cookie);
                        CLS_SATProcess_DAL.SetDownloaded(IdCFDI, CLS_SATProcess_DAL.Done, null);
                    }
                    catch (Exception ex)
                    {
                        CLS_SATProcess_DAL.SetDownloaded(IdCFDI, CLS_SATProcess_DAL.Failed, Limit(ex.Message));
                    }
                }
            }
            CLS_SATProcess_DAL.SetDownloadFinished(Id);
        }

        /// <summary>
        /// Imports the downloaded CFDIs of the type into the project while the download brings
        /// them; a CFDI already in the project is replaced only when the process overwrites. When
        /// it ends, a type whose CFDIs all went in has nothing left to retry.
        /// </summary>
        private static void Import(CLS_SATProcess_Info Settings, CLS_GeneralConfig_Info Config, CLS_CompaniaInfo Company, CFDIType Type)
        {
            List<bool> Books = new List<bool> { Settings.ImportClients, Settings.ImportSuppliers, Settings.ImportEmployes, Settings.ImportProducts, Settings.ImportSuplierProduct, Settings.ImportEmployesProduct };
            while (true)
            {
                bool DownloadFinished = CLS_SATProcess_DAL.IsDownloadFinished(Settings.Id) || (!_DownloadRunning && CLS_SATProcess_DAL.CountCFDIsNotDownloaded(Settings.Id, (int)Type) == 0 && CLS_SATProcess_DAL.IsSearchFinished(Settings.Id));
                DataTable Pending = CLS_SATProcess_DAL.GetCFDIsToImport(Settings.Id, (int)Type);
                if (Pending.Rows.Count == 0)
                {
                    if (DownloadFinished) break;
                    Thread.Sleep(2000);
                    continue;
                }
                foreach (DataRow Row in Pending.Rows)
                {
                    int IdCFDI = Convert.ToInt32(Row["Id"]);
                    string UUID = Row["UUID"].ToString();
                    try
                    {
                        string Message = ImportFile(new FileInfo(Path.Combine(GetFolder(Config, Settings.Id, Type), UUID + ".xml")), UUID, Settings.Overwrite, Company, Books);
                        CLS_SATProcess_DAL.SetImported(IdCFDI, CLS_SATProcess_DAL.Done, Message);
                    }
                    catch (Exception ex)
                    {
                        CLS_SATProcess_DAL.SetImported(IdCFDI, CLS_SATProcess_DAL.Failed, Limit(ex.Message));
                    }
                }
            }
            CLS_SATProcess_DAL.SetStatusImport((int)Type, Settings.Id, true);
            int NotImported = CLS_SATProcess_DAL.CountCFDIsImportFailed(Settings.Id, (int)Type);
            if (NotImported == 0)
            {
                CLS_SATProcess_DAL.SetRetryDone((int)Type, Settings.Id);
            }
            else
            {
                CLS_SATProcess_DAL.AddMssgToProcess(Settings.Id, string.Format("{0} comprobantes {1} no se importaron.", NotImported, Type == CFDIType.Invoice ? "emitidos" : "recibidos"));
            }
            CLS_ResultSATProcess_BAL.UpdateAmounts(Settings.Id);
        }

        /// <summary>
        /// Imports one downloaded CFDI; returns the note of the result ("OK" or why it was left
        /// as it was), throws when it could not go in.
        /// </summary>
        private static string ImportFile(FileInfo File, string UUID, bool Overwrite, CLS_CompaniaInfo Company, List<bool> Books)
        {
            if (!File.Exists)
            {
                throw new Exception("No se encontró el XML descargado.");
            }
            CLS_gMaestraSAT_BAL gMaestraBAL = new CLS_gMaestraSAT_BAL();
            if (gMaestraBAL.ExistComprobante(UUID))
            {
                if (!Overwrite)
                {
                    return "Ya existe el comprobante";
                }
                CLS_gMaestraInfo Existing = gMaestraBAL.GetEntityObjectsByUUID(UUID, new CLS_gMaestraSATFieldNames());
                if (Existing != null && Existing.ID > 0)
                {
                    gMaestraBAL.Delete(Existing.ID);
                }
            }
            DataTable Result = new DataTable();
            Result.Columns.Add("Resultado", typeof(string));
            DataRow ResultRow = Result.NewRow();
            CLS_gMaestraInfo gMaestraInfo = new CLS_gMaestraInfo();
            CLS_BitacoraInfo BitacoraInfo = new CLS_BitacoraInfo();
            gMaestraBAL.ImportComprobante(ref gMaestraInfo, ref BitacoraInfo, Company, File, ResultRow);
            string Error = ResultRow["Resultado"] == DBNull.Value ? string.Empty : ResultRow["Resultado"].ToString();
            if (string.IsNullOrEmpty(Error) && gMaestraInfo.ID <= 0)
            {
                Error = "El XML no es un CFDI válido.";
            }
            new CLS_Bitacora_BAL().Save(new CLS_BitacoraInfo
            {
                IdgMaestra = gMaestraInfo.ID,
                Origen = string.IsNullOrEmpty(gMaestraInfo.Origen) ? "Desconocido" : gMaestraInfo.Origen,
                Message = string.IsNullOrEmpty(Error) ? "OK" : Error,
                Evento = "Importación",
                FechaImportacion = DateTime.Now,
                FechaDeEvento = DateTime.Now,
                Usuario = gUsuario == null ? string.Empty : gUsuario.Iniciales,
                FileName = File.Name,
                FullFileName = File.FullName,
                XML = string.IsNullOrEmpty(gMaestraInfo.XML) ? string.Empty : gMaestraInfo.XML
            });
            if (!string.IsNullOrEmpty(Error))
            {
                throw new Exception(Error);
            }
            if (Books.Contains(true))
            {
                new CLS_AdditionalComponentsBAL().FillAdditionalBooks(gMaestraInfo.Origen, File.FullName, Books);
            }
            return "OK";
        }

        private static void TryAddMessage(int Id, string Message)
        {
            try
            {
                CLS_SATProcess_DAL.AddMssgToProcess(Id, Limit(Message));
            }
            catch (Exception)
            {
                // Without the database the message has nowhere to go.
            }
        }

        private static string Limit(string Message)
        {
            return Message != null && Message.Length > 1000 ? Message.Substring(0, 997) + "..." : Message;
        }
        #endregion

        #region Metadatos
        /// <summary>
        /// The CFDI of a row of the portal's list (dtMetadata), as gMaestraSAT keeps it.
        /// </summary>
        public CLS_gMaestraInfo GetMaestraFromMetadata(DataRow Row)
        {
            CLS_gMaestraInfo Info = new CLS_gMaestraInfo
            {
                uuid = Row["UUID"].ToString(),
                RFCEmisor = Row["RFCEmisor"].ToString(),
                RazonSocialEmisor = Row["RazonSocialEmisor"].ToString(),
                RFCReceptor = Row["RFCReceptor"].ToString(),
                RazonSocialReceptor = Row["RazonSocialReceptor"].ToString(),
                FechaFacturacion = Row["FechaEmision"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(Row["FechaEmision"]),
                FechaTimbrado = Row["FechaCertificacion"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(Row["FechaCertificacion"]),
                Total = Row["Total"] == DBNull.Value ? 0 : Convert.ToDouble(Row["Total"]),
                TipoComprobante = Row["TipoComprobante"].ToString().ToUpper(),
                Cancelado = Row["Vigente"] != DBNull.Value && !Convert.ToBoolean(Row["Vigente"]),
                XML = string.Empty,
                IsValid = true
            };
            Info.EstatusSAT = Info.Cancelado ? "Cancelado" : "Vigente";
            if (Row["FechaCancelacion"] != DBNull.Value)
            {
                Info.FechaCambioEstatus = Convert.ToDateTime(Row["FechaCancelacion"]);
            }
            CLS_SATBot.SetOrigenAndPeriod(Info, GeneralConfig, CompanyInfo);
            return Info;
        }

        /// <summary>
        /// The header of the CFDI (gComprobanteSAT) that goes with a gMaestraSAT saved from the
        /// portal's list.
        /// </summary>
        public CLS_gComprobanteInfo GetComprobanteFromMaestra(CLS_gMaestraInfo Maestra)
        {
            return new CLS_gComprobanteInfo
            {
                IdgMaestra = Maestra.ID,
                UUID = Maestra.uuid,
                Serie = Maestra.Serie,
                Folio = Maestra.Folio,
                InvoiceDate = Maestra.FechaFacturacion,
                FechaTimbrado = Maestra.FechaTimbrado,
                EmisorRFC = Maestra.RFCEmisor,
                EmisorRazonSocial = Maestra.RazonSocialEmisor,
                ReceptorRFC = Maestra.RFCReceptor,
                ReceptorRazonSocial = Maestra.RazonSocialReceptor,
                Subtotal = Maestra.Subtotal,
                Descuento = Maestra.Descuento,
                Iva = Maestra.Iva,
                Total = Maestra.Total
            };
        }
        #endregion
    }
}
