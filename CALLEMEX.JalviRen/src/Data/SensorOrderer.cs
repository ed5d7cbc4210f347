/*
 * Orders sensors by one of six criteria in either direction, in two forms: Sort adds ordering
 * clauses to a database query, while Compare orders Sensor objects in memory and, through the
 * non-generic IComparer, the ListViewItems whose Tag holds a Sensor. Both forms read the same
 * Order and Direction, so setting either property or calling ToggleSortDirection changes both. In
 * memory, node PhyIDs are fetched on first use and cached per node, category names for all sensor
 * types are loaded in the constructor, and last readings come from LastReadingCache, which must
 * already be initialised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CALLEMEX.JalviRen.DB;
using System.Windows.Forms;


namespace CALLEMEX.JalviRen.Data
{
    internal class SensorOrderer : IComparer<Sensor>, System.Collections.IComparer
    {
        internal enum SensorOrder
        {
            Name, Input, Node, Category, LastReading,LastReadingDate
        }

        internal enum SortDirection
        {
            Ascending, Descending
        }

        SensorOrder order = SensorOrder.Node;
        SortDirection direction = SortDirection.Ascending;

        JalvirenDataContext db;
        /// <summary>
        /// Node ID to PhyID, filled lazily by GetPhyID and never cleared for the lifetime of this
        /// instance.
        /// </summary>
        Dictionary<int, int> nodePhyID = new Dictionary<int, int>();
        /// <summary>
        /// Sensor type ID to category name, filled once in the constructor; types added later are
        /// not present.
        /// </summary>
        Dictionary<byte, String> sensorTypeCategory = new Dictionary<byte, string>();

        private bool rawData; //true for raw, false for converted

        public SensorOrderer()
        {
            db = Database.CreateDataContext();
            InitSensorTypeCategories();           
        }

        public SensorOrder Order
        {
            get { return order; }
            // Choosing a different order resets the direction to ascending; assigning the current
            // order leaves the direction as it is.
            set
            {
                if(order != value)
                {
                    order = value;
                    direction = SortDirection.Ascending; //Set this to ascending by default
                }
            }
        }

        internal SortDirection Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        #region Caches for Node PhyIDs and SensorTypeCategories

        private void InitSensorTypeCategories()
        {
            using (JalvirenDataContext db = Database.CreateDataContext())
            {
                // Every sensor type is read at construction, each also loading its category name.
                foreach (SensorType s in db.SensorType)
                {
                    sensorTypeCategory.Add(s.ID, s.SensorTypeCategory.Name);
                }
            }          
        }

        private string GetSensorTypeCategory(byte sensorTypeID)
        {            
            // Throws KeyNotFoundException for a sensor type that was not loaded in the
            // constructor.
            return sensorTypeCategory[sensorTypeID];     
        }       

        private int GetPhyID(int nodeID)
        {
            int result = 0;
            // On a cache miss the node is read from the database; Single throws if no node has
            // this ID, and nothing is cached in that case.
            if (!nodePhyID.TryGetValue(nodeID, out result))
            {
                using (var db = Database.CreateDataContext())
                {
                    db.ObjectTrackingEnabled = false;
                    result = (from n in db.Node
                              where n.ID == nodeID
                              select n.PhyID).Single();
                    nodePhyID.Add(nodeID, result);
                }

            }
            return result;
        }

        #endregion

        public void ToggleSortDirection()
        {
            switch (direction)
            {
                case SortDirection.Ascending:
                    direction = SortDirection.Descending;
                    break;
                case SortDirection.Descending:
                    direction = SortDirection.Ascending;
                    break;
            }
        }

        /// <summary>
        /// Returns the query with ordering clauses added; nothing runs until the caller enumerates
        /// it. Ties are broken by further keys, for example Node order sorts by PhyID and then by
        /// Input.
        /// </summary>
        public IOrderedQueryable<Sensor> Sort(IQueryable<Sensor> query)
        {
            IOrderedQueryable<Sensor> result = null;

            switch (order)
            {
                case SensorOrder.Name:
                    result = direction == SortDirection.Ascending ?
                        query.OrderBy(s => s.Name) :
                        query.OrderByDescending(s => s.Name);
                    break;
                case SensorOrder.Input:
                    // Input is the main key with PhyID as tie-breaker, so input 1 of every node
                    // comes before input 2 of any node.
                    result = direction == SortDirection.Ascending ?
                        query.OrderBy(s => s.Input).ThenBy(s => s.Node.PhyID) :
                        query.OrderByDescending(s => s.Input).ThenByDescending(s => s.Node.PhyID);
                    break;
                case SensorOrder.Node:
                    result = direction == SortDirection.Ascending ?
                        query.OrderBy(s => s.Node.PhyID).ThenBy(s => s.Input) :
                        query.OrderByDescending(s => s.Node.PhyID).ThenByDescending(s => s.Input);
                    break;
                case SensorOrder.Category:
                    result = direction == SortDirection.Ascending ?
                        query.OrderBy(s => s.SensorTypeSensorType.SensorTypeCategory.Name).
                        ThenBy(s => s.Node.PhyID).ThenBy(s => s.Input) :
                        query.OrderByDescending(s => s.SensorTypeSensorType.SensorTypeCategory.Name).
                        ThenByDescending(s => s.Node.PhyID).ThenByDescending(s => s.Input);
                    break;
                case SensorOrder.LastReading:
                    if (direction == SortDirection.Ascending)
                    {

                        // OrderBy on Count > 0 sorts false before true, so in ascending order
                        // sensors without any reading come first, followed by the rest by their
                        // newest reading's Value or Converted.
                        result = query.OrderBy(s => s.SensorData.Count > 0);
                        if (rawData)
                        {
                            result = result.ThenBy(s => s.SensorData.OrderByDescending(sd => sd.Date).FirstOrDefault().Value);
                        }
                        else
                        {
                            result = result.ThenBy(s => s.SensorData.OrderByDescending(sd => sd.Date).FirstOrDefault().Converted);
                        }
                    }
                    else
                    {                                         
                        // Here Count == 0 is the key, so sensors with readings (false) come first,
                        // sorted by their newest value from high to low, and those without
                        // readings come last.
                        result = query.OrderBy(s => s.SensorData.Count == 0);

                        if (rawData)
                        {
                            result = result.ThenByDescending(s => s.SensorData.OrderByDescending(sd => sd.Date).FirstOrDefault().Value);
                        }
                        else
                        {
                            result = result.
                                ThenByDescending(s => s.SensorData.OrderByDescending(sd => sd.Date).FirstOrDefault().Converted);
                        }
                    }
                    break;
                case SensorOrder.LastReadingDate:
                    // Ascending puts sensors without data first, then by newest reading date from
                    // oldest to latest; descending sorts Count == 0 descending, which again puts
                    // sensors without data first, then the latest dates.
                    result = direction == SortDirection.Ascending ?
                        query.OrderBy(s => s.SensorData.Count > 0).ThenBy(s => s.SensorData.Max(sd => sd.Date)) :
                        query.OrderByDescending(s => s.SensorData.Count == 0).
                        ThenByDescending(s => s.SensorData.Max(sd => sd.Date));
                    break;
            }

            return result;
        }


        public int Compare(Sensor x, Sensor y)
        {
            int result = 0;

            switch (order)
            {
                case SensorOrder.Name:
                    result = x.Name.CompareTo(y.Name);
                    break;
                case SensorOrder.Input:
                    // Only the input number is compared here; sensors on different nodes with the
                    // same input compare as equal.
                    result = x.Input.CompareTo(y.Input);
                    break;
                case SensorOrder.Node:
                    // Node order compares PhyIDs, so 3 against 5 gives a negative result, and
                    // falls back to Input only when the PhyIDs are equal.
                    int xNodeID = GetPhyID(x.NodeID);
                    int yNodeID = GetPhyID(y.NodeID);


                    result = xNodeID.CompareTo(yNodeID);
                    if (result == 0)
                    {
                        result = x.Input.CompareTo(y.Input);
                    }
                    break;
                case SensorOrder.Category:
                    // Category order compares category names first, then PhyID, then Input, the
                    // same chain as the Category case in Sort.
                    String xCategory = GetSensorTypeCategory(x.SensorType);
                    String yCategory = GetSensorTypeCategory(y.SensorType);

                    result = xCategory.CompareTo(yCategory);
                    if (result == 0)
                    {
                        xNodeID = GetPhyID(x.NodeID);
                        yNodeID = GetPhyID(y.NodeID);

                        result = xNodeID.CompareTo(yNodeID);
                        if (result == 0)
                        {
                            result = x.Input.CompareTo(y.Input);
                        }
                    }
                    break;
                case SensorOrder.LastReading:
                    SensorData xReading = LastReadingCache.GetLastReading(x.ID);
                    SensorData yReading = LastReadingCache.GetLastReading(y.ID);
                    
                    // A sensor with a cached reading ranks before one without: x without and y
                    // with gives 1, the reverse gives -1, and two without compare equal. After
                    // negation for descending order, sensors without readings move to the front.
                    if (xReading == null)
                    {
                        if (yReading == null)
                        {
                            result = 0;
                        }
                        else
                        {
                            result = 1;
                        }
                    }
                    else
                    {
                        if (yReading == null)
                        {
                            result = -1;
                        }
                        else
                        {
                            // rawData chooses between the raw Value and the Converted value of the
                            // two newest readings.
                            if (rawData)
                            {
                                result = xReading.Value.CompareTo(yReading.Value);
                            }
                            else
                            {
                                result = xReading.Converted.CompareTo(yReading.Converted);
                            }
                        }
                    }
                    break;
                case SensorOrder.LastReadingDate:
                    xReading = LastReadingCache.GetLastReading(x.ID);
                    yReading = LastReadingCache.GetLastReading(y.ID);
                   
                    if (xReading == null)
                    {
                        if (yReading == null)
                        {
                            result = 0;
                        }
                        else
                        {
                            result = 1;
                        }
                    }
                    else
                    {
                        if (yReading == null)
                        {
                            result = -1;
                        }
                        else
                        {
                            // Compares the dates of the newest cached readings, so an earlier date
                            // sorts first in ascending order.
                            result = xReading.Date.CompareTo(yReading.Date);
                        }
                    }
                    break;
                default:
                    // Reached only for an enum value outside the six named orders.
                    throw new NotImplementedException();
            }

            // Descending order negates the comparison, so 3 against 5 gives -1 ascending and 1
            // descending; equal items stay at 0.
            if (direction == SortDirection.Descending)
            {
                result *= -1;
            }

            return result;


        }

        /// <summary>
        /// Used when this instance sorts a ListView: both items must be ListViewItems whose Tag is
        /// a Sensor, or the casts throw.
        /// </summary>
        int System.Collections.IComparer.Compare(object x, object y)
        {
            System.Windows.Forms.ListViewItem l1 = (System.Windows.Forms.ListViewItem)x;
            System.Windows.Forms.ListViewItem l2 = (System.Windows.Forms.ListViewItem)y;

            Sensor s1 = (Sensor)l1.Tag;
            Sensor s2 = (Sensor)l2.Tag;
  
            return Compare(s1, s2);
        }
    }
}
