namespace TelriVik.Launcher.Properties {
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    
    
    /// <summary>         A strongly-typed resource class, for looking up localized strings,
    ///       etc.        </summary>
    [GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static ResourceManager resourceMan;
        
        private static CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    ResourceManager temp = new App.Launcher.HashedResourceManager(App.Launcher.StringTable.GetTextAt694Length84(), typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Icon AppLauncher {
            get {
                object obj = ResourceManager.GetObject(App.Launcher.StringTable.GetTextAt3038Length22(), resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon AppLauncher2 {
            get {
                object obj = ResourceManager.GetObject(App.Launcher.StringTable.GetTextAt3038Length24(), resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
