/*
 * Maps a person to a table through Castle ActiveRecord, identified by the two-column UserKey
 * composite key instead of a single id, with first and last names as plain columns.
 */
using Castle.ActiveRecord;


namespace CompositeKeyExample
{
    [ActiveRecord]
    public class Osoba : ActiveRecordBase<Osoba>
    {
        private UserKey id;
        [CompositeKey()]
        public UserKey ID
        {
            get { return id; }
            set { id = value; }
        }

        private string imie;
        [Property()]
        public string Imie
        {
            get { return imie; }
            set { imie = value; }
        }

        private string nazwisko;
        [Property()]
        public string Nazwisko
        {
            get { return nazwisko; }
            set { nazwisko = value; }
        }

        /// <summary>
        /// Gives "Jan Kowalski" for the record Main creates; a null name leaves that side blank.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1}", Imie, Nazwisko);
        }
    }
}
