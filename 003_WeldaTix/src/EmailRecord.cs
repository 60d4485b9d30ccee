/*
 * One row of mail history holding the date, subject, mail name, recipient and copy, all kept as
 * strings.
 */
namespace WeldaTix
{
    class EmailRecord
    {
        public  string  Date { get; set; }
        public  string  Objet { get; set; }
        public  string  Nom_du_mail { get; set; }
        public  string  Destinataire { get; set; }
        public  string  Copie { get; set; }
        public EmailRecord()
        {

        }
    }
}
