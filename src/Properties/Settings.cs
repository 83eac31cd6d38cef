/*
 * Holds the program's stored settings on top of ApplicationSettingsBase, reached through the
 * shared Default instance. Each property reads and writes the base indexer under its own name, and
 * the base class turns the attribute's default string into the property's type. User-scoped values
 * can be changed and saved per user; the application-scoped trial length is read-only here.
 */
using System;
using System.Configuration;

namespace RootSnap.Properties
{
    /// <summary>
    /// The program's saved settings. User-scoped values are written per user by Save(); the trial
    /// length is fixed with the program.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that calls from several threads are serialized, and
        /// every caller shares this one object through Default.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0001-01-01T00:00:00")]
        public DateTime ExpirationDate
        {
            // The indexer key must match the property name exactly, or the lookup fails at run
            // time.
            get { return (DateTime)this["ExpirationDate"]; }
            set { this["ExpirationDate"] = value; }
        }

        /// <summary>
        /// Application scoped and getter only, so the value comes from the program's configuration
        /// and cannot be saved per user.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("30")]
        public int TrialPeriod
        {
            get { return (int)this["TrialPeriod"]; }
        }

        /// <summary>
        /// Licensed, LicenseKey and HasRequestedActivation are stored per user next to
        /// ExpirationDate.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool Licensed
        {
            get { return (bool)this["Licensed"]; }
            set { this["Licensed"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("00000000-0000-0000-0000-000000000000")]
        public Guid LicenseKey
        {
            get { return (Guid)this["LicenseKey"]; }
            set { this["LicenseKey"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool HasRequestedActivation
        {
            get { return (bool)this["HasRequestedActivation"]; }
            set { this["HasRequestedActivation"] = value; }
        }

        /// <summary>
        /// The remaining three are per-user display choices, with the defaults shown in their
        /// attributes.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool FullscreenMode
        {
            get { return (bool)this["FullscreenMode"]; }
            set { this["FullscreenMode"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool Toolbar_ShowSmallIcons
        {
            get { return (bool)this["Toolbar_ShowSmallIcons"]; }
            set { this["Toolbar_ShowSmallIcons"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool Toolbar_ShowIconTitles
        {
            get { return (bool)this["Toolbar_ShowIconTitles"]; }
            set { this["Toolbar_ShowIconTitles"] = value; }
        }
    }
}
