/*
 * Starts ActiveRecord from the application's configuration section, rebuilds the database schema
 * and stores one person with a nested address.
 */
using System.Reflection;

using Castle.ActiveRecord;
using Castle.ActiveRecord.Framework;
using Castle.ActiveRecord.Framework.Config;

namespace NestedDataExample
{
    #region main
    class Program
    {
        static void Main(string[] args)
        {
            IConfigurationSource source = ActiveRecordSectionHandler.Instance;

            // Castle configuration
            ActiveRecordStarter.Initialize(Assembly.GetAssembly(typeof(Program)), source);
         
            // Initialize must run first because it registers the mapped types; dropping then
            // creating discards earlier rows on every run.
            ActiveRecordStarter.DropSchema();
            ActiveRecordStarter.CreateSchema();

            Osoba osoba = new Osoba{ ImieNazwisko = "Jan Kowalski", Adres = new Adres{Kod="51-555", Miasto="Wrocław", Ulica="ul. Ciasna"}};

            // One insert writes the name and the three address columns together.
            osoba.Save();
        }
    }
    #endregion
}
