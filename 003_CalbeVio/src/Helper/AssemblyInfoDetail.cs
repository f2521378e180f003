/*
 * Holds assembly metadata in static settable properties and formats the build timestamp for
 * display. The build time is read from the informational version attribute of the executing
 * assembly, where it follows a "+build" marker. It is then converted from UTC to US Eastern time
 * and labeled EDT or EST. The version-part accessors format the stored Version on each read, so
 * Version must be set before any of them is used.
 */
using NLog;
using Rg.Plugins.Popup.Services;
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Xamarin.Essentials;

namespace CalbeVio.Helper
{
    public static class AssemblyInfoDetail
    {
        #region Member Variables
        static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        public static string UserAgent = "Braveto Phone";
        #endregion

        #region Assembly Attribute Accessors

        /// <summary>
        /// Like the other metadata properties below, this holds whatever a caller assigns; nothing
        /// in this class fills it.
        /// </summary>
        public static string Title
        {
            get; set;
        }

        public static string Description
        {
            get; set;
        }

        public static string Product
        {
            get; set;
        }

        public static string Company
        {
            get; set;
        }

        public static string Copyright
        {
            get; set;
        }

        public static string Trademark
        {
            get; set;
        }

        public static string Configuration
        {
            get; set;
        }

        public static string FileVersion
        {
            get; set;
        }

        public static string InformationalVersion
        {
            get; set;
        }

        public static Version Version
        {
            get; set;
        }
        /// <summary>
        /// Throws NullReferenceException if Version was never assigned; the same holds for the four
        /// part accessors below.
        /// </summary>
        public static string VersionFull
        {
            get { return Version.ToString(); }
        }

        public static string VersionMajor
        {
            get { return Version.Major.ToString(); }
        }

        public static string VersionMinor
        {
            get { return Version.Minor.ToString(); }
        }

        public static string VersionBuild
        {
            // System.Version reports -1 for a build or revision component that was not specified,
            // so this can return "-1".
            get { return Version.Build.ToString(); }
        }

        public static string VersionRevision
        {
            get { return Version.Revision.ToString(); }
        }
        #endregion
        public static string BuildDate
        {
            get
            {
                // Stays empty when reading or converting the date fails; the error is logged
                // rather than thrown to the caller.
                string dateOfBuild = "";
                #region
                try
                {
                    DateTime buildDateTime = GetBuildDate(Assembly.GetExecutingAssembly());
                    TimeZoneInfo tzInfo;
                    // Windows knows the zone by its Windows id, while other platforms use the IANA
                    // id, so the fallback lookup covers them.
                    try
                    {
                        tzInfo = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
                    }
                    catch (System.TimeZoneNotFoundException)
                    {
                        tzInfo = TimeZoneInfo.FindSystemTimeZoneById("America/New_York");
                    }
                    // The parsed time has Unspecified kind, which ConvertTimeFromUtc treats as
                    // UTC.
                    DateTime estTime = TimeZoneInfo.ConvertTimeFromUtc(buildDateTime, tzInfo);
                    dateOfBuild = String.Format("{0:MM-dd-yyyy HH:mm:ss} {1}", estTime, tzInfo.IsDaylightSavingTime(estTime) ? "EDT" : "EST");
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
                #endregion
                return dateOfBuild;

            }

        }
        private static DateTime GetBuildDate(Assembly assembly)
        {
            try
            {
                var attribute = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
                if (attribute?.InformationalVersion != null)
                {
                    var value = attribute.InformationalVersion;
                    // The index > 0 test requires text before the marker, so a value that starts
                    // with "+build" is rejected. Everything after the marker must be exactly 16
                    // digits, from year down to hundredths of a second, or parsing fails.
                    var index = value.IndexOf("+build");
                    if (index > 0)
                    {
                        value = value.Substring(index + "+build".Length);
                        if (DateTime.TryParseExact(value, "yyyyMMddHHmmssff", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result))
                        {
                            return result;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
            // DateTime's default value is returned when the attribute, the marker or a valid parse
            // is missing, and no exception reaches the caller.
            return default;
        }
    }
}
