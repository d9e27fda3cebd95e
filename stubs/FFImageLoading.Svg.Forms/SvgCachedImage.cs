// Stand-in for FFImageLoading.Svg.Forms: the cached image view the pages use for their .svg illustrations and icons.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
