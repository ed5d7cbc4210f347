using System.Linq;
using System.Windows.Forms;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using CALLEMEX.JalviRen.UI.Forms;
using JalviRen.Tests.Data;
using Xunit;

namespace JalviRen.Tests.UI
{
    /// <summary>
    /// File > New > Node...: the node is added to the active job under the ID its readings will
    /// carry, and only under a free, positive ID.
    /// </summary>
    public class NewNodeFormTests
    {
        private static DialogResult CreateNode(string nodeID, string name, out int messages)
        {
            using (NewNodeForm form = new NewNodeForm())
            {
                return DialogRunner.Run(form, () =>
                {
                    DialogRunner.Find<TextBox>(form, "txtNodeID").Text = nodeID;
                    DialogRunner.Find<TextBox>(form, "txtName").Text = name;
                    DialogRunner.Find<Button>(form, "btnCreate").PerformClick();
                }, out messages);
            }
        }

        [Fact]
        public void AddsTheNodeToTheActiveJob()
        {
            using (new TestDatabase())
            {
                int messages;
                Assert.Equal(DialogResult.OK, CreateNode("4711", "Attic", out messages));
                Assert.Equal(0, messages);

                using (JalvirenDataContext db = Database.CreateDataContext())
                {
                    Node node = db.Node.Single(n => n.PhyID == 4711);
                    Assert.Equal(AppSettings.ActiveJobID, node.JobID);
                    Assert.Equal("Attic", node.Name);
                    Assert.False(node.Hidden);
                }
            }
        }

        /// <summary>
        /// An empty ID, one that is not a positive number (0 is the node clipboard's) and one that
        /// a node of the job already has are refused with a message, and no node is added.
        /// </summary>
        [Theory]
        [InlineData("")]
        [InlineData("0")]
        [InlineData("12a")]
        [InlineData("4711")]
        public void RefusesAMissingInvalidOrTakenID(string nodeID)
        {
            using (new TestDatabase())
            {
                int messages;
                Assert.Equal(DialogResult.OK, CreateNode("4711", "Attic", out messages));
                int nodes = TestDatabase.Count("SELECT COUNT(*) FROM Node");

                Assert.Equal(DialogResult.Cancel, CreateNode(nodeID, "Cellar", out messages));
                Assert.Equal(1, messages);
                Assert.Equal(nodes, TestDatabase.Count("SELECT COUNT(*) FROM Node"));
            }
        }
    }
}
