/*
 * Translates interface sentences through the Jet database lang.mdb and keeps one language column
 * in memory. Open connects, picks the language column (the header row marked selected, or a given
 * name) and loads the text of every [IDS] row for that column into a dictionary. Translate looks a
 * sentence up in that dictionary. An unknown sentence is cached as itself and inserted into the
 * language table, so the database gathers sentences for later translation. The header methods and
 * Translate share one command object, and Close drops the connection so that a later Open
 * reconnects and reads again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;


namespace lang
{
    public class lang
    {
        /// <summary>
        /// True only between a successful Connect and Close; while it is false, every database
        /// method skips its query and returns its default.
        /// </summary>
        private bool b_isSqlConnOK = false;
        private OleDbConnection m_dbConn;
        /// <summary>
        /// Reused by every query; each method sets CommandText itself and clears any parameters it
        /// added, so the next caller starts empty.
        /// </summary>
        private OleDbCommand m_dbComm;
        /// <summary>
        /// Column of [language] that is read and written; it is pasted into the SQL text, so it
        /// must name an existing column.
        /// </summary>
        private string m_langtype = "chs";
        /// <summary>
        /// Set by Open; Translate rethrows its errors only when this is true.
        /// </summary>
        private bool b_isThrowErr = false;
        /// <summary>
        /// Maps an [IDS] key to its text in the current column; Translate adds unknown sentences
        /// here too.
        /// </summary>
        private Dictionary<string, string> m_dic = new Dictionary<string, string>();

        /// <summary>
        /// The flag is set only after the connection opens, so a failed open lets a later call try
        /// again.
        /// </summary>
        private void Connect()
        {
            if (!b_isSqlConnOK)
            {
                // Application.StartupPath is the folder of the running executable, so lang.mdb
                // must sit beside it.
                m_dbConn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;" + "Data source=" + Application.StartupPath + "\\lang.mdb");
                m_dbComm = m_dbConn.CreateCommand();
                m_dbComm.CommandType = CommandType.Text;
                m_dbConn.Open();
                b_isSqlConnOK = true;
            }
        }

        private void ReadRecord()
        {
            if (b_isSqlConnOK)
            {
                // A new read replaces what an earlier Open cached, so that a switch of language
                // reaches sentences already seen.
                m_dic.Clear();
                string sql;
                sql = "select [IDS], [" + m_langtype + "] from [language]";
                m_dbComm.CommandText = sql;
                OleDbDataReader dataReader = m_dbComm.ExecuteReader();
                while (dataReader.Read())
                {
                    string ids = "";
                    string value = "";
                    // NULL cells read as empty strings; rows with no IDS are skipped, and an empty
                    // text is kept, which Translate treats as untranslated.
                    if (!dataReader.IsDBNull(0)) ids = dataReader.GetString(0);
                    if (!dataReader.IsDBNull(1)) value = dataReader.GetString(1);
                    if (ids != "")
                    {
                        try
                        {
                            // Add throws on a key already present, so the first row read for a key
                            // wins and later duplicates are dropped.
                            m_dic.Add(ids, value);
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }
                dataReader.Close();
                dataReader = null;
            }
        }

        /// <summary>
        /// Returns an empty array when disconnected; if a row fails (a NULL langtype makes
        /// GetString throw), the types read before it are still returned.
        /// </summary>
        public string[] GetLangTypes()
        {
            List<string> types = new List<string>();
            try
            {
                if (b_isSqlConnOK)
                {
                    string sql;
                    sql = "select [langtype] from [header]";
                    m_dbComm.CommandText = sql;
                    OleDbDataReader dataReader = m_dbComm.ExecuteReader();
                    // The reader is closed even when a row fails, so that it does not block the
                    // shared command.
                    try
                    {
                        while (dataReader.Read())
                        {
                            string type = dataReader.GetString(0);
                            types.Add(type);
                        }
                    }
                    finally
                    {
                        dataReader.Close();
                    }
                    dataReader = null;
                }
            }
            catch (System.Exception)
            {
            }
            return types.ToArray();
        }
        /// <summary>
        /// Returns the langtype of the first header row with selected = 1, or "chs" when no row
        /// matches, the connection is down or the query fails.
        /// </summary>
        public string GetSelectedLangType()
        {
            string type = "chs";
            try
            {
                if (b_isSqlConnOK)
                {
                    string sql;
                    sql = "select [langtype] from [header] where [selected] = 1";
                    m_dbComm.CommandText = sql;
                    OleDbDataReader dataReader = m_dbComm.ExecuteReader();
                    try
                    {
                        if (dataReader.Read())
                        {
                            type = dataReader.GetString(0);
                        }
                    }
                    finally
                    {
                        dataReader.Close();
                    }
                    dataReader = null;
                }
            }
            catch (System.Exception)
            {
            }
            return type;
        }
        /// <summary>
        /// Changes only the stored choice; this object keeps its loaded column until Close and a
        /// later Open.
        /// </summary>
        public void SetSelectedLangType(String langtype)
        {
            try
            {
                if (b_isSqlConnOK)
                {
                    string sql;
                    // Clears every selection first; if no row has the given langtype, none stays
                    // selected and GetSelectedLangType falls back to "chs".
                    sql = "update [header] set [selected] = 0   where [selected]  = 1";
                    m_dbComm.CommandText = sql;
                    m_dbComm.ExecuteNonQuery();
                    sql = "update [header] set [selected] = 1   where [langtype]  = ?";
                    m_dbComm.CommandText = sql;
                    // OLE DB binds ? markers by position, so only the order of added parameters
                    // matters, not their names.
                    m_dbComm.Parameters.AddWithValue("@langtype", langtype);
                    try
                    {
                        m_dbComm.ExecuteNonQuery();
                    }
                    finally
                    {
                        m_dbComm.Parameters.Clear();
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }


        /// <summary>
        /// Does nothing when already connected, so switching language needs Close first; with
        /// isThrowErr false a failure leaves the earlier cache in place.
        /// </summary>
        public void Open(bool isThrowErr)
        {
            if (!b_isSqlConnOK)
            {
                this.b_isThrowErr = isThrowErr;
                try
                {
                    this.Connect();
                    // Needs the open connection and must come before ReadRecord, which reads the
                    // column chosen here.
                    m_langtype = GetSelectedLangType();
                    this.ReadRecord();
                }
                catch (System.Exception ex)
                {
                    if (isThrowErr)
                    {
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the given column instead of the stored selection and does not mark it as selected.
        /// </summary>
        public void Open(string langtype, bool isThrowErr)
        {
            if (!b_isSqlConnOK)
            {
                this.b_isThrowErr = isThrowErr;
                try
                {
                    this.Connect();
                    m_langtype = langtype;
                    this.ReadRecord();
                }
                catch (System.Exception ex)
                {
                    if (isThrowErr)
                    {
                        throw ex;
                    }
                }
            }
        }



        public string Translate(string headTag, string sentence, string endTag)
        {
            string value = sentence;
            try
            {
                // Example: if "Save" is cached with an empty text, "Save" itself is returned; with
                // a non-empty text, that text is returned.
                if (this.m_dic.ContainsKey(sentence))
                {
                    string v = this.m_dic[sentence];
                    if (v == null) return value;
                    if (v.Length == 0) return value;
                    else return v;
                }
                else
                {
                    // Caching first means an unknown sentence is inserted at most once per load,
                    // even if the insert fails; later calls return it unchanged.
                    this.m_dic.Add(sentence, sentence);
                    if (b_isSqlConnOK)
                    {
                        string sql;
                        // The sentence becomes both key and current-column text, so a translator
                        // can later overwrite the text.
                        sql = "insert into [language]([IDS],[" + m_langtype + "]) values(?,?)";
                        m_dbComm.CommandText = sql;
                        m_dbComm.Parameters.AddWithValue("@ids", sentence);
                        m_dbComm.Parameters.AddWithValue("@text", sentence);
                        try
                        {
                            m_dbComm.ExecuteNonQuery();
                        }
                        finally
                        {
                            m_dbComm.Parameters.Clear();
                        }
                    }
                }
            }
            catch (System.Exception err)
            {
                // With throwing off, the untranslated sentence is returned.
                if (this.b_isThrowErr)
                {
                    throw new System.Exception(err.Message + "(" + sentence + ")");
                }
            }
            return value;
        }

        /// <summary>
        /// Clearing the flag lets a later Open reconnect and read again.
        /// </summary>
        public void Close()
        {
            if (this.b_isSqlConnOK)
            {
                // The cached translations stay in memory until the next Open reads the records anew.
                this.m_dbConn.Close();
                this.m_dbConn = null;
                this.m_dbComm = null;
                this.b_isSqlConnOK = false;
            }
        }

    }
}
