/*
 * Custom setup actions for JalviRen. Install registers the event log source, stages an autoupdate
 * configuration listing the versions of the product and the chosen plugins, creates or upgrades
 * the database after asking the user, and grants Users write access to the data folder and
 * database. Commit moves the staged configuration into place, deletes .tmp files and sets the
 * startup entry. Rollback removes what a fresh install added plus the staged file, and Uninstall
 * clears the configuration, lock file, event source, optionally the database, and the startup
 * entry. OnBeforeInstall saves two flags that Commit and Rollback read back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Security.AccessControl;
using System.Security.Principal;

using System.Xml.XPath;
using System.Security.Cryptography;

using System.Reflection;
using System.Linq;
using System.Text;

using CALLEMEX.Common.Util;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.UI.Forms;
using System.Windows.Forms;

namespace CALLEMEX.JalviRen.Install
{
    [RunInstaller(true)]
    public class InstallerCustomAction : Installer
    {
        /// <summary>
        /// Wraps a raw window handle so MessageBox.Show can use the setup window as the owner of
        /// its prompts.
        /// </summary>
        private class WindowWrapper : System.Windows.Forms.IWin32Window
        {
            public WindowWrapper(IntPtr handle)
            {
                _hwnd = handle;
            }

            public IntPtr Handle
            {
                get { return _hwnd; }
            }

            private IntPtr _hwnd;
        }    

        /// <summary>
        /// Options chosen in setup, filled by GetParameters. The four plugin flags decide which
        /// plugin entries the autoupdate configuration receives.
        /// </summary>
        bool wikey;
        bool ican;
        bool lawicel;
        bool gateway;
        bool autoupdate;
        bool launchOnStart;

        private IContainer components;

        /// <summary>
        /// Folder the product is installed into. It stays empty until GetParameters runs.
        /// </summary>
        string targetDir = "";

        public InstallerCustomAction()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            components = new Container();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A flag is true only when its value is exactly "1"; a flag that is not given is off, and
        /// without TARGETDIR the folder of this assembly is the target. Mono's installutil takes no
        /// parameters and hands the installer no context, so an empty one stands for it. Each phase
        /// calls this itself instead of relying on fields set in an earlier phase.
        /// </summary>
        void GetParameters()
        {
            if (Context == null) Context = new InstallContext();
            wikey = "1".Equals(Context.Parameters["WIKEY"]);
            ican = "1".Equals(Context.Parameters["ICAN"]);
            lawicel = "1".Equals(Context.Parameters["LAWICEL"]);
            gateway = "1".Equals(Context.Parameters["GATEWAY"]);
            autoupdate = "1".Equals(Context.Parameters["AUTOUPDATE"]);
            targetDir = Context.Parameters["TARGETDIR"] ?? System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            launchOnStart = ("1".Equals(Context.Parameters["LAUNCHONSTART"]));
        }

        /// <summary>
        /// Set when the host is about to uninstall. Mono's installutil /u calls OnBeforeUninstall
        /// and then Install, not Uninstall: that Install uninstalls.
        /// </summary>
        bool uninstalling;

        protected override void OnBeforeUninstall(IDictionary savedState)
        {
            base.OnBeforeUninstall(savedState);
            uninstalling = true;
        }

        /// <summary>
        /// Records in the saved state whether the JalviRen event source already exists, which marks
        /// an upgrade, and whether the database file existed. Commit and Rollback unbox both values
        /// as bool, so they must be present in the state handed to those phases.
        /// </summary>
        protected override void OnBeforeInstall(IDictionary savedState)
        {
            base.OnBeforeInstall(savedState);
            savedState["upgrade"] = EventLog.SourceExists("JalviRen");
            savedState["dbExisted"] = File.Exists(Program.DBPath);
        }

        const string AUTOUPDATE_LOG_FILENAME = "Autoupdate.log";
        const string AUTOUPDATE_CONFIG_FILENAME = "Autoupdate.xml";
        const string AUTOUPDATE_CONFIG_STAGING_FILENAME = "Autoupdate.staging.xml";

        /// <summary>
        /// Paths relative to targetDir of the assemblies whose version and revision go into the
        /// autoupdate configuration.
        /// </summary>
        const string COMMON_ASSEMBLY_PATH = "CALLEMEX.Common.dll";
        const string WIKEY_ASSEMBLY_PATH = @"Plugins\CALLEMEX.IO.WiKey.dll";
        const string CAN_ASSEMBLY_PATH = "CALLEMEX.IO.CAN.dll";
        const string ICAN_ASSEMBLY_PATH = @"Plugins\CALLEMEX.IO.CAN.iCAN.dll";
        const string GATEWAY_ASSEMBLY_PATH = @"Plugins\CALLEMEX.IO.Gateway.dll";
        const string LAWICEL_ASSEMBLY_PATH = @"Plugins\CALLEMEX.IO.CAN.Lawicel.dll";
        const string BIN_ASSEMBLY_PATH = @"Plugins\CALLEMEX.IO.BiN.dll";

        const string STARTUP_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// Finds the setup program's window so prompts can be owned by it, and returns null when
        /// none matches; MessageBox then shows without an owner. Only major version 6 takes the
        /// window search below, so Windows 10 uninstalls fall to the RUNDLL32 branch. Install
        /// always searches MSIEXEC.
        /// </summary>
        static WindowWrapper GetSetupWindowHandle(bool uninstall)
        {
            string procName = String.Empty;

            //First build the process name so we can search it
            if (!uninstall)
            {
                //We started from MSI, the process name is always MSIEXEC
                procName = "MSIEXEC";
            }
            else
            {
                //Ok we are in uninstall mode, which does something different 
                // depending on the OS
                if (System.Environment.OSVersion.Version.Major == 6)
                {
                    //We are under Vista/Win2008, the process is hosted by rundll32.exe
                    // but we are only interested in RunDLL32 instances that host Msi.dll
                    // so, set the full path the the process to that dll 
                    string procMsi = System.IO.Path.Combine(
                            System.Environment.GetFolderPath(Environment.SpecialFolder.System),
                            "msi.dll");

                    try
                    {
                        // On major version 6 this returns directly from the window search and
                        // never reaches the process search below. The match needs both the exact
                        // title and a host module equal to the full path of msi.dll, compared
                        // without regard to case.
                        WindowEnumerator e = new WindowEnumerator();

                        while (e.MoveNext())
                        {
                            Window w = (Window)e.Current;
                            if (w.Title == "JalviRen" && w.Process.Equals(procMsi, StringComparison.OrdinalIgnoreCase))
                            {
                                return new WindowWrapper(w.hWnd);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed search is reported in a dialog rather than thrown, so uninstall
                        // continues with no owner window.
                        using (MonitoringCenterErrorForm f = new MonitoringCenterErrorForm("An error occurred looking for the parent form", ErrorHandler.BuildLogMsg(ex)))
                        {
                            f.Text = "Installer Error";
                            f.ShowDialog();
                        }
                    }

                    return null;
                }
                else
                {
                    procName = "RUNDLL32";
                }
            }			

            // The first process whose main window title is exactly "JalviRen" wins.
            foreach (Process leProc in Process.GetProcessesByName(procName))
            {
                if (leProc.MainWindowTitle == "JalviRen")
                {
                    return new WindowWrapper(leProc.MainWindowHandle);
                }
            }

            return null;
        }

        public override void  Install(IDictionary stateSaver)
        {
            // A host that announced uninstall gets Uninstall here, and base.Install and all
            // install steps are skipped.
            if (uninstalling)
            {
                // No state was saved by this host, so none is handed on.
                Uninstall(null);
                return;
            }
            base.Install(stateSaver);

            // Created only once. Whether it existed before this call, as noted in OnBeforeInstall,
            // is what marks an upgrade.
            if (!EventLog.SourceExists("JalviRen"))
            {
                EventLog.CreateEventSource("JalviRen","Application");
            }

            // Reread here because CreateAutoupdateConfig needs targetDir and the plugin flags.
            GetParameters();

            // Reading a selected plugin's assembly throws if that file is missing from targetDir.
            // That aborts the install before the database is touched.
            string autoupdateConfig = CreateAutoupdateConfig();

            //Stage the config, only move it to the main config in Commit()
            File.WriteAllText(System.IO.Path.Combine(targetDir,AUTOUPDATE_CONFIG_STAGING_FILENAME),autoupdateConfig);

            //Prepare the database
            AppDomain.CurrentDomain.SetData("DataDirectory", Program.DataDirectory);

            // A false result leads to a prompt in which No, the default button, keeps and upgrades
            // the old file. Cancel throws InstallException, which makes the installer framework
            // roll back.
            if (!Database.CheckAndCreateDB())
            {
                // Both versions are used only in the prompt text.
                Version old = AppSettings.DBVersion;
                Version cur = Program.Version;

                //The database couldn't be connected, must be due to version discrepancy
                DialogResult dr = MessageBox.Show(GetSetupWindowHandle(false), string.Format("JalviRen has detected a previous installation. Do you want to overwrite the database?{0}{0}You are installing version {1}{0}The existing database is version {2}{0}{0}Press \"Yes\" to overwrite the old database.{0}Press \"No\" to upgrade the existing one.{0}Press \"Cancel\" to abort this installation."
                    , Environment.NewLine, cur, old), "JalviRen Install - Overwrite Old Database", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

                if(dr == DialogResult.Cancel)
                {
                    throw new InstallException("Install aborted by user");
                }
                else if (dr == DialogResult.Yes)
                {
                    //Remove the existing database
                    Database.DisconnectAll();

                    File.Delete(Program.DBPath);

                    //Try connecting to the database again, 
                    // this time it should create the new DB
                    Database.CheckAndCreateDB();
                }
            }

            //Set the AutoUpdate params to the user selections
            AppSettings.CheckForUpdatesOnStart = autoupdate;
            AppSettings.LaunchOnStart = launchOnStart;

            //Close all open connections so the database gets modified properly
            Database.DisconnectAll();

            // In Vista+ we need to change the Data directory access so all users can access it 
            try
            {  
                //Add access rule for Common App Data JalviRen folder
                DirectoryInfo d = new DirectoryInfo(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),"JalviRen"));             
                DirectorySecurity dSec = d.GetAccessControl();
                // Grants only Write to the local Users group. AddAccessRule merges the rule with
                // the existing ones rather than replacing them.
                dSec.AddAccessRule(new FileSystemAccessRule("Users", FileSystemRights.Write, AccessControlType.Allow));                                
                d.SetAccessControl(dSec);

                //Add access rule for JalviRen Database (Database.sdf)
                FileInfo f = new FileInfo(Program.DBPath);
                FileSecurity fSec = f.GetAccessControl();
                fSec.AddAccessRule(new FileSystemAccessRule("Users", FileSystemRights.Write, AccessControlType.Allow));
                f.SetAccessControl(fSec);
            }
            catch (PlatformNotSupportedException)
            {
                // Mono has no Windows access rules on this platform: the folder keeps its file modes.
            }
            catch (Exception ex)
            {
                // Any failure other than an unsupported platform aborts the install, with the
                // cause attached.
                throw new InstallException("Could not modify the access of the data directory", ex);
            }
        }

        /// <summary>
        /// Builds the autoupdate XML by appending text. The main product's version and revision
        /// come from this setup assembly, and plugin entries are nested inside that Product
        /// element, which closes only at the very end. Plugin assemblies are loaded reflection-only
        /// from their bytes, so their files are not locked and none of their code runs.
        /// </summary>
        private string CreateAutoupdateConfig()
        {
            StringBuilder sb = new StringBuilder();            
            Assembly a = Assembly.ReflectionOnlyLoad(System.IO.File.ReadAllBytes(System.IO.Path.Combine(targetDir,COMMON_ASSEMBLY_PATH)));

            Assembly setupAssembly = Assembly.GetExecutingAssembly();

            // Get Setup File revision
            GetAssemblyRevision(setupAssembly);
            int revision = GetAssemblyRevision(setupAssembly);
            string version = GetAssemblyVersion(setupAssembly);
                
            sb.Append(@"<?xml version=""1.0"" encoding=""utf-8""?>
<!--

AutoUpdate.xml

This the configuration file for the AutoUpdater application.
The included comments describe each property and how it is used.

-->
<AutoUpdate>
  <!-- Wether or not to autoupdate at startup (a bypass setting) -->
  <Enabled>true</Enabled>
  <!-- This is the product being updated -->
  <Product>
    <!-- This is the executable run after attempting to update -->
    <Executable>JalviRen.exe</Executable>
    <!-- This is the name of the product passed to the webservice -->
    <Name>JalviRen</Name>
    <!-- The current version of the product -->
    <Version>");
            sb.Append(version);
            sb.Append(@"</Version>
    <!-- The current revision (internal use) -->
    <Revision>");
            sb.Append(revision);
            sb.Append(@"</Revision>
    <!-- Information about the database to be updated -->
    <Database>
      <!-- The location of the database file -->
      <File>|CommonApplicationData|\JalviRen\Database.sdf</File>
      <!-- The password for the database connection -->
      <Password>
        <EncryptedData Type=""http://www.w3.org/2001/04/xmlenc#Element"" xmlns=""http://www.w3.org/2001/04/xmlenc#"">
          <EncryptionMethod Algorithm=""http://www.w3.org/2001/04/xmlenc#tripledes-cbc"" />
          <CipherData>
            <CipherValue>ENCRYPTED_DB_PASSWORD_PLACEHOLDER</CipherValue>
          </CipherData>
        </EncryptedData>
      </Password>
    </Database>
    <!-- Here are the plugin autoupdate entries -->");

            // The gateway entry is added only when GATEWAY was "1".
            if(gateway)
            {
                a = Assembly.ReflectionOnlyLoad(File.ReadAllBytes(System.IO.Path.Combine(targetDir,GATEWAY_ASSEMBLY_PATH)));
                revision = GetAssemblyRevision(a);
                version = GetAssemblyVersion(a);
                sb.Append(@"
    <Product>
      <Name>CALLEMEX.IO.Gateway</Name>
      <Version>");
                sb.Append(version);
                sb.Append(@"</Version>
      <Revision>");
                sb.Append(revision);
                sb.Append(@"</Revision>
    </Product>");
            }
            // The CAN library entry is written when either CAN plugin is chosen. Its closing tag
            // is appended only after the iCAN and Lawicel entries, so they nest inside it. For
            // example, ICAN=1 and LAWICEL=0 gives a CAN entry that contains only iCAN.
            if(ican || lawicel)
            {
                a = Assembly.ReflectionOnlyLoad(File.ReadAllBytes(System.IO.Path.Combine(targetDir,CAN_ASSEMBLY_PATH)));
                revision = GetAssemblyRevision(a);
                version = GetAssemblyVersion(a);
                sb.Append(@"
    <Product>
      <Name>CALLEMEX.IO.CAN</Name>
      <Version>");
                sb.Append(version);
                sb.Append(@"</Version>
      <Revision>");
                sb.Append(revision);        
                sb.Append("</Revision>");
                if(ican)
                {
                    a = Assembly.ReflectionOnlyLoad(File.ReadAllBytes(System.IO.Path.Combine(targetDir,ICAN_ASSEMBLY_PATH)));
                    revision = GetAssemblyRevision(a);
                    version = GetAssemblyVersion(a);
                    sb.Append(@"
      <Product>
        <Name>CALLEMEX.IO.CAN.iCAN</Name>
        <Version>");
                    sb.Append(version);
                    sb.Append(@"</Version>
        <Revision>");
                    sb.Append(revision);        
                    sb.Append(@"</Revision>
      </Product>");
                }
                if(lawicel)
                {
                    a = Assembly.ReflectionOnlyLoad(File.ReadAllBytes(System.IO.Path.Combine(targetDir,LAWICEL_ASSEMBLY_PATH)));
                    revision = GetAssemblyRevision(a);
                    version = GetAssemblyVersion(a);
                    sb.Append(@"
      <Product>
        <Name>CALLEMEX.IO.CAN.Lawicel</Name>
        <Version>");
                    sb.Append(version);
                    sb.Append(@"</Version>
        <Revision>");
                    sb.Append(revision);        
                    sb.Append(@"</Revision>
      </Product>");
                }
                sb.Append(@"
    </Product>");
            }
            if(wikey)
            {
                a = Assembly.ReflectionOnlyLoad(File.ReadAllBytes(System.IO.Path.Combine(targetDir,WIKEY_ASSEMBLY_PATH)));
                revision = GetAssemblyRevision(a);
                version = GetAssemblyVersion(a);
                sb.Append(@"
    <Product>
      <Name>CALLEMEX.IO.WiKey</Name>
      <Version>");
                sb.Append(version);
                sb.Append(@"</Version>
      <Revision>");
                sb.Append(revision);
                sb.Append("</Revision>");
                sb.Append(@"
    </Product>");
            }
            // BiN has no setup parameter. Its entry is added whenever its file exists under
            // targetDir.
            if (File.Exists(System.IO.Path.Combine(targetDir, BIN_ASSEMBLY_PATH)))
            {
                a = Assembly.ReflectionOnlyLoad(File.ReadAllBytes(System.IO.Path.Combine(targetDir, BIN_ASSEMBLY_PATH)));
                revision = GetAssemblyRevision(a);
                version = GetAssemblyVersion(a);
                sb.Append(@"
    <Product>
      <Name>CALLEMEX.IO.BiN</Name>
      <Version>");
                sb.Append(version);
                sb.Append(@"</Version>
      <Revision>");
                sb.Append(revision);
                sb.Append("</Revision>");
                sb.Append(@"
    </Product>");
            }
            sb.Append(@"
  </Product>
  <!-- The URI of the webservice to negotiate updates with -->
  <UpdateURI>http://updates.example/productCheck.php</UpdateURI>
</AutoUpdate>");

            return sb.ToString();
        }

        private string GetAssemblyVersion(Assembly assembly)
        {
            var vers = assembly.GetName().Version;
            return string.Format("{0}.{1}",vers.Major,vers.Minor);
        }

        /// <summary>
        /// Attributes of a reflection-only assembly cannot be instantiated, so the revision is read
        /// from CustomAttributeData, matching the attribute type by its full name. The first
        /// constructor argument must be an int. The result is 0 when the attribute is absent.
        /// </summary>
        private int GetAssemblyRevision(Assembly assembly)
        {
            int rev = 0;
            foreach (CustomAttributeData q in CustomAttributeData.GetCustomAttributes(assembly))
            {

                if (q.Constructor.DeclaringType.FullName == "CALLEMEX.Common.Util.AssemblySvnRevisionAttribute")
                {

                    rev = (int)(q.ConstructorArguments[0].Value);
                    break;

                }

            }

            return rev;
        }

        /// <summary>
        /// Commit runs only after the install phase has succeeded. Only here does the staged
        /// configuration become the live Autoupdate.xml.
        /// </summary>
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);

            bool upgrade = ((bool)savedState["upgrade"]);

            GetParameters();

            //We use a config file to provide the autoupdate with some parameters 
            //  alter that config as appropriate for this installation                       
            string destfilename = System.IO.Path.Combine(targetDir,AUTOUPDATE_CONFIG_FILENAME);
            File.Move(System.IO.Path.Combine(targetDir,AUTOUPDATE_CONFIG_STAGING_FILENAME), destfilename);
                                   
            //Remove any downloaded .tmp files (can cause problems with Vista UAC)
            foreach (string f in Directory.GetFiles(targetDir, "*.tmp"))
            {
                File.Delete(f);
            }
            
            //Now update the Startup key
            RegistryUtils.setAppStartupKey(true);                            
        }

        /// <summary>
        /// What is undone depends on the flags saved by OnBeforeInstall. An upgrade keeps its event
        /// source and database, and a fresh install still keeps a database file that existed
        /// beforehand.
        /// </summary>
        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);

            if (!(bool)savedState["upgrade"])
            {
                //New installation - undo and remove eventlog source
                if (EventLog.SourceExists("JalviRen"))
                {
                    EventLog.DeleteEventSource("JalviRen");
                }
                // For example, with no earlier event source but a database file already present,
                // the source is deleted and the database is kept.
                if (!(bool)savedState["dbExisted"])
                {
                    File.Delete(Program.DBPath);
                }
            }

            //Remove the staged config file
            GetParameters();

            // Only the staged file is removed, so a live Autoupdate.xml from an earlier install is
            // left in place.
            string destfilename = System.IO.Path.Combine(targetDir, AUTOUPDATE_CONFIG_STAGING_FILENAME);

            if (File.Exists(destfilename))
            {
                File.Delete(destfilename);
            }

            //Remove any downloaded .tmp files (can cause problems with Vista UAC)
            foreach (string f in Directory.GetFiles(targetDir, "*.tmp"))
            {
                File.Delete(f);
            }
        }

        /// <summary>
        /// Cleans up files and registrations first and calls base.Uninstall last. Install calls
        /// this with null state on hosts that route uninstall through Install.
        /// </summary>
        public override void Uninstall(IDictionary savedState)
        {
            GetParameters();

            string autoupdateConfig = System.IO.Path.Combine(targetDir,AUTOUPDATE_CONFIG_FILENAME);

            // Each file is deleted only if present, so a missing file is not an error.
            if (File.Exists(autoupdateConfig))
            {
                File.Delete(autoupdateConfig);
            }

            string lockFile = Program.LockFilePath;
            if (File.Exists(lockFile))
            {
                File.Delete(lockFile);
            }

            if (EventLog.SourceExists("JalviRen"))
            {
                EventLog.DeleteEventSource("JalviRen");
            }            


            // The && means there is no prompt when the database file is absent. Yes, the default,
            // deletes the database and then the whole data directory with everything else in it.
            if (File.Exists(Program.DBPath) && MessageBox.Show(GetSetupWindowHandle(true), "Would you like to remove the JalviRen database?", "JalviRen Uninstall - Remove DB", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                File.Delete(Program.DBPath);
                if (Directory.Exists(Program.DataDirectory))
                {
                    Directory.Delete(Program.DataDirectory, true);
                }
            }

            //Now update the Startup key
            RegistryUtils.setAppStartupKey(false);
            base.Uninstall(savedState);
        }
    }
}
