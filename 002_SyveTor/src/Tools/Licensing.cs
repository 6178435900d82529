/*
 * Loads, verifies and stores a signed XML license file, and enforces time limits on it through a
 * small hidden file on disk. The static Licensing methods find or import the license file,
 * License.ReadLicense parses it, and the result is kept in CurrentLicense for callers to query.
 * Each read of License.IsValid on a time-limited license rereads and rewrites its expire file
 * under CommonApplicationData. That file holds the last-seen timestamp and the run time counted
 * for the current day. The license is refused once the end date passes, the clock runs back more
 * than a day, or more than two days of ticks pile up within one day.
 */
using System;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Xml;
using SyveTor.Views;

namespace SyveTor.Tools
{
  public class Licensing
  {
    #region Nested types

    public enum LicenseType
    {
      None = 0,
      Standard
    }

    /// <summary>
    /// Immutable snapshot of one parsed license; instances come only from ReadLicense, because
    /// every setter is private.
    /// </summary>
    public class License
    {
      #region Properties

      public Version Version { get; private set; }
      public string Number { get; private set; }
      public Licensing.LicenseType Type { get; private set; }
      public DateTime End { get; private set; }
      public DateTime Date { get; private set; }
      public bool IsLimited { get; private set; }
      public string Name { get; private set; }
      public string Company { get; private set; }
      public string Location { get; private set; }
      public bool IsReseller { get; private set; }
      public string Guid { get; private set; }
      public bool UseDongle { get; private set; }
      public string DongleId { get; private set; }
      public bool IsObsolete { get { return false; } }
      /// <summary>
      /// Not a plain getter: for a limited license, each read creates or rewrites the expire file
      /// and may throw LicensingException.
      /// </summary>
      public bool IsValid { get { return RenewExspiringData(); } }
      public List<int> ValidVendors { get; private set; }

      #endregion

      #region Own Methods

