// Stand-in for netDxf's EntityObject: what every DXF entity has, its layer, colour and line weight.
using netDxf.Tables;

namespace netDxf.Entities
{
    public abstract class EntityObject
    {
        /// <summary>Null means layer "0".</summary>
        public Layer Layer { get; set; }

        public AciColor Color { get; set; } = AciColor.ByLayer;

        public Lineweight Lineweight { get; set; } = Lineweight.ByLayer;
    }
}
