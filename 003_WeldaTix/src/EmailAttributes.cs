/*
 * Holds one message's sender, recipient, copy lists, subject, body file and attachments; the list
 * properties stay null until assigned.
 */
using System.Collections.Generic;

namespace WeldaTix
{
    class EmailAttributes
    {
        public string adrfrom { get; set; } 
        public string adrto { get; set; }
        public List<string> adrcc { get; set; }
        public List<string> adrcci { get; set; }
        public string subject { get; set; }
        public string emailfile { get; set; }
        public string attchedfile { get; set; }
        public string PSinitial { get; set; }
        public List<string> attachedfiles { get; set; }

    }
}
