/*
 * Runs each example program as its own dotnet process in a fresh temporary folder, then opens the
 * SQLite file it left there and checks its tables and rows with SQL. Run must come first in a
 * test, because it sets the connection that Rows reads through. Dispose closes that connection
 * before deleting the folder, so the database file is no longer open when it is removed. xUnit
 * builds a new instance for each test, so each test gets its own folder. The last test starts no
 * program and checks UserKey's equality directly.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using CompositeKeyExample;
using Xunit;

namespace Backend.Tests
{
    // Each test starts one built program in an empty folder and reads the SQLite file that it wrote.
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// Created once for each test instance; Dispose deletes it recursively, with everything the
        /// program wrote into it.
        /// </summary>
        readonly DirectoryInfo folder = Directory.CreateTempSubdirectory();
        /// <summary>
        /// Null until Run opens it; Dispose checks for that, so a test that fails before opening
        /// the database still deletes its folder.
        /// </summary>
        SQLiteConnection database;

        public void Dispose()
        {
            database?.Dispose();
            folder.Delete(true);
        }

        void Run(string program)
        {
            // The program's dll is looked for beside the test assembly and runs with the temp
            // folder as its working directory, where the test then expects a database named after
            // the program, e.g. CompositeKeyExample.db.
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, program + ".dll")) { WorkingDirectory = folder.FullName };
            using (var process = Process.Start(start))
            {
                // A program still running after two minutes fails this assertion instead of
                // blocking the test run.
                Assert.True(process.WaitForExit(120000));
                Assert.Equal(0, process.ExitCode);
            }
            // System.Data.SQLite creates an empty file here if none exists, so a missing database
            // shows up later as missing tables in the queries, not as an error at this point.
            database = new SQLiteConnection("Data Source=" + Path.Combine(folder.FullName, program + ".db"));
            database.Open();
        }

        string[] Rows(string sql)
        {
            using (var command = new SQLiteCommand(sql, database))
            using (var reader = command.ExecuteReader())
            {
                var rows = new List<string>();
                while (reader.Read())
                    rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(reader.GetValue)));
                return rows.ToArray();
            }
        }

        [Fact]
        public void CompositeKeyExampleStoresOsobaUnderBothKeys()
        {
            Run("CompositeKeyExample");
            Assert.Equal(new[] { "OrgID", "UserID" }, Rows("select name from pragma_table_info('Osoba') where pk > 0 order by pk"));
            Assert.Equal(new[] { "1|1|Jan|Kowalski" }, Rows("select OrgID, UserID, Imie, Nazwisko from Osoba"));
        }

        [Fact]
        public void Inheritance1ExampleStoresFirmyInOneTable()
        {
            Run("Inheritance1Example");
            // The pattern leaves out SQLite's own tables, such as sqlite_sequence, so all classes
            // of the hierarchy must share the one Firma table.
            Assert.Equal(new[] { "Firma" }, Rows("select name from sqlite_master where type = 'table' and name not like 'sqlite%'"));
            Assert.Equal(new[]
            {
                "Klient1|Klient|Ksiegowosc1", "Klient2|Klient|Ksiegowosc1", "Klient3|Klient|Ksiegowosc1",
                "Klient4|Klient|Ksiegowosc2", "Klient5|Klient|Ksiegowosc2",
                "Ksiegowosc1|BiuroRachunkowe|", "Ksiegowosc2|BiuroRachunkowe|"
            }, Rows("select f.Nazwa, f.Typ, b.Nazwa from Firma f left join Firma b on b.ID = f.ID_Klient order by f.Nazwa"));
        }

        [Fact]
        public void Inheritance2ExampleJoinsEachClassOnOneId()
        {
            Run("Inheritance2Example");
            // Each class has its own table joined on the shared ID; the second row exists only in
            // the base table, so its left joins give empty fields.
            Assert.Equal(new[] { "Admin|Adam Nowak|Mianowany|0", "Tomasz|||" }, Rows(
                "select k.ModifiedBy, o.ImieNazwisko, p.Stanowisko, n.Wychowawca from KlasaBazowa k left join Osoba o on o.ID = k.ID " +
                "left join Pracownik p on p.ID = k.ID left join Nauczyciel n on n.ID = k.ID order by k.ID"));
            Assert.Equal(new[] { "1|1|1" }, Rows("select (select count(*) from Osoba), (select count(*) from Pracownik), (select count(*) from Nauczyciel)"));
        }

        [Fact]
        public void ManyToManyExampleLinksKsiazkiToKategorie()
        {
            Run("ManyToManyExample");
            Assert.Equal(new[] { "2|3" }, Rows("select (select count(*) from Kategoria), (select count(*) from Ksiazka)"));
            // Only rows of the link table are read here, ordered by title and then by category
            // name, so each pair appears once for each link stored.
            Assert.Equal(new[] { "Harry Potter|Powieść", "Harry Potter|SF", "Kongres futurologiczny|SF", "Mistrz i Małgorzata|Powieść" }, Rows(
                "select k.Tytul, c.Nazwa from KsiazkaKategoria l join Ksiazka k on k.ID = l.ID_Ksiazka join Kategoria c on c.ID = l.ID_Kategoria order by 1, 2"));
        }

        [Fact]
        public void ManyToOneStoresOsobyUnderTheirJednostka()
        {
            Run("ManyToOne");
            Assert.Equal(new[] { "Kraków", "Warszawa" }, Rows("select Nazwa from Jednostka order by Nazwa"));
            Assert.Equal(new[] { "JK1|Warszawa", "JK2|Warszawa", "JK3|Kraków", "JK4|Kraków" },
                Rows("select o.ImieNazwisko, j.Nazwa from Osoba o left join Jednostka j on j.ID = o.ID_Jednostka order by 1"));
        }

        [Fact]
        public void NestedDataExampleStoresAdresInOsoba()
        {
            Run("NestedDataExample");
            Assert.Equal(new[] { "Jan Kowalski|51-555|Wrocław|ul. Ciasna" }, Rows("select ImieNazwisko, Kod, Miasto, Ulica from Osoba"));
        }

        [Fact]
        public void UserKeyEqualsOnlyTheSameOrgIdAndUserId()
        {
            var key = new UserKey { OrgID = 1, UserID = 2 };
            var same = new UserKey { OrgID = 1, UserID = 2 };
            Assert.True(key.Equals(same));
            Assert.Equal(key.GetHashCode(), same.GetHashCode());
            Assert.False(key.Equals(new UserKey { OrgID = 3, UserID = 2 }));
            Assert.False(key.Equals(new UserKey { OrgID = 1, UserID = 3 }));
            // Equals must give false for null and for an object of another type, even a string
            // that prints like the key.
            Assert.False(key.Equals(null));
            Assert.False(key.Equals("1|2"));
        }
    }
}
