/*
 * Serves localized strings, bitmaps and icons from one embedded resource set through static
 * accessors. All accessors share a single lazily created ResourceManager and one optional culture
 * setting. Each resource accessor calls GetResourceManager, which builds the manager on first use
 * from a base name returned by StringLookup.cqu. It then asks the manager for the entry whose key
 * StringLookup.cqu returns for that accessor's fixed integer. The culture stored by
 * SetResourceCulture is passed to every lookup; while it is null, the manager uses the calling
 * thread's UI culture. No call order is required, but a culture change only affects lookups made
 * after it.
 */
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Diagnostics;
using System.CodeDom.Compiler;

/// <summary>
///  Ein stark typiserte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
internal sealed class LocalizedResources {
    
    /// <summary>
    /// Shared by every lookup in the class. It is null until the first call to GetResourceManager,
    /// and after that it is never reassigned. The base name and assembly chosen on that first call
    /// therefore stay fixed for the lifetime of the type.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;
    
    /// <summary>
    /// Culture handed to every GetString and GetObject call below. It is null by default, which
    /// makes ResourceManager use the CurrentUICulture of whichever thread performs the lookup. A
    /// non-null value applies to all threads at once, because the field is static rather than per
    /// thread.
    /// </summary>
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    /// <summary>
    /// Has no body, and no member reads instance state, so an instance adds no behaviour;
    /// everything is reached through the type itself.
    /// </summary>
    internal LocalizedResources() {
    }
    
    /// <summary>
    ///  Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
    /// </summary>
    internal static global::System.Resources.ResourceManager GetResourceManager() {
            // The manager and the computation of its base name are paid for on the first resource
            // request, not when the type loads. No lock surrounds this check, so simultaneous
            // first calls may each construct a manager, and the field keeps whichever write
            // happens last.
            if (object.ReferenceEquals(resourceMan, null)) {
                // The base name comes from StringLookup.cqu with its own integer, separate from
                // the per-entry keys. Resources are searched in the assembly that contains this
                // class. The ResourceManager constructor does not check that the base name exists.
                // A base name with no matching embedded resource only shows up later, as
                // MissingManifestResourceException on the first GetString or GetObject.
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(StringLookup.cqu(-1873802960), typeof(LocalizedResources).Assembly);
                // Going through a local means the field only ever receives a fully constructed
                // manager, never a partly built one.
                resourceMan = temp;
            }
            // Reads the field again instead of returning the local. When first calls overlap, the
            // caller gets the instance currently stored rather than necessarily the one it built.
            return resourceMan;
    }
    
    /// <summary>
    /// Returns the stored culture, which is null unless SetResourceCulture was given a culture.
    /// Null here does not mean the invariant culture; it means the current UI culture is used at
    /// lookup time.
    /// </summary>
    internal static global::System.Globalization.CultureInfo GetResourceCulture() {
            return resourceCulture;
    }
    
    /// <summary>
    /// Replaces the culture for every later lookup on every thread, and passing null restores
    /// per-thread CurrentUICulture. Strings and images already returned are not refreshed, so text
    /// read earlier keeps its old language until its accessor is called again. Example: after
    /// SetResourceCulture(new CultureInfo("de-AT")), GetText001 searches de-AT, then de, then the
    /// neutral resources.
    /// </summary>
    internal static void SetResourceCulture(global::System.Globalization.CultureInfo culture) {
            resourceCulture = culture;
    }
    
