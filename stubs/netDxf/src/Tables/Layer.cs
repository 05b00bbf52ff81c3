// Stand-in for netDxf's Layer: a DXF layer (LAYER table entry) with its colour and line type.
namespace netDxf.Tables
{
    public class Layer
    {
        public Layer(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public AciColor Color { get; set; } = new AciColor(7);

        public Linetype Linetype { get; set; } = Linetype.Continuous;
    }
}
