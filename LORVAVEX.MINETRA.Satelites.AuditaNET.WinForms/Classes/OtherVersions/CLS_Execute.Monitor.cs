/*
 * Each method opens one screen, or in one case an external program, configured from a positional
 * list of string parameters. Index 0 usually picks the mode (for example "0" for Articulo 69 and
 * "1" for 69-B), and later optional indexes are read only when the list is long enough. The
 * monitor methods and the annual dashboard first ask CLS_PermissionBAL for the user's permission
 * flags: entry 6 gates the monitors, and entries 0 to 2 choose the dashboard's receipt types. The
 * metadata-analysis methods write the shared static CLS_SATProcess settings before opening their
 * form, so the form sees the parsed dates and flags. The monitors run their window with
 * Application.Run or ShowDialog depending on LoadedFromApplicationEvents.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWS;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.General;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWS;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Clasificaciones;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Clasificaciones;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Consolidadora;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Credentials;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.PROCNASA.GLOBAL;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.Satelites.AuditaNETBI.WinForms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNETBI.Core.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
  public partial class CLS_Execute : CLS_BaseWinFormsExecute
  {
    /// <summary>
    /// Performs the pagos recibidos guardata.
    /// </summary>
    private void performPagosrecibidosGuardata()
    {
      var process = new Process();
      // The executable is looked up beside the running application's own executable, not in the
      // working directory set below.
      process.StartInfo.FileName = Application.StartupPath + "\\Guardata.exe";
      // The login is passed to the companion executable as a quoted command-line argument, the
      // password through its environment (an empty argument in its place), followed by the "GBA"
      // mode token. This call blocks until that program exits.
      process.StartInfo.Arguments = "\"" + GLOBAL.gUsuario.Login + "\" \"\" GBA";
      // The child process gets this process's current directory as its working directory, which
      // can differ from Application.StartupPath when the application was started from elsewhere.
      process.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
      process.Start();
      // Because of this wait, the calling UI thread stays busy until Guardata.exe closes, and no
      // exit code is read.
      process.WaitForExit();
    }

    /// <summary>
    /// Corregirs the paper.
    /// </summary>
    private void CorregirPaper(int yyyy, int mm)
    {
      var clsPaper = new CLS_Paper_DAL();
      // Year and month go straight to the data layer, which corrects the related documents for
      // that period; nothing is validated or returned here.
      clsPaper.CorregirDocumentosRelacionados(yyyy, mm);
    }

    /// <summary>
    /// Performs the agrupaciones SAT.
    /// </summary>
    private void performgAgrupacionesSAT()
    {
      // The form is created and handed to performForm with no parameters; any setup is left to the
      // form itself.
      this.performForm(new xANC290010());
    }

    /// <summary>
    /// Realiza el proceso del formulario xANP200111 (Articulo 69 y Articulo 69B Personalizado )
    /// </summary>
    /// <param name="ParameterList"></param>
    private void performArticulo69Persolizado(List<string> ParameterList)
    {
        // A null list is the only case rejected with a message. An empty list still enters this
        // branch, and reading index 0 then throws.
        if (ParameterList != null)
        {
            var f = new xANP200111();
            // VerRelacion and SendMail start enabled, so they stay on when the list is too short
            // to reach indexes 3 and 4.
            f.VerRelacion = xANP200111.VerRelacionType.Yes;
            f.SendMail = true;
            // Any index 0 value other than "0" or "1" leaves CurrentArticle and the window title
            // at the form's own defaults.
            if (ParameterList[0].ToString() == "0")
            {
                f.CurrentArticle = xANP200111.ArticleType.Articulo69;
                f.Text = "Articulo 69";
            }
            else if (ParameterList[0].ToString() == "1")
            {
                f.CurrentArticle = xANP200111.ArticleType.Articulo69B;
                f.Text = "Articulo 69-B";
            }

            // Auto-verify needs the exact, case-sensitive text "START" at index 1; any other value
            // leaves AutoVerify unchanged.
            if (ParameterList.Count > 1 && ParameterList[1] != null && ParameterList[1].ToString() == "START")
                f.AutoVerify = xANP200111.AutoStart.Yes;
            // Origin defaults to All only when the list has at most two items. With three or more
            // items, a null or unknown index 2 leaves Origin at the form's default.
            if (ParameterList.Count > 2)
            { 
                if (ParameterList[2] != null)
                {
                    if (ParameterList[2].ToString() == "0")
                        f.Origin = xANP200111.OriginType.All;
                    else if (ParameterList[2].ToString() == "1")
                        f.Origin = xANP200111.OriginType.Suppliers;
                    else if (ParameterList[2].ToString() == "2")
                        f.Origin = xANP200111.OriginType.Clients;
                }
            }
            else
                f.Origin = xANP200111.OriginType.All;

            // Only "0" at index 3 turns the relation view off; any other value keeps the Yes set
            // above.
            if (ParameterList.Count > 3 && ParameterList[3].ToString() == "0")
                f.VerRelacion = xANP200111.VerRelacionType.No;

            // Any value other than "1" at index 4 disables mail, so a trailing "0" or "no" turns
            // it off.
            if (ParameterList.Count > 4 && ParameterList[4] != null)
                f.SendMail = ParameterList[4].ToString() == "1" ? true : false;

            // Trace for ["1","START","2","0","1","2"]: Articulo69B with the title "Articulo 69-B",
            // AutoVerify Yes, Origin Clients, VerRelacion No, SendMail true and JustNew
            // OnlyNewAndWithoutIncident.
            if (ParameterList.Count > 5 && ParameterList[5] != null)
            {
                // Only "1" and "2" select the narrower mail modes. Every other non-null value,
                // including "0", selects All, while a missing or null index 5 leaves the form
                // default.
                if (ParameterList[5].ToString() == "1")
                    f.JustNew = xANP200111.TypeMail.JustNew;
                else if (ParameterList[5].ToString() == "2")
                    f.JustNew = xANP200111.TypeMail.OnlyNewAndWithoutIncident;
                else
                    f.JustNew = xANP200111.TypeMail.All;
            }
            this.performForm(f);
        }
        else
        {
            MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
    /// <summary>
    /// Realiza el proceso del formulario xANP200211 (Articulo 69 y Articulo 69B Personalizado )
    /// </summary>
    /// <param name="ParameterList"></param>
    private void performArticulo69Persolizado2(List<string> ParameterList)
    {
      // This reads the same first three positions, with the same rules, as
      // performArticulo69Persolizado, but there are no relation, mail or new-only options for this
      // form.
      if (ParameterList != null)
      {
        var f = new xANP200211();
        if (ParameterList[0].ToString() == "0")
        {
          f.CurrentArticle = xANP200211.ArticleType.Articulo69;
          f.Text = "Articulo 69";
        }
        else if (ParameterList[0].ToString() == "1")
        {
          f.CurrentArticle = xANP200211.ArticleType.Articulo69B;
          f.Text = "Articulo 69-B";
        }

        if (ParameterList.Count > 1 && ParameterList[1] != null && ParameterList[1].ToString() == "START")
          f.AutoVerify = xANP200211.AutoStart.Yes;
        // Origin is forced to All only for lists of one or two items. A longer list with an
        // unrecognised index 2 keeps the form's default origin.
        if (ParameterList.Count > 2)
        {
          if (ParameterList[2] != null)
          {
            if (ParameterList[2].ToString() == "0")
              f.Origin = xANP200211.OriginType.All;
            else if (ParameterList[2].ToString() == "1")
              f.Origin = xANP200211.OriginType.Suppliers;
            else if (ParameterList[2].ToString() == "2")
              f.Origin = xANP200211.OriginType.Clients;
          }
        }
        else
          f.Origin = xANP200211.OriginType.All;

        performForm(f);
      }
      else
      {
        MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
      }
    }
    /// <summary>
    /// Realiza el proceso del formluario xANP200112 (Articulo 69 y Articulo 69B Concentrado)
    /// </summary>
    /// <param name="ParameterList"></param>
    private void performArticulo69And69BConcentrado(List<string> ParameterList)
    {
        if (ParameterList != null)
        {
            var f = new xANP200112();
            if (ParameterList[0].ToString() == "0")
            {
                f.CurrentArticle = xANP200112.ArticleType.Articulo69;
                f.Text = "Articulo 69 Concentrado";
            }
            else if (ParameterList[0].ToString() == "1")
            {
                f.CurrentArticle = xANP200112.ArticleType.Articulo69B;
                f.Text = "Articulo 69-B Concentrado";
            }
            // The billing-detail flag is read only when the list has exactly two items, so a
            // three-item list leaves DetalladoFacturacion at the form default. With two items, "0"
            // means false and anything else means true.
            if (ParameterList.Count == 2)
            {
                if (ParameterList[1].ToString() == "0")
                    f.DetalladoFacturacion = false;
                else
                    f.DetalladoFacturacion = true;
            }

            this.performForm(f);
        }
        else
        {
            MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>
    /// Realiza el proceso del formulario xANP200113 (Configurar Datos Para Envio De Reportes)
    /// </summary>
    private void performConfigurarXMLConcentrado()
    {
      var frm = new xANP200113();      
      this.performForm(frm);
    }

    /// <summary>
    /// Performs the envio solicitud.
    /// </summary>
    /// <param name="ParameterList">The parameter list.</param>
    private void performEnvioSolicitud(List<string> ParameterList)
    {
      var win = new xANC340010();

      // A null list and an empty list are treated the same, as a manual run: the form gets IsAuto
      // false and no parameters. Any non-empty list is passed through whole for automatic
      // processing.
      if (ParameterList != null && ParameterList.Count > 0)
      {
        win.IsAuto = true;
        win.ParameterList = ParameterList;
        this.performForm(win);
      }
      else
      {
        win.IsAuto = false;
        win.ParameterList = null;
        this.performForm(win);
      }
    }

    /// <summary>
    /// Performs the envio solicitud WS.
    /// </summary>
    /// <param name="ParameterList">The parameter list.</param>
    private void performEnvioSolicitudWS(List<string> ParameterList)
    {
      var win = new xANC340012();

      // This follows the same rule as performEnvioSolicitud: a non-empty list means an automatic
      // run with the list attached, and null or empty means manual with a null list.
      if (ParameterList != null && ParameterList.Count > 0)
      {
        win.IsAuto = true;
        win.ParameterList = ParameterList;
        this.performForm(win);
      }
      else
      {
        win.IsAuto = false;
        win.ParameterList = null;
        this.performForm(win);
      }
    }

    /// <summary>
    /// Performs the monitor SAT.
    /// </summary>
    /// <param name="ParameterList">The parameter list.</param>
    private void performMonitorSAT(List<string> ParameterList)
    {
      // The flags come back as an indexable collection. A null result ends the method silently,
      // with no message to the user.
      var permisos = new CLS_PermissionBAL().GetUserPermissionsOverAuditaNet();

      if (permisos == null) { return; }

      // Permission entry 6 is the flag that allows the request monitor; without it the user only
      // sees the refusal message.
      if (permisos[6])
      {
        if (ParameterList != null)
        {
          var win = new xANC350010();
          // Indexes 0 and 1 are read without a count check, so the list needs at least two items.
          // Each counts as true only when it is "1".
          win.LoadByUser = ParameterList[0].ToString() == "1";
          win.AutoStart = ParameterList[1].ToString() == "1";
          // Indexes 2 and 3 are parsed with Convert.ToInt32, so a non-numeric value throws
          // FormatException. BusquedaCancelado falls back to 1 when index 3 is absent.
          if (ParameterList.Count > 2) { win.NumDoc_Solicitud = Convert.ToInt32(ParameterList[2].ToString()); }
          if (ParameterList.Count > 3) { win.BusquedaCancelado = Convert.ToInt32(ParameterList[3].ToString()); }
          else { win.BusquedaCancelado = 1; }
          // The title is built from a fixed caption and the configured project code. The window is
          // shown only when the returned title is non-empty, otherwise the method ends without
          // showing anything.
          string titulo = new CLS_SATWSProcess().CreateTagForm("Monitor Solicitudes SAT (WS)",
                                                               GLOBAL.CONFIG.ProjectCode);
          win.Text = titulo;
          win.Tag = titulo;

          // When launched from application events, the form becomes the main form of a new message
          // loop that runs until it closes; otherwise it is shown modally over the current UI. The
          // two conditions are complementary, so the flag decides which display path is taken.
          if (!(String.IsNullOrEmpty(titulo)) && LoadedFromApplicationEvents)
          {
            Application.Run(win);
          }

          if (!(String.IsNullOrEmpty(titulo)) && (!LoadedFromApplicationEvents))
          {
            win.ShowDialog();
          }
        }
        else
        {
          MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información",
                          MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
      }
      else
      {
        MessageBox.Show("Este usuario no tiene permisos para ejecutar el Monitor de Solicitudes SAT",
                        "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
    }

    /// <summary>
    /// Performs the monitor SATWS.
    /// </summary>
    /// <param name="ParameterList">The parameter list.</param>
    private void performMonitorSATWS(List<string> ParameterList)
    {
      // This follows the same gate and parsing as performMonitorSAT, but it opens xANC350011.
      var permisos = new CLS_PermissionBAL().GetUserPermissionsOverAuditaNet();

      if (permisos == null) { return; }

      if (permisos[6])
      {
        if (ParameterList != null)
        {
          var win = new xANC350011();
          win.LoadByUser = ParameterList[0].ToString() == "1";
          win.AutoStart = ParameterList[1].ToString() == "1";
          // Example: ["1","0","42"] loads by user, does not auto-start, sets request number 42 and
          // leaves BusquedaCancelado at 1 because there is no index 3.
          if (ParameterList.Count > 2) { win.NumDoc_Solicitud = Convert.ToInt32(ParameterList[2].ToString()); }
          if (ParameterList.Count > 3) { win.BusquedaCancelado = Convert.ToInt32(ParameterList[3].ToString()); }
          else { win.BusquedaCancelado = 1; }
          string titulo = new CLS_SATWSProcess().CreateTagForm("Monitor Solicitudes SAT (WS)",
                                                               GLOBAL.CONFIG.ProjectCode);
          win.Text = titulo;
          win.Tag = titulo;

          if (!(String.IsNullOrEmpty(titulo)) && LoadedFromApplicationEvents)
          {
            Application.Run(win);
          }

          if (!(String.IsNullOrEmpty(titulo)) && (!LoadedFromApplicationEvents))
          {
            win.ShowDialog();
          }
        }
        else
        {
          MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información",
                          MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
      }
      else
      {
        MessageBox.Show("Este usuario no tiene permisos para ejecutar el Monitor de Solicitudes SAT",
                        "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
    }

    /// <summary>
    /// Performs the monitor SAT multiempresa.
    /// </summary>
    /// <param name="ParameterList">The parameter list.</param>
    private void performMonitorSATMultiempresa(List<string> ParameterList)
    {
      var permisos = new CLS_PermissionBAL().GetUserPermissionsOverAuditaNet();

      if (permisos == null) { return; }

      if (permisos[6])
      {
        if (ParameterList != null)
        {
          var win = new xANC450010();
          win.LoadByUser = ParameterList[0].ToString() == "1";
          win.AutoStart = ParameterList[1].ToString() == "1";
          // The multi-company monitor has no request-number position, so index 2 here is
          // BusquedaCancelado, defaulting to 1 when absent.
          if (ParameterList.Count > 2) { win.BusquedaCancelado = Convert.ToInt32(ParameterList[2].ToString()); }
          else { win.BusquedaCancelado = 1; }
          // The title uses the fixed "Multiempresa" tag instead of the project code.
          string titulo = new CLS_SATWSProcess().CreateTagForm("Monitor Solicitudes SAT (WS)", "Multiempresa");

          // Unlike the other monitors, this one always opens modally and never starts its own
          // message loop, and it sets the title only when one was returned.
          if (!String.IsNullOrEmpty(titulo))
          {
            win.Text = titulo;
            win.Tag = titulo;
            win.ShowDialog();
          }
        }
        else
        {
          MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información",
                          MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
      }
      else
      {
        MessageBox.Show("Este usuario no tiene permisos para ejecutar el Monitor de Solicitudes SAT",
                        "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
    }

    /// <summary>
    /// Performs the monitor SATWS multiempresa.
    /// </summary>
    /// <param name="ParameterList">The parameter list.</param>
    private void performMonitorSATMultiempresaWS(List<string> ParameterList)
    {
      var permisos = new CLS_PermissionBAL().GetUserPermissionsOverAuditaNet();

      if (permisos == null) { return; }

      if (permisos[6])
      {
        if (ParameterList != null)
        {
          var win = new xANC450011();
          win.LoadByUser = ParameterList[0].ToString() == "1";
          win.AutoStart = ParameterList[1].ToString() == "1";
          // As in performMonitorSATMultiempresa, index 2 is the cancelled-search value. This
          // variant then picks Application.Run or ShowDialog the same way the single-company
          // monitors do.
          if (ParameterList.Count > 2) { win.BusquedaCancelado = Convert.ToInt32(ParameterList[2].ToString()); }
          else { win.BusquedaCancelado = 1; }
          string titulo = new CLS_SATWSProcess().CreateTagForm("Monitor Solicitudes SAT (WS)", "Multiempresa");
          win.Text = titulo;
          win.Tag = titulo;

          if (!(String.IsNullOrEmpty(titulo)) && LoadedFromApplicationEvents)
          {
            Application.Run(win);
          }

          if (!(String.IsNullOrEmpty(titulo)) && (!LoadedFromApplicationEvents))
          {
            win.ShowDialog();
          }
        }
        else
        {
          MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información",
                          MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
      }
      else
      {
        MessageBox.Show("Este usuario no tiene permisos para ejecutar el Monitor de Solicitudes SAT",
                        "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
    }

    /// <summary>
    /// Performs the decarga SATWS.
    /// </summary>
    /// <param name="ParameterList">The parameter list.</param>
    private void performDecargaSATWS(List<string> ParameterList)
    {
      // No null or count check is made here: indexes 0 and 1 must exist, and indexes 2 and 3 are
      // optional.
      var win = new xANC360010();
      win.LoadByUser = ParameterList[0].ToString() == "1";
      win.AutoStart = ParameterList[1].ToString() == "1";
      if (ParameterList.Count > 2) { win.NumDoc_Solicitud = Convert.ToInt32(ParameterList[2].ToString()); }
      if (ParameterList.Count > 3)
      {
        // Here BusquedaCancelado is a boolean: "1" is true and any other value is false. It stays
        // at the form default when index 3 is missing.
        if (ParameterList[3].ToString() == "1") { win.BusquedaCancelado = true; }
        else { win.BusquedaCancelado = false; }
      }

      // The download window opens only if a non-empty title comes back; otherwise the configured
      // form is discarded unseen.
      string titulo = new CLS_SATWSProcess().CreateTagForm("Descargas SAT (WS)", GLOBAL.CONFIG.ProjectCode);
      if (!String.IsNullOrEmpty(titulo))
      {
        win.Text = titulo;
        win.Tag = titulo;
        win.ShowDialog();
      }
    }

    /// <summary>
    /// Performs the decarga individual SATWS.
    /// </summary>
    /// <param name="ParameterList">The parameter list.</param>
    private void performDecargaIndividualSATWS(List<string> ParameterList)
      {
          var f = new xANC470010();
          // All four positions are required: the user-load, auto-start and download-all flags ("1"
          // means true), then the numeric request number at index 3.
          f.LoadByUser = ParameterList[0].ToString() == "1";
          f.AutoStart = ParameterList[1].ToString() == "1";
          f.DownloadAll = ParameterList[2].ToString() == "1";

          f.NumDoc_Solicitud = Convert.ToInt32(ParameterList[3].ToString());
          // No title is built for this form, so it opens modally with whatever caption the form
          // itself defines.
          f.ShowDialog();
      }

    /// <summary>
    /// Performs the importacion individual SATWS.
    /// </summary>
    /// <param name="ParameterList">The parameter list.</param>
    private void performImportacionIndividualSATWS(List<string> ParameterList)
    {
      var win = new xANC480010();
      // Indexes 0 to 3 are mandatory. Index 3 is the request number and must parse as an integer,
      // while index 4 optionally sets the cancelled-search flag ("1" means true).
      win.LoadByUser = ParameterList[0].ToString() == "1";
      win.AutoStart = ParameterList[1].ToString() == "1";
      win.ImportAll = ParameterList[2].ToString() == "1";

      win.NumDoc_Solicitud = Convert.ToInt32(ParameterList[3].ToString());

      if (ParameterList.Count > 4)
      {
        if (ParameterList[4].ToString() == "1")
        {
          win.BusquedaCancelado = true;
        }
        else
        {
          win.BusquedaCancelado = false;
        }
      }

      win.ShowDialog();
    }

    /// <summary>
    /// Performs the resumen SATWS.
    /// </summary>
    /// <param name="ParameterList">The parameter list.</param>
    private void performResumenSATWS(List<string> ParameterList)
    {
      if (ParameterList != null)
      {
        var win = new xANC370010();
        // Only index 0 is used. It must be a numeric request id, and the same id is then used as
        // the key for the result lookup.
        win.IdSolicitud = Convert.ToInt32(ParameterList[0].ToString());
        // The result table is loaded before the dialog opens, so the form already has its data
        // when it first shows.
        win.dtResult = new CLS_Solicitud_BAL().GetResultBySolicitud(new CLS_SolicitudInfo {Id = win.IdSolicitud});
        win.ShowDialog();
      }
      else
      {
        MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
    }

    /// <summary>
    /// Performs the articulo69 and69 B historial.
    /// </summary>
    /// <param name="ParameterList">The parameter list.</param>
    private void performArticulo69And69BHistorial(List<string> ParameterList)
    {
      if (ParameterList != null)
      {
        var f = new xANP200116();
        // An index 0 other than "0" or "1" leaves both the article type and the log title at the
        // form's defaults.
        if (ParameterList[0].ToString() == "0")
        {
          f.CurrentArticle = xANP200116.ArticleType.Articulo69;
          f.Text = "Bitacora Articulo 69 Concentrado";
        }
        else if (ParameterList[0].ToString() == "1")
        {
          f.CurrentArticle = xANP200116.ArticleType.Articulo69B;
          f.Text = "Bitacora Articulo 69-B Concentrado";
        }
        this.performForm(f);
      }
      else
      {
        MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
    }

    /// <summary>
    /// Performs the importa metadata.
    /// </summary>
    private void performImportaMetadata(){
      // The metadata import form is opened through performForm with no parameters.
      this.performForm(new xANC390010());
    }

    /// <summary>
    /// A null or empty list opens the analysis form in manual mode and leaves the shared
    /// CLS_SATProcess settings untouched. A list of one to four items is rejected without opening
    /// the form, and five or more items configure an automatic run.
    /// </summary>
    private void performAnalysisMetadata(List<string> ParameterList)
    {
      var win = new xANC400010();
      if (ParameterList != null && ParameterList.Count > 0)
      {
        if (ParameterList.Count < 5)
        {
          MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información",
                          MessageBoxButtons.OK, MessageBoxIcon.Information);
          return;
        }
        // A fresh settings object replaces the shared static one, so values from an earlier run do
        // not carry over. The dates are parsed with Convert.ToDateTime using the current culture.
        CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();
        CLS_SATProcess.CurrentSettings.InitialDate = Convert.ToDateTime(ParameterList[0]);
        CLS_SATProcess.CurrentSettings.FinalDate = Convert.ToDateTime(ParameterList[1]);
        CLS_SATProcess.CurrentSettings.SaveInvoice = ParameterList[2] == "1";
        CLS_SATProcess.CurrentSettings.SaveReceived = ParameterList[3] == "1";
        // A positive day count at index 4 overrides both explicit dates. For example, 7 gives an
        // initial date of today minus seven days and a final date of yesterday, seven whole days
        // in all; 0 or a negative number keeps the dates from indexes 0 and 1.
        if (Convert.ToInt32(ParameterList[4]) > 0)
        {
          CLS_SATProcess.CurrentSettings.FinalDate = DateTime.Today.AddDays(-1);
          CLS_SATProcess.CurrentSettings.InitialDate =
            DateTime.Today.AddDays((Convert.ToInt32(ParameterList[4]) * -1));
        }

        // This runs after the day-count override, so "1" at index 5 collapses either range to its
        // initial day. With a day count of 7, only the day seven days ago is processed.
        if (ParameterList.Count >= 6 && ParameterList[5] == "1")
        {
          CLS_SATProcess.CurrentSettings.FinalDate = CLS_SATProcess.CurrentSettings.InitialDate;
        }

        //Indica que se realizará el proceso automáticamente.
        win.IsAuto = true;
        // The static auto-import flag is set along with the form's own flag, and nothing in this
        // method clears it afterwards.
        CLS_SATProcess.IsAutoImport = true;
      }

      this.performForm(win);
    }
    /// <summary>
    /// This repeats performAnalysisMetadata step for step, with the same parameter positions and
    /// shared-settings writes, but opens the xANC400011 form.
    /// </summary>
    private void performAnalysisMetadataTEST(List<string> ParameterList)
    {
      var win = new xANC400011();
      if (ParameterList != null && ParameterList.Count > 0)
      {
        if (ParameterList.Count < 5)
        {
          MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información",
                          MessageBoxButtons.OK, MessageBoxIcon.Information);
          return;
        }
        CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();
        CLS_SATProcess.CurrentSettings.InitialDate = Convert.ToDateTime(ParameterList[0]);
        CLS_SATProcess.CurrentSettings.FinalDate = Convert.ToDateTime(ParameterList[1]);
        CLS_SATProcess.CurrentSettings.SaveInvoice = ParameterList[2] == "1";
        CLS_SATProcess.CurrentSettings.SaveReceived = ParameterList[3] == "1";
        // Same rule as the main variant: a positive count N replaces the dates with the range from
        // today minus N to yesterday.
        if (Convert.ToInt32(ParameterList[4]) > 0)
        {
          CLS_SATProcess.CurrentSettings.FinalDate = DateTime.Today.AddDays(-1);
          CLS_SATProcess.CurrentSettings.InitialDate =
            DateTime.Today.AddDays((Convert.ToInt32(ParameterList[4]) * -1));
        }

        if (ParameterList.Count >= 6 && ParameterList[5] == "1")
        {
          CLS_SATProcess.CurrentSettings.FinalDate = CLS_SATProcess.CurrentSettings.InitialDate;
        }

        //Indica que se realizará el proceso automáticamente.
        win.IsAuto = true;
        CLS_SATProcess.IsAutoImport = true;
      }

      this.performForm(win);
    }
    /// <summary>
    /// The user picks a year and the dashboard "eDash_EmpresaVsSATAnual" opens, limited to the
    /// receipt types the user's permission flags allow.
    /// </summary>
    private void performDashBoardEmpresaVsSATAnual()
    {
      var Tipos = string.Empty;

      var clsPermissionBAL = new CLS_PermissionBAL();
      var clsPermisos = clsPermissionBAL.GetUserPermissionsOverAuditaNet();
      // Entries 0, 1 and 2 add clients, suppliers and payroll receipts. Each name gets a leading
      // comma unless it is the first, so flags 0 and 2 give "Clientes,Recibos de Nómina".
      if (clsPermisos != null)
      {
        if (clsPermisos[0])
        {
          Tipos += string.IsNullOrEmpty(Tipos)? "Clientes":",Clientes";
        }
        if (clsPermisos[1])
        {
          Tipos += string.IsNullOrEmpty(Tipos) ? "Proveedores" : ",Proveedores";
        }
        if (clsPermisos[2])
        {
          Tipos += string.IsNullOrEmpty(Tipos) ? "Recibos de Nómina" : ",Recibos de Nómina";
        }
      }

      // An empty list, from null permissions or all three flags off, stops here before the year
      // prompt appears.
      if (string.IsNullOrEmpty(Tipos))
      {
        MessageBox.Show("No tiene permisos para ver algún tipo de comprobante.", "Inforamción", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
        return;
      }

      var inputSetTitle = new XtraInputBoxArgs();
      inputSetTitle.Caption = "Parámetros";
      inputSetTitle.Prompt = "Seleccione el año a mostrar";
      var YearEdit = new DateEdit();
      // The date editor is masked to the year only and starts in century view, so the user picks a
      // year and not a full date.
      YearEdit.Properties.Mask.EditMask = "yyyy";
      YearEdit.Properties.VistaCalendarViewStyle = DevExpress.XtraEditors.VistaCalendarViewStyle.CenturyView;

      inputSetTitle.Editor = YearEdit;
      var valueInput = XtraInputBox.Show(inputSetTitle);
      // Cancelling the input box yields null, and then no dashboard opens. Otherwise only the year
      // part of the chosen date is used.
      if (valueInput != null)
      {
        var year = Convert.ToDateTime(valueInput).Year;
        // The dashboard receives its values by position: year, then the comma-separated type list,
        // then the current user's initials.
        System.Collections.ArrayList parameters = new System.Collections.ArrayList();
        parameters.Add(year.ToString());
        parameters.Add(Tipos);
        parameters.Add(GLOBAL.gUsuario.Iniciales);
        var objBalCn = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_DashboardBAL();
        var objCn = new LORVAVEX.MINETRA.WinForms.eBook.CLS_DashboardReal();
        // The dashboard id is looked up by its key name at call time, and that id is passed with
        // the parameter list to the dashboard runner.
        objCn.PerformDashboard(objBalCn.GetId("eDash_EmpresaVsSATAnual"), parameters);
      }
    }
  }
}