    /// <summary>
    /// The string accessors below share this shape: a key from StringLookup.cqu with a fixed
    /// integer, looked up with the stored culture. Method names carry no key information. Renaming
    /// or reordering the methods does not change which entry is read; only the integer argument
    /// does.
    /// </summary>
    internal static string GetText001() {
        // GetString walks the culture fallback chain and returns null when no resource set in that
        // chain holds the key, so callers must cope with null text. It throws
        // InvalidOperationException when the entry exists but is not a string. Key matching is
        // case-sensitive because the manager's IgnoreCase stays at its default of false.
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802969), resourceCulture);
    }
    
    /// <summary>
    /// Nothing is cached in this class, so each call repeats the StringLookup.cqu call and the
    /// manager lookup. A caller that needs the same text many times can keep the returned string
    /// itself.
    /// </summary>
    internal static string GetText002() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802802), resourceCulture);
    }
    
    internal static string GetText003() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802759), resourceCulture);
    }
    
    internal static string GetText004() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802784), resourceCulture);
    }
    
    internal static string GetText005() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802869), resourceCulture);
    }
    
    internal static string GetText006() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802823), resourceCulture);
    }
    
    internal static string GetText007() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802841), resourceCulture);
    }
    
    internal static string GetText008() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802667), resourceCulture);
    }
    
    internal static string GetText009() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802685), resourceCulture);
    }
    
    internal static string GetText010() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802650), resourceCulture);
    }
    
    internal static string GetText011() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802739), resourceCulture);
    }
    
    internal static string GetText012() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802704), resourceCulture);
    }
    
    /// <summary>
    /// First of the bitmap accessors. GetObject is used instead of GetString because the entry
    /// holds a non-string value, which must be a System.Drawing.Bitmap for the cast below to
    /// succeed.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmap01() {
        // GetObject returns null when the key is missing from every resource set in the fallback
        // chain; it does not throw in that case.
        object obj = LocalizedResources.GetResourceManager().GetObject(StringLookup.cqu(-1873772228), resourceCulture);
        // This is a direct cast rather than "as". A missing entry still arrives as null, but an
        // entry of another type, such as an Icon or a string, raises InvalidCastException here.
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    /// As with every bitmap accessor, the result can be null, so code that draws the image or reads
    /// its size should check first.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmap02() {
        object obj = LocalizedResources.GetResourceManager().GetObject(StringLookup.cqu(-1873772256), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    internal static System.Drawing.Bitmap GetBitmap03() {
        object obj = LocalizedResources.GetResourceManager().GetObject(StringLookup.cqu(-1873802537), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    internal static System.Drawing.Bitmap GetBitmap04() {
        object obj = LocalizedResources.GetResourceManager().GetObject(StringLookup.cqu(-1873771946), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    internal static System.Drawing.Bitmap GetBitmap05() {
        object obj = LocalizedResources.GetResourceManager().GetObject(StringLookup.cqu(-1873771847), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    internal static System.Drawing.Bitmap GetBitmap06() {
        object obj = LocalizedResources.GetResourceManager().GetObject(StringLookup.cqu(-1873771688), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    internal static System.Drawing.Bitmap GetBitmap07() {
        object obj = LocalizedResources.GetResourceManager().GetObject(StringLookup.cqu(-1873771774), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    internal static System.Drawing.Bitmap GetBitmap08() {
        object obj = LocalizedResources.GetResourceManager().GetObject(StringLookup.cqu(-1873802500), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    /// String accessors resume after the first run of bitmaps. The grouping of entry kinds in this
    /// class has no effect on lookup, because each method is independent of its neighbours.
    /// </summary>
    internal static string GetText013() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802526), resourceCulture);
    }
    
    internal static string GetText014() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802605), resourceCulture);
    }
    
    internal static string GetText015() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802624), resourceCulture);
    }
    
    internal static string GetText016() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802575), resourceCulture);
    }
    
    internal static string GetText017() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802402), resourceCulture);
    }
    
    internal static string GetText018() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802423), resourceCulture);
    }
    
    internal static string GetText019() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802384), resourceCulture);
    }
    
    internal static string GetText020() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802469), resourceCulture);
    }
    
    internal static string GetText021() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802494), resourceCulture);
    }
    
    internal static string GetText022() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802449), resourceCulture);
    }
    
    internal static string GetText023() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802280), resourceCulture);
    }
    
    internal static string GetText024() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802299), resourceCulture);
    }
    
    internal static string GetText025() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802258), resourceCulture);
    }
    
    internal static string GetText026() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802271), resourceCulture);
    }
    
    internal static string GetText027() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802352), resourceCulture);
    }
    
    internal static string GetText028() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802365), resourceCulture);
    }
    
    internal static string GetText029() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802318), resourceCulture);
    }
    
    internal static string GetText030() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873802336), resourceCulture);
    }
    
    /// <summary>
    /// Example of the null-culture case: if the culture is left null and one thread runs with UI
    /// culture fr-FR and another with en-US, this same accessor can return different text on each
    /// thread. Once SetResourceCulture stores a culture, both threads get the same text.
    /// </summary>
    internal static string GetText031() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791922), resourceCulture);
    }
    
    internal static string GetText032() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791876), resourceCulture);
    }
    
    internal static string GetText033() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791894), resourceCulture);
    }
    
    internal static string GetText034() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791976), resourceCulture);
    }
    
    internal static string GetText035() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791994), resourceCulture);
    }
    
    internal static string GetText036() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791948), resourceCulture);
    }
    
    internal static string GetText037() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791966), resourceCulture);
    }
    
    internal static string GetText038() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791791), resourceCulture);
    }
    
    internal static string GetText039() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791748), resourceCulture);
    }
    
    internal static string GetText040() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791765), resourceCulture);
    }
    
    internal static string GetText041() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791850), resourceCulture);
    }
    
    internal static string GetText042() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791817), resourceCulture);
    }
    
    internal static string GetText043() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791660), resourceCulture);
    }
    
    internal static string GetText044() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791627), resourceCulture);
    }
    
    internal static string GetText045() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791726), resourceCulture);
    }
    
    internal static string GetText046() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791690), resourceCulture);
    }
    
    internal static string GetText047() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791526), resourceCulture);
    }
    
    internal static string GetText048() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791490), resourceCulture);
    }
    
    internal static string GetText049() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791518), resourceCulture);
    }
    
    internal static string GetText050() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791609), resourceCulture);
    }
    
    internal static string GetText051() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791576), resourceCulture);
    }
    
    internal static string GetText052() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791411), resourceCulture);
    }
    
    internal static string GetText053() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791378), resourceCulture);
    }
    
    internal static string GetText054() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791471), resourceCulture);
    }
    
    internal static string GetText055() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791440), resourceCulture);
    }
    
    internal static string GetText056() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791277), resourceCulture);
    }
    
    internal static string GetText057() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873785822), resourceCulture);
    }
    
    internal static string GetText058() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791246), resourceCulture);
    }
    
    internal static string GetText059() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791339), resourceCulture);
    }
    
    internal static string GetText060() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791308), resourceCulture);
    }
    
    internal static string GetText061() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791145), resourceCulture);
    }
    
    internal static string GetText062() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791107), resourceCulture);
    }
    
    internal static string GetText063() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791133), resourceCulture);
    }
    
    internal static string GetText064() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791223), resourceCulture);
    }
    
    internal static string GetText065() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791185), resourceCulture);
    }
    
    internal static string GetText066() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791017), resourceCulture);
    }
    
    internal static string GetText067() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790977), resourceCulture);
    }
    
    internal static string GetText068() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791001), resourceCulture);
    }
    
    internal static string GetText069() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791089), resourceCulture);
    }
    
    internal static string GetText070() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791048), resourceCulture);
    }
    
    internal static string GetText071() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873791067), resourceCulture);
    }
    
    /// <summary>
    /// The culture argument only selects which resource set supplies the entry. Because this class
    /// does no formatting, the stored text is returned exactly as written, and any placeholders in
    /// it are filled by the caller.
    /// </summary>
    internal static string GetText072() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792946), resourceCulture);
    }
    
    internal static string GetText073() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792901), resourceCulture);
    }
    
    internal static string GetText074() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792998), resourceCulture);
    }
    
    internal static string GetText075() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792963), resourceCulture);
    }
    
    internal static string GetText076() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792804), resourceCulture);
    }
    
    internal static string GetText077() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792769), resourceCulture);
    }
    
    internal static string GetText078() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792794), resourceCulture);
    }
    
    internal static string GetText079() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792879), resourceCulture);
    }
    
    internal static string GetText080() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792840), resourceCulture);
    }
    
    internal static string GetText081() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792861), resourceCulture);
    }
    
    internal static string GetText082() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792692), resourceCulture);
    }
    
    internal static string GetText083() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792647), resourceCulture);
    }
    
    internal static string GetText084() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792670), resourceCulture);
    }
    
    /// <summary>
    /// Icon accessors mirror the bitmap ones but cast to System.Drawing.Icon. An entry stored as a
    /// Bitmap is not converted and fails this cast.
    /// </summary>
    internal static System.Drawing.Icon GetIcon1() {
        // The stored culture is passed here too, so a culture-specific resource set can supply a
        // different icon than the neutral one.
        object obj = LocalizedResources.GetResourceManager().GetObject(StringLookup.cqu(-1873792753), resourceCulture);
        // Null passes through the cast unchanged, so a missing icon reaches the caller as null
        // rather than as an exception.
        return ((System.Drawing.Icon)(obj));
    }
    
    internal static System.Drawing.Icon GetIcon2() {
        object obj = LocalizedResources.GetResourceManager().GetObject(StringLookup.cqu(-1873792707), resourceCulture);
        return ((System.Drawing.Icon)(obj));
    }
    
    internal static System.Drawing.Icon GetIcon3() {
        object obj = LocalizedResources.GetResourceManager().GetObject(StringLookup.cqu(-1873792728), resourceCulture);
        return ((System.Drawing.Icon)(obj));
    }
    
    internal static System.Drawing.Icon GetIcon4() {
        object obj = LocalizedResources.GetResourceManager().GetObject(StringLookup.cqu(-1873792551), resourceCulture);
        return ((System.Drawing.Icon)(obj));
    }
    
    /// <summary>
    /// Whichever accessor runs first anywhere in the program triggers creation of the shared
    /// manager, because each one calls GetResourceManager. There is no separate initialisation
    /// call.
    /// </summary>
    internal static string GetText085() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792513), resourceCulture);
    }
    
    internal static string GetText086() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792530), resourceCulture);
    }
    
    internal static string GetText087() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792543), resourceCulture);
    }
    
    internal static string GetText088() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792624), resourceCulture);
    }
    
    internal static string GetText089() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792637), resourceCulture);
    }
    
    internal static string GetText090() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792599), resourceCulture);
    }
    
    internal static string GetText091() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792433), resourceCulture);
    }
    
    internal static string GetText092() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792395), resourceCulture);
    }
    
    internal static string GetText093() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792485), resourceCulture);
    }
    
    internal static string GetText094() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792450), resourceCulture);
    }
    
    internal static string GetText095() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792475), resourceCulture);
    }
    
    internal static string GetText096() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792312), resourceCulture);
    }
    
    internal static string GetText097() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792273), resourceCulture);
    }
    
    internal static string GetText098() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792364), resourceCulture);
    }
    
    internal static string GetText099() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792323), resourceCulture);
    }
    
    internal static string GetText100() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792350), resourceCulture);
    }
    
    /// <summary>
    /// The manager is kept once created and never rebuilt. If its base name matches no resources,
    /// every later accessor keeps failing the same way rather than retrying.
    /// </summary>
    internal static string GetText101() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792181), resourceCulture);
    }
    
    internal static string GetText102() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792150), resourceCulture);
    }
    
    internal static string GetText103() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792243), resourceCulture);
    }
    
    internal static string GetText104() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792212), resourceCulture);
    }
    
    internal static string GetText105() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792049), resourceCulture);
    }
    
    internal static string GetText106() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792011), resourceCulture);
    }
    
    internal static string GetText107() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792108), resourceCulture);
    }
    
    internal static string GetText108() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873792073), resourceCulture);
    }
    
    internal static string GetText109() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789866), resourceCulture);
    }
    
    internal static string GetText110() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789831), resourceCulture);
    }
    
    internal static string GetText111() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789921), resourceCulture);
    }
    
    internal static string GetText112() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789947), resourceCulture);
    }
    
    internal static string GetText113() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789909), resourceCulture);
    }
    
    internal static string GetText114() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789738), resourceCulture);
    }
    
    internal static string GetText115() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789755), resourceCulture);
    }
    
    internal static string GetText116() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789712), resourceCulture);
    }
    
    internal static string GetText117() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789793), resourceCulture);
    }
    
    internal static string GetText118() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789813), resourceCulture);
    }
    
    internal static string GetText119() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789769), resourceCulture);
    }
    
    internal static string GetText120() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789789), resourceCulture);
    }
    
    internal static string GetText121() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789617), resourceCulture);
    }
    
    internal static string GetText122() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789630), resourceCulture);
    }
    
    internal static string GetText123() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789587), resourceCulture);
    }
    
    internal static string GetText124() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789676), resourceCulture);
    }
    
    internal static string GetText125() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789633), resourceCulture);
    }
    
    internal static string GetText126() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789658), resourceCulture);
    }
    
    internal static string GetText127() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789492), resourceCulture);
    }
    
    internal static string GetText128() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789454), resourceCulture);
    }
    
    internal static string GetText129() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789544), resourceCulture);
    }
    
    internal static string GetText130() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789506), resourceCulture);
    }
    
    internal static string GetText131() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789530), resourceCulture);
    }
    
    internal static string GetText132() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789362), resourceCulture);
    }
    
    internal static string GetText133() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789322), resourceCulture);
    }
    
    internal static string GetText134() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789410), resourceCulture);
    }
    
    internal static string GetText135() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789377), resourceCulture);
    }
    
    internal static string GetText136() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789220), resourceCulture);
    }
    
    internal static string GetText137() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789187), resourceCulture);
    }
    
    internal static string GetText138() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789286), resourceCulture);
    }
    
    internal static string GetText139() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789257), resourceCulture);
    }
    
    internal static string GetText140() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789104), resourceCulture);
    }
    
    internal static string GetText141() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789075), resourceCulture);
    }
    
    internal static string GetText142() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789178), resourceCulture);
    }
    
    internal static string GetText143() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789137), resourceCulture);
    }
    
    internal static string GetText144() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873788972), resourceCulture);
    }
    
    internal static string GetText145() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873788931), resourceCulture);
    }
    
    internal static string GetText146() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873788958), resourceCulture);
    }
    
    internal static string GetText147() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789046), resourceCulture);
    }
    
    internal static string GetText148() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789006), resourceCulture);
    }
    
    /// <summary>
    /// For a culture other than the neutral one, ResourceManager looks for a satellite assembly for
    /// that culture. When none holds the key, it falls back toward the neutral resources in the
    /// main assembly, so a partial translation still returns text.
    /// </summary>
    internal static string GetText149() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790886), resourceCulture);
    }
    
    internal static string GetText150() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790910), resourceCulture);
    }
    
    internal static string GetText151() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790872), resourceCulture);
    }
    
    internal static string GetText152() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790962), resourceCulture);
    }
    
    internal static string GetText153() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790924), resourceCulture);
    }
    
    internal static string GetText154() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790758), resourceCulture);
    }
    
    internal static string GetText155() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790781), resourceCulture);
    }
    
    internal static string GetText156() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790744), resourceCulture);
    }
    
    internal static string GetText157() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790831), resourceCulture);
    }
    
    internal static string GetText158() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790794), resourceCulture);
    }
    
    internal static string GetText159() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790628), resourceCulture);
    }
    
    internal static string GetText160() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790654), resourceCulture);
    }
    
    internal static string GetText161() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790616), resourceCulture);
    }
    
    internal static string GetText162() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790706), resourceCulture);
    }
    
    internal static string GetText163() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790676), resourceCulture);
    }
    
    internal static string GetText164() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790518), resourceCulture);
    }
    
    internal static string GetText165() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790488), resourceCulture);
    }
    
    internal static string GetText166() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790586), resourceCulture);
    }
    
    internal static string GetText167() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790553), resourceCulture);
    }
    
    internal static string GetText168() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790396), resourceCulture);
    }
    
    internal static string GetText169() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790363), resourceCulture);
    }
    
    internal static string GetText170() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790462), resourceCulture);
    }
    
    internal static string GetText171() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790424), resourceCulture);
    }
    
    internal static string GetText172() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790258), resourceCulture);
    }
    
    internal static string GetText173() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790220), resourceCulture);
    }
    
    internal static string GetText174() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790310), resourceCulture);
    }
    
    internal static string GetText175() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790327), resourceCulture);
    }
    
    internal static string GetText176() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790284), resourceCulture);
    }
    
    internal static string GetText177() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790301), resourceCulture);
    }
    
    internal static string GetText178() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790130), resourceCulture);
    }
    
    internal static string GetText179() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790082), resourceCulture);
    }
    
    internal static string GetText180() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790098), resourceCulture);
    }
    
    internal static string GetText181() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790178), resourceCulture);
    }
    
    internal static string GetText182() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790194), resourceCulture);
    }
    
    internal static string GetText183() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790150), resourceCulture);
    }
    
    internal static string GetText184() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790170), resourceCulture);
    }
    
    internal static string GetText185() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789998), resourceCulture);
    }
    
    internal static string GetText186() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789954), resourceCulture);
    }
    
    internal static string GetText187() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873789972), resourceCulture);
    }
    
    internal static string GetText188() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790054), resourceCulture);
    }
    
    internal static string GetText189() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790072), resourceCulture);
    }
    
    internal static string GetText190() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790026), resourceCulture);
    }
    
    internal static string GetText191() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873790047), resourceCulture);
    }
    
    /// <summary>
    /// The key integer is the only link between this method and its entry. Two accessors given the
    /// same integer would read the same resource.
    /// </summary>
    internal static string GetText192() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873796024), resourceCulture);
    }
    
    internal static string GetText193() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795981), resourceCulture);
    }
    
    internal static string GetText194() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873796070), resourceCulture);
    }
    
    internal static string GetText195() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873796092), resourceCulture);
    }
    
    internal static string GetText196() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873796050), resourceCulture);
    }
    
    internal static string GetText197() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795880), resourceCulture);
    }
    
    internal static string GetText198() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795902), resourceCulture);
    }
    
    internal static string GetText199() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795857), resourceCulture);
    }
    
    internal static string GetText200() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795944), resourceCulture);
    }
    
    internal static string GetText201() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795963), resourceCulture);
    }
    
    internal static string GetText202() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795922), resourceCulture);
    }
    
    internal static string GetText203() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795747), resourceCulture);
    }
    
    internal static string GetText204() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795768), resourceCulture);
    }
    
    internal static string GetText205() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795721), resourceCulture);
    }
    
    /// <summary>
    /// A bitmap accessor placed among the strings. It differs from GetBitmap01 only in the integer
    /// that yields its key.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmap09() {
        object obj = LocalizedResources.GetResourceManager().GetObject(StringLookup.cqu(-1873795742), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    internal static string GetText206() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795824), resourceCulture);
    }
    
    internal static string GetText207() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795789), resourceCulture);
    }
    
    internal static string GetText208() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795630), resourceCulture);
    }
    
    internal static string GetText209() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795595), resourceCulture);
    }
    
    internal static string GetText210() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795692), resourceCulture);
    }
    
    internal static string GetText211() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795709), resourceCulture);
    }
    
    internal static string GetText212() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795666), resourceCulture);
    }
    
    internal static string GetText213() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795491), resourceCulture);
    }
    
    internal static string GetText214() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795512), resourceCulture);
    }
    
    internal static string GetText215() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795470), resourceCulture);
    }
    
    internal static string GetText216() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795556), resourceCulture);
    }
    
    internal static string GetText217() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795578), resourceCulture);
    }
    
    internal static string GetText218() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795536), resourceCulture);
    }
    
    internal static string GetText219() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795365), resourceCulture);
    }
    
    internal static string GetText220() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795390), resourceCulture);
    }
    
    internal static string GetText221() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795347), resourceCulture);
    }
    
    internal static string GetText222() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795436), resourceCulture);
    }
    
    internal static string GetText223() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795393), resourceCulture);
    }
    
    internal static string GetText224() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795418), resourceCulture);
    }
    
    internal static string GetText225() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795247), resourceCulture);
    }
    
    internal static string GetText226() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795208), resourceCulture);
    }
    
    internal static string GetText227() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795300), resourceCulture);
    }
    
    internal static string GetText228() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795318), resourceCulture);
    }
    
    internal static string GetText229() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795272), resourceCulture);
    }
    
    internal static string GetText230() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795107), resourceCulture);
    }
    
    internal static string GetText231() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795125), resourceCulture);
    }
    
    internal static string GetText232() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795080), resourceCulture);
    }
    
    /// <summary>
    /// This class keeps no reference to the Bitmap it returns, so it neither holds the object alive
    /// nor disposes it.
    /// </summary>
    internal static System.Drawing.Bitmap GetBitmap10() {
        object obj = LocalizedResources.GetResourceManager().GetObject(StringLookup.cqu(-1873795098), resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
    
    internal static string GetText233() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795180), resourceCulture);
    }
    
    internal static string GetText234() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873795148), resourceCulture);
    }
    
    internal static string GetText235() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873797036), resourceCulture);
    }
    
    internal static string GetText236() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873797004), resourceCulture);
    }
    
    internal static string GetText237() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873797100), resourceCulture);
    }
    
    internal static string GetText238() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873797067), resourceCulture);
    }
    
    internal static string GetText239() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873796910), resourceCulture);
    }
    
    /// <summary>
    /// Last accessor. A new entry follows the same shape: get the manager, obtain the key from
    /// StringLookup.cqu, pass resourceCulture, and for non-string entries cast the GetObject result
    /// to the stored type.
    /// </summary>
    internal static string GetText240() {
        return LocalizedResources.GetResourceManager().GetString(StringLookup.cqu(-1873796877), resourceCulture);
    }
}
