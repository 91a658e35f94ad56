namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.My {
    
    
    /// <summary>
    /// This class supports the application '''s My.Computer,
    /// My.Application, My.Settings, My.Resources, My.Forms, My.WebServices, and My.User objects.
    ///</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "11.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal class MyComputer : Microsoft.VisualBasic.Devices.Computer {
        
        [global::System.Diagnostics.DebuggerHiddenAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public MyComputer() {
        }
    }
}

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.My {
    /// <summary>
    /// This class supports the application '''s My.Computer,
    /// My.Application, My.Settings, My.Resources, My.Forms, My.WebServices, and My.User objects.
    ///</summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "11.0.0.0")]
    [global::Microsoft.VisualBasic.CompilerServices.StandardModule()]
    [global::Microsoft.VisualBasic.HideModuleName()]
    internal sealed class MyProject {
        
        private static readonly MyProject.ThreadSafeObjectProvider<MyComputer> m_ComputerObjectProvider = new MyProject.ThreadSafeObjectProvider<MyComputer>();
        
        private static readonly MyProject.ThreadSafeObjectProvider<MyApplication> m_AppObjectProvider = new MyProject.ThreadSafeObjectProvider<MyApplication>();
        
        private static readonly MyProject.ThreadSafeObjectProvider<Microsoft.VisualBasic.ApplicationServices.User> m_UserObjectProvider = new MyProject.ThreadSafeObjectProvider<Microsoft.VisualBasic.ApplicationServices.User>();
        
        private static readonly MyProject.ThreadSafeObjectProvider<MyProject.MyWebServices> m_MyWebServicesObjectProvider = new MyProject.ThreadSafeObjectProvider<MyProject.MyWebServices>();
        
        [global::System.Diagnostics.DebuggerHiddenAttribute()]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Computer")]
        internal static MyComputer Computer {
            get {
                return MyProject.m_ComputerObjectProvider.GetInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerHiddenAttribute()]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Application")]
        internal static MyApplication Application {
            get {
                return MyProject.m_AppObjectProvider.GetInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerHiddenAttribute()]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.User")]
        internal static global::Microsoft.VisualBasic.ApplicationServices.User User {
            get {
                return MyProject.m_UserObjectProvider.GetInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerHiddenAttribute()]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.WebServices")]
        internal static MyProject.MyWebServices WebServices {
            get {
                return MyProject.m_MyWebServicesObjectProvider.GetInstance;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::Microsoft.VisualBasic.MyGroupCollectionAttribute("System.Web.Services.Protocols.SoapHttpClientProtocol", "Create__Instance__", "Dispose__Instance__", "")]
        internal sealed class MyWebServices {

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            public global::LORVAVEX.MINETRA.Satelites.Guardata.Core.FacturakMxService.Service1 m_LORVAVEX_MINETRA_Satelites_Guardata_Core_FacturakMxService_Service1;

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            public global::LORVAVEX.MINETRA.Satelites.Guardata.Core.FacturakService.Service1 m_LORVAVEX_MINETRA_Satelites_Guardata_Core_FacturakService_Service1;

            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            public global::LORVAVEX.MINETRA.Satelites.Guardata.Core.FacturakCFDIService.Service m_Service;
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            public override bool Equals(object o) {
                return base.Equals(o);
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            public override int GetHashCode() {
                return base.GetHashCode();
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            internal new System.Type GetType() {
                return typeof(MyWebServices);
            }
            
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            public override string ToString() {
                return base.ToString();
            }
            
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            private static T Create__Instance__<T>(T instance) where T : new() {
                if ((instance == null)) {
                    return new T();
                }
                else {
                    return instance;
                }
            }
            
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            private void Dispose__Instance__<T>(ref T instance) {
                instance = default(T);
            }
            
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            public MyWebServices() {
            }


            public global::LORVAVEX.MINETRA.Satelites.Guardata.Core.FacturakMxService.Service1 LORVAVEX_MINETRA_Satelites_Guardata_Core_FacturakMxService_Service1 {
                get {
                    this.m_LORVAVEX_MINETRA_Satelites_Guardata_Core_FacturakMxService_Service1 = Create__Instance__(this.m_LORVAVEX_MINETRA_Satelites_Guardata_Core_FacturakMxService_Service1);
                    return this.m_LORVAVEX_MINETRA_Satelites_Guardata_Core_FacturakMxService_Service1;
                }
                set {
                    if ((object.ReferenceEquals(value, this.m_LORVAVEX_MINETRA_Satelites_Guardata_Core_FacturakMxService_Service1) == false)) {
                        if ((value != null)) {
                            throw new System.ArgumentException("Property can only be set to Nothing");
                        }
                        this.Dispose__Instance__(ref this.m_LORVAVEX_MINETRA_Satelites_Guardata_Core_FacturakMxService_Service1);
                    }
                }
            }

            
            public global::LORVAVEX.MINETRA.Satelites.Guardata.Core.FacturakService.Service1 LORVAVEX_MINETRA_Satelites_Guardata_Core_FacturakService_Service1 {
                get {
                    this.m_LORVAVEX_MINETRA_Satelites_Guardata_Core_FacturakService_Service1 = Create__Instance__(this.m_LORVAVEX_MINETRA_Satelites_Guardata_Core_FacturakService_Service1);
                    return this.m_LORVAVEX_MINETRA_Satelites_Guardata_Core_FacturakService_Service1;
                }
                set {
                    if ((object.ReferenceEquals(value, this.m_LORVAVEX_MINETRA_Satelites_Guardata_Core_FacturakService_Service1) == false)) {
                        if ((value != null)) {
                            throw new System.ArgumentException("Property can only be set to Nothing");
                        }
                        this.Dispose__Instance__(ref this.m_LORVAVEX_MINETRA_Satelites_Guardata_Core_FacturakService_Service1);
                    }
                }
                
            }

            public global::LORVAVEX.MINETRA.Satelites.Guardata.Core.FacturakCFDIService.Service Service {
                get {
                    this.m_Service = Create__Instance__(this.m_Service);
                    return this.m_Service;
                }
                set {
                    if ((object.ReferenceEquals(value, this.m_Service) == false)) {
                        if ((value != null)) {
                            throw new System.ArgumentException("Property can only be set to Nothing");
                        }
                        this.Dispose__Instance__(ref this.m_Service);
                    }
                }
            }
            
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
        internal sealed class ThreadSafeObjectProvider<T>
            where T : new() {
            
            private readonly global::Microsoft.VisualBasic.MyServices.Internal.ContextValue<T> m_Context;
            
            internal T GetInstance {
                [global::System.Diagnostics.DebuggerHiddenAttribute()]
                get {
                    T Instance = this.m_Context.Value;
                    if ((Instance == null)) {
                        Instance = new T();
                        this.m_Context.Value = Instance;
                    }
                    return Instance;
                }
            }
            
            [global::System.Diagnostics.DebuggerHiddenAttribute()]
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
            public ThreadSafeObjectProvider() {
                this.m_Context = new Microsoft.VisualBasic.MyServices.Internal.ContextValue<T>();
            }
        }
    }
}
