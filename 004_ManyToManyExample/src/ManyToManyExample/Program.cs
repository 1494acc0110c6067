/*
 * Maps categories and books to database tables with Castle ActiveRecord and links them
 * many-to-many through one join table that both classes name. Main reads ActiveRecord settings
 * from the configuration section and registers the ActiveRecord types in this assembly. It then
 * drops and recreates the schema, builds two categories and three books, and links them only
 * through each book's list. Only the books are saved explicitly; the SaveUpdate cascade on the
 * book side also stores the categories.
 */
using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework;
using Castle.ActiveRecord.Framework.Config;
using System.Collections.Generic;
using System.Reflection;

namespace ManyToManyExample
{
    [ActiveRecord()]
    public class Kategoria : ActiveRecordBase
    {
        private int id;
        private string nazwa;
        private IList<Ksiazka> l_ksiazka;

        public Kategoria() //konstruktor
        {
            // Creating the list here lets callers Add to it on a new, never-saved object without a
            // null check.
            L_Ksiazka = new List<Ksiazka>();
        }

        [PrimaryKey()]
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        [Property()]
        public string Nazwa
        {
            get { return nazwa; }
            set { nazwa = value; }
        }

        /// <summary>
        /// Uses the same join table as Ksiazka.L_Kategoria with ColumnKey and ColumnRef swapped;
        /// this side has no cascade, so saving a category does not save its books.
        /// </summary>
        [HasAndBelongsToMany(typeof(Ksiazka), Table = "KsiazkaKategoria", ColumnKey = "ID_Kategoria", ColumnRef = "ID_Ksiazka")]
        public IList<Ksiazka> L_Ksiazka
        {
            get { return l_ksiazka; }
            set { l_ksiazka = value; }
        }
    }

    [ActiveRecord()]
    public class Ksiazka : ActiveRecordBase
    {
        private int id;
        private string tytul;
        private string tresc;
        private IList<Kategoria> l_Kategoria;

        public Ksiazka() //konstruktor
        {
            L_Kategoria = new List<Kategoria>();
        }


        [PrimaryKey()]
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        [Property()]
        public string Tytul
        {
            get { return tytul; }
            set { tytul = value; }
        }

        [Property()]
        public string Tresc
        {
            get { return tresc; }
            set { tresc = value; }
        }

        /// <summary>
        /// SaveUpdate makes saving a book also insert or update the categories in this list, which
        /// is how the unsaved categories built in Main reach the database.
        /// </summary>
        [HasAndBelongsToMany(typeof(Kategoria), Table = "KsiazkaKategoria", ColumnKey = "ID_Ksiazka", ColumnRef = "ID_Kategoria", Cascade = ManyRelationCascadeEnum.SaveUpdate)]
        public IList<Kategoria> L_Kategoria
        {
            get { return l_Kategoria; }
            set { l_Kategoria = value; }
        }

    }
    class Program
    {
        static void Main(string[] args)
        {
            IConfigurationSource source = ActiveRecordSectionHandler.Instance;
            ActiveRecordStarter.Initialize(Assembly.GetAssembly(typeof(Program)), source);

            // Dropping before creating clears every table, so each run starts empty.
            ActiveRecordStarter.DropSchema();
            ActiveRecordStarter.CreateSchema();


            Kategoria kategoria_proza = new Kategoria
            {
                Nazwa = "Powieść"
            };

            Kategoria kategoria_sf = new Kategoria
            {
                Nazwa = "SF"
            };

            Ksiazka ksiazka1 = new Ksiazka
            {
                Tytul = "Harry Potter",
            };

            Ksiazka ksiazka2 = new Ksiazka
            {
                Tytul = "Kongres futurologiczny",
            };
            Ksiazka ksiazka3 = new Ksiazka
            {
                Tytul = "Mistrz i Małgorzata"
            };
            // These four links become four rows in KsiazkaKategoria when the books are saved;
            // Harry Potter alone gets two, one each for Powieść and SF.
            ksiazka1.L_Kategoria.Add(kategoria_proza);
            ksiazka1.L_Kategoria.Add(kategoria_sf);
            ksiazka2.L_Kategoria.Add(kategoria_sf);
            ksiazka3.L_Kategoria.Add(kategoria_proza);
            ksiazka1.Save();
            ksiazka2.Save();
            ksiazka3.Save();
        }
    }
}
