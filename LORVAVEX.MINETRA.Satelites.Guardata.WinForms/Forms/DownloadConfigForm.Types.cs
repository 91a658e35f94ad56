namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms {

	public partial class DownloadConfigForm : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm {

		public partial class DownloadConfigInfo {
			public class ProcessedDatesInfo {

				private int _ServerConfigId;

				private System.DateTime _StartDate;

				public ProcessedDatesInfo() {
				}
				public int ServerConfigId {
					get {
						return _ServerConfigId;
					}

					set {
						_ServerConfigId = value;
					}
				}

				public System.DateTime StartDate {
					get {
						return _StartDate;
					}

					set {
						_StartDate = value;
					}
				}
			}
		}

		internal sealed class ServerConfigMatcher {

			public string ConfigKey;

			public DownloadConfigForm Form;

			public ServerConfigMatcher() {
			}

			internal bool MatchesServerConfig(LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_ExternalTable_InfoServerConfig x) {
				return x.Id == this.Form.ServerConfigId && Microsoft.VisualBasic.CompilerServices.Operators.CompareString(x.Key, this.ConfigKey, false) == 0;
			}

			internal bool MatchesBindingField(LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_ExternalTable_InfoBindingFields x) {
				return x.ConfigId == this.Form.ServerConfigId && Microsoft.VisualBasic.CompilerServices.Operators.CompareString(x.ConfigKey, this.ConfigKey, false) == 0;
			}
		}
	}
}