      /// <summary>
      /// Returns null for a missing, malformed, wrongly signed or incomplete file. Only unexpected
      /// errors are rethrown, wrapped in LicensingException.
      /// </summary>
      internal static License ReadLicense(string file)
      {
        var xd = new XmlDocument();
        xd.XmlResolver = null;

        License licence = null;
        try
        {
          xd.Load(file);

          if (xd.DocumentElement == null || xd.DocumentElement.Name != "BACeye")
            return null;

          //Checksum
          XmlNode codeNode = xd.DocumentElement.SelectSingleNode("code");
          if (codeNode == null)
            return null;
          string checksumInFile = codeNode.InnerText;
          // The checksum is computed with the stored code swapped for Key, so the signed text
          // never contains its own hash. xd keeps this swap, and it also feeds the Guid hash
          // below.
          codeNode.InnerText = Key;
          // Spaces become '&' before hashing, so the checksum covers the serialized root element
          // in that altered form.
          string dataInFile = xd.DocumentElement.OuterXml.Replace(' ', '&');
          string hash = Hasher(dataInFile);
          if (checksumInFile != hash)
            return null;

          XmlNode version = xd.DocumentElement.Attributes.GetNamedItem("version");
          XmlNode licenseNode = xd.DocumentElement.SelectSingleNode("license");
          XmlNode customerNode = xd.DocumentElement.SelectSingleNode("customer");

          if (version == null
            || licenseNode == null || licenseNode.Attributes == null
            || customerNode == null || customerNode.Attributes == null)
            return null;

          XmlNode number = licenseNode.Attributes.GetNamedItem("number");
          XmlNode type = licenseNode.Attributes.GetNamedItem("type");
          XmlNode valid = licenseNode.Attributes.GetNamedItem("valid");
          XmlNode date = licenseNode.Attributes.GetNamedItem("date");

          XmlNode name = customerNode.Attributes.GetNamedItem("name");
          XmlNode company = customerNode.Attributes.GetNamedItem("company");
          XmlNode location = customerNode.Attributes.GetNamedItem("location");

          XmlNode resellerAtt = customerNode.Attributes.GetNamedItem("reseller");
          Boolean reseller = false;
          // When a reseller attribute is present, a licensee element supplies the customer fields
          // instead. Without one, the license is marked reseller-only and the callers reject it.
          if(resellerAtt != null)
          {
            var licensee = xd.DocumentElement.SelectSingleNode("licensee") as XmlElement;
            if(licensee != null)
            {
              name = licensee.Attributes.GetNamedItem("name");
              company = licensee.Attributes.GetNamedItem("company");
              location = licensee.Attributes.GetNamedItem("location");
            }
            else
            {
              reseller = true;
            }
          }

          if (number == null ||
            type == null ||
            name == null ||
            company == null ||
            location == null || valid == null)
            return null;

          Version v = null;
          // An empty version attribute is accepted and leaves Version null.
          if(!String.IsNullOrEmpty(version.Value) && !Version.TryParse(version.Value, out v))
            return null;

          bool isEndLimited = false;
          DateTime end = new DateTime();
          // An empty valid attribute means no end date: IsLimited stays false and End stays at
          // DateTime.MinValue.
          if (!String.IsNullOrEmpty(valid.Value))
          {
            if (!DateTime.TryParseExact(valid.Value, "dd.MM.yyyy", new CultureInfo("de-DE", true), DateTimeStyles.None, out end))
              return null;
            isEndLimited = true;
          }

          // Without a date attribute, the issue date defaults to the local time at parse.
          DateTime da = DateTime.Now;
          if (date != null)
          {
            if (!DateTime.TryParseExact(date.Value, "dd.MM.yyyy", new CultureInfo("de-DE", true), DateTimeStyles.None, out da))
              return null;
          }

          Licensing.LicenseType outType;
          // Enum.TryParse also accepts numeric text, so "1" yields Standard.
          if (!Enum.TryParse(type.Value, out outType))
            return null;

          bool useDongle = false;
          string dongleId = String.Empty;
          XmlNode dongleNode = xd.DocumentElement.SelectSingleNode("dongle");
          if(dongleNode != null && dongleNode.Attributes != null)
          {
            var useDongleNode = dongleNode.Attributes.GetNamedItem("useDongle");
            if(useDongleNode != null)
              useDongle = useDongleNode.Value == "1";
            dongleId = dongleNode.InnerText;
          }

          //List of valid vendor ids
          var valVendors = new List<int>();
          XmlNode vendorNode = xd.DocumentElement.SelectSingleNode("vendorlist");
          if(vendorNode != null && !String.IsNullOrEmpty(vendorNode.InnerText))
          {
            // Splits InnerXml on ';' and drops entries that are not integers. For example,
            // "5;12;x" gives [5, 12].
            string[] vendors = vendorNode.InnerXml.Split(new []{ ';'});
            if(vendors.Length > 0)
            {
              foreach(var v1 in vendors)
              {
                int vendorId;
                if(Int32.TryParse(v1, out vendorId))
                  valVendors.Add(vendorId);
              }
            }
          }
                    
          // Builds an 8-4-4-4-12 id from the first 8 hex digits of the whole document's hash plus
          // digits 8 onward of the checksum. The checksum is known to be 32 characters here,
          // because it matched a Hasher result.
          string guid = Hasher(xd.OuterXml).Substring(0, 8) + "-" + checksumInFile.Substring(8, 4) + "-" + checksumInFile.Substring(12, 4) + "-" + checksumInFile.Substring(16, 4) + "-" + checksumInFile.Substring(20);

          licence = new License
            {
              Version = v,
              Number = number.Value,
              Type = outType,
              IsLimited = isEndLimited,
              End = end,
              Date = da,
              Name = name.Value,
              Company = company.Value,
              Location = location.Value,
              IsReseller = reseller,
              Guid = guid,
              UseDongle = useDongle,
              DongleId = dongleId,
              ValidVendors = valVendors
            };
        }
        catch (Exception e)
        {
          if (!(e is XmlException || e is FileNotFoundException || e is FormatException || e is OverflowException))
            throw new LicensingException("ReadLicenseKey()", "Failed to access license data in file '" + file + "'!", e);

          licence = null;
        }

        return licence;
      }

