namespace CALLEMEX.Analytics
{
    /// <summary>
    /// A project on the analytics server, as listed by ListProjects. Gateways are commissioned to a
    /// project and jobs are listed per project.
    /// </summary>
    public class Project
    {
        private int id;
        private string name;

        internal Project(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        /// <summary>
        /// The project's ID in the analytics database.
        /// </summary>
        public int ID { get { return id; } }

        /// <summary>
        /// The project's display name.
        /// </summary>
        public string Name { get { return name; } }
    }
}
