/*
 * Shows balloon notifications through the form's tray icon and runs AuditaNET.exe from the
 * application folder with the DownloadLN command, hidden, waiting for it to finish. Arguments for
 * the child process are built with QuoteArgument so each value stays one argument. Launch failures
 * come back as a plain Exception prefixed with the method name.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraRichEdit;

using LORVAVEX.PROCNASA;
using LORVAVEX.MINETRA;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69 {
    public partial class xANP201111:XtraForm
    { 
        /// <summary>
        /// Sets the icon, hover text and balloon content before ShowBalloonTip, so the balloon
        /// shows the values from this call.
        /// </summary>
        private void getNotifyIcon(Icon iconBase, string placeHolder, string title, string text, ToolTipIcon iconText, int time)
        {
            VerificationNotifyIcon.Icon = iconBase;
            VerificationNotifyIcon.Text = placeHolder;
            VerificationNotifyIcon.BalloonTipTitle = title;
            VerificationNotifyIcon.BalloonTipIcon = iconText;
            VerificationNotifyIcon.BalloonTipText = text;
            VerificationNotifyIcon.ShowBalloonTip(time);
        }

        private void ExecUpdateBlackLists()
        {
            try
            {
                string args;
                Process proc;

                // Order is login, password, then the DownloadLN command; each value is quoted so
                // spaces or quotes keep it as one argument. The password goes empty here and
                // through the child's environment, off the command line.
                args = string.Format(@"{0} {1} {2}", 
                                            QuoteArgument(GLOBAL.gUsuario.Login),
                                            QuoteArgument(""),
                                            "DownloadLN");
                proc = new Process()
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = Path.Combine(Application.StartupPath, "AuditaNET.exe"),
                        Arguments = args,
                        WindowStyle = ProcessWindowStyle.Hidden,
                        WorkingDirectory = Environment.CurrentDirectory
                    }
                };

                proc.Start();
                // Blocks the calling thread until the child process exits; the exit code is not
                // read.
                proc.WaitForExit();

            }
            catch (System.Exception ex)
            {
                // Only the original message is carried over, with the method name in front.
                throw new Exception(string.Format("ExecUpdateBlackLists: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Quotes one argument so backslashes before a quote and at the end are doubled; for
        /// example a"b becomes "a\"b" and C:\dir\ becomes "C:\dir\\", so the closing quote is not
        /// escaped.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // Null or empty returns a pair of quotes, keeping the argument's position.
            if (string.IsNullOrEmpty(value))
                return "\"\"";
            string escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            escaped = Regex.Replace(escaped, @"(\\+)$", @"$1$1");
            return "\"" + escaped + "\"";
        }

        private void VisualizarbarLargeButton_ItemClick(object sender, ItemClickEventArgs e)
        {

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is null when the form has no designer-created components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
