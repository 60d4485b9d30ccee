using System.Collections.Generic;

namespace GalvaVo.Tools
{
    /// <summary>
    /// The default state of each option 50..103 (index 0..53) per GiD tier: 1 included,
    /// 0 optional, -1 not allowed.
    /// </summary>
    public class DefaultLicenceObject
    {
        public List<int> essentiel { get; } = new List<int>();
        public List<int> pro { get; } = new List<int>();
        public List<int> expert { get; } = new List<int>();
    }
}
