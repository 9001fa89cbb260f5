namespace DorroDor.Properties
{

    /// <summary>
    ///   Egy olyan erősen típusos erőforrásosztály, amely többek között lokalizált karakterláncok kereséséhez használható.
    /// </summary>
    // Ezt az osztályt az eszköz automatikusan hozta létre a StronglyTypedResourceBuilder
    // osztály segítségével, a ResGen csen keresztül, feltöltve a ResGen vagy a Visual Studio program segítségével.
    // Ha módosítani szeretné ezt a fájlt, akkor a ResGen fájlt kell szerkesztenie (Forrás nézetben
    // jobb klikk a ResGen fájlra, majd a LegutóbbiFuttatottEszköz -> Fájl létrehozása parancs).
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        ///   Visszaadja az ehhez az osztályhoz használt, gyorsítótárazott ResourceManager példányt.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DorroDor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Felülbírálja az aktuális szál CurrentUICulture tulajdonságát az összes
        ///   erőforrás-hozzárendelés kereséséhez az erősen típusos erőforrásosztállyal.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}
