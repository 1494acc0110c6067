/*
 * Maps a person with Castle ActiveRecord, holding a full name and a postal address. Because the
 * address property carries the Nested attribute, its three string properties are stored as columns
 * of the person's own table instead of as a separate entity, which is why Adres has no
 * ActiveRecord attribute, key or base class. Saving and loading come from ActiveRecordBase.
 */
using Castle.ActiveRecord;

namespace NestedDataExample
{
    #region Klasa reprezentująca osoby 
    [ActiveRecord]
    public class Osoba : ActiveRecordBase
    {
        private int id;
        private string imieNazwisko;
        private Adres adres;

        [PrimaryKey]
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        [Property]
        public string ImieNazwisko
        {
            get { return imieNazwisko; }
            set { imieNazwisko = value; }
        }

        [Nested]
        public Adres Adres
        {
            get { return adres; }
            set { adres = value; }
        }
    }
    #endregion

    #region Klasa przechowująca adres (w klasie "Osoba" używana do zagnieżdżania właściwości)
    /// <summary>
    /// Only the Property attributes matter here: the fields are mapped through the Nested property
    /// on Osoba, never on their own.
    /// </summary>
    public class Adres
    {
        private string kod;
        private string miasto;
        private string ulica;
        [Property]
        public string Kod
        {
            get { return kod; }
            set { kod = value; }
        }
        [Property]
        public string Miasto
        {
            get { return miasto; }
            set { miasto = value; }
        }
        [Property]
        public string Ulica
        {
            get { return ulica; }
            set { ulica = value; }
        }
    }
    #endregion
}
