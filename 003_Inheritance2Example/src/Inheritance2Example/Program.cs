/*
 * Maps a four-level class chain to database tables with Castle ActiveRecord and saves two records.
 * Main reads the ActiveRecord configuration section, registers the ActiveRecord types in this
 * assembly, rebuilds the schema, then saves one teacher and one bare base record.
 */
using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework;
using Castle.ActiveRecord.Framework.Config;
using System.Reflection;

namespace Inheritance2Example
{
    [ActiveRecord]
    public class KlasaBazowa : ActiveRecordBase
    {
        /// <summary>
        /// Backs the primary key that the subclasses' joined keys refer to.
        /// </summary>
        private int id;
        private string modifiedBy;

        [PrimaryKey]
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        [Property]
        public string ModifiedBy
        {
            get { return modifiedBy; }
            set { modifiedBy = value; }
        }
    }

    /// <summary>
    /// Marked as a joined base, so subclasses that declare a JoinedKey keep their own columns in
    /// separate tables tied by that key.
    /// </summary>
    [ActiveRecord]
    [JoinedBase]
    public class Osoba : KlasaBazowa
    {
        private string imieNazwisko;

        [Property]
        public string ImieNazwisko
        {
            get { return imieNazwisko; }
            set { imieNazwisko = value; }
        }
    }

    [ActiveRecord]
    [JoinedBase]
    public class Pracownik : Osoba
    {
        private int id;
        private string stanowisko;

        /// <summary>
        /// Redeclares ID as the joined key that links this table's rows to the parent rows.
        /// </summary>
        [JoinedKey]
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        [Property]
        public string Stanowisko
        {
            get { return stanowisko; }
            set { stanowisko = value; }
        }
    }

    [ActiveRecord]
    public class Nauczyciel : Pracownik
    {
        private int id;
        private bool wychowawca;

        [JoinedKey]
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        [Property]
        public bool Wychowawca
        {
            get { return wychowawca; }
            set { wychowawca = value; }
        }
    }

    class Program
    {
        static void Main(string[] args)
        {
            IConfigurationSource source = ActiveRecordSectionHandler.Instance;
            // Initialize must run before DropSchema and CreateSchema, which act on the types it
            // registered.
            ActiveRecordStarter.Initialize(Assembly.GetAssembly(typeof(Program)), source);
            // Dropping before creating gives every run fresh tables, so only the records saved
            // below remain.
            ActiveRecordStarter.DropSchema();
            ActiveRecordStarter.CreateSchema();

            {
                Nauczyciel n = new Nauczyciel();
                n.ImieNazwisko = "Adam Nowak";
                n.Stanowisko = "Mianowany";
                n.Wychowawca = false;
                // ModifiedBy is declared on KlasaBazowa, so this single Save writes values spread
                // across the whole chain.
                n.ModifiedBy = "Admin";
                n.Save();
                //Nauczyciel ma ten sam ID co KlasaBazowa, Osoba i Pracownik 

                KlasaBazowa k = new KlasaBazowa();
                k.ModifiedBy = "Tomasz";
                k.Save();
                //To zapisuje wpis tylko do tabeli KlasaBazowa
            }

        }
    }
}
