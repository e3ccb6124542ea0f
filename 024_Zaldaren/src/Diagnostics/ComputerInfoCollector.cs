/*
 * Builds plain-text diagnostic reports about the local Windows machine from WMI queries, registry
 * reads and native calls into kernel32, msi.dll and PowrProf.dll. Computer info is built as a
 * series of sections. Each section is filled by an Append method that writes one padded "name:
 * value" line per property through AppendProperty, and AppendSection catches a section's failure
 * so the later sections still run. Device info becomes a column-aligned table of present Plug and
 * Play devices. Installed products come from the Uninstall keys of four registry views, are
 * merged, and are printed as key/value blocks. The three public methods report failures as text
 * inside the returned string, and the WMI searchers they create carry one shared 30-second
 * timeout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using Zaldaren.Doubles.Win32;
using Zaldaren.Runtime.InteropServices;
using IRegistry = Zaldaren.Doubles.Win32.IRegistry;

namespace Zaldaren.Diagnostics;

/// <summary>
///     Retrieves computer info showing all the information that msinfo32.exe would show for the same environment it
///     runs in. Includes OS details, hardware, BIOS, device guard, Hyper-V, etc.
/// </summary>
internal sealed class ComputerInfoCollector(IRegistry registry) : IComputerInfoCollector
{
    /// <summary>
    /// Column width every property name is padded to, so the values line up. The longest name
    /// written here, DeviceGuardUserModeCodeIntegrityPolicyEnforcementStatus, has 55 characters and
    /// still fits. A longer name would not be cut, only left without padding.
    /// </summary>
    private const int PropertyNameWidth = 56;
    /// <summary>
    /// Registry path, relative to HKEY_LOCAL_MACHINE, whose values supply most of the Windows
    /// section.
    /// </summary>
    private const string WindowsNtCurrentVersionKeyPath = "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion";
    /// <summary>
    /// Set on every ManagementObjectSearcher built here, which bounds how long any one WMI query
    /// may take.
    /// </summary>
    private static readonly TimeSpan WmiTimeout = TimeSpan.FromSeconds(30);

    /// <summary>
    ///     Retrieves all computer info, describing what msinfo32.exe would show for the same
    ///     environment it runs in
    /// </summary>
    public string RetrieveComputerInfo()
    {
        // One shared builder that every section appends to, in the order the sections are called.
        var sb = new StringBuilder();

        // Each section runs through AppendSection, so an exception inside one section leaves an
        // error line and the remaining sections still run. Lines the failed section had already
        // written stay in the output. No header line is written for a section; its name appears
        // only in such an error line.
        AppendSection(sb, "Windows", AppendWindowsProperties);
        AppendSection(sb, "BIOS", AppendBiosProperties);

        // The computer-system object is needed by two sections, ComputerSystem and HyperV, so it
        // is fetched once and held by a using declaration that keeps it alive until the method
        // returns. QueryWmiFirst returns null on failure; the ComputerSystem section then writes
        // nothing, and the HyperV section falls back to its own queries.
        using var cs = QueryWmiFirst("Win32_ComputerSystem");
        AppendSection(sb, "ComputerSystem", s => AppendComputerSystemProperties(s, cs));

        // The operating-system object serves only its own section, so a using block releases it
        // right after. The HyperV section queries Win32_OperatingSystem again when it needs a
        // value.
        using (var os = QueryWmiFirst("Win32_OperatingSystem"))
        {
            AppendSection(sb, "OperatingSystem", s => AppendOperatingSystemProperties(s, os));
        }

        AppendSection(sb, "Miscellaneous", AppendMiscProperties);
        // Reuses cs from above. Whether it reports a hypervisor decides if the HyperV requirement
        // lines are filled or left blank.
        AppendSection(sb, "HyperV", s => AppendHyperVProperties(s, cs));
        AppendSection(sb, "DeviceGuard", AppendDeviceGuardProperties);

        return sb.ToString();
    }

    /// <summary>
    ///     Retrieves device info showing the connected devices of the computer
    /// </summary>
    public string RetrieveDevicesInfo()
    {
        // Any failure in the query, the enumeration or the formatting is caught below and returned
        // as a single error line in place of the table.
        try
        {
            // Only five properties are requested, and only devices currently present are listed.
            // CreateWmiSearcher attaches the shared timeout.
            using var searcher = CreateWmiSearcher(
                "SELECT Name, Status, PNPClass, DeviceID, Manufacturer FROM Win32_PnPEntity WHERE Present = TRUE");
            using var collection = searcher.Get();
            // Each device's values are copied into an anonymous object, and the ManagementObject
            // is disposed inside the projection, so ToArray ends up holding only plain strings. A
            // missing property becomes an empty string, so the later length and padding calls
            // never see null.
            var devices = collection.OfType<ManagementObject>()
                .Select(mo =>
                {
                    using var md = mo;
                    return new
                    {
                        Name = md.TryGetValue("Name")?.ToString() ?? string.Empty,
                        Status = md.TryGetValue("Status")?.ToString() ?? string.Empty,
                        Class = md.TryGetValue("PNPClass")?.ToString() ?? string.Empty,
                        DeviceID = md.TryGetValue("DeviceID")?.ToString() ?? string.Empty,
                        Manufacturer = md.TryGetValue("Manufacturer")?.ToString() ?? string.Empty
                    };
                })
                .ToArray();

            // With no present devices the result is an empty string rather than a header with no
            // rows. This also keeps the Max calls below from running on an empty sequence, which
            // would throw.
            if (devices.Length == 0)
            {
                return string.Empty;
            }

            // Each padded column is as wide as the longer of its header and its longest value. For
            // example, if the longest name has 40 characters the Name column is 40 wide, while a
            // column whose values are all shorter than "Status" stays 6 wide. Manufacturer has no
            // width because it is the last column and is never padded.
            var counts = new
            {
                Name = Math.Max("Name".Length, devices.Max(d => d.Name.Length)),
                Status = Math.Max("Status".Length, devices.Max(d => d.Status.Length)),
                Class = Math.Max("Class".Length, devices.Max(d => d.Class.Length)),
                DeviceID = Math.Max("DeviceID".Length, devices.Max(d => d.DeviceID.Length))
            };

            // Writes a header row, then a dashed underline row, then one row per device, with a
            // single space between columns.
            var sb = new StringBuilder();
            sb.Append("Name".PadRight(counts.Name));
            sb.Append(' ');
            sb.Append("Status".PadRight(counts.Status));
            sb.Append(' ');
            sb.Append("Class".PadRight(counts.Class));
            sb.Append(' ');
            sb.Append("DeviceID".PadRight(counts.DeviceID));
            sb.Append(' ');
            sb.AppendLine("Manufacturer");
            // Each dash run is only as long as its header word and is then padded with spaces to
            // the column width, so the underline does not span the whole column.
            sb.Append(new string('-', "Name".Length).PadRight(counts.Name));
            sb.Append(' ');
            sb.Append(new string('-', "Status".Length).PadRight(counts.Status));
            sb.Append(' ');
            sb.Append(new string('-', "Class".Length).PadRight(counts.Class));
            sb.Append(' ');
            sb.Append(new string('-', "DeviceID".Length).PadRight(counts.DeviceID));
            sb.Append(' ');
            sb.AppendLine(new string('-', "Manufacturer".Length));

            // Rows follow the order WMI returned them in; nothing sorts them.
            foreach (var device in devices)
            {
                sb.Append(device.Name.PadRight(counts.Name));
                sb.Append(' ');
                sb.Append(device.Status.PadRight(counts.Status));
                sb.Append(' ');
                sb.Append(device.Class.PadRight(counts.Class));
                sb.Append(' ');
                sb.Append(device.DeviceID.PadRight(counts.DeviceID));
                sb.Append(' ');
                sb.AppendLine(device.Manufacturer);
            }

            return sb.ToString();
        }
        catch (Exception ex)
        {
            // Only the exception message is kept, prefixed with '#', so the caller still receives
            // text in place of the table.
            return "# Error retrieving device info: " + ex.Message;
        }
    }

    /// <summary>
    ///     Retrieves installed product info reading the Uninstall registry entries
    /// </summary>
    public string RetrieveInstalledProductsInfo()
    {
        try
        {
            // Each product is a case-insensitive sorted dictionary, so its keys print in
            // alphabetical order and a key written twice keeps the last value.
            var products = new List<SortedDictionary<string, string>>();

            // The same Uninstall path is read in the 64-bit and 32-bit views of both the machine
            // hive and the current-user hive. The order matters, because duplicates are resolved
            // by keeping the first entry collected, so HKLM 64-bit entries win over the others.
            using var hklM64 = registry.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
            CollectUninstallEntries(hklM64, products);

            using var hklM32 = registry.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32);
            CollectUninstallEntries(hklM32, products);

            using var hkcu64 = registry.OpenBaseKey(Microsoft.Win32.RegistryHive.CurrentUser, Microsoft.Win32.RegistryView.Registry64);
            CollectUninstallEntries(hkcu64, products);

            using var hkcu32 = registry.OpenBaseKey(Microsoft.Win32.RegistryHive.CurrentUser, Microsoft.Win32.RegistryView.Registry32);
            CollectUninstallEntries(hkcu32, products);

            // Entries are grouped by a duplicate key, the first entry of each group is kept, and
            // the result is sorted by Name ignoring case.
            var deduped = products
                .Where(p => p.ContainsKey("Name"))
                .GroupBy(p =>
                {
                    // A subkey name wrapped in braces is compared uppercased. The same braced name
                    // found in two views therefore collapses to one entry, whatever its casing or
                    // its other values.
                    if (p.TryGetValue("IdentifyingNumber", out var guid) && guid.StartsWith("{") && guid.EndsWith("}"))
                    {
                        return guid.ToUpperInvariant();
                    }

                    // Otherwise Name and Version joined by '|' form the key. For example, "Tool"
                    // 1.0 found under both HKLM and HKCU merges into one entry, while "Tool" 1.0
                    // and "Tool" 2.0 stay separate. An entry without a Version uses "TOOL|" as its
                    // key.
                    var name = p.TryGetValue("Name", out var n) ? n : string.Empty;
                    var version = p.TryGetValue("Version", out var v) ? v : string.Empty;
                    return (name + "|" + version).ToUpperInvariant();
                }, StringComparer.OrdinalIgnoreCase)
                .Select(g => g.First())
                .OrderBy(p => p["Name"], StringComparer.OrdinalIgnoreCase)
                .ToArray();

            // With no products the result is an empty string, which also keeps the Max below from
            // running on an empty array.
            if (deduped.Length == 0)
            {
                return string.Empty;
            }

            // One key width is shared across all products: the longest key name plus one. If
            // IdentifyingNumber, at 17 characters, is the longest key, every key is padded to 18
            // before ": ".
            var counts = deduped.Max(p => p.Keys.Max(k => k.Length)) + 1;
            var sb = new StringBuilder();
            // Each product becomes a block of key lines followed by a blank line that separates it
            // from the next.
            foreach (var product in deduped)
            {
                foreach (var kvp in product)
                {
                    sb.Append(kvp.Key.PadRight(counts));
                    sb.Append(": ");
                    sb.AppendLine(kvp.Value);
                }

                sb.AppendLine();
            }

            return sb.ToString();
        }
        catch (Exception ex)
        {
            // A failure from registry access or the MSI calls replaces the whole listing with one
            // message line, and any products already collected are discarded.
            return "# Error retrieving installed products: " + ex.Message;
        }
    }

    /// <summary>
    /// Adds one dictionary per Uninstall subkey that has a non-blank DisplayName. A missing
    /// Uninstall key, a subkey that fails to open and a subkey without a DisplayName are all
    /// skipped silently. Subkeys flagged as Windows Installer products get extra values from
    /// msi.dll, looked up by the subkey name.
    /// </summary>
    private static void CollectUninstallEntries(IRegistryKey baseKey, List<SortedDictionary<string, string>> products)
    {
        using var uninstallKey = baseKey.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall");
        // A view without the Uninstall key adds nothing; the caller still reads the remaining
        // views.
        if (uninstallKey == null)
        {
            return;
        }

        foreach (var subKeyName in uninstallKey.GetSubKeyNames())
        {
            using var subkey = uninstallKey.OpenSubKey(subKeyName);
            if (subkey == null)
            {
                continue;
            }

            // A blank or missing DisplayName drops the subkey entirely, so every dictionary built
            // here has a Name.
            var name = subkey.GetValue("DisplayName")?.ToString();
            if (string.IsNullOrWhiteSpace(name))
            {
                continue;
            }

            // Empty or missing registry values are left out instead of being stored as empty
            // strings, so each product prints only the keys it actually has.
            var product = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            AddIfNotEmpty(product, "Name", name);
            AddIfNotEmpty(product, "Version", subkey.GetValue("DisplayVersion")?.ToString());
            AddIfNotEmpty(product, "Vendor", subkey.GetValue("Publisher")?.ToString());
            AddIfNotEmpty(product, "InstallDate", subkey.GetValue("InstallDate")?.ToString());
            AddIfNotEmpty(product, "InstallLocation", subkey.GetValue("InstallLocation")?.ToString());
            AddIfNotEmpty(product, "InstallSource", subkey.GetValue("InstallSource")?.ToString());
            AddIfNotEmpty(product, "HelpLink", subkey.GetValue("HelpLink")?.ToString());
            AddIfNotEmpty(product, "HelpTelephone", subkey.GetValue("HelpTelephone")?.ToString());
            AddIfNotEmpty(product, "URLInfoAbout", subkey.GetValue("URLInfoAbout")?.ToString());
            AddIfNotEmpty(product, "URLUpdateInfo", subkey.GetValue("URLUpdateInfo")?.ToString());
            // The subkey name is stored as IdentifyingNumber, which drives deduplication. The same
            // name is what the msi.dll calls below receive as the product code.
            AddIfNotEmpty(product, "IdentifyingNumber", subKeyName);

            // 0 is passed as the fallback for a missing value, and only an int equal to 1 counts.
            // A value stored as any other type is therefore treated as not flagged.
            var msiFlag = subkey.GetValue("WindowsInstaller", 0);
            if (msiFlag is int flag && flag == 1)
            {
                // Caption and Description are set to the display name unconditionally, while each
                // MSI-derived value is added only when its lookup returns text.
                product["Caption"] = name;
                product["Description"] = name;
                AddIfNotEmpty(product, "AssignmentType", NativeMethods.GetMsiProperty(subKeyName, "AssignmentType"));
                AddIfNotEmpty(product, "PackageCode", NativeMethods.GetMsiProperty(subKeyName, "PackageCode"));
                AddIfNotEmpty(product, "Language", NativeMethods.GetMsiProperty(subKeyName, "Language"));
                AddIfNotEmpty(product, "Transforms", NativeMethods.GetMsiProperty(subKeyName, "Transforms"));
                AddIfNotEmpty(product, "ProductID", NativeMethods.GetMsiProperty(subKeyName, "ProductID"));
                AddIfNotEmpty(product, "RegCompany", NativeMethods.GetMsiProperty(subKeyName, "RegCompany"));
                AddIfNotEmpty(product, "RegOwner", NativeMethods.GetMsiProperty(subKeyName, "RegOwner"));
                // The one LocalPackage path is stored under two keys, LocalPackage and
                // PackageCache.
                var localPackage = NativeMethods.GetMsiProperty(subKeyName, "LocalPackage");
                AddIfNotEmpty(product, "LocalPackage", localPackage);
                AddIfNotEmpty(product, "PackageCache", localPackage);
                // The integer state returned by msi.dll is printed as its number, not as a name.
                product["InstallState"] = NativeMethods.MsiQueryProductState(subKeyName).ToString();
                // PackageName comes from the product's source list rather than its product info,
                // through a lookup that tries the machine context before the per-user one.
                AddIfNotEmpty(product, "PackageName", NativeMethods.GetMsiSourceProperty(subKeyName, "PackageName"));
            }

            products.Add(product);
        }
    }

    /// <summary>
    /// Writes only non-empty values and overwrites an existing key. The null-forgiving operator
    /// holds because IsNullOrEmpty has already ruled out null.
    /// </summary>
    private static void AddIfNotEmpty(SortedDictionary<string, string> dict, string key, string? value)
    {
        if (!string.IsNullOrEmpty(value))
        {
            dict[key] = value!;
        }
    }

    /// <summary>
    /// Runs one section writer. An exception becomes a line starting with '#' that names the
    /// section, written after whatever the section had already appended.
    /// </summary>
    private static void AppendSection(StringBuilder sb, string sectionName, Action<StringBuilder> appendAction)
    {
        try
        {
            appendAction(sb);
        }
        catch (Exception ex)
        {
            sb.AppendLine("# Error retrieving " + sectionName + ": " + ex.Message);
        }
    }

    /// <summary>
    /// Reads the NT CurrentVersion key through the 64-bit registry view, so a 32-bit process reads
    /// the same key as a 64-bit one instead of a redirected copy. If the key cannot be opened,
    /// ntKey is null and every registry-based line is written with an empty value.
    /// </summary>
    private void AppendWindowsProperties(StringBuilder sb)
    {
        using var hklm64 = registry.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
        using var ntKey = hklm64.OpenSubKey(WindowsNtCurrentVersionKeyPath);
        AppendProperty(sb, "WindowsBuildLabEx", () => ntKey?.GetValue("BuildLabEx"));
        AppendProperty(sb, "WindowsCurrentVersion", () => ntKey?.GetValue("CurrentVersion"));
        AppendProperty(sb, "WindowsEditionId", () => ntKey?.GetValue("EditionID"));
        AppendProperty(sb, "WindowsInstallationType", () => ntKey?.GetValue("InstallationType"));
        // InstallDate is turned into a local date by FormatInstallDate rather than printed as a
        // raw number.
        AppendProperty(sb, "WindowsInstallDateFromRegistry", () => FormatInstallDate(ntKey));
        AppendProperty(sb, "WindowsProductId", () => ntKey?.GetValue("ProductId"));
        AppendProperty(sb, "WindowsProductName", () => ntKey?.GetValue("ProductName"));
        AppendProperty(sb, "WindowsRegisteredOrganization", () => ntKey?.GetValue("RegisteredOrganization"));
        AppendProperty(sb, "WindowsRegisteredOwner", () => ntKey?.GetValue("RegisteredOwner"));
        // Read from the process environment, not from the registry.
        AppendProperty(sb, "WindowsSystemRoot", () => Environment.GetEnvironmentVariable("SystemRoot"));
        // The ReleaseId value is printed as WindowsVersion, and DisplayVersion on the next line as
        // OSDisplayVersion. Either one is blank where the value does not exist.
        AppendProperty(sb, "WindowsVersion", () => ntKey?.GetValue("ReleaseId"));
        AppendProperty(sb, "OSDisplayVersion", () => ntKey?.GetValue("DisplayVersion"));
    }

    /// <summary>
    /// InstallDate is used only when the registry returns it as an int. It is read as seconds since
    /// the Unix epoch, converted to local time and formatted with the current culture's general
    /// pattern "G". Any other type, or a null key, gives an empty string.
    /// </summary>
    private static string FormatInstallDate(IRegistryKey? ntKey)
    {
        if (ntKey?.GetValue("InstallDate") is int installDate)
        {
            var installDateTime = DateTimeOffset.FromUnixTimeSeconds(installDate).LocalDateTime;
            return installDateTime.ToString("G");
        }

        return string.Empty;
    }

    /// <summary>
    /// With no BIOS object from WMI the section writes no lines at all. Individual properties, by
    /// contrast, always write their line, left empty when the value is null.
    /// </summary>
    private static void AppendBiosProperties(StringBuilder sb)
    {
        using var bios = QueryWmiFirst("Win32_BIOS");
        if (bios == null)
        {
            return;
        }

        // Array-valued properties go through FormatArray so they print as a braced list instead of
        // the array's type name.
        AppendProperty(sb, "BiosCharacteristics", () => FormatArray(bios.TryGetValue("BiosCharacteristics")));
        AppendProperty(sb, "BiosBIOSVersion", () => FormatArray(bios.TryGetValue("BIOSVersion")));
        AppendProperty(sb, "BiosBuildNumber", () => bios.TryGetValue("BuildNumber"));
        AppendProperty(sb, "BiosCaption", () => bios.TryGetValue("Caption"));
        AppendProperty(sb, "BiosCodeSet", () => bios.TryGetValue("CodeSet"));
        AppendProperty(sb, "BiosCurrentLanguage", () => bios.TryGetValue("CurrentLanguage"));
        AppendProperty(sb, "BiosDescription", () => bios.TryGetValue("Description"));
        AppendProperty(sb, "BiosEmbeddedControllerMajorVersion", () => bios.TryGetValue("EmbeddedControllerMajorVersion"));
        AppendProperty(sb, "BiosEmbeddedControllerMinorVersion", () => bios.TryGetValue("EmbeddedControllerMinorVersion"));
        // Firmware type comes from a kernel32 call rather than from Win32_BIOS;
        // GetFirmwareTypeName itself is passed as the value factory.
        AppendProperty(sb, "BiosFirmwareType", GetFirmwareTypeName);
        AppendProperty(sb, "BiosIdentificationCode", () => bios.TryGetValue("IdentificationCode"));
        AppendProperty(sb, "BiosInstallableLanguages", () => bios.TryGetValue("InstallableLanguages"));
        // WMI dates arrive as DMTF strings and are converted by FormatWmiDateTime.
        AppendProperty(sb, "BiosInstallDate", () => FormatWmiDateTime(bios.TryGetValue("InstallDate")));
        AppendProperty(sb, "BiosLanguageEdition", () => bios.TryGetValue("LanguageEdition"));
        AppendProperty(sb, "BiosListOfLanguages", () => FormatArray(bios.TryGetValue("ListOfLanguages")));
        AppendProperty(sb, "BiosManufacturer", () => bios.TryGetValue("Manufacturer"));
        AppendProperty(sb, "BiosName", () => bios.TryGetValue("Name"));
        AppendProperty(sb, "BiosOtherTargetOS", () => bios.TryGetValue("OtherTargetOS"));
        AppendProperty(sb, "BiosPrimaryBIOS", () => bios.TryGetValue("PrimaryBIOS"));
        AppendProperty(sb, "BiosReleaseDate", () => FormatWmiDateTime(bios.TryGetValue("ReleaseDate")));
        AppendProperty(sb, "BiosSerialNumber", () => bios.TryGetValue("SerialNumber"));
        AppendProperty(sb, "BiosSMBIOSBIOSVersion", () => bios.TryGetValue("SMBIOSBIOSVersion"));
        AppendProperty(sb, "BiosSMBIOSMajorVersion", () => bios.TryGetValue("SMBIOSMajorVersion"));
        AppendProperty(sb, "BiosSMBIOSMinorVersion", () => bios.TryGetValue("SMBIOSMinorVersion"));
        AppendProperty(sb, "BiosSMBIOSPresent", () => bios.TryGetValue("SMBIOSPresent"));
        AppendProperty(sb, "BiosSoftwareElementState", () => MapSoftwareElementState(bios.TryGetValue("SoftwareElementState")));
        AppendProperty(sb, "BiosStatus", () => bios.TryGetValue("Status"));
        AppendProperty(sb, "BiosSystemBiosMajorVersion", () => bios.TryGetValue("SystemBiosMajorVersion"));
        AppendProperty(sb, "BiosSystemBiosMinorVersion", () => bios.TryGetValue("SystemBiosMinorVersion"));
        AppendProperty(sb, "BiosTargetOperatingSystem", () => bios.TryGetValue("TargetOperatingSystem"));
        AppendProperty(sb, "BiosVersion", () => bios.TryGetValue("Version"));
    }

    /// <summary>
    /// A failed call is reported as "Unknown" plus the last Win32 error code. A successful call
    /// maps the three named enum values, and anything else is labelled "Unknown".
    /// </summary>
    private static string GetFirmwareTypeName()
    {
        var success = kernel32.GetFirmwareType(out var firmwareType);
        if (!success)
        {
            return $"Unknown - GetLastError: {Marshal.GetLastWin32Error()}";
        }

        return firmwareType switch
        {
            kernel32.FirmwareType.Bios => "Bios",
            kernel32.FirmwareType.Uefi => "Uefi",
            kernel32.FirmwareType.Max => "Max",
            _ => "Unknown"
        };
    }

    /// <summary>
    /// The mapping helpers below share one pattern. A value not of the expected WMI integer type
    /// gives an empty string, a known number gives its name, and any other number is printed as
    /// digits. For example, 2 gives "Executable" and 7 gives "7".
    /// </summary>
    private static string MapSoftwareElementState(object? value)
    {
        if (value is not ushort v)
        {
            return string.Empty;
        }

        return v switch
        {
            0 => "Deployable",
            1 => "Installable",
            2 => "Executable",
            3 => "Running",
            _ => v.ToString()
        };
    }

    /// <summary>
    /// Writes nothing when the computer-system object could not be fetched. Most values come from
    /// that object, but network adapters, processors and installed memory are gathered by separate
    /// queries or native calls inside their own factories, so a failure there affects only that one
    /// line.
    /// </summary>
    private static void AppendComputerSystemProperties(StringBuilder sb, ManagementObject? cs)
    {
        if (cs == null)
        {
            return;
        }

        AppendProperty(sb, "CsAdminPasswordStatus", () => MapHardwareSecurity(cs.TryGetValue("AdminPasswordStatus")));
        AppendProperty(sb, "CsAutomaticManagedPagefile", () => cs.TryGetValue("AutomaticManagedPagefile"));
        AppendProperty(sb, "CsAutomaticResetBootOption", () => cs.TryGetValue("AutomaticResetBootOption"));
        AppendProperty(sb, "CsAutomaticResetCapability", () => cs.TryGetValue("AutomaticResetCapability"));
        AppendProperty(sb, "CsBootOptionOnLimit", () => cs.TryGetValue("BootOptionOnLimit"));
        AppendProperty(sb, "CsBootOptionOnWatchDog", () => cs.TryGetValue("BootOptionOnWatchDog"));
        AppendProperty(sb, "CsBootROMSupported", () => cs.TryGetValue("BootROMSupported"));
        AppendProperty(sb, "CsBootStatus", () => FormatArray(cs.TryGetValue("BootStatus")));
        AppendProperty(sb, "CsBootupState", () => cs.TryGetValue("BootupState"));
        AppendProperty(sb, "CsCaption", () => cs.TryGetValue("Caption"));
        AppendProperty(sb, "CsChassisBootupState", () => MapSystemElementState(cs.TryGetValue("ChassisBootupState")));
        AppendProperty(sb, "CsChassisSKUNumber", () => cs.TryGetValue("ChassisSKUNumber"));
        AppendProperty(sb, "CsCurrentTimeZone", () => cs.TryGetValue("CurrentTimeZone"));
        AppendProperty(sb, "CsDaylightInEffect", () => cs.TryGetValue("DaylightInEffect"));
        AppendProperty(sb, "CsDescription", () => cs.TryGetValue("Description"));
        AppendProperty(sb, "CsDNSHostName", () => cs.TryGetValue("DNSHostName"));
        AppendProperty(sb, "CsDomain", () => cs.TryGetValue("Domain"));
        AppendProperty(sb, "CsDomainRole", () => MapDomainRole(cs.TryGetValue("DomainRole")));
        AppendProperty(sb, "CsEnableDaylightSavingsTime", () => cs.TryGetValue("EnableDaylightSavingsTime"));
        AppendProperty(sb, "CsFrontPanelResetStatus", () => MapHardwareSecurity(cs.TryGetValue("FrontPanelResetStatus")));
        AppendProperty(sb, "CsHypervisorPresent", () => cs.TryGetValue("HypervisorPresent"));
        AppendProperty(sb, "CsInfraredSupported", () => cs.TryGetValue("InfraredSupported"));
        AppendProperty(sb, "CsInitialLoadInfo", () => cs.TryGetValue("InitialLoadInfo"));
        AppendProperty(sb, "CsInstallDate", () => FormatWmiDateTime(cs.TryGetValue("InstallDate")));
        AppendProperty(sb, "CsKeyboardPasswordStatus", () => MapHardwareSecurity(cs.TryGetValue("KeyboardPasswordStatus")));
        AppendProperty(sb, "CsLastLoadInfo", () => cs.TryGetValue("LastLoadInfo"));
        AppendProperty(sb, "CsManufacturer", () => cs.TryGetValue("Manufacturer"));
        AppendProperty(sb, "CsModel", () => cs.TryGetValue("Model"));
        AppendProperty(sb, "CsName", () => cs.TryGetValue("Name"));
        // Lists the connection names of adapters that have one, as a braced list. A query failure
        // is written on this line as exception text.
        AppendProperty(sb, "CsNetworkAdapters", () => FormatArray(QueryWmiStrings("SELECT NetConnectionID FROM Win32_NetworkAdapter WHERE NetConnectionID IS NOT NULL", "NetConnectionID")));
        AppendProperty(sb, "CsNetworkServerModeEnabled", () => cs.TryGetValue("NetworkServerModeEnabled"));
        AppendProperty(sb, "CsNumberOfLogicalProcessors", () => cs.TryGetValue("NumberOfLogicalProcessors"));
        AppendProperty(sb, "CsNumberOfProcessors", () => cs.TryGetValue("NumberOfProcessors"));
        // Gives one entry per Win32_Processor instance returned by the query, with empty names
        // dropped.
        AppendProperty(sb, "CsProcessors", () => FormatArray(QueryWmiStrings("SELECT Name FROM Win32_Processor", "Name")));
        AppendProperty(sb, "CsOEMStringArray", () => FormatArray(cs.TryGetValue("OEMStringArray")));
        AppendProperty(sb, "CsPartOfDomain", () => cs.TryGetValue("PartOfDomain"));
        AppendProperty(sb, "CsPauseAfterReset", () => cs.TryGetValue("PauseAfterReset"));
        AppendProperty(sb, "CsPCSystemType", () => MapPcSystemType(cs.TryGetValue("PCSystemType")));
        // PCSystemTypeEx is mapped with MapPowerPlatformRole, where 8 means Slate, while
        // PCSystemType uses MapPcSystemType, where 8 means Maximum.
        AppendProperty(sb, "CsPCSystemTypeEx", () => cs.TryGetValue("PCSystemTypeEx") is ushort typeEx ? MapPowerPlatformRole(typeEx) : string.Empty);
        AppendProperty(sb, "CsPowerManagementCapabilities", () => FormatArray(cs.TryGetValue("PowerManagementCapabilities")));
        AppendProperty(sb, "CsPowerManagementSupported", () => cs.TryGetValue("PowerManagementSupported"));
        AppendProperty(sb, "CsPowerOnPasswordStatus", () => MapHardwareSecurity(cs.TryGetValue("PowerOnPasswordStatus")));
        AppendProperty(sb, "CsPowerState", () => MapPowerState(cs.TryGetValue("PowerState")));
        AppendProperty(sb, "CsPowerSupplyState", () => MapSystemElementState(cs.TryGetValue("PowerSupplyState")));
        AppendProperty(sb, "CsPrimaryOwnerContact", () => cs.TryGetValue("PrimaryOwnerContact"));
        AppendProperty(sb, "CsPrimaryOwnerName", () => cs.TryGetValue("PrimaryOwnerName"));
        AppendProperty(sb, "CsResetCapability", () => MapResetCapability(cs.TryGetValue("ResetCapability")));
        AppendProperty(sb, "CsResetCount", () => cs.TryGetValue("ResetCount"));
        AppendProperty(sb, "CsResetLimit", () => cs.TryGetValue("ResetLimit"));
        AppendProperty(sb, "CsRoles", () => FormatArray(cs.TryGetValue("Roles")));
        AppendProperty(sb, "CsStatus", () => cs.TryGetValue("Status"));
        AppendProperty(sb, "CsSupportContactDescription", () => FormatArray(cs.TryGetValue("SupportContactDescription")));
        AppendProperty(sb, "CsSystemFamily", () => cs.TryGetValue("SystemFamily"));
        AppendProperty(sb, "CsSystemSKUNumber", () => cs.TryGetValue("SystemSKUNumber"));
        AppendProperty(sb, "CsSystemType", () => cs.TryGetValue("SystemType"));
        AppendProperty(sb, "CsThermalState", () => MapSystemElementState(cs.TryGetValue("ThermalState")));
        AppendProperty(sb, "CsTotalPhysicalMemory", () => cs.TryGetValue("TotalPhysicalMemory"));
        // Installed memory comes from kernel32 in kilobytes rather than from WMI. On failure the
        // line reports "Unknown" with the last Win32 error code.
        AppendProperty(sb, "CsPhysicallyInstalledMemory", () =>
        {
            if (!kernel32.GetPhysicallyInstalledSystemMemory(out var memoryInKb))
            {
                return $"Unknown - GetLastError: {Marshal.GetLastWin32Error()}";
            }
            return memoryInKb;
        });
        AppendProperty(sb, "CsUserName", () => cs.TryGetValue("UserName"));
        AppendProperty(sb, "CsWakeUpType", () => MapWakeUpType(cs.TryGetValue("WakeUpType")));
        AppendProperty(sb, "CsWorkgroup", () => cs.TryGetValue("Workgroup"));
    }

    /// <summary>
    /// Maps DomainRole 0 through 5; for example, 1 gives "MemberWorkstation".
    /// </summary>
    private static string MapDomainRole(object? value)
    {
        if (value is not ushort v)
        {
            return string.Empty;
        }

        return v switch
        {
            0 => "StandaloneWorkstation",
            1 => "MemberWorkstation",
            2 => "StandaloneServer",
            3 => "MemberServer",
            4 => "BackupDomainController",
            5 => "PrimaryDomainController",
            _ => v.ToString()
        };
    }

    /// <summary>
    /// Shared by the four password and reset status properties of the computer system.
    /// </summary>
    private static string MapHardwareSecurity(object? value)
    {
        if (value is not ushort v)
        {
            return string.Empty;
        }

        return v switch
        {
            0 => "Disabled",
            1 => "Enabled",
            2 => "NotImplemented",
            3 => "Unknown",
            _ => v.ToString()
        };
    }

    /// <summary>
    /// Shared by the chassis bootup, power supply and thermal states. Numbering starts at 1, so 0
    /// falls through and prints as "0".
    /// </summary>
    private static string MapSystemElementState(object? value)
    {
        if (value is not ushort v)
        {
            return string.Empty;
        }

        return v switch
        {
            1 => "Other",
            2 => "Unknown",
            3 => "Safe",
            4 => "Warning",
            5 => "Critical",
            6 => "NonRecoverable",
            _ => v.ToString()
        };
    }

    /// <summary>
    /// Values 0 to 8 are named, and 9 or higher prints as digits.
    /// </summary>
    private static string MapPcSystemType(object? value)
    {
        if (value is not ushort v)
        {
            return string.Empty;
        }

        return v switch
        {
            0 => "Unspecified",
            1 => "Desktop",
            2 => "Mobile",
            3 => "Workstation",
            4 => "EnterpriseServer",
            5 => "SOHOServer",
            6 => "AppliancePC",
            7 => "PerformanceServer",
            8 => "Maximum",
            _ => v.ToString()
        };
    }

    /// <summary>
    /// Values 0 to 8 are named; for example, 6 gives "PowerOff".
    /// </summary>
    private static string MapPowerState(object? value)
    {
        if (value is not ushort v)
        {
            return string.Empty;
        }

        return v switch
        {
            0 => "Unknown",
            1 => "FullPower",
            2 => "PowerSaveLow",
            3 => "PowerSaveStandby",
            4 => "PowerSaveUnknown",
            5 => "PowerCycle",
            6 => "PowerOff",
            7 => "PowerWarning",
            8 => "PowerHibernate",
            _ => v.ToString()
        };
    }

    /// <summary>
    /// Numbering starts at 1 as in MapSystemElementState, but here 3 and 4 mean Disabled and
    /// Enabled.
    /// </summary>
    private static string MapResetCapability(object? value)
    {
        if (value is not ushort v)
        {
            return string.Empty;
        }

        return v switch
        {
            1 => "Other",
            2 => "Unknown",
            3 => "Disabled",
            4 => "Enabled",
            5 => "NotImplemented",
            _ => v.ToString()
        };
    }

    /// <summary>
    /// Values 0 to 8 are named; for example, 6 gives "PowerSwitch".
    /// </summary>
    private static string MapWakeUpType(object? value)
    {
        if (value is not ushort v)
        {
            return string.Empty;
        }

        return v switch
        {
            0 => "Reserved",
            1 => "Other",
            2 => "Unknown",
            3 => "APMTimer",
            4 => "ModemRing",
            5 => "LANRemote",
            6 => "PowerSwitch",
            7 => "PCIPME",
            8 => "ACPowerRestored",
            _ => v.ToString()
        };
    }

    /// <summary>
    /// Writes nothing when the operating-system object is missing. Installed updates and paging
    /// files come from separate queries, and the HAL version from a file on disk, each inside its
    /// own factory.
    /// </summary>
    private static void AppendOperatingSystemProperties(StringBuilder sb, ManagementObject? os)
    {
        if (os == null)
        {
            return;
        }

        AppendProperty(sb, "OsName", () => os.TryGetValue("Caption"));
        AppendProperty(sb, "OsType", () => MapOsType(os.TryGetValue("OSType")));
        AppendProperty(sb, "OsOperatingSystemSKU", () => os.TryGetValue("OperatingSystemSKU"));
        AppendProperty(sb, "OsVersion", () => os.TryGetValue("Version"));
        AppendProperty(sb, "OsCSDVersion", () => os.TryGetValue("CSDVersion"));
        AppendProperty(sb, "OsBuildNumber", () => os.TryGetValue("BuildNumber"));
        // Gives one HotFixID per instance returned by Win32_QuickFixEngineering, with empty IDs
        // dropped.
        AppendProperty(sb, "OsHotFixes", () => FormatArray(QueryWmiStrings("SELECT HotFixID FROM Win32_QuickFixEngineering", "HotFixID")));
        AppendProperty(sb, "OsBootDevice", () => os.TryGetValue("BootDevice"));
        AppendProperty(sb, "OsSystemDevice", () => os.TryGetValue("SystemDevice"));
        AppendProperty(sb, "OsSystemDirectory", () => os.TryGetValue("SystemDirectory"));
        AppendProperty(sb, "OsSystemDrive", () => os.TryGetValue("SystemDrive"));
        AppendProperty(sb, "OsWindowsDirectory", () => os.TryGetValue("WindowsDirectory"));
        AppendProperty(sb, "OsCountryCode", () => os.TryGetValue("CountryCode"));
        AppendProperty(sb, "OsCurrentTimeZone", () => os.TryGetValue("CurrentTimeZone"));
        // Locale is printed twice: raw as OsLocaleID, and as a culture name as OsLocale.
        AppendProperty(sb, "OsLocaleID", () => os.TryGetValue("Locale"));
        AppendProperty(sb, "OsLocale", () => FormatLocale(os.TryGetValue("Locale")));
        AppendProperty(sb, "OsLocalDateTime", () => FormatWmiDateTime(os.TryGetValue("LocalDateTime")));
        // Boot time is read once and captured by two factories, the formatted boot time and the
        // uptime, so both lines use the same value.
        var lastBootUpTime = os.TryGetValue("LastBootUpTime");
        AppendProperty(sb, "OsLastBootUpTime", () => FormatWmiDateTime(lastBootUpTime));
        AppendProperty(sb, "OsUptime", () =>
        {
            if (lastBootUpTime is not string lastBoot)
            {
                return null;
            }
            // Uptime is the local clock minus the converted boot time, printed in TimeSpan's
            // default form, for example "3.04:12:09.5000000" for three days and a little over four
            // hours. A missing boot time leaves the line empty.
            return (DateTime.Now - ManagementDateTimeConverter.ToDateTime(lastBoot)).ToString();
        });
        AppendProperty(sb, "OsBuildType", () => os.TryGetValue("BuildType"));
        AppendProperty(sb, "OsCodeSet", () => os.TryGetValue("CodeSet"));
        AppendProperty(sb, "OsDataExecutionPreventionAvailable", () => os.TryGetValue("DataExecutionPrevention_Available"));
        AppendProperty(sb, "OsDataExecutionPrevention32BitApplications", () => os.TryGetValue("DataExecutionPrevention_32BitApplications"));
        AppendProperty(sb, "OsDataExecutionPreventionDrivers", () => os.TryGetValue("DataExecutionPrevention_Drivers"));
        AppendProperty(sb, "OsDataExecutionPreventionSupportPolicy", () => MapDepPolicy(os.TryGetValue("DataExecutionPrevention_SupportPolicy")));
        AppendProperty(sb, "OsDebug", () => os.TryGetValue("Debug"));
        AppendProperty(sb, "OsDistributed", () => os.TryGetValue("Distributed"));
        AppendProperty(sb, "OsEncryptionLevel", () => os.TryGetValue("EncryptionLevel"));
        AppendProperty(sb, "OsForegroundApplicationBoost", () => MapForegroundBoost(os.TryGetValue("ForegroundApplicationBoost")));
        AppendProperty(sb, "OsTotalVisibleMemorySize", () => os.TryGetValue("TotalVisibleMemorySize"));
        AppendProperty(sb, "OsFreePhysicalMemory", () => os.TryGetValue("FreePhysicalMemory"));
        // Both virtual memory values are read once and reused by three lines.
        var totalVirtualMemory = os.TryGetValue("TotalVirtualMemorySize");
        var freeVirtualMemory = os.TryGetValue("FreeVirtualMemory");
        AppendProperty(sb, "OsTotalVirtualMemorySize", () => totalVirtualMemory);
        AppendProperty(sb, "OsFreeVirtualMemory", () => freeVirtualMemory);
        // In-use memory is total minus free, computed only when both values arrive as ulong. For
        // example, 16000000 total and 6000000 free gives 10000000. Otherwise the line is blank.
        AppendProperty(sb, "OsInUseVirtualMemory", () => totalVirtualMemory is ulong total && freeVirtualMemory is ulong free ? total - free : null);
        AppendProperty(sb, "OsTotalSwapSpaceSize", () => os.TryGetValue("TotalSwapSpaceSize"));
        AppendProperty(sb, "OsSizeStoredInPagingFiles", () => os.TryGetValue("SizeStoredInPagingFiles"));
        AppendProperty(sb, "OsFreeSpaceInPagingFiles", () => os.TryGetValue("FreeSpaceInPagingFiles"));
        AppendProperty(sb, "OsPagingFiles", () => FormatArray(QueryWmiStrings("SELECT Name FROM Win32_PageFileUsage", "Name")));
        // The HAL version comes from hal.dll's version resource, not from WMI.
        AppendProperty(sb, "OsHardwareAbstractionLayer", GetHardwareAbstractionLayerVersion);
        AppendProperty(sb, "OsInstallDate", () => FormatWmiDateTime(os.TryGetValue("InstallDate")));
        AppendProperty(sb, "OsManufacturer", () => os.TryGetValue("Manufacturer"));
        AppendProperty(sb, "OsMaxNumberOfProcesses", () => os.TryGetValue("MaxNumberOfProcesses"));
        AppendProperty(sb, "OsMaxProcessMemorySize", () => os.TryGetValue("MaxProcessMemorySize"));
        AppendProperty(sb, "OsMuiLanguages", () => FormatArray(os.TryGetValue("MUILanguages")));
        AppendProperty(sb, "OsNumberOfLicensedUsers", () => os.TryGetValue("NumberOfLicensedUsers"));
        AppendProperty(sb, "OsNumberOfProcesses", () => os.TryGetValue("NumberOfProcesses"));
        AppendProperty(sb, "OsNumberOfUsers", () => os.TryGetValue("NumberOfUsers"));
        AppendProperty(sb, "OsOrganization", () => os.TryGetValue("Organization"));
        AppendProperty(sb, "OsArchitecture", () => os.TryGetValue("OSArchitecture"));
        AppendProperty(sb, "OsLanguage", () => FormatOsLanguage(os.TryGetValue("OSLanguage")));
        AppendProperty(sb, "OsProductSuites", () => FormatProductSuites(os.TryGetValue("OSProductSuite")));
        AppendProperty(sb, "OsOtherTypeDescription", () => os.TryGetValue("OtherTypeDescription"));
        AppendProperty(sb, "OsPAEEnabled", () => os.TryGetValue("PAEEnabled"));
        AppendProperty(sb, "OsPortableOperatingSystem", () => os.TryGetValue("PortableOperatingSystem"));
        AppendProperty(sb, "OsPrimary", () => os.TryGetValue("Primary"));
        AppendProperty(sb, "OsProductType", () => MapOsProductType(os.TryGetValue("ProductType")));
        AppendProperty(sb, "OsRegisteredUser", () => os.TryGetValue("RegisteredUser"));
        AppendProperty(sb, "OsSerialNumber", () => os.TryGetValue("SerialNumber"));
        AppendProperty(sb, "OsServicePackMajorVersion", () => os.TryGetValue("ServicePackMajorVersion"));
        AppendProperty(sb, "OsServicePackMinorVersion", () => os.TryGetValue("ServicePackMinorVersion"));
        AppendProperty(sb, "OsStatus", () => os.TryGetValue("Status"));
        AppendProperty(sb, "OsSuites", () => FormatOsSuites(os.TryGetValue("SuiteMask")));
        AppendProperty(sb, "OsServerLevel", () => os.TryGetValue("ServerLevel"));
    }

    /// <summary>
    /// Only 18 has a name here; every other OSType number is printed as digits.
    /// </summary>
    private static string MapOsType(object? value)
    {
        if (value is not ushort v)
        {
            return string.Empty;
        }

        return v switch
        {
            18 => "WINNT",
            _ => v.ToString()
        };
    }

    /// <summary>
    /// The DEP support policy may arrive as byte or uint. Both are widened to uint before matching,
    /// so 3 gives "OptOut" either way.
    /// </summary>
    private static string MapDepPolicy(object? value)
    {
        if (value is not (byte or uint))
        {
            return string.Empty;
        }

        var v = Convert.ToUInt32(value);
        return v switch
        {
            0 => "AlwaysOff",
            1 => "AlwaysOn",
            2 => "OptIn",
            3 => "OptOut",
            _ => v.ToString()
        };
    }

    /// <summary>
    /// Uses the same widening as MapDepPolicy; for example, 2 gives "Maximum".
    /// </summary>
    private static string MapForegroundBoost(object? value)
    {
        if (value is not (byte or uint))
        {
            return string.Empty;
        }

        var v = Convert.ToUInt32(value);
        return v switch
        {
            0 => "None",
            1 => "Minimum",
            2 => "Maximum",
            _ => v.ToString()
        };
    }

    /// <summary>
    /// Only a uint is accepted, and values 1 to 3 are named.
    /// </summary>
    private static string MapOsProductType(object? value)
    {
        if (value is not uint v)
        {
            return string.Empty;
        }

        return v switch
        {
            1 => "WorkStation",
            2 => "DomainController",
            3 => "Server",
            _ => v.ToString()
        };
    }

    /// <summary>
    /// Locale arrives as a hexadecimal string; for example, "0409" parses to 1033, which yields the
    /// culture name "en-US". A string that does not parse, or a number with no matching culture, is
    /// returned unchanged.
    /// </summary>
    private static string FormatLocale(object? localeValue)
    {
        if (localeValue is not string locale)
        {
            return string.Empty;
        }
        try
        {
            return CultureInfo.GetCultureInfo(int.Parse(locale, NumberStyles.HexNumber)).Name;
        }
        catch
        {
            return locale;
        }
    }

    /// <summary>
    /// OSLanguage arrives as a decimal uint and is used directly as a culture identifier, so 1033
    /// gives "en-US". An identifier with no culture prints the number.
    /// </summary>
    private static string FormatOsLanguage(object? value)
    {
        if (value is not uint lang)
        {
            return string.Empty;
        }
        try
        {
            return CultureInfo.GetCultureInfo((int)lang).Name;
        }
        catch
        {
            return lang.ToString();
        }
    }

    /// <summary>
    /// Reads the version resource of hal.dll in the system directory. It prefers the product
    /// version, falls back to the file version, and gives an empty string if neither exists.
    /// </summary>
    private static string GetHardwareAbstractionLayerVersion()
    {
        var halVersion = FileVersionInfo.GetVersionInfo(Path.Combine(Environment.SystemDirectory, "hal.dll"));
        return halVersion.ProductVersion ?? halVersion.FileVersion ?? string.Empty;
    }

    /// <summary>
    /// Bit flags and names for the OSProductSuite mask, in ascending bit order. Bit 0x1000 has no
    /// entry, so it is never named.
    /// </summary>
    private static readonly (uint flag, string name)[] ProductSuiteFlags =
    [
        (0x00000001, "SmallBusiness"),
        (0x00000002, "Enterprise"),
        (0x00000004, "BackOffice"),
        (0x00000008, "Communications"),
        (0x00000010, "TerminalServices"),
        (0x00000020, "SmallBusinessRestricted"),
        (0x00000040, "EmbeddedNT"),
        (0x00000080, "DataCenter"),
        (0x00000100, "TerminalServicesSingleSession"),
        (0x00000200, "HomeEdition"),
        (0x00000400, "Blade"),
        (0x00000800, "EmbeddedRestricted"),
        (0x00002000, "SecurityAppliance"),
        (0x00004000, "StorageServer"),
        (0x00008000, "ComputeServer")
    ];

    /// <summary>
    /// Same flags and names as ProductSuiteFlags but in a different order, with the two
    /// terminal-services entries first. Names are emitted in table order, so this table decides how
    /// the SuiteMask list is ordered.
    /// </summary>
    private static readonly (uint flag, string name)[] OsSuiteFlags =
    [
        (0x00000010, "TerminalServices"),
        (0x00000100, "TerminalServicesSingleSession"),
        (0x00000001, "SmallBusiness"),
        (0x00000002, "Enterprise"),
        (0x00000004, "BackOffice"),
        (0x00000008, "Communications"),
        (0x00000020, "SmallBusinessRestricted"),
        (0x00000040, "EmbeddedNT"),
        (0x00000080, "DataCenter"),
        (0x00000200, "HomeEdition"),
        (0x00000400, "Blade"),
        (0x00000800, "EmbeddedRestricted"),
        (0x00002000, "SecurityAppliance"),
        (0x00004000, "StorageServer"),
        (0x00008000, "ComputeServer")
    ];

    private static string FormatProductSuites(object? value) => FormatSuiteMask(value, ProductSuiteFlags);

    private static string FormatOsSuites(object? value) => FormatSuiteMask(value, OsSuiteFlags);

    /// <summary>
    /// Names every flag whose bit is set in the mask, in table order, and ignores unnamed bits. For
    /// example, a mask of 0x112 prints "{TerminalServices, TerminalServicesSingleSession,
    /// Enterprise}" with OsSuiteFlags and "{Enterprise, TerminalServices,
    /// TerminalServicesSingleSession}" with ProductSuiteFlags. A non-uint value, or a mask with no
    /// named bits, gives an empty string.
    /// </summary>
    private static string FormatSuiteMask(object? value, (uint flag, string name)[] flags)
    {
        if (value is not uint mask)
        {
            return string.Empty;
        }

        var list = new List<string>();
        foreach (var (flag, name) in flags)
        {
            if ((mask & flag) != 0)
            {
                list.Add(name);
            }
        }

        return list.Count > 0 ? FormatArray(list.ToArray()) : string.Empty;
    }

    /// <summary>
    /// Keyboard layout, time zone, logon server and power role come, in that order, from the
    /// registry, .NET, the environment and PowrProf.
    /// </summary>
    private void AppendMiscProperties(StringBuilder sb)
    {
        AppendProperty(sb, "KeyboardLayout", () =>
        {
            // Reads the current user's first preloaded layout as a hexadecimal string; a missing
            // value leaves the line blank.
            using var hkcu = registry.OpenBaseKey(Microsoft.Win32.RegistryHive.CurrentUser, Microsoft.Win32.RegistryView.Default);
            using var preload = hkcu.OpenSubKey("Keyboard Layout\\Preload");
            var layoutIdStr = preload?.GetValue("1")?.ToString();
            if (layoutIdStr == null)
            {
                return null;
            }
            // A value that is not hexadecimal is printed as read.
            if (!int.TryParse(layoutIdStr, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var layoutId))
            {
                return layoutIdStr;
            }
            try
            {
                // Only the low 16 bits are used as the culture identifier; for example, "00000409"
                // gives 0x409, which is 1033, which gives "en-US". An identifier without a culture
                // falls back to the raw string.
                return CultureInfo.GetCultureInfo(layoutId & 0xFFFF).Name;
            }
            catch
            {
                return layoutIdStr;
            }
        });
        AppendProperty(sb, "TimeZone", () => TimeZoneInfo.Local.DisplayName);
        AppendProperty(sb, "LogonServer", () => Environment.GetEnvironmentVariable("LOGONSERVER"));
        // The native role number is turned into a name by the same mapping used for
        // PCSystemTypeEx.
        AppendProperty(sb, "PowerPlatformRole", () => MapPowerPlatformRole(NativeMethods.PowerDeterminePlatformRoleEx(2)));
    }

    /// <summary>
    /// Values 0 to 9 are named; unlike MapPcSystemType, 8 is Slate and 9 is Maximum.
    /// </summary>
    private static string MapPowerPlatformRole(int role) => role switch
    {
        0 => "Unspecified",
        1 => "Desktop",
        2 => "Mobile",
        3 => "Workstation",
        4 => "EnterpriseServer",
        5 => "SOHOServer",
        6 => "AppliancePC",
        7 => "PerformanceServer",
        8 => "Slate",
        9 => "Maximum",
        _ => role.ToString()
    };

    /// <summary>
    /// When the computer system reports a hypervisor, the four requirement lines are written with
    /// empty values; otherwise they are read from Win32_OperatingSystem and Win32_Processor. Both
    /// branches write the same four names, so the shape of the output does not change.
    /// </summary>
    private static void AppendHyperVProperties(StringBuilder sb, ManagementObject? cs)
    {
        if (cs?.TryGetValue("HypervisorPresent") is bool hypervisorPresent && hypervisorPresent)
        {
            AppendProperty(sb, "HyperVRequirementDataExecutionPreventionAvailable", () => null);
            AppendProperty(sb, "HyperVRequirementSecondLevelAddressTranslation", () => null);
            AppendProperty(sb, "HyperVRequirementVirtualizationFirmwareEnabled", () => null);
            AppendProperty(sb, "HyperVRequirementVMMonitorModeExtensions", () => null);
            return;
        }

        // Fetched here rather than shared with RetrieveComputerInfo, whose operating-system object
        // has already been disposed by the time this section runs. Either query may return null,
        // which leaves its lines empty.
        using var os = QueryWmiFirst("Win32_OperatingSystem");
        using var processor = QueryWmiFirst("Win32_Processor");
        AppendProperty(sb, "HyperVRequirementDataExecutionPreventionAvailable", () => os?.TryGetValue("DataExecutionPrevention_Available"));
        AppendProperty(sb, "HyperVRequirementSecondLevelAddressTranslation", () => processor?.TryGetValue("SecondLevelAddressTranslationExtensions"));
        AppendProperty(sb, "HyperVRequirementVirtualizationFirmwareEnabled", () => processor?.TryGetValue("VirtualizationFirmwareEnabled"));
        AppendProperty(sb, "HyperVRequirementVMMonitorModeExtensions", () => processor?.TryGetValue("VMMonitorModeExtensions"));
    }

    /// <summary>
    /// Queries a separate WMI namespace, so it builds its own searcher instead of using
    /// QueryWmiFirst. Exceptions here reach AppendSection and become one error line. If no instance
    /// is returned, the section writes nothing.
    /// </summary>
    private static void AppendDeviceGuardProperties(StringBuilder sb)
    {
        const string wmiNamespace = "root\\Microsoft\\Windows\\DeviceGuard";
        const string wmiQuery = "SELECT * FROM Win32_DeviceGuard";
        using var searcher = new ManagementObjectSearcher(wmiNamespace, wmiQuery);
        searcher.Options.Timeout = WmiTimeout;
        using var collection = searcher.Get();
        using var dg = collection.OfType<ManagementObject>().FirstOrDefault();
        if (dg == null)
        {
            return;
        }

        AppendProperty(sb, "DeviceGuardSmartStatus", () => MapDeviceGuardSmartStatus(dg.TryGetValue("VirtualizationBasedSecurityStatus")));
        AppendProperty(sb, "DeviceGuardRequiredSecurityProperties", () => FormatArray(dg.TryGetValue("RequiredSecurityProperties")));
        AppendProperty(sb, "DeviceGuardAvailableSecurityProperties", () => FormatArray(dg.TryGetValue("AvailableSecurityProperties")));
        AppendProperty(sb, "DeviceGuardSecurityServicesConfigured", () => FormatArray(dg.TryGetValue("SecurityServicesConfigured")));
        AppendProperty(sb, "DeviceGuardSecurityServicesRunning", () => FormatArray(dg.TryGetValue("SecurityServicesRunning")));
        AppendProperty(sb, "DeviceGuardCodeIntegrityPolicyEnforcementStatus", () => MapDeviceGuardEnforcement(dg.TryGetValue("CodeIntegrityPolicyEnforcementStatus")));
        AppendProperty(sb, "DeviceGuardUserModeCodeIntegrityPolicyEnforcementStatus", () => MapDeviceGuardEnforcement(dg.TryGetValue("UsermodeCodeIntegrityPolicyEnforcementStatus")));
    }

    /// <summary>
    /// The status may arrive as int or uint; both are converted to uint, so 2 gives "Running"
    /// either way.
    /// </summary>
    private static string MapDeviceGuardSmartStatus(object? value)
    {
        if (value is not (int or uint))
        {
            return string.Empty;
        }

        var v = Convert.ToUInt32(value);
        return v switch
        {
            0 => "Off",
            1 => "EnabledButNotRunning",
            2 => "Running",
            _ => v.ToString()
        };
    }

    /// <summary>
    /// Used for both the kernel and the user-mode enforcement status; for example, 1 gives
    /// "AuditMode".
    /// </summary>
    private static string MapDeviceGuardEnforcement(object? value)
    {
        if (value is not (int or uint))
        {
            return string.Empty;
        }

        var v = Convert.ToUInt32(value);
        return v switch
        {
            0 => "Off",
            1 => "AuditMode",
            2 => "EnforcementMode",
            _ => v.ToString()
        };
    }

    /// <summary>
    /// The padded name and ": " are written before the value is computed, so even a failing factory
    /// leaves its name on the line. The exception text follows, including its stack trace, and may
    /// span several lines. A null value leaves the rest of the line empty.
    /// </summary>
    private static void AppendProperty(StringBuilder sb, string name, Func<object?> valueFactory)
    {
        sb.Append(name.PadRight(PropertyNameWidth));
        sb.Append(": ");
        try
        {
            sb.AppendLine(valueFactory()?.ToString() ?? string.Empty);
        }
        catch (Exception ex)
        {
            sb.AppendLine(ex.ToString());
        }
    }

    /// <summary>
    /// Non-array values print through ToString, and null prints as empty. Arrays print as a braced,
    /// comma-separated list with null elements as empty strings, so an empty array prints "{}" and
    /// an array holding 3 and 4 prints "{3, 4}".
    /// </summary>
    private static string FormatArray(object? value)
    {
        if (value is not Array arr)
        {
            return value?.ToString() ?? string.Empty;
        }

        var elements = arr.Cast<object?>().Select(o => o?.ToString() ?? string.Empty);
        return "{" + string.Join(", ", elements) + "}";
    }

    /// <summary>
    /// Converts a DMTF datetime string with ManagementDateTimeConverter and formats it with "G". A
    /// non-string value gives an empty string, and a string that fails to convert is returned as
    /// is.
    /// </summary>
    private static string FormatWmiDateTime(object? value)
    {
        if (value is not string str)
        {
            return string.Empty;
        }
        try
        {
            var dt = ManagementDateTimeConverter.ToDateTime(str);
            return dt.ToString("G");
        }
        catch
        {
            return str;
        }
    }

    /// <summary>
    /// Runs SELECT * on the given class with the shared timeout and returns the first object, or
    /// null when there is none or when any step throws. Callers must handle null, and they dispose
    /// the returned object.
    /// </summary>
    private static ManagementObject? QueryWmiFirst(string wmiClass)
    {
        try
        {
            using var searcher = new ManagementObjectSearcher("SELECT * FROM " + wmiClass);
            searcher.Options.Timeout = WmiTimeout;
            using var collection = searcher.Get();
            return collection.OfType<ManagementObject>().FirstOrDefault();
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Unlike QueryWmiFirst, this lets exceptions reach the caller, where AppendProperty writes
    /// them on the property's line. Each object is disposed right after its property is read, and
    /// null or empty values are dropped.
    /// </summary>
    private static string[] QueryWmiStrings(string query, string propertyName)
    {
        using var searcher = CreateWmiSearcher(query);
        using var collection = searcher.Get();
        return collection.OfType<ManagementObject>()
            .Select(mo =>
            {
                using var md = mo;
                return md.TryGetValue(propertyName)?.ToString();
            })
            .Where(value => !string.IsNullOrEmpty(value))
            .ToArray()!;
    }

    /// <summary>
    /// The caller owns the returned searcher and must dispose it.
    /// </summary>
    private static ManagementObjectSearcher CreateWmiSearcher(string query)
    {
        var searcher = new ManagementObjectSearcher(new ObjectQuery(query));
        searcher.Options.Timeout = WmiTimeout;
        return searcher;
    }

    /// <summary>
    /// P/Invoke declarations for msi.dll and PowrProf.dll, plus wrappers that turn the MSI buffer
    /// calls into nullable strings.
    /// </summary>
    private static class NativeMethods
    {
        private const int ErrorSuccess = 0;
        /// <summary>
        /// Returned by the MSI calls when the buffer is too small; the size argument then holds the
        /// needed length.
        /// </summary>
        private const int ErrorMoreData = 234;
        private const int MsiInstallContextUserUnmanaged = 0x02;
        private const int MsiInstallContextMachine = 0x04;

        /// <summary>
        /// Returns the platform role as an int, which MapPowerPlatformRole turns into a name.
        /// </summary>
        [DllImport("PowrProf.dll", CharSet = CharSet.Unicode)]
        public static extern int PowerDeterminePlatformRoleEx(int version);

        /// <summary>
        /// Returns the product's install state as an int, which CollectUninstallEntries prints
        /// unchanged.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        public static extern int MsiQueryProductState(string szProduct);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiGetProductInfo(
            string szProduct,
            string szAttribute,
            StringBuilder lpValueBuf,
            ref uint pcchValueBuf);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiSourceListGetInfo(
            string szProductCodeOrPatchCode,
            string? szUserSid,
            int dwContext,
            uint dwOptions,
            string szProperty,
            StringBuilder szValue,
            ref uint pcchValue);

        /// <summary>
        /// Starts with a 256-character buffer. On ErrorMoreData the count written back leaves out
        /// the terminating null, so one is added before the single retry. Any result other than
        /// success, including a second failure, gives null.
        /// </summary>
        public static string? GetMsiProperty(string productCode, string property)
        {
            uint size = 256;
            var buf = new StringBuilder((int)size);
            var result = MsiGetProductInfo(productCode, property, buf, ref size);
            if (result == ErrorMoreData)
            {
                size++;
                buf = new StringBuilder((int)size);
                result = MsiGetProductInfo(productCode, property, buf, ref size);
            }

            return result == ErrorSuccess ? buf.ToString() : null;
        }

        /// <summary>
        /// Tries the machine install context first, with the same grow-and-retry step. Only if that
        /// fails does it repeat the lookup in the unmanaged per-user context, returning null when
        /// both fail.
        /// </summary>
        public static string? GetMsiSourceProperty(string productCode, string property)
        {
            uint size = 256;
            var buf = new StringBuilder((int)size);
            var result = MsiSourceListGetInfo(productCode, null, MsiInstallContextMachine, 0, property, buf, ref size);
            if (result == ErrorMoreData)
            {
                size++;
                buf = new StringBuilder((int)size);
                result = MsiSourceListGetInfo(productCode, null, MsiInstallContextMachine, 0, property, buf, ref size);
            }
            if (result == ErrorSuccess)
            {
                return buf.ToString();
            }

            // Size and buffer are reset because the machine-context calls overwrote size.
            size = 256;
            buf = new StringBuilder((int)size);
            result = MsiSourceListGetInfo(productCode, null, MsiInstallContextUserUnmanaged, 0, property, buf, ref size);
            if (result == ErrorMoreData)
            {
                size++;
                buf = new StringBuilder((int)size);
                result = MsiSourceListGetInfo(productCode, null, MsiInstallContextUserUnmanaged, 0, property, buf, ref size);
            }

            return result == ErrorSuccess ? buf.ToString() : null;
        }
    }
}
