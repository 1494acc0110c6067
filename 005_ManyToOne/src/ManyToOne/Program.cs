/*
 * Maps two Castle ActiveRecord entities in a one-to-many relation, then rebuilds the database
 * schema and saves two Jednostka rows that each own two Osoba rows. ActiveRecord must be
 * initialized before any schema or Save call.
 */
using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework.Config;
using System.Collections.Generic;
using System.Reflection;

namespace ManyToOneExample
{
    class Program
    {
        static void Main(string[] args)
        {
            //Initialize ORM
            var config = ActiveRecordSectionHandler.Instance;
            ActiveRecordStarter.Initialize(Assembly.GetAssembly(typeof(Program)), config);
            // Dropping and then recreating the schema clears the tables, so every run starts
            // empty.
            ActiveRecordStarter.DropSchema();
            ActiveRecordStarter.CreateSchema();

            Jednostka jednostka1 = new Jednostka { Nazwa = "Warszawa" };
            Jednostka jednostka2 = new Jednostka { Nazwa = "Kraków" };

            Osoba osoba1 = new Osoba { ImieNazwisko = "JK1" };
            Osoba osoba2 = new Osoba { ImieNazwisko = "JK2" };
            Osoba osoba3 = new Osoba { ImieNazwisko = "JK3" };
            Osoba osoba4 = new Osoba { ImieNazwisko = "JK4" };

            // Only the collection side is filled, and Osoba.Jednostka stays null in memory.
            jednostka1.L_Osoba.Add(osoba1);
            jednostka1.L_Osoba.Add(osoba2);
            jednostka2.L_Osoba.Add(osoba3);
            jednostka2.L_Osoba.Add(osoba4);

            jednostka1.Save();
            jednostka2.Save();
        }
    }

    /// <summary>
    /// Osoba is in Many side of One to Many relation
    /// Osoba can belongs to one Jednostka
    /// </summary>
    [ActiveRecord]
    public class Osoba : ActiveRecordBase
    {
        [PrimaryKey]
        public int ID { get; set; }

        [Property]
        public string ImieNazwisko { get; set; }

        /// <summary>
        /// This is the same ID_Jednostka column that L_Osoba uses as its ColumnKey, so both sides
        /// map one foreign key.
        /// </summary>
        [BelongsTo(Column = "ID_Jednostka")]
        public Jednostka Jednostka { get; set; }
    }

    /// <summary>
    /// One end of One to Many relation
    /// Jednostka can have "Many" Osoba
    /// </summary>
    [ActiveRecord]
    public class Jednostka : ActiveRecordBase
    {
        [PrimaryKey]
        public int ID { get; set; }

        [Property]
        public string Nazwa { get; set; }

        /// <summary>
        /// Cascade All lets saving a Jednostka also save the Osoba objects in this list, so Main
        /// never saves an Osoba itself.
        /// </summary>
        [HasMany(
            typeof(Osoba),
             Table = "Osoba",
            ColumnKey = "ID_Jednostka",
            Cascade = ManyRelationCascadeEnum.All)]
        public IList<Osoba> L_Osoba { get; set; }

        public Jednostka()
        {
            // Creating the list here lets Main call Add on a new Jednostka without hitting a null
            // collection.
            L_Osoba = new List<Osoba>();
        }
    }
}
