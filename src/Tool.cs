namespace lang
{
    public class Tool
    {
        /// <summary>
        /// Opened on first use with errors suppressed; failures leave text untranslated.
        /// </summary>
        static private lang _lag = null;
        static public lang Lang
        {
            get
            {
                if (_lag == null)
                {
                    _lag = new lang();
                    _lag.Open(false);
                }
                return _lag;
            }
        }
        public Tool()
        { 
        }

    }
}
