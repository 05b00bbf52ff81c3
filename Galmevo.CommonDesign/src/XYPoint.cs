namespace Galmevo.CommonDesign
    {
    /// <summary>
    /// Represents a point on the graph
    /// </summary>
    public class XYPoint
        {

        /// <summary>
        /// Gets or sets the x position
        /// </summary>
        public double X { get; set; }


        /// <summary>
        /// Gets or sets the y position
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Initilaizes a new instance of <see cref="XYPoint"/>
        /// </summary>
        /// <param name="x">the x position</param>
        /// <param name="y">the y position</param>
        public XYPoint( double x, double y )
            {
            // Plain value holder. XYSeries.Draw plots X down the screen and Y across it.
            X = x;
            Y = y;
            }
        }
    }
