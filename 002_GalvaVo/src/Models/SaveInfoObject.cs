/*
 * Plain property bags with lowercase names and no behaviour: save data bundles version and
 * configuration string lists with an email settings object, while separate classes carry user
 * counts and licence tiers, per-tier option defaults, and a filename paired with a cid.
 */
using System.Collections.Generic;

namespace GalvaVo.Models
{
    public class SaveInfoObject
    {
        public List<string> version { get; set; }
        public List<string> configuration { get; set; }
        public EmailConfig emailConfig { get; set; }
    }

    public class LicenceInfoObject
    {
        public int currentuser { get; set; }
        public int maxuser { get; set; }
        public int licencetype_gid { get; set; }
        public int licencetype_agenda { get; set; }
        /// <summary>
        /// Set by whoever fills the object; nothing here compares the two licence-type integers.
        /// </summary>
        public bool is_licence_same { get; set; }
    }

    /// <summary>
    /// One option's default state, one property for each LicenceType member: 1 included,
    /// 0 optional, -1 not allowed.
    /// </summary>
    public class DefaultLicence
    {
        public int essentiel { get; set; }

        public int pro { get; set; }

        public int expert { get; set; }
    }

    public class EmailConfig
    {
        public string smtpserver { get; set; }
        public string fromadress { get; set; }
        public string login { get; set; }
        public string password { get; set; }
        /// <summary>
        /// An unset port stays 0, the int default.
        /// </summary>
        public int portnumber { get; set; }
        public string toadress { get; set; }
        public string ccadress { get; set; }
        public string subject { get; set; }
    }

    public class LinkId
    {
        public string filename { get; set; }
        public string cid { get; set; }
    }
}