      /// <summary>
      /// Returns true when unlimited or still within limits; otherwise returns false. It also keeps
      /// the per-license expire file and LastRenewTicks up to date between calls.
      /// </summary>
      internal bool RenewExspiringData()
      {
        if (!IsLimited)
          return true;

        var now = DateTime.UtcNow;

        //Clock set back before license date?
        if (now.Date < Date.Date - new TimeSpan(1, 0, 0, 0))
          return false;

        //Get licence specific id
        string assemblyId = null;
        // If several GuidAttribute instances are found, the last one enumerated names the
        // subfolder.
        foreach (object attribute in Assembly.GetExecutingAssembly().GetCustomAttributes(true))
        {
          var guidAttribute = attribute as GuidAttribute;
          if (guidAttribute != null)
            assemblyId = guidAttribute.Value;
        }

        //File folder path for expire data
        string attSubDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        if (assemblyId != null)
          attSubDir = Path.Combine(attSubDir, assemblyId);

        //Expire file path
        string filepath = Path.Combine(attSubDir, Guid);

        try
        {
          // The lock is per License instance, so it only serializes calls on the same object.
          lock (ExpiringDataLock)
          {
            var di = new DirectoryInfo(attSubDir);
            if (!di.Exists)
            {
              di.Create();
              di.Attributes = FileAttributes.Hidden;
            }

            var fi = new FileInfo(filepath);
            if (!fi.Exists)
            {
              if (now.Date > End.Date)
                return false;

              //Create expire file
              WriteExpiringData(fi, now.Date, 0);
            }
            else
            {
              DateTime lastCall;
              long totalTicksToday;
              if (!ReadExpiringData(fi, out lastCall, out totalTicksToday))
                return false;

              if (lastCall.Date > End.Date)
                return false;

              // On the first call in this instance, the stored timestamp becomes the baseline. For
              // example, a file stamped 10:00 checked at 10:30 the same day adds 30 minutes.
              if (LastRenewTicks == 0)
                LastRenewTicks = lastCall.Ticks;

              if (now.Date > lastCall.Date)
              {
                //New day => reset totalTicks
                totalTicksToday = 0;
              }
              else if (now.Ticks > LastRenewTicks)
              {
                //Add difference of ticks between now and last call to totalTicks
                totalTicksToday += now.Ticks - LastRenewTicks;
              }

              //Update timestamp in expire file
              WriteExpiringData(fi, now > lastCall ? now : lastCall, totalTicksToday);

              LastRenewTicks = now.Ticks;

              // Checks run after the write, so a refused call still updates the file. The tick
              // limit is 1,728,000,000,000, which is two days.
              if (now.Date > End.Date || now.Date < lastCall.Date - new TimeSpan(1, 0, 0, 0) || totalTicksToday > 2 * 24 * 3600 * 10000000L)
                //2 days in ticks is 2 * 24h * 60min * 60s * 10^7 ticks
                return false;
            }
          }
        }
        catch (Exception e)
        {
          if (e is UnauthorizedAccessException)
            return false;

          throw new LicensingException("CheckExspiringData()", "Failed to access expiring data!", e);
        }

        return true;
      }

      /// <summary>
      /// Expects at least 16 bytes: two Int64 values for timestamp ticks and today's ticks, in
      /// BitConverter byte order. A shorter file returns false.
      /// </summary>
      private bool ReadExpiringData(FileInfo fi, out DateTime timestamp, out long totalTicksToday)
      {
        timestamp = DateTime.UtcNow;
        totalTicksToday = 0;

        using (FileStream fs = fi.Open(FileMode.Open, FileAccess.Read))
        {
          byte[] buffer = new byte[8];
          int readLength = fs.Read(buffer, 0, buffer.Length);
          if (readLength != buffer.Length)
            return false;
          long ticks = buffer.Length == 8 ? BitConverter.ToInt64(buffer, 0) : BitConverter.ToInt32(buffer, 0);
          timestamp = new DateTime(ticks);

          readLength = fs.Read(buffer, 0, buffer.Length);
          if (readLength != buffer.Length)
            return false;
          totalTicksToday = buffer.Length == 8 ? BitConverter.ToInt64(buffer, 0) : BitConverter.ToInt32(buffer, 0);
        }

        return true;
      }

