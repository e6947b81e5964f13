/*
 * Tests the lang translator against a lang.mdb beside the test program, which most tests rebuild
 * from lang.sql and then read and write directly through Mono.Data.Sqlite. A typical test lays the
 * file with Lay, seeds rows with Sql, opens a translator with Opened, then checks Translate
 * results or queries the file to see what the translator wrote.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

namespace tests
{
    // The tests share lang.mdb beside the test program, so they stay in one class, which xunit runs
    // one test at a time.
    public class LangTests
    {
        private static string m_mdb = Path.Combine(Application.StartupPath, "lang.mdb");

        // Lays a fresh lang.mdb from src/lang.sql.
        private static void Lay()
        {
            // Deleting first means the next Sql call starts from a new empty file rather than
            // running the schema over last test's rows.
            File.Delete(m_mdb);
            Sql(File.ReadAllText(Path.Combine(Application.StartupPath, "lang.sql")));
        }

        // Runs sql on lang.mdb with values bound to its ? in order, and returns the first value.
        private static object Sql(string sql, params object[] values)
        {
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + m_mdb))
            {
                conn.Open();
                SqliteCommand comm = conn.CreateCommand();
                comm.CommandText = sql;
                foreach (object value in values)
                {
                    comm.Parameters.AddWithValue(null, value);
                }
                // Returns the first column of the first row; SQLite counts come back as long,
                // which is why the asserts compare with 0L and 1L.
                return comm.ExecuteScalar();
            }
        }

        private static lang.lang Opened()
        {
            lang.lang lag = new lang.lang();
            // Passing true makes a missing lang.mdb throw, as the missing-file test shows, while
            // false lets Translate carry on without it.
            lag.Open(true);
            return lag;
        }

        [Fact]
        public void OpenLoadsTheLanguageSelectedInHeader()
        {
            Lay();
            // The comparison sets selected to 1 on the cht row and 0 on every other row, so cht is
            // the only selected language.
            Sql("update [header] set [selected] = ([langtype] = ?)", "cht");
            Sql("insert into [language]([IDS], [cht]) values(?, ?)", "Open", "開啟");
            Assert.Equal("開啟", Opened().Translate("", "Open", ""));
        }

        [Fact]
        public void OpenOfAnotherLanguageAfterCloseTranslatesInIt()
        {
            Lay();
            Sql("insert into [language]([IDS], [chs], [en]) values(?, ?, ?)", "Open", "打开", "Open (en)");
            lang.lang lag = Opened();
            Assert.Equal("打开", lag.Translate("", "Open", ""));
            lag.Close();
            lag.Open("en", true);
            Assert.Equal("Open (en)", lag.Translate("", "Open", ""));
        }

        [Fact]
        public void TranslateAddsANewSentenceAsItsOwnText()
        {
            Lay();
            Assert.Equal("Save", Opened().Translate("", "Save", ""));
            Assert.Equal("Save", Sql("select [chs] from [language] where [IDS] = ?", "Save"));
        }

        [Fact]
        public void EmptyTranslationFallsBackAndEmptyIdsIsSkipped()
        {
            Lay();
            // Seeds one row with an empty chs text and one with an empty IDS; the asserts show the
            // first falls back to the sentence and the second is never matched, giving "" rather
            // than "x".
            Sql("insert into [language]([IDS], [chs]) values(?, ?), (?, ?)", "Open", "", "", "x");
            lang.lang lag = Opened();
            Assert.Equal("Open", lag.Translate("", "Open", ""));
            Assert.Equal("", lag.Translate("", "", ""));
        }

        [Fact]
        public void GetLangTypesListsHeader()
        {
            Lay();
            Assert.Equal(new[] { "chs", "cht", "en" }, Opened().GetLangTypes());
        }

        [Fact]
        public void SetSelectedLangTypeSelectsOnlyAKnownCode()
        {
            Lay();
            lang.lang lag = Opened();
            lag.SetSelectedLangType("en");
            Assert.Equal("en", lag.GetSelectedLangType());
            lag.SetSelectedLangType("xx");
            // After an unknown code no header row is left selected, yet the next line still
            // reports chs.
            Assert.Equal(0L, Sql("select count(*) from [header] where [selected] = 1"));
            Assert.Equal("chs", lag.GetSelectedLangType());
        }

        [Fact]
        public void CloseKeepsTheCacheAndAddsNoRows()
        {
            Lay();
            Sql("insert into [language]([IDS], [chs]) values(?, ?)", "Open", "打开");
            lang.lang lag = Opened();
            lag.Close();
            Assert.Equal("打开", lag.Translate("", "Open", ""));
            Assert.Equal("Save", lag.Translate("", "Save", ""));
            // Only the seeded row remains, so translating "Save" after Close added no row to the
            // file.
            Assert.Equal(1L, Sql("select count(*) from [language]"));
        }

        [Fact]
        public void MissingMdbThrowsOnlyWhenAsked()
        {
            File.Delete(m_mdb);
            Assert.ThrowsAny<Exception>(() => Opened());
            lang.lang lag = new lang.lang();
            lag.Open(false);
            Assert.Equal("Open", lag.Translate("", "Open", ""));
        }

        [Fact]
        public void ToolLangTranslates()
        {
            Lay();
            Sql("insert into [language]([IDS], [chs]) values(?, ?)", "Open", "打开");
            Assert.Equal("打开", lang.Tool.Lang.Translate("", "Open", ""));
        }
    }
}
