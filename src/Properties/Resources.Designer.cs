namespace ASM970.control.GUI.LPanel.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ASM970.control.GUI.LPanel.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static string msg1203 {
            get {
                return ResourceManager.GetString("msg1203");
            }
        }
        
        internal static string msg1214 {
            get {
                return ResourceManager.GetString("msg1214");
            }
        }
        
        internal static string msg1215 {
            get {
                return ResourceManager.GetString("msg1215");
            }
        }
        
        internal static string msg1216 {
            get {
                return ResourceManager.GetString("msg1216");
            }
        }
    }
}