      private void WriteExpiringData(FileInfo fi, DateTime timestamp, long totalTicksToday)
      {
        // OpenOrCreate does not truncate, but exactly 16 bytes are always written from offset 0,
        // overwriting the old record.
        using (FileStream fs = fi.Open(FileMode.OpenOrCreate, FileAccess.Write))
        {
          byte[] buffer = BitConverter.GetBytes(timestamp.Ticks);
          fs.Write(buffer, 0, buffer.Length);
          
          buffer = BitConverter.GetBytes(totalTicksToday);
          fs.Write(buffer, 0, buffer.Length);
        }

        // Sets Hidden as the only attribute, replacing any others on the file.
        fi.Attributes = FileAttributes.Hidden;
      }

      /// <summary>
      /// Returns the MD5 digest as 32 lowercase hex characters, over the bytes of Encoding.Default.
      /// The result therefore depends on the machine's default code page.
      /// </summary>
      private static string Hasher(string data)
      {
        MD5 md5 = MD5.Create();
        byte[] hash = md5.ComputeHash(Encoding.Default.GetBytes(data));
        var sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
          sb.Append(hash[i].ToString("x2"));
        return sb.ToString();
      }

      /// <summary>
      /// Ticks of the previous successful renewal in this process; 0 means not yet set.
      /// </summary>
      private long LastRenewTicks { get; set; }
      private object _expiringDataLock;
      private object ExpiringDataLock { get { return _expiringDataLock ?? (_expiringDataLock = new object()); } }

      #endregion
    }

    /// <summary>
    /// Result codes for ReadLicense, ImportLicense and CopyLicense.
    /// </summary>
    public enum LicensingError
    {
      Ok,
      Invalid,
      Corrupt,
      UnauthorizedCopy,
      UnauthorizedDelete,
      Obsolete,
      ResellerOnly
    }

    #endregion

    #region Constants

    private const string LicenseFileName = "BACeye.lic";
    /// <summary>
    /// Placeholder for the stored checksum while hashing; a different value would reject every
    /// existing license file.
    /// </summary>
    private const string Key = "LICENSE_CHECKSUM_KEY_PLACEHOLDER";
    
    #endregion

    #region Properties

    public static Licensing.LicenseType CurrentLicenseType
    {
      get
      {
        // Short-circuit order matters: IsValid touches the expire file, and
        // MainWindow.InitLicenseMode runs only when the earlier checks pass.
        if (CurrentLicense == null || !CurrentLicense.IsValid || CurrentLicense.IsObsolete || !MainWindow.InitLicenseMode())
          return LicenseType.None;

        return CurrentLicense.Type;
      }
    }

    public static License CurrentLicense { get; private set; }

    #endregion

    #region Own Methods

    /// <summary>
    /// A null or empty argument means the default BACeye.lic in the license directory.
    /// </summary>
    public static Licensing.LicensingError ReadLicense(string externLicenseFile)
    {
      string file = string.IsNullOrEmpty(externLicenseFile) ? Path.Combine(GetLicenseDirectory(), LicenseFileName) : externLicenseFile;
      if (!File.Exists(file))
        return LicensingError.Ok;

      License newLicense = License.ReadLicense(file);

      if (newLicense == null)
        return LicensingError.Corrupt;

      if (newLicense.IsReseller)
        return LicensingError.ResellerOnly;

      // Set before the validity check, so an expired license still becomes current while Invalid
      // is reported. Reseller licenses never become current.
      CurrentLicense = newLicense;

      if (!CurrentLicense.IsValid)
        return LicensingError.Invalid;

      if (CurrentLicense.IsObsolete)
        return LicensingError.Obsolete;

      return LicensingError.Ok;
    }

