using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using CALLEMEX.JalviRen.Properties;
using CALLEMEX.JalviRen.UI.Forms;
using Xunit;

namespace JalviRen.Tests.UI
{
    /// <summary>
    /// The .resx are read back under Mono as the designer code casts them: images and icons as
    /// such, image lists with images, a form's set found by its class as ComponentResourceManager
    /// looks it up, and every entry of Properties.Resources.
    /// </summary>
    public class ResourcesTests
    {
        [Fact]
        public void ResourcesLoadAsTheDesignerCodeReadsThem()
        {
            Assembly program = typeof(Resources).Assembly;
            string[] sets = program.GetManifestResourceNames().Where(n => n.EndsWith(".resources")).ToArray();
            Assert.NotEmpty(sets);

            foreach (string set in sets)
            {
                ResourceManager resources = new ResourceManager(set.Substring(0, set.Length - ".resources".Length), program);
                foreach (DictionaryEntry entry in resources.GetResourceSet(CultureInfo.InvariantCulture, true, true))
                {
                    object value = resources.GetObject((string)entry.Key);
                    if (value is ImageListStreamer)
                    {
                        using (ImageList list = new ImageList())
                        {
                            list.ImageStream = (ImageListStreamer)value;
                            Assert.True(list.Images.Count > 0, set + " " + entry.Key);
                        }
                    }
                    else
                    {
                        Assert.True(value is Image || value is Icon, set + " " + entry.Key);
                    }
                }
            }

            // InitializeComponent finds its set by the form's class.
            Assert.IsType<Icon>(new ComponentResourceManager(typeof(MainForm)).GetObject("$this.Icon"));

            foreach (PropertyInfo property in typeof(Resources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.PropertyType == typeof(Bitmap) || p.PropertyType == typeof(Icon)))
            {
                Assert.True(property.GetValue(null) != null, property.Name);
            }
        }
    }
}
