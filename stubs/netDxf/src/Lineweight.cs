// Stand-in for netDxf's Lineweight: DXF line weights in hundredths of a millimetre (group 370).
namespace netDxf
{
    public enum Lineweight : short
    {
        ByLayer = -1,
        W0 = 0,
        W50 = 50,
        W100 = 100,
        W158 = 158
    }
}
