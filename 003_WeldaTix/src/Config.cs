/*
 * Plain settings holders: ConnectionAttributes carries the SMTP server, login, port, SSL, delay,
 * count, compression and timeout values. ConfigAttributes carries the mailing and merge flags, a
 * path and two counters, and owns one email holder and one connection holder.
 */
using System.Windows.Forms;
using Newtonsoft.Json;

namespace WeldaTix
{
    class  ConnectionAttributes
    {
        public string ServerSmtp { get; set; }
        public string LoginSmtp { get; set; }
        public string MpSmtp { get; set; }
        public int PortSmtp { get; set; }
        public bool bSecuredSSL { get; set; }
        public int DelayEmail { get; set; }
        public int NbEmail { get; set; }
        public int DisplayCertificate { get; set; }
        public bool bAuthenticatePS { get; set; }
        public string IdNatPS { get; set; }
        public int doCompress { get; set; }
        public int timeout { get; set; }
    }

    class  ConfigAttributes
    {
        public bool isDocTtxAttachAllowed { get; set; }
        public bool isCheckedAll { get; set; }
       
        public bool isMergeNeeded { get; set; }
        public bool isMailingActivated { get; set; }
        public bool isEmailMergeRequired { get; set; }
        public string path { get; set; }
        public int numpat { get; set; }
        public int nmail { get; set; }

        /// <summary>
        /// Both holders are created along with their owner, so emailAt and connectAt stay non-null
        /// until something assigns over them.
        /// </summary>
        public EmailAttributes emailAt = new EmailAttributes();
        public ConnectionAttributes connectAt = new ConnectionAttributes();
    }

}
