// Strongly typed access to the strings of melbeVikVdRes.resx (generated-style resource class).
namespace aldenor.DGM_VD.Properties {
    using System;

    /// <summary>
    /// Static accessor for named strings in the embedded resource set; each property looks up the
    /// key of the same name with the culture held in resourceCulture.
    /// </summary>
    internal class melbeVikVdRes {

        /// <summary>
        /// Created lazily on the first read of ResourceManager and reused for every later lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Stays null until Culture is set; a null culture makes ResourceManager use the current UI
        /// culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Instances are never needed, since all members are static.
        /// </summary>
        internal melbeVikVdRes() {
        }

        /// <summary>
        /// The base name must match the name of the embedded resources, and the resources are
        /// looked up in the assembly that contains this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("aldenor.DGM_VD.Properties.melbeVikVdRes", typeof(melbeVikVdRes).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Setting it changes the culture for all subsequent lookups through every property of this
        /// class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        /// Like every property below, it performs a fresh GetString lookup on each read, and
        /// GetString returns null when the key is absent from the resource set.
        /// </summary>
        internal static string IDS_DGM_32330 {
            get { return ResourceManager.GetString("IDS_DGM_32330", resourceCulture); }
        }

        internal static string IDS_DGM_32366 {
            get { return ResourceManager.GetString("IDS_DGM_32366", resourceCulture); }
        }

        internal static string IDS_DGM_32367 {
            get { return ResourceManager.GetString("IDS_DGM_32367", resourceCulture); }
        }

        internal static string IDS_DGM_32368 {
            get { return ResourceManager.GetString("IDS_DGM_32368", resourceCulture); }
        }

        internal static string IDS_DGM_32369 {
            get { return ResourceManager.GetString("IDS_DGM_32369", resourceCulture); }
        }

        internal static string IDS_DGM_32370 {
            get { return ResourceManager.GetString("IDS_DGM_32370", resourceCulture); }
        }

        internal static string IDS_DGM_32371 {
            get { return ResourceManager.GetString("IDS_DGM_32371", resourceCulture); }
        }

        internal static string IDS_DGM_32372 {
            get { return ResourceManager.GetString("IDS_DGM_32372", resourceCulture); }
        }

        internal static string IDS_DGM_32373 {
            get { return ResourceManager.GetString("IDS_DGM_32373", resourceCulture); }
        }

        internal static string IDS_DGM_32374 {
            get { return ResourceManager.GetString("IDS_DGM_32374", resourceCulture); }
        }

        internal static string IDS_DGM_32375 {
            get { return ResourceManager.GetString("IDS_DGM_32375", resourceCulture); }
        }

        internal static string IDS_DGM_32384 {
            get { return ResourceManager.GetString("IDS_DGM_32384", resourceCulture); }
        }

        internal static string IDS_DGM_32390 {
            get { return ResourceManager.GetString("IDS_DGM_32390", resourceCulture); }
        }

        internal static string IDS_DGM_32391 {
            get { return ResourceManager.GetString("IDS_DGM_32391", resourceCulture); }
        }

        internal static string IDS_DGM_32392 {
            get { return ResourceManager.GetString("IDS_DGM_32392", resourceCulture); }
        }

        internal static string IDS_DGM_30900 {
            get { return ResourceManager.GetString("IDS_DGM_30900", resourceCulture); }
        }

        /// <summary>
        /// Same lookup pattern; the key equals the property name.
        /// </summary>
        internal static string ERR_PickingDGM {
            get { return ResourceManager.GetString("ERR_PickingDGM", resourceCulture); }
        }

        /// <summary>
        /// Same lookup pattern; the key equals the property name.
        /// </summary>
        internal static string ERR_OpenDG1File1 {
            get { return ResourceManager.GetString("ERR_OpenDG1File1", resourceCulture); }
        }

        /// <summary>
        /// Same lookup pattern; the key equals the property name.
        /// </summary>
        internal static string FileExt_koo {
            get { return ResourceManager.GetString("FileExt_koo", resourceCulture); }
        }

        /// <summary>
        /// Same lookup pattern; the key equals the property name.
        /// </summary>
        internal static string IDH_HLP_33515 {
            get { return ResourceManager.GetString("IDH_HLP_33515", resourceCulture); }
        }
    }
}
