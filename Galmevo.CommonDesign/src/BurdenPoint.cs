namespace Galmevo.CommonDesign
    {
    /// <summary>
    /// Represents a point (relative burden with respect to depth) on the graph.
    /// </summary>
    public class BurdenPoint
        {
        /// <summary>
        /// Gets or sets the depth in meters
        /// </summary>
        public double Depth { get; set; }

        /// <summary>
        /// Gets or sets the relative burden value at this depth.
        /// 
        /// This is in millimeters//meter.
        /// </summary>
        public double Burden { get; set; }

        /// <summary>
        /// Gets or sets the absolute burden value at this depth.
        /// </summary>
        public double BurdenAbs { get; set; }

        /// <summary>
        /// Gets or sets the 3D burden at this depth.
        /// </summary>
        public double Burden3D { get; set; }

        /// <summary>
        /// Initilaizes a new instance of <see cref="BurdenPoint"/>
        /// </summary>
        /// <param name="depth">the depth, in meters</param>
        /// <param name="burden">the relative burden (in mm/m)</param>
        /// <param name="burdenabs">the absolute burden (in millimeters)</param>
        /// <param name="burden3d">the 3d burden</param>
        public BurdenPoint( double depth, double burden, double burdenabs, double burden3d )
            {
            // Depth is in meters, Burden in mm per meter and BurdenAbs in millimeters, as the
            // parameters state. Burden3D is stored as given.
            Depth = depth;
            Burden = burden;
            BurdenAbs = burdenabs;
            Burden3D = burden3d;
            }
        }
    }
