/*
 * Lets the user pick a month and year and writes them into every record of gMaestraInfoList,
 * saving each through gMaestraBal. The caller must set these properties, and the satellite-type
 * properties, before showing the form. Load fills the editors from the first record. Accept checks
 * the input, updates and saves each record, and logs each successful save, then closes. The bStart
 * and bEnableEvents flags keep the handlers from running again while they are already at work.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;
using System;
using System.Collections.Generic;
using DevExpress.XtraBars;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC150010 : eBookGeneralRibbonForm
    {
        public xANC150010()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs only when both flags are set. Each flag is cleared during the work and both are set
        /// back to true in finally, so the next Load fills the editors again.
        /// </summary>
        private void xANC150010_Load(object sender, EventArgs e)
        {
            if (bStart)
            {
                bStart = !bStart;
                if (bEnableEvents)
                {
                    bEnableEvents = !bEnableEvents;
                    try
                    {
                        this.FormNameBarStaticItem.Caption = Name;
                        if (gMaestraInfoList != null && gMaestraInfoList.Count > 0)
                        {
                            // Only the first record seeds the editors, even when the list holds
                            // several records with different values.
                            MonthComboBoxEdit.SelectedItem = gMaestraInfoList[0].Mes;
                            AnioSpinEdit.EditValue = gMaestraInfoList[0].Año;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors show as an information message and the form stays open.
                        System.Windows.Forms.MessageBox.Show(ex.Message, "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                    }
                    finally
                    {
                        bStart = true;
                        bEnableEvents = true;
                    }
                }
            }
        }

        private void CancelSimpleButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void AceptSimpleButton_Click(object sender, EventArgs e)
        {
            // bEnableEvents is cleared for the whole save, so a second click made while saving
            // does nothing.
            if (bEnableEvents)
            {
                bEnableEvents = !bEnableEvents;
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                try
                {
                    // FormIsValid throws instead of returning false, so bad input goes to catch
                    // and its message is shown. A null or empty list skips saving and leaves the
                    // form open.
                    if (FormIsValid() && gMaestraInfoList != null && gMaestraInfoList.Count > 0)
                    {
                        foreach (CLS_gMaestraInfo info in gMaestraInfoList)
                        {
                            info.Mes = MonthComboBoxEdit.SelectedItem.ToString();
                            info.Año = Convert.ToInt32(AnioSpinEdit.EditValue);
                            // Only a result above zero counts as saved and gets logged. Other
                            // records are skipped without a message, though their Mes and Año were
                            // already changed in memory.
                            if (gMaestraBal.Save(info) > 0)
                            {
                                // Uses the SAT logbook if any of the three satellite properties is
                                // AuditaNET. Otherwise it uses the general one. Both entries name
                                // the file as Serie+Folio+".xml", e.g. Serie "A", Folio 15 gives
                                // "A15.xml".
                                if(CurrentSatellite == xANC110012.SatelliteType.AuditaNET || CurrentSatellite_Misatix == xANC110010_MISATIX.SatelliteType.AuditaNET || CurrentSatellite_BCI == xANC110112.SatelliteType.AuditaNET)
                                {
                                    CLS_Bitacora_BAL.pushBitacoraSAT("Cambiar de mes o año",
                                                                     string.Format("{0}{1}.xml", info.Serie, info.Folio),
                                                                     string.Format("ID: {0},  Archivo {1} ", info.ID, string.Format("{0}{1}.xml", info.Serie, info.Folio)),
                                                                     0, "Actualizado OK", info.Origen);
                                } else
                                {
                                    CLS_BitacoraBAL.PushBitacora("Cambiar de mes o año",
                                                                   string.Format("{0}{1}.xml", info.Serie, info.Folio),
                                                                   string.Format("ID: {0},  Archivo {1} ", info.ID, string.Format("{0}{1}.xml", info.Serie, info.Folio)),
                                                                   0, "Actualizado OK", info.Origen);
                                }
                                
                            }
                        }
                        // Closes only after the loop ends. If an exception stops it partway, the
                        // records saved before it stay saved and the form remains open.
                        Close();
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, "Información", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
                }
                finally
                {
                    bEnableEvents = true;
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        #region "Propertys"
        /// <summary>
        /// Records to update. gMaestraBal must be set whenever this list is not empty.
        /// </summary>
        public List<CLS_gMaestraInfo> gMaestraInfoList { get; set; }
        public CLS_gMaestraBAL gMaestraBal { get; set; }
        public xANC110012.SatelliteType CurrentSatellite { get; set; }
        public xANC110010_MISATIX.SatelliteType CurrentSatellite_Misatix { get; set; }
        public xANC110112.SatelliteType CurrentSatellite_BCI { get; set; }
        #endregion "Propertys"

        #region "Functions / Events"
        /// <summary>
        /// Checks, in order: a month is chosen, a year is present, and the year is 2011 or later.
        /// The designer starts the year at 0, and "0" is not empty, so an untouched year fails the
        /// third check.
        /// </summary>
        private bool FormIsValid()
        {
            if (string.IsNullOrEmpty(Convert.ToString(MonthComboBoxEdit.EditValue)))
            {
                MonthComboBoxEdit.Focus();
                throw new Exception("Debe establecer un mes.");
            }

            if (string.IsNullOrEmpty(Convert.ToString(AnioSpinEdit.EditValue)))
            {
                AnioSpinEdit.Focus();
                throw new Exception("Debe establecer un año");
            }

            if (Convert.ToInt32(AnioSpinEdit.EditValue) < 2011)
            {
                throw new Exception("Debeestablecer un año igual o superior al 2011");
            }
            return true;
        }
        #endregion "Functions / Events"
    }
}
