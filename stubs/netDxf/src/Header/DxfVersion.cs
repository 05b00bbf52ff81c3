// Stand-in for netDxf's DxfVersion: a DXF file's version, numbered as its $ACADVER code (AC1015 is
// 1015), so versions compare in release order. Files are written as AutoCad2000.
namespace netDxf.Header
{
    public enum DxfVersion
    {
        Unknown = 0,
        AutoCad2000 = 1015
    }
}
