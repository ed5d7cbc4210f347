/*
 * Imports readings from the file chosen in an ImportForm and shows progress in a topmost window.
 * The constructor opens the source once only to count its records, then disposes it. Start opens a
 * fresh source, wraps it in an adapter, subscribes to the engine's static events, connects the
 * adapter and starts it. Each inserted or skipped-duplicate reading from this adapter advances the
 * counter. The end-of-stream event for this file closes both forms and removes the handlers.
 */
using System;

using System.IO;
using System.Linq;

using CALLEMEX.IO;
using CALLEMEX.JalviRen.Engine;
using CALLEMEX.Common.Util;
using CALLEMEX.Common.Data;
using CALLEMEX.Common.UI.Forms;

using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.UI.Forms;

using EventHandler = CALLEMEX.JalviRen.Engine.EventHandler;

namespace CALLEMEX.JalviRen.Data
{
    class DataImporter
    {
        String filename;
        ImportForm iform;
        ProgressNotificationForm pnf;

        int count;
        Double coefficient;
        int cur;

        CallemexIOStreamAdapter adapter;

        DataImportFile file;

        int duplicates;

        public DataImporter(ImportForm iform)
        {
            this.filename = Path.GetFileName(iform.Filename);
            this.iform = iform;
            this.pnf = new ProgressNotificationForm("Reading from " + this.filename);
            pnf.TopMost = true;

            // This local shadows the field. The source opened here is only counted and disposed,
            // and the field stays null until Start opens a new source.
            DataImportFile file = iform.GetDataImportSource();
            count = file.Count();
            // Percent per record. With 200 records each reading adds 0.5, so the 50th reading
            // shows 25.
            coefficient = 100.0 / count;
            file.Dispose();
            file = null;
        }

        public void Start()
        {
            file = iform.GetDataImportSource();
            this.adapter = new CallemexIOStreamAdapter(file);
            pnf.Show();
            // Handlers are attached before the adapter starts, so the first readings and the end
            // of the stream are not missed.
            EventHandler.EndOfStream +=new Action<ICallemexIOStream>(EventHandler_EndOfStream);
            EventHandler.ReadingInserted += new MessageHandler<SensorData>(EventHandler_ReadingInserted);
            EventHandler.DuplicateSkipped +=new MessageHandler<ISMTReading>(EventHandler_DuplicateSkipped);

            MonitoringEngine.Connect(this.adapter);
            this.adapter.Start();
        }

        void EventHandler_DuplicateSkipped(CallemexIOStreamAdapter adapter, ISMTReading msg)
        {
            CheckAndInc(adapter, true);
            
        }

        void EventHandler_ReadingInserted(CallemexIOStreamAdapter adapter, SensorData msg)
        {
            CheckAndInc(adapter, false);
        }

        private void CheckAndInc(CallemexIOStreamAdapter adapter, bool isDuplicate)
        {
            // The events are static and shared by every adapter, so readings from other streams
            // are ignored here.
            if (adapter == this.adapter)
            {
                // For example, with 7 records the third reading shows round(3 × 14.2857) = 43.
                pnf.Progress = (int)Math.Round(++cur * coefficient);

                if (isDuplicate)
                {
                    ++duplicates;
                }

                pnf.Message = String.Format("Reading from {0}:{1}{2} / {3}{1}{4} duplicates found",filename,Environment.NewLine,cur,count,duplicates);
            }
        }

        void EventHandler_EndOfStream(ICallemexIOStream stream)
        {

            // The end event may arrive off the UI thread. In that case the handler re-posts itself
            // to the form's thread, and only for this importer's file, before touching any form.
            if (pnf.InvokeRequired)
            {
                if (stream == file)
                {
                    pnf.BeginInvoke(new Action<ICallemexIOStream>(EventHandler_EndOfStream), stream);
                }
            }
            else if (stream == file)
            {
                iform.Dispose();
                pnf.Close();
                pnf.Dispose();

                // Removal works with new delegate objects because delegates on the same method and
                // target compare equal. Without it, a later import would keep updating these
                // disposed forms.
                EventHandler.EndOfStream -= new Action<ICallemexIOStream>(EventHandler_EndOfStream);
                EventHandler.ReadingInserted -= new MessageHandler<SensorData>(EventHandler_ReadingInserted);
                EventHandler.DuplicateSkipped -= new MessageHandler<ISMTReading>(EventHandler_DuplicateSkipped);
            }
        }

        
    }
}
