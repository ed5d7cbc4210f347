using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using CALLEMEX.JalviRen.Monitors;

namespace CSVLogMonitor
{
  public class CSVLogMonitor : IMonitor
  {
    private const string S_NAME = "CSV Logger";
    private static readonly Guid S_GUID = new Guid("BBD4E822-22A5-4fc1-89B2-0DDB7555844A");

    private ISettingsManager m_settingsManager;
    private bool m_enabled;
    private String m_logPath;
    private TextWriter m_logStream;

    //This object is shared with the main JalviRen software. Only existing method names
    //and contracts can be changed.
    //-------------------------------------------------------------
    #region Public Methods (Called by the main JalviRen software)

    // Note:  This method is called when the Monitor is first enabled.
    // It is never called again unless JalviRen shuts down and is restarted,
    // or the Monitor is disabled and then reenabled.
    public void Initialize(ISettingsManager settingsManager)
    {
      m_settingsManager = settingsManager;

      XmlDocument doc = settingsManager.Settings;
      if (doc != null)
      {
        // A missing Enabled node leaves logging off, and a missing LogPath leaves the path null.
        XmlNode enabledNode = doc.DocumentElement.SelectSingleNode("/Settings/Enabled/text()");
        if (enabledNode != null)
        {
          // bool.Parse accepts only "True" or "False" in any case, which is the form SaveSettings
          // writes; any other text throws here.
          m_enabled = bool.Parse(enabledNode.Value);
        }
        XmlNode pathNode = doc.DocumentElement.SelectSingleNode("/Settings/LogPath/text()");
        if (pathNode != null)
        {
          m_logPath = pathNode.Value;
        }
      }

      if (m_enabled)
      {
        // If the file doesn't exist, create it
        // Otherwise append to the end of the file.
        OpenLogStream();
      }
    }

    private void OpenLogStream()
    {
      // The header row is written only when the file is created, so appending to an existing log
      // never repeats it.
      if (!File.Exists(m_logPath))
      {
        m_logStream = File.CreateText(m_logPath);
        m_logStream.WriteLine("Date,Node,Input,Raw,Converted");
      }
      else
      {
        m_logStream = File.AppendText(m_logPath);
      }
    }

    public Guid ID
    {
      get { return S_GUID; }
    }

    public string Name
    {
      get { return S_NAME; }
    }

    // Note:  When this method is called, all readings are guaranteed to be Strain readings.
    // CALLEMEXLoadSensor, TAL, and Acc type readings are not sent to Monitors.
    public void Process(Reading reading)
    {
      // Process and the settings dialog both touch m_logStream; the shared lock keeps a reading
      // from being written while the writer is being swapped or closed.
      lock (m_mutex)
      {
        if (m_logStream != null)
        {
          // Input is stored zero-based, so one is added to log it one-based; input 0 is written as
          // 1. FFF drops trailing zeros, so 12.500 s is written as 12.5.
          m_logStream.WriteLine("{0:yyyy-MM-dd HH:mm:ss.FFF},{1},{2},{3},{4}",
            reading.Date, reading.NodeID, reading.Input + 1, reading.Raw, reading.Converted);
          // Flushing after every line keeps each reading on disk as it arrives, so a crash loses
          // at most the current line.
          m_logStream.Flush();
        }
      }
    }

    // Note:  When this method is called, you can bring up a configuration form
    // with any information you choose.  You should not save configuration information
    // until the configuration form is closed, however.  The main JalviRen form will be
    // grayed out and unresponsive until the configuration form is closed, so block.
    // at your own peril.
    public Form CreateConfigurationForm(out bool isModal)
    {

      CSVLogMonitorConfigForm configForm = new CSVLogMonitorConfigForm();
      configForm.LogEnabled = m_enabled;
      configForm.LogPath = m_logPath;

      configForm.FormClosed += configForm_FormClosed;

      isModal = true;
      return configForm;
    }

    void configForm_FormClosed(object sender, FormClosedEventArgs e)
    {
      CSVLogMonitorConfigForm form = (CSVLogMonitorConfigForm)sender;
      if (form.DialogResult == DialogResult.OK)
      {
        lock (m_mutex)
        {
          m_enabled = form.LogEnabled;
          if (m_enabled)
          {
            // Log is enabled
            if (m_logStream == null || m_logPath == null || !m_logPath.Equals(form.LogPath, StringComparison.OrdinalIgnoreCase))
            {
              // Log isn't open, or path isn't set or is different - open a new log file
              m_logPath = form.LogPath;
              // Closing the old writer before OpenLogStream matters: the new path may name the
              // same file (a case-only difference), and a second writer on a still-open file would
              // fail to open it.
              if (m_logStream != null)
              {
                m_logStream.Close();
                m_logStream.Dispose();
                m_logStream = null;
              }

              OpenLogStream();
            }
          }
          else
          {
            // Log is disabled
            if (m_logStream != null)
            {
              m_logStream.Close();
              m_logStream.Dispose();
              m_logStream = null;
            }
          }
        }

        // Settings are saved only when the dialog closes with OK; any other result leaves the
        // state and stored settings unchanged.
        SaveSettings();
      }
    }

    //END WARNING

    #endregion

    #region Methods Specific to this particular Monitor

    private object m_mutex = new object();

    private void SaveSettings()
    {
      XmlDocument doc = new XmlDocument();
      XmlElement rootNode = doc.CreateElement("Settings");
      doc.AppendChild(rootNode);

      XmlElement enabledNode = doc.CreateElement("Enabled");
      XmlText enabledText = doc.CreateTextNode(m_enabled.ToString());
      rootNode.AppendChild(enabledNode);
      enabledNode.AppendChild(enabledText);

      XmlElement pathNode = doc.CreateElement("LogPath");
      // A null path produces an empty text node, so LogPath is saved as an empty element.
      XmlText pathText = doc.CreateTextNode(m_logPath);
      rootNode.AppendChild(pathNode);
      pathNode.AppendChild(pathText);

      m_settingsManager.Settings = doc;
    }

    // Note:  Called when JalviRen is being shut down and the Monitor needs to Shutdown.
    // It will not be called again unless JalviRen is restarted, nor will the Monitor
    // receive any more Process(Reading r) calls without being reenabled, which will
    // also call Initialize().
    public void Shutdown()
    {
      // This releases the file handle. Initialize opens a fresh writer if the monitor is enabled
      // again.
      if (m_logStream != null)
      {
        m_logStream.Close();
        m_logStream.Dispose();
        m_logStream = null;
      }
    }

    #endregion
  }
}
