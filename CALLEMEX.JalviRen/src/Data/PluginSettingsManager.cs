/*
 * Keeps one settings XML document per plugin in the Plugin table, keyed by the plugin's name. The
 * constructor finds or creates that row, and the Settings property reads and writes it by the
 * row's ID.
 */
using System;
using System.Linq;
using System.Xml;
using CALLEMEX.IO;
using CALLEMEX.JalviRen.DB;

namespace CALLEMEX.JalviRen.Data
{
	public class PluginSettingsManager : ISettingsManager
	{
		private int pluginID;

		public PluginSettingsManager(IPlugin plugin)
		{
			using (JalvirenDataContext ctx = Database.CreateDataContext())
			{
				// A plugin not yet in the table gets a new row, submitted at once so its generated
				// ID can be kept.
				Plugin p = ctx.Plugin.SingleOrDefault(p1 => p1.Name == plugin.Name);

				if (p == null)
				{
					p = new Plugin { Name = plugin.Name };
					ctx.Plugin.InsertOnSubmit(p);
					ctx.SubmitChanges();
				}

				this.pluginID = p.ID;
			}
		}

		#region ISettingsManager Members

		public XmlDocument Settings
		{
			get
			{
				string settings = null;
				using (JalvirenDataContext ctx = Database.CreateDataContext())
				{
					settings = ctx.Plugin.Single(p => p.ID == pluginID).Settings;
				}

				XmlDocument ret = null;

				// A missing or empty value and malformed XML all yield null. XmlResolver is set to
				// null so no external resources are resolved while loading.
				if (!string.IsNullOrEmpty(settings))
				{
					ret = new XmlDocument();
					ret.XmlResolver = null;

					try
					{
						ret.LoadXml(settings);
					}
					catch (XmlException)
					{
						ret = null;
					}
				}

				return ret;
			}
			set
			{
				using (JalvirenDataContext ctx = Database.CreateDataContext())
				{
					// The document is stored as its OuterXml string.
					ctx.Plugin.Single(p => p.ID == pluginID).Settings = value.OuterXml;
					ctx.SubmitChanges();
				}
			}
		}

		#endregion
	}
}
