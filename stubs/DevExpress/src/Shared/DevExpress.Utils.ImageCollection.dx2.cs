// Stand-in piece (helper dx2) of DevExpress.Utils.ImageCollection: the images bar items show by index.
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public partial class ImageCollection
    {
        readonly ImageList list = new ImageList();

        public ImageList.ImageCollection Images => list.Images;
    }
}
