/*
 * Holds one shared lang object, made and opened on the first read of Lang with errors suppressed,
 * then reused for every later read.
 */
namespace lang
{
    public class Tool
    {
        static private lang m_lang = null;
        static public lang Lang
        {
            get
            {
                if (m_lang == null)
                {
                    m_lang = new lang();
                    m_lang.Open(false);
                }
                return m_lang;
            }
        }
        public Tool()
        { 
        }

    }
}
