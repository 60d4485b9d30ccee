using System.Collections.Generic;

namespace WeldaTix
{
    /// <summary>
    /// wingid\datas\imagetaginfo1.json: the size of each kind of image placeholder, and the tag
    /// groups read from the images' marker files.
    /// </summary>
    public class RootObject
    {
        public List<ImageDimensionInfo> imageDimensionInfo { get; set; } = new List<ImageDimensionInfo>();
        public List<ImageTagInfo> imageTagInfo { get; set; } = new List<ImageTagInfo>();
    }

    /// <summary>
    /// A placeholder kind (its name is part of the image names): its size in millimetres, and the
    /// size and scaling last recorded for it.
    /// </summary>
    public class ImageDimensionInfo
    {
        public string name { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public int orgwidth { get; set; }
        public int orgheight { get; set; }
        public int horzscale { get; set; }
        public int vertscale { get; set; }
    }

    public class ImageTagInfo
    {
        public string groupename { get; set; }
    }
}
