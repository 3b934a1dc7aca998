#pragma warning disable 1591

namespace SmartDeviceProject1.Properties {
    
    
    /// <summary>
    ///   Klasa wystpww zasobw silnie typizowanych do wyszukiwania ciyww itd.
    /// </summary>
    // Ta klasa zostaa automatycznie wygenerowana za pomoc narzdzia takiego jak ResGen
    // lub programu Visual Studio.
    // Aby doda lub usun czonek, edytuj plik .ResX, nastpnie ponownie uruchom narzdzie ResGen
    // z opcj /str lub utwrz ponownie projekt programu VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystpienie klasy ResourceManager uywane przez t klas.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SmartDeviceProject1.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Przesania waciwo CurrentUICulture biecego wtku dla wszystkich
        ///   przypadkw przeszukiwania zasobw za pomoc tej klasy zasobw silnie typizowanych.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
    }
}
