/*
 * Edits and stores the connection settings and column mapping for an external SQL Server table,
 * kept in an XML file named by FileConfigName. On load, FillControls reads that file and fills the
 * inputs in a cascade: server credentials, then the database list, then the table list, then the
 * column list, then the saved mapping grid. While the user edits, the combo events repeat parts of
 * that cascade. Choosing a database reloads the tables and resets the grid; choosing a table
 * reloads the external column choices. Saving validates the inputs, rebuilds ServerConfig from the
 * controls and the grid through ReadControls, and writes it back to the file. The bEnableEvents
 * and bStart flags from the base form guard against re-entry.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA.DataAccess;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC690010 : eBookGeneralRibbonForm
	{
        /// <summary>
        /// Relative file name passed to every load and save call, so every method in this form
        /// reads and writes the same file.
        /// </summary>
        private const string FileConfigName = "ExternalServerConfigPagos.xml";
        private const string ConfigKey = "GuardataDefaultImport";
        /// <summary>
        /// Holds the most recently loaded configuration; ReadControls, LoadConfig, LoadFieldsConfig
        /// and FillControls each replace it with a fresh load from the file.
        /// </summary>
        CLS_ExternalTable_Info ServerConfig;
        private string ExternalConnectionString;

        public xANC690010()
		{
			InitializeComponent();
		}

		private void SavebarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// bEnableEvents works as a re-entrancy guard: it is cleared before any work and
			// restored in the finally block, so a second click during a save is ignored.
			if (bEnableEvents)
			{
				bEnableEvents = false;
				Cursor = Cursors.WaitCursor;

				try
				{
					// Moves focus to the ribbon so that an input or grid editor still being edited
					// gives up focus before its values are read.
					RibbonControl.Focus();

					this.bEnableEvents = false;

					// When validation fails, FormIsValid has already shown its own message and
					// focused the offending control, so nothing else happens and the form stays
					// open.
					if (FormIsValid())
					{
						this.SetProgramMessage("Guardando configuración...");

                        // ReadControls reloads the file and overwrites it with the control values,
                        // so whatever it writes reflects the screen and not stale data from Load.
                        ReadControls();

                        ServerConfig.SaveToFile(FileConfigName);
                        
                        MessageBox.Show("Configuración guardada correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        this.Close();
					}
				}
				catch (Exception ex)
				{
					// Errors from ReadControls or the save arrive here with the failing method
					// name prefixed, for example "SaveBarButtonItem_ItemClick: ReadControls: …".
					MessageBox.Show(string.Format("SaveBarButtonItem_ItemClick: {0}", ex.Message), "Información", MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
				}
				finally
				{
					this.SetProgramMessage(string.Empty);
					Cursor = Cursors.Default;
					bEnableEvents = true;
				}
			}
		}

		/// <summary>
		/// Checks the fields in screen order and stops at the first failure, so only one message is
		/// shown and focus lands on the first missing field.
		/// </summary>
		private bool FormIsValid()
		{
			try
			{
				// The three text fields use IsNullOrWhiteSpace, so an input of only spaces counts
				// as missing.
				if (string.IsNullOrWhiteSpace(ServerTextEdit.Text))
				{
					ServerTextEdit.Focus();
					MessageBox.Show("Falta definir el servidor. ", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return false;
				}

                if (string.IsNullOrWhiteSpace(UserTextEdit.Text))
                {
                    UserTextEdit.Focus();
                    MessageBox.Show("Falta definir el usuario. ", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                if (string.IsNullOrWhiteSpace(PasswordTextEdit.Text))
                {
                    PasswordTextEdit.Focus();
                    MessageBox.Show("Falta definir la contraseña. ", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                // Convert.ToString turns a null EditValue into an empty string, so an unselected
                // combo fails here without throwing.
                if (string.IsNullOrEmpty(Convert.ToString(DataBaseComboBoxEdit.EditValue)))
                {
                    DataBaseComboBoxEdit.Focus();
                    MessageBox.Show("No se ha seleccionado una base de datos.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                if (string.IsNullOrEmpty(Convert.ToString(TableNameComboBoxEdit.EditValue)))
                {
                    TableNameComboBoxEdit.Focus();
                    MessageBox.Show("No se ha seleccionado una tabla.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                return true;

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
		}

		/// <summary>
		/// Rebuilds ServerConfig for saving by starting from the current file contents, so any
		/// server entries after index 0 are kept. Only the first entry is overwritten with the
		/// trimmed values of the five inputs.
		/// </summary>
		private void ReadControls()
		{
			try
			{
                CLS_ExternalTable_InfoServerConfig config = new CLS_ExternalTable_InfoServerConfig();

                ServerConfig = new CLS_ExternalTable_Info();
                ServerConfig = ServerConfig.LoadOrSaveFromFile(FileConfigName);



                // A missing or empty file is handled by building each level from scratch: the root
                // object, the server list and a first server entry.
                if (ServerConfig == null)
                {
                    ServerConfig = new CLS_ExternalTable_Info();
                }

                if (ServerConfig.ServerConfig == null)
                {
                    ServerConfig.ServerConfig = new List<CLS_ExternalTable_InfoServerConfig>();
                }

                if (ServerConfig.ServerConfig.Count <= 0)
                {
                    config = new CLS_ExternalTable_InfoServerConfig();
                    ServerConfig.ServerConfig.Add(config);
                }
                else
                {
                    config = ServerConfig.ServerConfig[0];
                }

                config.Server = ServerTextEdit.Text.Trim();
                config.UserName = UserTextEdit.Text.Trim();
                config.Password = PasswordTextEdit.Text.Trim();
                config.DataBaseName = DataBaseComboBoxEdit.Text.Trim();
                config.TableName = TableNameComboBoxEdit.Text.Trim();
                
                if (ServerConfig.BindingFields == null)
                {
                    ServerConfig.BindingFields = new List<CLS_ExternalTable_InfoBindingFields>();
                }

                // The old mappings are discarded: after this point BindingFields holds exactly one
                // entry, the one built below.
                if (ServerConfig != null && ServerConfig.BindingFields.Count > 0)
                {
                    ServerConfig.BindingFields.Clear();
                }

                CLS_ExternalTable_InfoBindingFields bindingFields = new CLS_ExternalTable_InfoBindingFields();
                // ConfigId 1 with ConfigKey "1" is the pair FillControls searches for when it
                // restores the grid, so these values must stay in step with that lookup.
                bindingFields.ConfigId = 1;
                bindingFields.ConfigKey = "1";
                bindingFields.Field = new List<CLS_ExternalTable_InfoBindingFieldsField>();

                // Reads the grid's DataTable by position: column 0 is "Columna" (the internal
                // field) and column 1 is "ColumnaExterna" (the chosen external column). A row with
                // no external choice is saved with an empty BindingFieldName.
                foreach (DataRow dataRow in (FielNameGridControl.DataSource as DataTable).Rows)
                {
                    CLS_ExternalTable_InfoBindingFieldsField field = new CLS_ExternalTable_InfoBindingFieldsField();
                    field.FieldName = dataRow[0].ToString();
                    field.BindingFieldName = dataRow[1].ToString();
                    bindingFields.Field.Add(field);
                }

                ServerConfig.BindingFields.Add(bindingFields);
            }
			catch (Exception ex)
			{
                // Rewraps every failure with the method name; the save handler catches it and
                // shows the message.
                throw new Exception(string.Format("ReadControls: {0}", ex.Message));
			}
		}

        /// <summary>
        /// Connects to the "master" database so the server, user and password can be tested
        /// whatever database is selected. Any exception is shown with the server's message, and the
        /// method returns false.
        /// </summary>
        private bool CheckConnection()
        {
            try
            {
                string serverString = SqlHelper.BuildSQLConnectionString(ServerTextEdit.Text,
                                                                    UserTextEdit.Text,
                                                                    PasswordTextEdit.Text,
                                                                    "master");

                return SqlHelper.VerifyDatabaseConnection(serverString);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("La repuesta del servidor fue la siguiente: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Does nothing while the server text is empty. Otherwise it clears the database list and
        /// refills it from the first column of each returned row, so an empty or null result leaves
        /// the list empty.
        /// </summary>
        private void GetDataBases()
        {
            try
            {
                if (!string.IsNullOrEmpty(ServerTextEdit.Text))
                {
                    string connString = SqlHelper.BuildSQLConnectionString(ServerTextEdit.Text,
                                                                        UserTextEdit.Text,
                                                                        PasswordTextEdit.Text,
                                                                        "master");

                    CLS_gMaestraSAT_BAL bBAL = new CLS_gMaestraSAT_BAL();
                    DataTable databases = bBAL.GetDatabases(connString);


                    DataBaseComboBoxEdit.Properties.Items.Clear();

                    if (databases != null && databases.Rows.Count > 0)
                    {
                        foreach (DataRow row in databases.Rows)
                        {

                            DataBaseComboBoxEdit.Properties.Items.Add(row[0]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetDataBases: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Builds the connection from the selected database's EditValue, so a database must be
        /// chosen first; a null EditValue throws, and the exception is rewrapped below.
        /// </summary>
        private void GetTableName()
        {
            try
            {
                string connString = SqlHelper.BuildSQLConnectionString(ServerTextEdit.Text,
                                                                       UserTextEdit.Text,
                                                                       PasswordTextEdit.Text,
                                                                       DataBaseComboBoxEdit.EditValue.ToString());

                CLS_gMaestraSAT_BAL bBAL = new CLS_gMaestraSAT_BAL();
                DataTable databasesTable = bBAL.GetTablesName(connString);

                TableNameComboBoxEdit.Properties.Items.Clear();

                if (databasesTable != null && databasesTable.Rows.Count > 0)
                {
                    foreach (DataRow row in databasesTable.Rows)
                    {

                        TableNameComboBoxEdit.Properties.Items.Add(row[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetDataBases: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Loads the columns of the selected table into the dropdown used by the grid's
        /// "ColumnaExterna" column. It also resets the grid to the default field list, which
        /// discards any mapping already on screen.
        /// </summary>
        private void GetColumnsName()
        {
            try
            {
                string connString = SqlHelper.BuildSQLConnectionString(ServerTextEdit.Text,
                                                                       UserTextEdit.Text,
                                                                       PasswordTextEdit.Text,
                                                                       DataBaseComboBoxEdit.EditValue.ToString());

                CLS_gMaestraSAT_BAL bBAL = new CLS_gMaestraSAT_BAL();
                List<string> tableName = bBAL.GetTableColumns(TableNameComboBoxEdit.EditValue.ToString(),connString);

                ColumnExternalRepositoryItemComboBox.Items.Clear();

                ColumnsReset();

                if (tableName != null && tableName.Count > 0)
                {
                    ColumnExternalRepositoryItemComboBox.Items.Clear();
                    ColumnExternalRepositoryItemComboBox.Items.AddRange(tableName);
                }

                // Makes the grid redraw so its cell editors show the new dropdown items.
                FielNameGridControl.RefreshDataSource();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetColumnsName: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Replaces the grid source with 31 fixed internal field names, each with an empty external
        /// column. The DataTable column names must match the grid columns' FieldName values
        /// ("Columna", "ColumnaExterna") for the data to bind.
        /// </summary>
        private void ColumnsReset()
        {
            try
            {
                DataTable tableName = new DataTable();
                tableName.Columns.Add("Columna", typeof(string));
                tableName.Columns.Add("ColumnaExterna", typeof(string));

                tableName.Rows.Add("Version", "");
                tableName.Rows.Add("RFCEmisor", "");
                tableName.Rows.Add("Origencomprobante", "");
                tableName.Rows.Add("tipoComprobante", "");
                tableName.Rows.Add("IdDocumentoPago", "");
                tableName.Rows.Add("SeriePago", "");
                tableName.Rows.Add("FolioPago", "");
                tableName.Rows.Add("UUIDPago", "");
                tableName.Rows.Add("ClaveProveedor", "");
                tableName.Rows.Add("RFCProveedor", "");
                tableName.Rows.Add("RazonSocialProveesdor", "");
                tableName.Rows.Add("FechaPago", "");
                tableName.Rows.Add("Moneda", "");
                tableName.Rows.Add("TipoCambio", "");
                tableName.Rows.Add("MontoPago", "");
                tableName.Rows.Add("FechaRegistro", "");
                tableName.Rows.Add("SerieFactura", "");
                tableName.Rows.Add("FolioFactura", "");
                tableName.Rows.Add("UUIDFacturacion", "");
                tableName.Rows.Add("FechaFacturacion", "");
                tableName.Rows.Add("MonedaDR", "");
                tableName.Rows.Add("TipoCambioDR", "");
                tableName.Rows.Add("Parcialidad", "");
                tableName.Rows.Add("ImporteFactura", "");
                tableName.Rows.Add("ImportePagado", "");
                tableName.Rows.Add("SaldoFactura", "");
                tableName.Rows.Add("Departamento", "");
                tableName.Rows.Add("ReferenciaERP", "");
                tableName.Rows.Add("MetodoPago", "");
                tableName.Rows.Add("Observaciones", "");
                tableName.Rows.Add("Procesado", "");

                FielNameGridControl.DataSource = tableName;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("ColumnsReset: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Clears only the five inputs; the grid and the dropdown lists keep their contents.
        /// </summary>
        private void ClearControlls()
        {
            ServerTextEdit.Text = string.Empty;
            UserTextEdit.Text = string.Empty;
            PasswordTextEdit.Text = string.Empty;
            DataBaseComboBoxEdit.Text = string.Empty;
            TableNameComboBoxEdit.Text = string.Empty;
        }

        /// <summary>
        /// Public read of the first server entry from the file; it returns null when the file
        /// yields no object or no server entries. Calling it also replaces the form's ServerConfig
        /// field.
        /// </summary>
        public CLS_ExternalTable_InfoServerConfig LoadConfig()
        {
            ServerConfig = new CLS_ExternalTable_Info();
            ServerConfig = ServerConfig.LoadOrSaveFromFile(FileConfigName);

            if (ServerConfig != null && ServerConfig.ServerConfig != null && ServerConfig.ServerConfig.Count > 0)
            {
                return ServerConfig.ServerConfig[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the field list of the first BindingFields entry, not the ConfigId 1 lookup used
        /// by FillControls. For files written by ReadControls these are the same, because it writes
        /// a single entry.
        /// </summary>
        public List<CLS_ExternalTable_InfoBindingFieldsField> LoadFieldsConfig()
        {
            ServerConfig = new CLS_ExternalTable_Info();
            ServerConfig = ServerConfig.LoadOrSaveFromFile(FileConfigName);

            if(ServerConfig!=null && ServerConfig.BindingFields!=null && ServerConfig.BindingFields.Count>0)
            {
                return ServerConfig.BindingFields[0].Field;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The order matters: the database list is fetched before the saved database is assigned.
        /// Tables are fetched only after that assignment because GetTableName reads
        /// DataBaseComboBoxEdit.EditValue.
        /// </summary>
        private void FillControls()
        {
            try
            {
                ServerConfig = new CLS_ExternalTable_Info();
                ServerConfig = ServerConfig.LoadOrSaveFromFile(FileConfigName);

                if (ServerConfig != null && ServerConfig.ServerConfig != null && ServerConfig.ServerConfig.Count > 0)
                {
                    ServerTextEdit.Text = ServerConfig.ServerConfig[0].Server;
                    UserTextEdit.Text = ServerConfig.ServerConfig[0].UserName;
                    PasswordTextEdit.Text = ServerConfig.ServerConfig[0].Password;

                    GetDataBases();

                    DataBaseComboBoxEdit.EditValue = ServerConfig.ServerConfig[0].DataBaseName;

                    GetTableName();
                    TableNameComboBoxEdit.Text = ServerConfig.ServerConfig[0].TableName;

                    DataTable tableName = new DataTable();
                    tableName.Columns.Add("Columna", typeof(string));
                    tableName.Columns.Add("ColumnaExterna", typeof(string));

                    // GetColumnsName fills the external column dropdown and resets the grid to the
                    // 31 defaults; the saved mapping below then replaces those rows.
                    GetColumnsName();

                    // When BindingFields is null the grid keeps the defaults. When it exists but
                    // has no ConfigId 1 / "1" entry or no fields, the grid is bound to an empty
                    // table with the two columns.
                    if (ServerConfig.BindingFields != null) { 
                        CLS_ExternalTable_InfoBindingFields info = ServerConfig.BindingFields.Find(x => x.ConfigId == 1 && x.ConfigKey == "1");

                        if (info != null && info.Field.Count > 0)
                        {
                            foreach (CLS_ExternalTable_InfoBindingFieldsField dataRow in info.Field)
                            {
                                tableName.Rows.Add(dataRow.FieldName, dataRow.BindingFieldName);
                            }
                        }
                        FielNameGridControl.DataSource = tableName;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("FillControls: {0}", ex.Message));
            }
        }

        private void TableNameComboBoxEdit_SelectedValueChanged_1(object sender, EventArgs e)
        {
            try
            {
                // EditValue is null right after a database change, because
                // DataBaseComboBoxEdit_SelectedValueChanged clears it; this return skips the
                // column lookup in that case.
                if (TableNameComboBoxEdit.EditValue == null)
                {
                    return;
                }

                GetColumnsName();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("TableNameComboBoxEdit_SelectedValueChanged: {0}", ex.Message));
            }
        }

        private void VerifySimpleButton_Click(object sender, EventArgs e)
        {
            // FormIsValid also requires a selected database and table, so the connection test runs
            // only once both combos hold values. On success the database list is refreshed.
            if (FormIsValid())
            {
                if (CheckConnection())
                {
                    GetDataBases();
                    MessageBox.Show(string.Format("La conexión se establecio correctamente."), "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// A new database invalidates the previous table and mapping. The table list is reloaded,
        /// the table selection is cleared and the grid goes back to the default fields.
        /// </summary>
        private void DataBaseComboBoxEdit_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                GetTableName();
                TableNameComboBoxEdit.EditValue = null;
                ColumnsReset();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("DataBaseComboBoxEdit_SelectedIndexChanged: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Reloads the database list each time the combo receives focus, so it reflects the
        /// credentials currently typed. Errors are shown here instead of being rethrown.
        /// </summary>
        private void DataBaseComboBoxEdit_Enter(object sender, EventArgs e)
        {
            try
            {
                GetDataBases();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("DataBaseComboBoxEdit_Enter: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Accepts an empty value, and otherwise requires 12 or 13 characters matching the pattern.
        /// For example, "ABCD800101XY9" is 4 letters, 6 digits and 3 alphanumerics, 13 in all, and
        /// passes. Setting e.Cancel keeps focus in the editor; the message text is only used as a
        /// failure flag.
        /// </summary>
        private void RFCTextEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var txTextEdit = (DevExpress.XtraEditors.TextEdit)sender;

            if (string.IsNullOrEmpty(txTextEdit.Text))
            {
                return;
            }

            string message = string.Empty;

            if (txTextEdit.Text.Length != 12 && txTextEdit.Text.Length != 13)
            {
                message = "Debe escribir un RFC válido. Ejemplo: ABCD800101XY9";
            }

            // The pattern alone also accepts forms without the 3-character suffix, such as
            // "ABC800101" (9 characters), but the length check above already flags those.
            string patronR = @"^[A-Z&]{3,4}(\d{6})(([A-Z0-9]){3})?$";

            if (!Regex.Match(txTextEdit.Text, patronR).Success)
            {
                message = "Debe escribir un RFC válido. Ejemplo: ABCD800101XY9";
            }

            if (!string.IsNullOrEmpty(message))
            {
                e.Cancel = true;
            }
        }

        private void xANC690010_Load(object sender, EventArgs e)
        {
            // Runs the load only while bStart is set. The finally block clears bStart and enables
            // events whether or not FillControls succeeds.
            if (bStart)
            {
                bStart = true;
                Cursor = Cursors.WaitCursor;

                try
                {
                    FormNameBarStaticItem.Caption = Name;
                    FillControls();
                }
                catch (Exception ex)
                {
                    // FillControls failures, including connection errors while listing databases,
                    // tables or columns, are shown here and the form still opens.
                    MessageBox.Show(string.Format("xANC690010: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                finally
                {
                    Cursor = Cursors.Default;
                    bStart = false;
                    bEnableEvents = true;
                }
            }
        }

        /// <summary>
        /// Simple holder pairing an RFC string with a project id.
        /// </summary>
        public class EmpresaProjectConfig
        {
            public string RFC { get; set; }

            public int ProjectId { get; set; }
        }
    }
}