    /// <summary>
    /// Unlike ReadLicense, validity is checked before the reseller test, so the expire file is
    /// touched even for reseller-only licenses. CurrentLicense changes only after a successful
    /// copy.
    /// </summary>
    public static Licensing.LicensingError ImportLicense(string newLicenseFile)
    {
      License newLicense = License.ReadLicense(newLicenseFile);

      if (newLicense == null)
        return LicensingError.Corrupt;

      if (!newLicense.IsValid)
        return LicensingError.Invalid;

      if (newLicense.IsObsolete)
        return LicensingError.Obsolete;

      if (newLicense.IsReseller)
        return LicensingError.ResellerOnly;

      LicensingError error = CopyLicense(newLicenseFile, GetLicenseDirectory());

      if (error == LicensingError.Ok)
        CurrentLicense = newLicense;

      return error;
    }

    /// <summary>
    /// Refreshes the expire-file counters and ignores the result.
    /// </summary>
    public static void RenewExpiringData()
    {
      if (CurrentLicense != null && CurrentLicense.IsLimited)
        CurrentLicense.RenewExspiringData();
    }

    /// <summary>
    /// The old license is deleted first, and a refused delete or copy returns its own code. Any
    /// other I/O error is wrapped in LicensingException.
    /// </summary>
    private static LicensingError CopyLicense(string newLicenseFile, string licensePath)
    {
      string licenseFile = Path.Combine(licensePath, LicenseFileName);

      if (File.Exists(licenseFile))
      {
        try
        {
          File.Delete(licenseFile);
        }
        catch (Exception e)
        {
          if (e is UnauthorizedAccessException)
            return LicensingError.UnauthorizedDelete;

          throw new LicensingException("CopyLicense()", "Failed to delete existing license '" + licenseFile + "'!", e);
        }
      }

      try
      {
        if (!Directory.Exists(licensePath))
          Directory.CreateDirectory(licensePath);

        File.Copy(newLicenseFile, licenseFile, true);
      }
      catch (Exception e)
      {
        if (e is UnauthorizedAccessException)
          return LicensingError.UnauthorizedCopy;

        throw new LicensingException("ImportLicense()", "Failed to copy license to '" + licenseFile + "'!", e);
      }

      return LicensingError.Ok;
    }

    /// <summary>
    /// null prefers the executable's folder unless it lies under a Program Files folder; false
    /// forces that folder, and true forces CommonApplicationData\BACeye. That folder is also the
    /// fallback.
    /// </summary>
    private static string GetLicenseDirectory(bool? inAppData = null)
    {
      string licensePath = null;
      if (!inAppData.HasValue || !inAppData.Value)
      {
        licensePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        if (!inAppData.HasValue && licensePath != null)
        {
          if (licensePath.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)) ||
            licensePath.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)))
            licensePath = null;
        }
      }

      return licensePath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BACeye");
    }
        
    public static bool? DemoMode
    {
      get;
      set;
    }


    /// <summary>
    /// With no license or an empty vendor list, every id is valid. With [5, 12], 7 is rejected.
    /// </summary>
    public static bool IsVendorIdValid(int vendorId)
    {
      bool isvalid = true;
      var license = CurrentLicense;
      if (license != null && license.ValidVendors.Count > 0)
      {
        if (!license.ValidVendors.Contains(vendorId))
          isvalid = false;
      }
      return isvalid;
    }

    /// <summary>
    /// True only when a license is loaded and lists at least one vendor.
    /// </summary>
    public static bool IsLicenseVendorSpecific()
    {
      bool isValid = false;
      var license = CurrentLicense;
      if(license != null)
      {
        isValid = license.ValidVendors.Count > 0;
      }
      return isValid;
    }
    #endregion
  }
}
